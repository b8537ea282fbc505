/*
 * Keeps one static array of Ball records shared by every instance, filling it on Awake from a
 * binary file in persistent storage, or with defaults when that file is absent, and writing it
 * back on quit or whenever SaveData is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class BallSelect : MonoBehaviour
{
    public const int COUNT = 9;
    public ScrollPanel panel;

    public static Ball[] balls = new Ball[COUNT];

    // Use this for initialization
    void Awake ()
    {
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "myballs.dat")))
        {
            for (int i = 0; i < COUNT; i++)
            {
                // Each default ball takes its index as id and name, with only ball 0 getting true
                // for both flags.
                balls[i] = new Ball(i, i.ToString(), 10, i == 0, i == 0);
            }
        }
        else
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream fs = new FileStream(Path.Combine(Application.persistentDataPath, "myballs.dat"), FileMode.OpenOrCreate))
            {
                // Replaces the whole array, so its length comes from the file, not COUNT.
                balls = (Ball[])bf.Deserialize(fs);
            }
        }
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    public void SaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream fs = new FileStream(Path.Combine(Application.persistentDataPath, "myballs.dat"), FileMode.OpenOrCreate))
        {
            // Writes the static array, including any changes made since loading.
            bf.Serialize(fs, BallSelect.balls);
        }
    }
}
