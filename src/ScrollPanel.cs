/*
 * Builds the ball selection list when the scene starts. For each index from 0 to COUNT-1 with a
 * sprite in Resources, it creates a button under content and gives it that index. The button whose
 * number matches the current ball material's texture name is highlighted and stored as
 * activeButton, and locked balls get a price badge. The coin text is refreshed every physics step.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScrollPanel : MonoBehaviour {
    public static int COUNT = 9;  
    public static GameObject[] buttons = new GameObject[COUNT*3];
    public GameObject content;
    public GameObject buttonPrefab;
    public Material ballPrefab;
    public static GameObject activeButton;
    public Text ballselectCoins;
    public Text ballselectCoinsInGame;
    void Start () {
        for (int i = 0; i < COUNT; i++)
        {
            // Sprite names are 1-based, so index 0 uses "b1"; if a sprite is missing, that index
            // gets no button and its array slot stays null.
            Sprite tex = Resources.Load<Sprite>("b" + (i + 1));
            if (tex != null)
                {
                buttons[i] = Instantiate(buttonPrefab);
                RectTransform rt = buttons[i].GetComponent<RectTransform>();
                rt.SetParent(content.transform, false);
                buttons[i].GetComponent<MyButton>().num = i;
                buttons[i].transform.GetComponent<Image>().sprite = tex;
                if (buttons[i].transform.Find("selector") != false)
                {
                    // MyButton names the material's texture after the ball index, so a texture
                    // named "4" marks button 4 as active.
                    if (ballPrefab.mainTexture.name == i.ToString())
                    {
                        buttons[i].transform.Find("selector").GetComponent<Image>().color = new Color(255, 255, 255, 255);
                        activeButton = buttons[i];
                    }
                    else
                    {
                        buttons[i].transform.Find("selector").GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    }
                }
                if (BallSelect.balls[i].isOpen == false)
                {
                    buttons[i].GetComponent<MyButton>().SetActivePrice();
                }
                else
                {
                    buttons[i].GetComponent<MyButton>().SetUnactivePrice();
                }
            }
        }
    }
    void FixedUpdate()
    {
        // PlayerPrefs is read every FixedUpdate, so purchases show in the coin text without any
        // explicit refresh call.
        ballselectCoins.GetComponent<Text>().text = PlayerPrefs.GetInt("PlayerCoin").ToString();
    }
}
