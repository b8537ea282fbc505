/*
 * Runs the game's menus and rounds as a singleton kept across scene loads. Start picks the
 * language, resets state and shows the start menu. startGame and restartGame reset the score and
 * ball count, enable swipe input and the target, and respawn the main ball. Update refreshes the
 * coin and score texts, turns score into coins, and ends the round when countBall reaches zero.
 * Static flags and scores are shared with scripts such as DynamicTarget, and coins, best score, ad
 * count and rating state persist in PlayerPrefs.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Soccer : MonoBehaviour
{
    public GameObject soccerBall;
    public GameObject controlPanel;
    public static bool gameOver;
    public static bool startMenu;
    public static bool inGame;
    /// <summary>
    /// DynamicTarget sets this on each scoring hit and AddCoin clears it, so at most one coin is
    /// awarded per hit.
    /// </summary>
    public static bool coinUp = true;
    public GameObject mainBall;
    public ParticleSystem coinEffect;
    public GameObject GameOverMenu;
    public GameObject StartMenu;
    public GameObject GameMenu;
    public GameObject PauseMenu;
    public GameObject BallSelectMenu;
    public GameObject Score;
    public GameObject BestScore;
    public GameObject RateGameMenu;
    public GameObject CrossPromoButton;
    public Text goScore;
    public Text goCoins;
    public Text mainMenuCoins;
    public Text gameCoins;
    public GameObject countObject;
    public GameObject dynTarget;
    public static int score;
    /// <summary>
    /// countBall is the live count for the round; ResetGameResult refills it from CountBall.
    /// </summary>
    public int countBall;
    public int CountBall;
    public bool ads;
    public static int scoreToCoin;
    /// <summary>
    /// Points of scoreToCoin needed for one coin.
    /// </summary>
    public int price = 50;
    private Transform spawnpoint;
    /// <summary>
    /// Parking spots for the ball; posInvisible puts it out of view while menus are shown.
    /// </summary>
    private Vector3 posVisible = new Vector3(0f, 0.957f, -20);
    private Vector3 posInvisible = new Vector3(0f, 0.957f, -30);
    public Camera mainCamera;
    public Material ballMaterial;
    private static Soccer instance;
    public GameObject TutorialScreen;
    public GameObject tut1;
    public GameObject tut2;
    public static Soccer Instance
    {
        get { return instance; }
    }
    public void Awake()
    {
        // The first instance is kept across scene loads; any later copy destroys itself at once,
        // so Instance always refers to the first.
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            LanguageManager.Instance.ChangeLanguage("ru");
        }
        else
        {
            LanguageManager.Instance.ChangeLanguage("en");
        }
        if (!PlayerPrefs.HasKey("ads"))
        {
            PlayerPrefs.SetInt("ads", 0);
        }
        // Reset because PauseInGame sets the time scale to 0.
        Time.timeScale = 1;
        dynTarget.SetActive(false);
        score = 0;
        spawnpoint = GameObject.Find("spawnpoint").transform;
        AdSDK.PreloadInterstitialAd();
        BestScore.GetComponent<Text>().text = "BEST: " + PlayerPrefs.GetInt("Best(soccer)");
        Score.SetActive(false);
        startMenu = true;
        gameOver = false;
        StartMenu.SetActive(true);
        GameOverMenu.SetActive(false);
        BallSelectMenu.SetActive(false);
        RateGameMenu.SetActive(false);
        PauseMenu.SetActive(false);
        // Swipe input stays off until startGame or restartGame turns it on.
        controlPanel.GetComponent<Image>().raycastTarget = false;
		mainBall.transform.position = posInvisible;
    }
    void Update()
    {
        mainMenuCoins.text = PlayerPrefs.GetInt("PlayerCoin").ToString();
        gameCoins.text = PlayerPrefs.GetInt("PlayerCoin").ToString();
        if (!gameOver && !startMenu)
        {
            // Coins are converted only while playing and only once some score exists.
            if (scoreToCoin >= price && score != 0)
            {
                AddCoin();
            }
            Score.GetComponent<Text>().text = "-" + score + "-";
            countObject.GetComponent<Text>().text = countBall.ToString();
        }
        // Setting gameOver right away makes this block run once per round; restartGame clears the
        // flag.
        if (countBall <= 0 && gameOver == false)
        {
            // SeeAds runs before ads is set to true here, so it uses the flag left from the
            // previous game over.
            SeeAds();
            gameOver = true;
            ads = true;
            GameOverMenu.SetActive(true);
            GameMenu.SetActive(false);
            BestScore.SetActive(true);
            if (score > PlayerPrefs.GetInt("Best(soccer)"))
            {
                PlayerPrefs.SetInt("Best(soccer)", score);
            }
            BestScore.GetComponent<Text>().text = "BEST: " + PlayerPrefs.GetInt("Best(soccer)");
            goScore.text = "SCORE: " + score.ToString();
            goCoins.text = PlayerPrefs.GetInt("PlayerCoin").ToString();
            CheckBeforeGameOver();
        }
        if (gameOver && dynTarget.activeSelf)
        {
                  dynTarget.SetActive(false);
        }
    }
    void SeeAds()
        {
        if (ads)
        {
            PlayerPrefs.SetInt("ads", PlayerPrefs.GetInt("ads") + 1);
            // Counts eligible game overs; e.g. when the count goes from 4 to 5, 5 % 5 == 0, so it
            // resets to 0 and an interstitial is shown.
            if (PlayerPrefs.GetInt("ads") % 5 == 0 && PlayerPrefs.GetInt("ads") != 0)
            {
                PlayerPrefs.SetInt("ads", 0);
                AdSDK.ShowInterstitialAd();
                ads = false;
            }
        }
    }
    void CheckBeforeGameOver()
                {
        // The rate prompt appears at most once: never after isRate is 1, and SeeRateUs is set to 1
        // once it has been shown.
        if (PlayerPrefs.GetInt("isRate") != 1)
        {
            if (PlayerPrefs.GetInt("SeeRateUs") == 0)
            {
                GameOverMenu.SetActive(false);
                RateGameMenu.SetActive(true);
                if (dynTarget.activeSelf)
                {
                    dynTarget.SetActive(false);
                }
                PlayerPrefs.SetInt("SeeRateUs", 1);
            }
        }
        
    }
    /// <summary>
    /// After one second the ball returns to the spawn point, kinematic, so physics leaves it still
    /// until ControlPanel launches it; clearing hasTriggered lets its next target exit score.
    /// </summary>
    public IEnumerator spawnBall()
    {
        yield return new WaitForSeconds(1);
        mainBall.transform.position = spawnpoint.position;
        mainBall.GetComponent<Rigidbody>().isKinematic = false;
        mainBall.GetComponent<Rigidbody>().isKinematic = true;
        mainBall.GetComponent<SoccerBall>().hasTriggered = false;
    }
    /// <summary>
    /// Creates an extra ball from the prefab only while a game is running.
    /// </summary>
    public void spawnBall(Vector3 position)
    {
        if ((!gameOver) && (inGame))
        {
            Instantiate(soccerBall, position, spawnpoint.rotation);
        }
    }
    public void startGame()
    {
        controlPanel.GetComponent<Image>().raycastTarget = true;
        StartMenu.SetActive(false);
        BestScore.SetActive(false);
        GameMenu.SetActive(true);
        dynTarget.SetActive(true);
        startMenu = false;
        restartGame();
        ResetGameResult();
        inGame = true;
        Score.SetActive(true);
        spawnBall();
        // The ball is placed at once, and restartGame's coroutine resets it again one second
        // later.
        mainBall.transform.position = spawnpoint.position;
        SoundManager.instance.PlaySound(SoundManager.instance.whistle);
    }
    public void GoToBallSelect()
    {
        controlPanel.GetComponent<Image>().raycastTarget = false;
        StartMenu.SetActive(false);
        GameMenu.SetActive(false);
        PauseMenu.SetActive(false);
        BallSelectMenu.SetActive(true);
        // Tilts the camera down to the selection view and moves the ball out of sight.
        StartCoroutine(CameraDown());
    }
    public void quitGame()
    {
        Application.Quit();
    }
    public void restartGame()
    {
        ResetGameResult();
        gameOver = false;
        GameOverMenu.SetActive(false);
        inGame = true;
        GameMenu.SetActive(true);
        dynTarget.SetActive(true);
        StartCoroutine(spawnBall());
        controlPanel.GetComponent<Image>().raycastTarget = true;
        mainBall.GetComponent<MeshRenderer>().material = ballMaterial;
    }
    public void GoToMenu()
    {
        controlPanel.GetComponent<Image>().raycastTarget = false;
        inGame = false;
        BestScore.SetActive(false);
        dynTarget.SetActive(false);
        GameMenu.SetActive(false);
        GameOverMenu.SetActive(false);
        PauseMenu.SetActive(false);
        TutorialScreen.SetActive(false);
        BallSelectMenu.SetActive(false);
        StartCoroutine(WaitAndActiveMenu());
    }
    public void ExitBallSelectMenu()
    {
        StartCoroutine(CameraUp());
        // Returns to the start menu if no game is running, otherwise back to the pause menu.
        if (inGame == false)
        {
            GoToMenu();
        }
        else
        {
            BallSelectMenu.SetActive(false);
            PauseMenu.SetActive(true);
        }
    }
    IEnumerator WaitAndActiveMenu()
    {
        // The delay uses scaled time, which is why GoToMenuFromPause sets the time scale to 1
        // before calling GoToMenu.
        yield return new WaitForSeconds(0.1f);
        StartMenu.SetActive(true);
    }
    public void CloseCrossPromo()
    {
        CrossPromoButton.SetActive(false);
    }
    public void PauseInGame()
    {
        controlPanel.GetComponent<Image>().raycastTarget = false;
        // A time scale of 0 freezes physics and scaled-time coroutines until ContinueGame sets it
        // back to 1.
        Time.timeScale = 0;
        GameMenu.SetActive(false);
        PauseMenu.SetActive(true);
    }
    public void ContinueGame()
    {
        controlPanel.GetComponent<Image>().raycastTarget = true;
        Time.timeScale = 1;
        GameMenu.SetActive(true);
        PauseMenu.SetActive(false);
    }
    public void GoToMenuFromPause()
    {
        Time.timeScale = 1;
        GoToMenu();
    }
    public void AddCoin()
    {
        // One coin per call, and the remainder carries over; e.g. scoreToCoin 120 with price 50
        // gives one coin, leaves 70, and waits for the next hit to set coinUp.
        if (scoreToCoin >= price && coinUp == true && score != 0)
        {
            PlayerPrefs.SetInt("PlayerCoin", PlayerPrefs.GetInt("PlayerCoin") + 1);
            goCoins.text = PlayerPrefs.GetInt("PlayerCoin").ToString();
            Instantiate(coinEffect, new Vector3(0f, 0f, 0f), Quaternion.Euler(-90, 0, 0));
            scoreToCoin -= price;
            coinUp = false;
        }
    }
    public void ResetGameResult()
    {
        score = 0;
        scoreToCoin = 0;
        countBall = CountBall;
        Score.GetComponent<Text>().text = "-0-";
    }
    public IEnumerator CameraDown()
    {
        // When called during a game, the time scale is restored and the ball is reset to a
        // kinematic, untriggered state before it is parked out of view.
        if (inGame == true)
        {
            Time.timeScale = 1;
            mainBall.transform.position = spawnpoint.position;
            mainBall.GetComponent<Rigidbody>().isKinematic = false;
            mainBall.GetComponent<Rigidbody>().isKinematic = true;
            mainBall.GetComponent<SoccerBall>().hasTriggered = false;
        }
        mainBall.transform.position = posInvisible;
        // Rotates the camera 2 degrees around x per physics step, up to 14 steps (28 degrees in
        // all).
        for (int i = 0; i < 14; i++)
        {
            if (mainCamera.transform.rotation.x <= 40)
            {
                yield return new WaitForFixedUpdate();
                mainCamera.transform.Rotate(new Vector3(2f, 0f, 0f));
            }
        }
        if (inGame == true)
        {
            mainBall.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    /// <summary>
    /// The reverse of CameraDown: 14 steps of -2 degrees, and during a game the ball is shown at
    /// posVisible and then made kinematic again.
    /// </summary>
    public IEnumerator CameraUp()
    {
        if (inGame == true)
        {
            Time.timeScale = 1;
            mainBall.GetComponent<Rigidbody>().isKinematic = false;
            mainBall.transform.position = posVisible;
        }
        for (int i = 0; i < 14; i++)
        {
            yield return new WaitForFixedUpdate();
            mainCamera.transform.Rotate(new Vector3(-2f, 0f, 0f));
        }
        if (inGame == true)
        {
            mainBall.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    public void RateUs()
    {
        Application.OpenURL("market://details?id=YOUR_APP_ID");
    }
    public void RateApp()
    {
        Application.OpenURL("market://details?id=YOUR_APP_ID");
        // Setting isRate to 1 stops CheckBeforeGameOver from showing the prompt again.
        PlayerPrefs.SetInt("isRate", 1);
        RateGameMenu.SetActive(false);
        GameOverMenu.SetActive(true);
    }
    public void LaterRate()
    {
        RateGameMenu.SetActive(false);
        GameOverMenu.SetActive(true);
    }
    public void StartTutorial()
    {
        TutorialScreen.SetActive(true);
        StartMenu.SetActive(false);
        tut1.SetActive(true);
        tut2.SetActive(false);
    }
    public void NextTut()
    {
        // Two tutorial pages: the first click shows page two, the second returns to the menu and
        // resets the pages for next time.
        if (tut1.activeSelf)
        {
            tut1.SetActive(false);
            tut2.SetActive(true);
        }
        else if (tut2.activeSelf)
        {
            GoToMenu();
            tut1.SetActive(true);
            tut2.SetActive(false);
        }
    }
}   
