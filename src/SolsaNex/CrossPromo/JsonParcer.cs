/*
 * Turns the promo JSON into a list of app entries and offers indexed access to it. ParceJson
 * deserialises the text into CrossPromoArray with JsonUtility. It then wraps the apps array in a
 * CrossPromo list held by the lazily created shared instance, replacing any earlier one.
 * CrossPromo can shuffle the list in place and remove entries that are disabled or whose package
 * has a launch intent on the Android device.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolsaNex.CrossPromo
{
    public class JsonParcer
    {
        private static JsonParcer _instance;
        public CrossPromo crossPromo;

        public static JsonParcer Instance
        {
            get {
                if (_instance == null)
                {
                    _instance = new JsonParcer();
                }
                return _instance;
            }
        }



        public void ParceJson(string json)
        {
            // JsonUtility matches the JSON's top-level "apps" array to the apps field by name.
            CrossPromoArray crossPromoArray = JsonUtility.FromJson<CrossPromoArray>(json);
            crossPromo = new CrossPromo(crossPromoArray);
        }



        [Serializable]
        public class CrossPromoArray
        {
            public CrossPromoItem[] apps;
        }

        [Serializable]
        public class CrossPromoItem
        {
            public string package;
            public string picture;
            public string link;
            public bool enabled;
        }

        public class CrossPromo
        {
            
            public List<CrossPromoItem> apps;

            public CrossPromo(CrossPromoArray array)
            {
                // Copies the array into a List so entries can be removed later; array.apps must
                // not be null, or the List constructor throws.
                apps = new List<CrossPromoItem>(array.apps);
            }

            // получить имя пакета
            public string GetPackage(int number)
            {
                return apps[number].package;
            }

            // получить путь к картинке
            public string GetPicturePath(int number)
            {
                return apps[number].picture;
            }

            // получить ссылку
            public string GetLink(int number)
            {
                return apps[number].link;
            }

            //включен ли
            public bool IsEnabled(int number)
            {
                return apps[number].enabled;
            }

            //размер массива
            public int GetLength()
            {
                return apps.Count;
            }

            // перемешать массив
            public void Shuffle()
            {
                System.Random rng = new System.Random();

                int n = apps.Count;
                // Fisher–Yates shuffle: walking n down from the last index, each slot is swapped
                // with a random index from 0 to n inclusive. For example, with 3 items n takes the
                // values 2 then 1, and lists of 0 or 1 item stay unchanged.
                while (n > 1)
                {
                    n--;
                    int nextEl = rng.Next(n + 1);
                    CrossPromoItem value = apps[nextEl];
                    apps[nextEl] = apps[n];
                    apps[n] = value;
                }
            }

            // удалить лишние элементы из массива
            public void DeleteExcess()
            {
                for (int i = 0; i < GetLength(); i++)
                {
                    if (!apps[i].enabled || IsAppInstalled(apps[i].package))
                    {
                        apps.RemoveAt(i);
                        // Stepping i back after RemoveAt re-checks the item that slid into index
                        // i, and GetLength is re-read on each pass as the list shrinks.
                        i--;
                    }
                }
            }

            // проверить установлено ли приложение
            public bool IsAppInstalled(string bundleID)
            {
                AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");


                Debug.Log(" ********LaunchOtherApp ");


                // Asks Android's package manager, through the current activity, for a launch
                // intent for bundleID. A null result, or an exception from that call, counts as
                // not installed.
                AndroidJavaObject launchIntent = null;
                try
                {
                    launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
                }
                catch (Exception ex)
                {
                    Debug.Log("exception" + ex.Message);
                }

                packageManager.Dispose();
                ca.Dispose();
                up.Dispose();
                if (launchIntent == null)
                    return false;

                launchIntent.Dispose();
                return true;
            }
        }
    }
}
