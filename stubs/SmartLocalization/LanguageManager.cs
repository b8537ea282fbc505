// A small working replacement of the SmartLocalization asset's LanguageManager (the asset is not
// here): loads a language's key=value file from the game's Resources/Localization folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

        public event ChangeLanguageEventHandler OnChangeLanguage;

        static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static LanguageManager Instance
        {
            get { return instance ? instance : instance = new GameObject("LanguageManager").AddComponent<LanguageManager>(); }
        }

        public void ChangeLanguage(string code)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", code + ".txt");
            texts = File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string value) ? value : key;
        }
    }
}
