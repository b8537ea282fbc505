/*
 * Checks further game rules on the Launch harness, and the cross promo against a local server.
 * PromoServer runs a Python script on a free loopback port as an xUnit class fixture shared by all
 * PromoTests, which point http_proxy at it, name an installed package and relaunch.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using SolsaNex.CrossPromo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Launch
{
    [Fact]
    public void ARussianSystemLanguageSelectsRussian()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // Changed before Relaunch so the launch reads it, and restored in finally so later tests
        // keep the original culture.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            Relaunch();
            Do("click Shop");
            Assert.Equal("ВЫБЕРИ МЯЧ", Text(Game.BallSelectMenu.transform.Find("Text1").gameObject));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void ABallAlreadyCountedScoresNothing()
    {
        Do("click Play", Kick, "hit target", "hit target");
        // The second report for the same ball is ignored: the score stays 10 and one ball is lost,
        // not two.
        Assert.Equal(10, Soccer.score);
        Assert.Equal(2, Game.countBall);
    }

    [Fact]
    public void ASecondSwipeInFlightAddsNoForce()
    {
        Do("click Play", Kick);
        Vector3 force = Game.mainBall.GetComponent<Rigidbody>().force;
        Assert.Contains("sound: kick", Do("swipe 100 100 900 1800"));
        // The second swipe still plays the kick sound but leaves the force unchanged.
        Assert.Equal(force, Game.mainBall.GetComponent<Rigidbody>().force);
    }

    [Fact]
    public void EveryFifthGameOverShowsAnInterstitialAndResetsTheCount()
    {
        Do("click Play");
        for (int game = 1; game <= 5; game++)
        {
            string printed = Shot("none") + Shot("none") + Shot("none");
            Assert.Equal(game == 5, printed.Contains("ad: show interstitial"));
            if (game == 1)
            {
                // Only the first game over shows the rating prompt; after Later the rest go
                // straight to the menu.
                Do("click Later");
            }
            Do("click Restart");
        }
        // The fifth game over shows the ad and sets the count in ads back to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ads"));
    }

    [Fact]
    public void AfterLaterTheNextGameOverShowsTheMenuDirectly()
    {
        Do("click Play");
        Shot("none");
        Shot("none");
        Shot("none");
        Do("click Later", "click Restart");
        Shot("none");
        Shot("none");
        Shot("none");
        Assert.True(Game.GameOverMenu.activeSelf && !Game.RateGameMenu.activeSelf);
    }

    [Fact]
    public void ALockedBallIsRefusedWithoutCoinsAndTheShortageTextGoesAfterASecond()
    {
        PlayerPrefs.SetInt("PlayerCoin", 9);
        Do("click Shop", "wait 0.5", "click Ball2");
        Transform shop = Game.BallSelectMenu.transform;
        Assert.False(BallSelect.balls[1].isOpen);
        Assert.Equal(9, PlayerPrefs.GetInt("PlayerCoin"));
        // Nine coins fall short of the price of 10: nothing is bought and Text2 replaces Text1 for
        // about a second.
        Assert.True(shop.Find("Text2").gameObject.activeSelf && !shop.Find("Text1").gameObject.activeSelf);
        Do("wait 1");
        Assert.True(shop.Find("Text1").gameObject.activeSelf && !shop.Find("Text2").gameObject.activeSelf);
    }

    [Fact]
    public void AFailedPromoDownloadHidesThePromoAfterThreeSeconds()
    {
        Do("wait 2.9");
        Assert.True(Game.CrossPromoButton.activeInHierarchy);
        Do("wait 0.2");
        // The promo is still up at 2.9 s and gone by 3.1 s, with no exception printed.
        Assert.False(Game.CrossPromoButton.activeInHierarchy);
        Assert.DoesNotContain("Exception", Printed);
    }

    [Fact]
    public void AnUnhandledDirectoryNotFoundExceptionIsOnlyLogged()
    {
        // Thrown and caught first so the exception has a stack trace; the handlers then run as for
        // an uncaught exception, without ending the process.
        try
        {
            throw new DirectoryNotFoundException("no save folder");
        }
        catch (Exception e)
        {
            ExceptionHandling.RaiseAppDomainUnhandledExceptionEvent(e);
        }
        Do("wait 1");
        Assert.Contains("no save folder", Printed);
        Assert.DoesNotContain("crash report", Printed);
    }
}

/// <summary>
/// The promo server replacement, reached through the proxy setting on 127.0.0.1.
/// </summary>
public sealed class PromoServer : IDisposable
{
    public readonly string Proxy;
    readonly Process process;

    public PromoServer()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 makes the system pick a free port; the listener stops so the server can bind it.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs")))
        {
            // BaseDirectory ends with a separator, which is trimmed first; otherwise
            // GetDirectoryName would return the same folder and the walk would not advance.
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        process = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs", "promo", "server.py") + " " + port) { RedirectStandardError = true });
        Proxy = "http://127.0.0.1:" + port;
        // Polls up to 50 times, 100 ms apart; if the server never answers, the constructor returns
        // anyway.
        for (int i = 0; i < 50 && !Connects(port); i++)
        {
            Thread.Sleep(100);
        }
    }

    static bool Connects(int port)
    {
        try
        {
            new TcpClient("127.0.0.1", port).Dispose();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    public void Dispose()
    {
        process.Kill();
    }
}

public class PromoTests : Launch, IClassFixture<PromoServer>
{
    public PromoTests(PromoServer server)
    {
        // The base constructor already launched without these settings, so the game is relaunched
        // to see them, then given 0.1 s before each test.
        Environment.SetEnvironmentVariable("http_proxy", server.Proxy);
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", "com.example.farm");
        Relaunch();
        Do("wait 0.1");
    }

    [Fact]
    public void ThePromoShowsAnEnabledAppNotInstalledAndAClickOpensItsLink()
    {
        // Compared after sorting so order does not matter; com.example.farm, given as installed,
        // is not listed.
        Assert.Equal(new[] { "com.example.chess", "com.example.rocket" }, JsonParcer.Instance.crossPromo.apps.Select(a => a.package).OrderBy(p => p));
        Image picture = Program.Find("Promo").GetComponent<Image>();
        Assert.True(picture.enabled);
        GameObject late = GameObject.Instantiate(picture.gameObject);
        Do("wait 0.1");
        Assert.True(late.GetComponent<Image>().enabled);
        // The store link ends in the shown picture's sprite name.
        Assert.Contains("open: market://details?id=com.example." + picture.sprite.name, Do("click Promo"));
        Assert.False(Game.CrossPromoButton.activeSelf);
    }

    [Fact]
    public void TheCrossClosesThePromo()
    {
        // The cross refuses a click right after launch and closes the promo after 3 s more.
        Assert.Contains("refused", Do("click Cross"));
        Do("wait 3", "click Cross");
        Assert.False(Game.CrossPromoButton.activeSelf);
    }
}
