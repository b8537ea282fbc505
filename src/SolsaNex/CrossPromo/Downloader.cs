/*
 * Fetches a URL with WWW in a coroutine and passes the resulting text or texture to a callback,
 * but only when the request reports no error. A lazily created shared instance is reached through
 * Instance. The static IsLoaded flag turns true after any successful fetch, and the promo UI polls
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace SolsaNex.CrossPromo
{
    public class Downloader : ScriptableObject
    {
        private static Downloader _instance = null;
        public static bool IsLoaded;

        public static Downloader Instance {
            get {
                if (_instance == null)
                {
                    _instance = new Downloader();
                    IsLoaded = false;
                }
                return _instance;
            }
        }

        public IEnumerator LoadingResource(string url, Action<string> completeText)
        {
            WWW www = new WWW(url);
            yield return www;

            if (www.error == null)
            {
                completeText(www.text);
                IsLoaded = true;
            }
            // Runs on both the success and the error path, after any callback has returned.
            www.Dispose();
        }

        public IEnumerator LoadingResource(string url, Action<Texture2D> completeTexture)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                completeTexture(www.texture);
                IsLoaded = true;
            }
            www.Dispose();
        }
    }
}
