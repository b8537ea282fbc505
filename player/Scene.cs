// The host's part (no Unity scene file is here): builds the game's scene as the editor would hold
// it, every object, reference and inspector value the scripts need, buttons wired to their methods.
using SmartLocalization.Editor;
using SolsaNex.CrossPromo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    static GameObject Make(string name, Transform parent, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.SetParent(parent, false);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    static Transform Panel(string name, Transform parent, bool active)
    {
        GameObject g = Make(name, parent, typeof(RectTransform), typeof(Image));
        g.SetActive(active);
        return g.transform;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Press(string name, Transform parent, UnityAction action)
    {
        Button button = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        if (action != null)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    static ParticleSystem Effect(string name)
    {
        GameObject effect = Make(name, null, typeof(ParticleSystem), typeof(DestroyParticles));
        effect.GetComponent<DestroyParticles>().lifetime = 1f;
        Host.Prefab(effect);
        return effect.GetComponent<ParticleSystem>();
    }

    static AudioSource Source(string name)
    {
        return Make(name, null, typeof(AudioSource)).GetComponent<AudioSource>();
    }

    public static void Build()
    {
        // First, so it hears the exceptions of the others' Awake.
        Make("CrashReporter", null, typeof(CrashReporter));
        Camera camera = Make("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 1.5f, -26f);
        Soccer soccer = Make("Soccer", null, typeof(Soccer)).GetComponent<Soccer>();
        SoundManager sound = Make("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.soundSource = Source("SoundSource");
        sound.musicSource = Source("MusicSource");
        sound.stadiumSource = Source("StadiumSource");
        sound.hitBall = new AudioClip { name = "kick" };
        sound.whistle = new AudioClip { name = "whistle" };
        BallSelect ballSelect = Make("BallSelect", null, typeof(BallSelect)).GetComponent<BallSelect>();
        Make("CrossPromoManager", null, typeof(CrossPromoManager));
        Transform spawnpoint = Make("spawnpoint", null).transform;
        spawnpoint.position = new Vector3(0f, 0.957f, -20f);

        Material ballMaterial = new Material { name = "Ball", mainTexture = Resources.Load<Texture2D>("0") };
        GameObject ball = Make("Ball", null, typeof(Rigidbody), typeof(Collider), typeof(MeshRenderer), typeof(SoccerBall));
        ball.tag = "mainBall";
        ball.GetComponent<Rigidbody>().isKinematic = true;
        ball.GetComponent<MeshRenderer>().material = ballMaterial;
        GameObject ballPrefab = Make("SoccerBall", null, typeof(Rigidbody), typeof(Collider), typeof(MeshRenderer), typeof(SoccerBall));
        Host.Prefab(ballPrefab);

        ParticleSystem effect1 = Effect("TargetEffect");
        ParticleSystem effect2 = Effect("CenterEffect");
        GameObject target = Make("Target", null, typeof(Collider), typeof(DynamicTarget));
        GameObject center = Make("Center", target.transform, typeof(Collider), typeof(DynamicTarget));
        foreach (DynamicTarget zone in new[] { target.GetComponent<DynamicTarget>(), center.GetComponent<DynamicTarget>() })
        {
            zone.effect1 = effect1;
            zone.effect2 = effect2;
            zone.soccer = soccer;
            zone.dynTarget = target;
        }
        center.GetComponent<DynamicTarget>().addScore = DynamicTarget.OptionsList.center;
        center.GetComponent<DynamicTarget>().isNoMoving = true;
        Make("Goal", null, typeof(Collider), typeof(Target)).GetComponent<Target>().soccer = soccer;

        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        ControlPanel control = Make("ControlPanel", canvas, typeof(RectTransform), typeof(Image), typeof(ControlPanel)).GetComponent<ControlPanel>();
        control.speedCoefficient = 5f;
        control.Force = 50;

        Transform start = Panel("StartMenu", canvas, true);
        Press("Play", start, soccer.startGame);
        Press("Shop", start, soccer.GoToBallSelect);
        Press("Tutorial", start, soccer.StartTutorial);
        Press("RateUs", start, soccer.RateUs);
        Press("Quit", start, soccer.quitGame);
        Transform soundButton = Press("Sound", start, sound.SoundButton).transform;
        sound.on = Add<Image>("SoundOn", soundButton).gameObject;
        sound.off = Add<Image>("SoundOff", soundButton).gameObject;
        soccer.mainMenuCoins = Label("Coins", start);
        Transform promo = Make("CrossPromoButton", start, typeof(RectTransform)).transform;
        CrossPromoObject promoObject = Press("Promo", promo, null).gameObject.AddComponent<CrossPromoObject>();
        promoObject.ButtonCP = promo.gameObject;
        promoObject.waitText = Label("Wait", promo, "LOADING...").gameObject;
        Button cross = Press("Cross", promo, promoObject.ClosePromo);
        cross.onClick.AddListener(soccer.CloseCrossPromo);
        promoObject.cross = cross.gameObject;

        Transform game = Panel("GameMenu", canvas, false);
        Press("Pause", game, soccer.PauseInGame);
        soccer.countObject = Label("Balls", game).gameObject;
        soccer.gameCoins = Label("Coins", game);
        Transform pause = Panel("PauseMenu", canvas, false);
        Press("Continue", pause, soccer.ContinueGame);
        Press("Menu", pause, soccer.GoToMenuFromPause);
        Press("Shop", pause, soccer.GoToBallSelect);
        Transform gameOver = Panel("GameOverMenu", canvas, false);
        Press("Restart", gameOver, soccer.restartGame);
        Press("Menu", gameOver, soccer.GoToMenu);
        soccer.goScore = Label("Score", gameOver);
        soccer.goCoins = Label("Coins", gameOver);
        Transform rate = Panel("RateGameMenu", canvas, false);
        Press("Rate", rate, soccer.RateApp);
        Press("Later", rate, soccer.LaterRate);
        Transform tutorial = Panel("TutorialScreen", canvas, false);
        GameObject tut1 = Label("Page1", tutorial, "SWIPE OVER THE FIELD TO KICK THE BALL").gameObject;
        GameObject tut2 = Label("Page2", tutorial, "TARGET 10, CENTRE 20 AND A BALL BACK").gameObject;
        Press("Next", tutorial, soccer.NextTut);

        Transform shop = Panel("BallSelectMenu", canvas, false);
        foreach (string key in new[] { "SelectBall", "NotEnoughCoins" })
        {
            Make(key == "SelectBall" ? "Text1" : "Text2", shop, typeof(RectTransform), typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>().localizedKey = key;
        }
        Press("Back", shop, soccer.ExitBallSelectMenu);
        ScrollPanel scroll = Add<ScrollPanel>("Scroll", shop);
        scroll.content = Make("Content", scroll.transform, typeof(RectTransform));
        scroll.ballPrefab = ballMaterial;
        scroll.ballselectCoins = Label("Coins", shop);
        ballSelect.panel = scroll;

        GameObject button = Make("BallButton", null, typeof(RectTransform), typeof(Image), typeof(Button), typeof(MyButton));
        button.GetComponent<MyButton>().prefab = ballMaterial;
        button.GetComponent<Button>().onClick.AddListener(button.GetComponent<MyButton>().ApplyNewMaterial);
        Add<Image>("selector", button.transform);
        Transform price = Add<Image>("PriceOnButton", button.transform).transform;
        Label("PriceText", price);
        Add<Image>("Coin", price);
        Host.Prefab(button);
        scroll.buttonPrefab = button;

        soccer.soccerBall = ballPrefab;
        soccer.controlPanel = control.gameObject;
        soccer.mainBall = ball;
        soccer.coinEffect = Effect("CoinEffect");
        soccer.GameOverMenu = gameOver.gameObject;
        soccer.StartMenu = start.gameObject;
        soccer.GameMenu = game.gameObject;
        soccer.PauseMenu = pause.gameObject;
        soccer.BallSelectMenu = shop.gameObject;
        soccer.Score = Label("Score", canvas).gameObject;
        soccer.BestScore = Label("BestScore", canvas).gameObject;
        soccer.RateGameMenu = rate.gameObject;
        soccer.CrossPromoButton = promo.gameObject;
        soccer.dynTarget = target;
        soccer.countBall = soccer.CountBall = 3;
        soccer.ads = true;
        soccer.mainCamera = camera;
        soccer.ballMaterial = ballMaterial;
        soccer.TutorialScreen = tutorial.gameObject;
        soccer.tut1 = tut1;
        soccer.tut2 = tut2;
    }
}
