/*
 * Drives the game in process with Program.Command strings such as "click Play", "hit target" or
 * "wait 1.2", and checks its objects and the lines it prints, such as "sound: whistle". Launch
 * captures Console output, points the save folder at a new temp directory and relaunches: every
 * writable static of the game's assembly is reset and its type initializers rerun, so each test
 * starts like a fresh process, while files under dir stay readable by a later Relaunch. Console,
 * environment and statics are process-wide, so the assembly attribute turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh launch of the player's scene, with its own persistentDataPath,
/// and drives it with the player's commands.
/// </summary>
public abstract class Launch
{
    /// <summary>
    /// The one kick gesture all tests use; ASwipeKicksTheRestingBall shows it gives a resting ball
    /// a positive z force.
    /// </summary>
    protected const string Kick = "swipe 540 400 600 1400";
    /// <summary>
    /// xUnit builds a new instance per test, so every test gets its own folder; the trailing '/'
    /// lets tests append file names directly, as in dir + "myballs.dat".
    /// </summary>
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "soccer-tests", Guid.NewGuid().ToString("N")) + "/";
    readonly StringWriter output = new StringWriter();

    protected Launch()
    {
        Console.SetOut(output);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        // Cleared because environment variables are process-wide: a proxy or package list set by
        // PromoTests must not reach the other tests' launches.
        Environment.SetEnvironmentVariable("http_proxy", null);
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", null);
        Relaunch();
    }

    /// <summary>
    /// Launches the player as a new process would: the game's static fields start over.
    /// </summary>
    protected static void Relaunch()
    {
        // Open generic types are skipped, as their static fields cannot be read or set without
        // type arguments.
        foreach (Type type in typeof(Soccer).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            // Constants have no storage and static readonly fields refuse SetValue once
            // initialized; the rerun initializer below assigns readonly fields again.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                // Every remaining field returns to its default, as before first use: a static int
                // becomes 0 and a static reference becomes null.
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null)
            {
                // A dynamic method that only calls the type initializer reruns its field
                // initializers and static constructor body now; the last argument skips visibility
                // checks so the private initializer may be called.
                DynamicMethod initializer = new DynamicMethod("Initialize", null, Type.EmptyTypes, type.Module, true);
                ILGenerator il = initializer.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                initializer.Invoke(null, null);
            }
        }
        // The game starts only after every type has been reset, so it sees defaults rather than
        // the previous launch's values.
        Program.Launch();
    }

    protected static Soccer Game
    {
        get { return Soccer.Instance; }
    }

    protected string Printed
    {
        get { return output.ToString(); }
    }

    protected string Do(params string[] commands)
    {
        // Remembering the length first makes the result hold only these commands' output: if 120
        // characters were printed before, the text from index 120 on is returned.
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Program.Command(command);
        }
        return output.ToString().Substring(from);
    }

    protected string Shot(string zone)
    {
        // The 1.2 s wait outlasts the ball's reset, which tests see between 0.9 s and 1.1 s after
        // a hit, so the next Shot starts from a resting ball.
        return Do(Kick, "hit " + zone, "wait 1.2");
    }

    protected static string Text(GameObject g)
    {
        return g.GetComponent<Text>().text;
    }

    protected static string BallTexture
    {
        get { return Game.mainBall.GetComponent<MeshRenderer>().material.mainTexture.name; }
    }
}

public class GameTests : Launch
{
    [Fact]
    public void LaunchShowsTheStartMenuAndParksTheBall()
    {
        // Printed holds only the launch's output here, as no command has run yet.
        Assert.Contains("ad: preload interstitial", Printed);
        Assert.True(Game.StartMenu.activeSelf);
        Assert.False(Game.GameOverMenu.activeSelf || Game.BallSelectMenu.activeSelf || Game.RateGameMenu.activeSelf || Game.PauseMenu.activeSelf || Game.dynTarget.activeSelf);
        Assert.Equal("BEST: 0", Text(Game.BestScore));
        Assert.Equal(-30f, Game.mainBall.transform.position.z);
    }

    [Fact]
    public void PlayStartsAGame()
    {
        string printed = Do("click Play");
        Assert.True(Game.GameMenu.activeSelf && Game.dynTarget.activeSelf && !Game.StartMenu.activeSelf);
        Assert.Equal(-20f, Game.mainBall.transform.position.z);
        Assert.Equal("3", Text(Game.countObject));
        Assert.Contains("sound: whistle", printed);
    }

    [Fact]
    public void ASwipeKicksTheRestingBall()
    {
        string printed = Do("click Play", Kick);
        Rigidbody body = Game.mainBall.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        Assert.True(body.force.z > 0);
        Assert.Contains("sound: kick", printed);
    }

    [Fact]
    public void TheTargetGivesTenAndItsCentreTwenty()
    {
        Do("click Play");
        Shot("target");
        Assert.Equal(10, Soccer.score);
        // No wait follows this hit, so the score already reads 30 = 10 + 20 and the centre effect
        // has not expired.
        Do(Kick, "hit center");
        Assert.Equal("-30-", Text(Game.Score));
        Assert.NotNull(GameObject.Find("CenterEffect(Clone)"));
    }

    [Fact]
    public void AShotOutsideTheCentreLosesABallACentreHitWinsOneAndTheBallComesBackAfterASecond()
    {
        Do("click Play", Kick, "hit target", "wait 0.9");
        // A target hit outside the centre costs a ball, 3 becoming 2, and the ball is not yet back
        // at rest at 0.9 s.
        Assert.Equal(2, Game.countBall);
        Assert.False(Game.mainBall.GetComponent<Rigidbody>().isKinematic);
        Do("wait 0.2");
        Assert.True(Game.mainBall.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(-20f, Game.mainBall.transform.position.z);
        Assert.Contains("refused", Do("hit none"));
        Shot("center");
        // The centre hit wins the lost ball back: 2 becomes 3.
        Assert.Equal("3", Text(Game.countObject));
    }

    [Fact]
    public void FiftyPointsPayOneCoinOncePerHitAndTheRestCarriesOver()
    {
        Do("click Play");
        Shot("center");
        Shot("center");
        Shot("center");
        // Three centre hits make 60 points: one coin for 50, and 10 carry over.
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal(10, Soccer.scoreToCoin);
        Soccer.scoreToCoin += 50;
        Do("wait 0.5");
        Assert.Equal("1", Game.gameCoins.text);
        Shot("target");
        // That hit brings 60 + 10 = 70 yet pays only one coin and leaves 20, while adding points
        // without a hit paid nothing.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal(20, Soccer.scoreToCoin);
    }

    [Fact]
    public void TheLastBallEndsTheGameWithTheRatePromptFirstAndKeepsTheBestScore()
    {
        Do("click Play");
        // A target hit and two misses use up the three balls.
        Shot("target");
        Shot("none");
        Shot("none");
        // The first game over asks for a rating before the game-over menu appears.
        Assert.True(Game.RateGameMenu.activeSelf);
        Assert.False(Game.GameOverMenu.activeSelf || Game.dynTarget.activeSelf);
        Do("click Later");
        Assert.True(Game.GameOverMenu.activeSelf);
        Assert.Equal("SCORE: 10", Game.goScore.text);
        Relaunch();
        Assert.Equal("BEST: 10", Text(Game.BestScore));
    }

    [Fact]
    public void RatingOpensTheStoreAndIsNeverAskedAgain()
    {
        Assert.Contains("open: market://", Do("click RateUs"));
        Do("click Play");
        Shot("none");
        Shot("none");
        Shot("none");
        Assert.Contains("open: market://", Do("click Rate"));
        Assert.True(Game.GameOverMenu.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isRate"));
        Do("click Restart");
        Shot("none");
        Shot("none");
        Shot("none");
        Assert.False(Game.RateGameMenu.activeSelf);
        Assert.True(Game.GameOverMenu.activeSelf);
    }

    [Fact]
    public void PauseContinueMenuRestartAndQuit()
    {
        Do("click Play", Kick, "click Pause");
        // Pausing stops time and refuses kicks until Continue.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.PauseMenu.activeSelf);
        Assert.Contains("refused", Do(Kick));
        Do("click Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.GameMenu.activeSelf && !Game.PauseMenu.activeSelf);
        Do("click Pause", "click Menu", "wait 0.2");
        Assert.True(Game.StartMenu.activeSelf && !Game.PauseMenu.activeSelf && !Game.dynTarget.activeSelf);
        Do("click Play", "wait 1.1");
        Assert.True(Game.mainBall.GetComponent<Rigidbody>().isKinematic);
        Shot("none");
        Shot("none");
        Shot("none");
        Do("click Later", "click Restart");
        Assert.True(Game.GameMenu.activeSelf && !Game.GameOverMenu.activeSelf);
        Assert.Equal("3", Text(Game.countObject));
        Shot("none");
        Shot("none");
        Shot("none");
        Do("click Menu", "wait 0.2");
        Assert.True(Game.StartMenu.activeSelf);
        Do("click Quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void TheShopTiltsTheCameraAndListsNineBallsWithPricesOnLockedOnes()
    {
        PlayerPrefs.SetInt("PlayerCoin", 7);
        string screen = Do("click Shop", "wait 0.5", "show");
        // The third argument compares to three decimal places; the tilt is reached within the 0.5
        // s wait.
        Assert.Equal(28f, Camera.main.transform.rotation.eulerAngles.x, 3);
        Assert.Equal(9, ScrollPanel.buttons.Count(b => b != null));
        Assert.Contains("Ball1 [b1]\n        selector\n      Ball2", screen);
        Assert.Single(Regex.Matches(screen, "selector"));
        Assert.Equal(8, Regex.Matches(screen, "PriceText: 10").Count);
        Assert.Contains("  Coins: 7", screen);
        Do("click Back", "wait 0.5");
        Assert.True(Game.StartMenu.activeSelf && !Game.BallSelectMenu.activeSelf);
        Assert.Equal(0f, Camera.main.transform.rotation.eulerAngles.x, 3);
    }

    [Fact]
    public void ALockedBallIsBoughtWhenCoinsCoverItAndAnOpenOneGoesOntoTheBall()
    {
        PlayerPrefs.SetInt("PlayerCoin", 12);
        Do("click Shop", "wait 0.5", "click Ball3");
        Assert.True(BallSelect.balls[2].isOpen);
        // Ball3 costs 10, so 12 coins leave 2, and buying also puts it on the ball.
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal("2", BallTexture);
        // Splitting on the names keeps only the text between Ball3 and Ball4, which shows no price
        // once bought.
        Assert.DoesNotContain("PriceText", Do("show").Split("Ball3")[1].Split("Ball4")[0]);
        Do("click Ball1");
        Assert.Equal("0", BallTexture);
        Assert.Same(ScrollPanel.buttons[0], ScrollPanel.activeButton);
    }

    [Fact]
    public void BoughtBallsAreSavedOnQuitAndLoadedAtLaunch()
    {
        PlayerPrefs.SetInt("PlayerCoin", 10);
        Do("click Shop", "wait 0.5", "click Ball4", "quit");
        // Quitting writes the bought balls to myballs.dat in dir; the next launch reads them back,
        // Ball4 being index 3, while Ball5 stays locked.
        Assert.True(File.Exists(Path.Combine(dir, "myballs.dat")));
        Relaunch();
        Assert.True(BallSelect.balls[3].isOpen);
        Assert.False(BallSelect.balls[4].isOpen);
    }

    [Fact]
    public void TheSoundChoiceIsSavedAndTurningSoundOnIsHeard()
    {
        Do("click Sound", "quit");
        Relaunch();
        Assert.True(SoundManager.instance.off.activeSelf);
        Assert.DoesNotContain("sound:", Do("click Play"));
        Do("click Pause", "click Menu", "wait 0.2", "click Sound");
        Assert.True(SoundManager.instance.on.activeSelf);
        Assert.Contains("sound: whistle", Do("click Play"));
    }

    [Fact]
    public void TheTutorialShowsTwoPagesThenTheMenu()
    {
        Do("click Tutorial");
        Assert.True(Game.tut1.activeSelf && !Game.tut2.activeSelf && !Game.StartMenu.activeSelf);
        Do("click Next");
        Assert.True(Game.tut2.activeSelf && !Game.tut1.activeSelf);
        Do("click Next", "wait 0.2");
        Assert.True(Game.StartMenu.activeSelf && !Game.TutorialScreen.activeSelf && Game.tut1.activeSelf);
    }

    [Fact]
    public void LocalizedTextsFollowTheLanguage()
    {
        Do("click Shop");
        GameObject prompt = Game.BallSelectMenu.transform.Find("Text1").gameObject;
        Assert.Equal("SELECT THE BALL", Text(prompt));
        LanguageManager.Instance.ChangeLanguage("ru");
        Assert.Equal("ВЫБЕРИ МЯЧ", Text(prompt));
    }

    [Fact]
    public void ACorruptSaveEndsInACrashReportWithinASecond()
    {
        File.WriteAllText(dir + "myballs.dat", "not a list of balls");
        Relaunch();
        // The unreadable file makes loading throw a SerializationException, reported as a crash
        // within 0.5 s.
        Assert.Contains("crash report: Exception:SerializationException", Do("wait 0.5"));
    }

    [Fact]
    public void ASpawnedEffectIsRemovedAfterItsLifetime()
    {
        Do("click Play", Kick, "hit target");
        Assert.NotNull(GameObject.Find("TargetEffect(Clone)"));
        Do("wait 1.1");
        // The hit effect is gone 1.1 s later, so its lifetime ends within that time.
        Assert.Null(GameObject.Find("TargetEffect(Clone)"));
    }
}
