/*
 * Keeps the sibling Text component showing the language manager's value for localizedKey. Start
 * subscribes to the language-change event and applies the current value once, and OnDestroy
 * unsubscribes only when HasInstance reports that a manager exists.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;
        public string localizedKey = "INSERT_KEY_HERE";

        #region Start/Destroy - Loads/Unloads key from LanguageManager

        private void Start()
        {
            // Fetched before the first OnChangeLanguage call, because that handler writes to it.
            textObject = GetComponent<Text>();

            LanguageManager lm = LanguageManager.Instance;
            lm.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(lm);
        }

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }
        #endregion

        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
