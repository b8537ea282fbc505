/*
 * Handles one ball-skin button in the selection list. Its num indexes BallSelect.balls and names
 * the texture loaded from Resources. Clicking an open ball applies that texture to the shared
 * material and the main ball. Clicking a locked ball buys it if the "PlayerCoin" PlayerPrefs value
 * covers the price; otherwise a not-enough-money text shows for one second. The static
 * ScrollPanel.activeButton records which button shows the selector highlight, and price badges are
 * shown or hidden only through their alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MyButton : MonoBehaviour
{        
    public int num;
    private Transform selectText;
    private Transform moneyText;
    public string standartText = "SELECT THE BALL";
    public Material prefab;
    void Start()
    {
        // Both texts are children of the shared ball select menu, so every button caches the same
        // pair; Soccer.Instance must already be set, which Soccer's Awake does.
        selectText = Soccer.Instance.BallSelectMenu.transform.Find("Text1");
        moneyText = Soccer.Instance.BallSelectMenu.transform.Find("Text2");
        moneyText.gameObject.SetActive(false);
        selectText.gameObject.SetActive(true);
    }
    public void ApplyNewMaterial()
    {
        if (BallSelect.balls[num].isOpen == true)
        {
            SetUnactivePrice();
            // The texture is named by the index as a string, e.g. ball 3 loads "3"; ScrollPanel
            // later matches this name to find the selected button, and changing the shared
            // Material affects every renderer using it.
            prefab.mainTexture = Resources.Load("" + num, typeof(Texture2D)) as Texture2D;
            Soccer.Instance.mainBall.GetComponent<MeshRenderer>().material = prefab;
            // The previous button's selector is hidden before this one becomes active, so at most
            // one highlight is visible.
            if (ScrollPanel.activeButton != null)
            {
                ScrollPanel.activeButton.GetComponent<MyButton>().UnactiveSlectSprite();
            }
            ScrollPanel.activeButton = gameObject;
            if (transform.Find("selector") != false)
            {
                // The selector is shown by alpha 255 here and hidden by alpha 0 in
                // UnactiveSlectSprite, rather than by toggling its GameObject.
                transform.Find("selector").GetComponent<Image>().color = new Color(255, 255, 255, 255);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerCoin") >= BallSelect.balls[num].price)
            {
                // After buying, the texture goes into the shared material and this button becomes
                // active; the main ball's renderer is reassigned only in the open-ball branch
                // above.
                BuyBall();
                prefab.mainTexture = Resources.Load("" + num, typeof(Texture2D)) as Texture2D;
                if (ScrollPanel.activeButton != null)
                {
                    ScrollPanel.activeButton.GetComponent<MyButton>().UnactiveSlectSprite();
                }
                ScrollPanel.activeButton = gameObject;
                if (transform.Find("selector") != false)
                {
                    transform.Find("selector").GetComponent<Image>().color = new Color(255, 255, 255, 255);
                }
                SetUnactivePrice();
            }
            else
            {
                // Not enough coins: the coroutine swaps the prompt texts for one second.
                StartCoroutine(NotEnoughMoney());
            }
        }
    }
    public void UnactiveSlectSprite()
    {
        if (transform.Find("selector") != false)
        {
            transform.Find("selector").GetComponent<Image>().color = new Color(255, 255, 255, 0);
        }
    }
    public void DrawButtonPrice()
    {
        transform.Find("PriceOnButton").Find("PriceText").GetComponent<Text>().text = BallSelect.balls[num].price.ToString();
    }
    public void BuyBall()
    {
        // Rechecks both coins and lock state, so a call for an unaffordable or already open ball
        // changes nothing; e.g. 120 coins and price 100 opens the ball and leaves 20.
        if (PlayerPrefs.GetInt("PlayerCoin") >= BallSelect.balls[num].price && BallSelect.balls[num].isOpen == false)
        {
            BallSelect.balls[num].isOpen = true;
            PlayerPrefs.SetInt("PlayerCoin", PlayerPrefs.GetInt("PlayerCoin") - BallSelect.balls[num].price);
        }
    }
    public void SetActivePrice()
    {
        // A locked ball's badge, price text and coin icon are made opaque, the button image is
        // greyed to half brightness, and the price text is filled in.
        if (transform.Find("PriceOnButton") != false)
        {
            transform.Find("PriceOnButton").GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }
        if (transform.Find("PriceOnButton").Find("PriceText") != false)
        {
            transform.Find("PriceOnButton").Find("PriceText").GetComponent<Text>().color = new Color(255, 255, 255, 255);
        }
        if (transform.Find("PriceOnButton").Find("Coin") != false)
        {
            transform.Find("PriceOnButton").Find("Coin").GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }
        transform.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        DrawButtonPrice();
    }
    /// <summary>
    /// Reverses SetActivePrice: the badge parts become transparent and the button image goes back
    /// to full white.
    /// </summary>
    public void SetUnactivePrice()
    {
        if (transform.Find("PriceOnButton") != false)
        {
            transform.Find("PriceOnButton").GetComponent<Image>().color = new Color(255, 255, 255, 0);
        }
        if (transform.Find("PriceOnButton").Find("PriceText") != false)
        {
            transform.Find("PriceOnButton").Find("PriceText").GetComponent<Text>().color = new Color(255, 255, 255, 0);
        }
        if (transform.Find("PriceOnButton").Find("Coin") != false)
        {
            transform.Find("PriceOnButton").Find("Coin").GetComponent<Image>().color = new Color(255, 255, 255, 0);
        }
        GetComponent<Image>().color = new Color(1f, 1f, 1f, 1);
        
    }
    /// <summary>
    /// The money text replaces the select prompt, and the prompt returns after one second of scaled
    /// time.
    /// </summary>
    public IEnumerator NotEnoughMoney()
    {
        moneyText.gameObject.SetActive(true);
        selectText.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        moneyText.gameObject.SetActive(false);
        selectText.gameObject.SetActive(true);
        yield break;
    }
}
