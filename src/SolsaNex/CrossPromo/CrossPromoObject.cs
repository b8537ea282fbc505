/*
 * Drives one promo slot on the UI. On start it hides its picture and cross and shows a wait text.
 * When the promo list is ready, a slot whose priority index falls within the list loads that
 * entry's image and wires its button to open the entry's link. A slot whose priority is at or past
 * the list count deactivates itself. After three seconds the cross appears, and the whole promo
 * button is hidden if no download has succeeded yet.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolsaNex.CrossPromo
{
    public class CrossPromoObject : MonoBehaviour
    {
        #region Variables
        public GameObject waitText;
        public GameObject cross;
        public GameObject ButtonCP;

        private Image picture;
        private Button button;

        [SerializeField]
        private int priority;
        private bool isShowing;
        #endregion

        #region Start update method
        void Start()
        {
            isShowing = false;
            picture = GetComponent<Image>();
            button = GetComponent<Button>();
            cross.SetActive(false);
            waitText.SetActive(true);
            picture.enabled = false;
            if (CrossPromoManager.Instance != null)
            {
                CrossPromoManager.Instance.OnJsonLoaded += OnJsonLoaded;
                // Covers the case where a download finished before this Start subscribed, since
                // the event would not fire again for this object; IsLoaded turns true after any
                // successful download.
                if (Downloader.IsLoaded)
                    OnJsonLoaded();
            }
            StartCoroutine(showMainUIAfterTime());
        }

        void Update()
        {
            if (Downloader.IsLoaded)
                waitText.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            if (CrossPromoManager.Instance != null)
            {
                CrossPromoManager.Instance.OnJsonLoaded -= OnJsonLoaded;
            }
        }

        #endregion

        #region Get something methods
        private void OnJsonLoaded()
        {
            // For example, with three entries left after filtering, priorities 0 to 2 show an
            // entry and priority 3 hides its slot.
            if (priority >= CrossPromoManager.Instance.GetCount())
            {
                gameObject.SetActive(false);
                return;
            }
            string urlImage = CrossPromoManager.Instance.GetUrlImage(priority);
            StartCoroutine(Downloader.Instance.LoadingResource(urlImage, OnLoadedTexture));
            string buttonLink = CrossPromoManager.Instance.GetLink(priority);
            // The lambda captures this entry's link, and each call of OnJsonLoaded adds another
            // listener to the button.
            button.onClick.AddListener(() => OnClick(buttonLink));
            isShowing = true;
        }
        #endregion

        #region Methods

        public void OnLoadedTexture(Texture2D texture)
        {
            picture.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            picture.enabled = true;
        }

        public void ClosePromo()
        {
            ButtonCP.SetActive(false);
        }
        #endregion

        #region On Click
        void OnClick(string link)
        {
            ButtonCP.SetActive(false);
            Application.OpenURL(link);
        }
        #endregion

        #region CustomWaiting

        IEnumerator showMainUIAfterTime()
        {
            yield return new WaitForSeconds(3);
            cross.SetActive(true);
            if (!Downloader.IsLoaded)
            {
                ButtonCP.SetActive(false);
            }
        }

        #endregion
    }
}
