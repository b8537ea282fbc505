/*
 * Loads a JSON list of promoted apps once, then serves image URLs, links and the count to UI
 * slots. The first instance survives scene loads, and later duplicates are destroyed. Start hands
 * the list URL to Downloader. Its callback, OnLoadedJson, parses the JSON through JsonParcer,
 * shuffles the list, drops disabled or installed entries and then fires OnJsonLoaded. The getters
 * index that filtered list, so they need the JSON to have loaded first.
 */
using System;
using UnityEngine;

namespace SolsaNex.CrossPromo
{
    public class CrossPromoManager : MonoBehaviour
    {
        public static CrossPromoManager Instance;

        #region Variables

        private JsonParcer.CrossPromo _crossPromoArray;

        private string url = "http://promo-host.example/promo/bird.gravity.light.json";
        private string folderPath = "http://promo-host.example/promo/";
        private string formatImage = ".png";

        public Action OnJsonLoaded;

        #endregion


        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        void Start()
        {
            StartCoroutine(Downloader.Instance.LoadingResource(url, OnLoadedJson));
        }




        void Update()
        {

        }

        #region Public Methods
        public void OnLoadedJson(string json)
        {
            JsonParcer.Instance.ParceJson(json);
            _crossPromoArray = JsonParcer.Instance.crossPromo;
            _crossPromoArray.Shuffle();
            _crossPromoArray.DeleteExcess();
            if (OnJsonLoaded != null)
                OnJsonLoaded();
        }

        // получить url картинки
        public string GetUrlImage(int number)
        {
            // Joins the folder, the entry's picture name and the extension. For example, picture
            // "icon1" gives folderPath + "icon1.png".
            return folderPath + _crossPromoArray.GetPicturePath(number) + formatImage;
        }

        // получить ссылку 
        public string GetLink(int number)
        {
            return _crossPromoArray.GetLink(number);
        }

        
        public int GetCount()
        {
            return _crossPromoArray.GetLength();
        }

        #endregion
    }
}
