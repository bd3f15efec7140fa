/*
 * Drives the game through Program.Run, the way the host does, and checks it through the components
 * that Player.Find returns, the prefs file and the captured console output. Player, Input,
 * MoPubManager.ready and GameConstants.isGameOver are static and outlive a test. The constructor
 * therefore resets what the tests depend on, and each test starts in the main menu. Helpers turn
 * common actions into host commands. Play opens the game, Swipes does whole swipes, and Shown and
 * Backgrounds gather what the assertions compare.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh install: a new prefs file, the splash, and then the main menu.
public class GameTests : IDisposable
{
    /// <summary>
    /// The output starts empty, so assertions can compare it exactly with the lines printed by a
    /// test's commands.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // A new temp file is empty, so the prefs read as an empty dictionary, as on a first
        // launch.
        PlayerPrefs.path = Path.GetTempFileName();
        GameConstants.isGameOver = false;
        Console.SetOut(output);
        Program.Start("Splash");
        // The 258 frames pass the splash and the load of MainMenu.
        Run("wait 4.3");
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// Returns the first component of that type in the current scene, or null.
    /// </summary>
    static T Find<T>() where T : Component => (T)Player.Find(typeof(T).Name);

    static GamePlayScript Play()
    {
        // The 30 frames cover the click sound and the scene load; 0.3 s is not enough.
        Run("click MainMenuScript.PlayButton_OnClick", "wait 0.5");
        return Find<GamePlayScript>();
    }

    /// <summary>
    /// Each swipe takes three frames: press, one drag frame of the given length, and release.
    /// </summary>
    static void Swipes(int count, int distance)
    {
        for (int i = 0; i < count; i++)
        {
            Run("down 0 0", "move " + distance + " 0", "up");
        }
    }

    /// <summary>
    /// Indices whose object is active itself, whatever its parents.
    /// </summary>
    static int[] Shown(GameObject[] objects) => Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf).ToArray();

    static Image[] Backgrounds(GamePlayScript play) => new[] { play.gp_Bg_Image, play.go_Bg_Image, play.UpG_Bg_Image };

    [Fact]
    public void SplashFillsTheLogoPlaysItsSoundLoadsBothAdsAndOpensTheMainMenu()
    {
        // Clearing lets the assertion show that the splash itself loads both ad units.
        MoPubManager.ready.Clear();
        Program.Start("Splash");
        var splash = Find<SplashScreen>();
        Run("wait 0.5");
        Assert.Equal(0.375f, splash.Logo.fillAmount, 0.01f);
        Assert.True(splash.GetComponent<AudioSource>().isPlaying);
        Run("wait 3.6");
        Assert.Equal(1, splash.Logo.fillAmount);
        Assert.Equal(new[] { MoPubManager.interstitial_MM, MoPubManager.interstitial_GO }, MoPubManager.ready);
        Assert.Equal("Splash", Player.scene);
        Run("wait 0.2");
        Assert.Equal("MainMenu", Player.scene);
    }

    [Fact]
    public void FirstLaunchSeedsTheProgressAndALaterLaunchKeepsIt()
    {
        // A first launch seeds these values.
        Assert.Equal(new[] { 99, 0, 0, 1, 0, 1 }, new[] { "totalcoin", "totalspin", "bestspin", "fidget0", "selectedfidget", "bg" }.Select(k => PlayerPrefs.GetInt(k)));
        PlayerPrefs.SetInt("totalcoin", 150);
        Program.Start("Splash");
        Run("wait 4.3");
        Assert.Equal(150, PlayerPrefs.GetInt("totalcoin"));
    }

    [Fact]
    public void PlayOpensTheGameAfterTheClickSound()
    {
        Run("click MainMenuScript.PlayButton_OnClick", "wait 0.3");
        Assert.Equal("MainMenu", Player.scene);
        Run("wait 0.2");
        Assert.Equal("GamePlay", Player.scene);
    }

    [Fact]
    public void ExitButtonAndBackKeyOpenTheDialogWithTheMenuAd()
    {
        var menu = Find<MainMenuScript>();
        Run("click MainMenuScript.ExitButton_OnClick");
        Assert.True(menu.exitDialog.activeSelf);
        // Showing an ad removes its unit from ready, so the Contains assertion means it was loaded
        // again.
        Assert.Equal("ad interstitial_MM\n", output.ToString());
        Assert.Contains(MoPubManager.interstitial_MM, MoPubManager.ready);
        Run("click MainMenuScript.NoExit_OnClick");
        Assert.False(menu.exitDialog.activeSelf);
        Run("key Escape");
        Assert.True(menu.exitDialog.activeSelf);
        Run("click MainMenuScript.YesExit_OnClick");
        Assert.True(Player.quit);
    }

    [Fact]
    public void RateUsAndMoreAppsOpenTheStoreFromTheMenuAndTheGameOverPanel()
    {
        Run("click MainMenuScript.RateUsButton_OnClick", "click MainMenuScript.MoreAppsButton_OnClick");
        Play();
        Run("click GameOverScript.RateusButton_OnClick", "click GameOverScript.MoreAppsButton_OnClick");
        var links = new[] { "market://details?id=" + Application.identifier, "market://search?q=pub:" + Application.companyName };
        Assert.Equal(links.Concat(links), output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void GamePlayOpensWithTheSavedProgress()
    {
        PlayerPrefs.SetInt("totalcoin", 150);
        PlayerPrefs.SetInt("totalspin", 12);
        PlayerPrefs.SetInt("bg", 2);
        PlayerPrefs.SetInt("fidget3", 1);
        PlayerPrefs.SetInt("selectedfidget", 3);
        var play = Play();
        var shop = Find<FidgetsUpgrade>();
        Assert.Equal(new[] { "150", "150", "12", "5", "0" }, new[] { play.totalCoin_Text, play.upgradeCoin_Text, play.totalSpin_Text, play.totalSwipeLeft_Text, play.currentSpin_Text }.Select(t => t.text));
        // With bg 2, every background shows sprite index 1.
        Assert.All(Backgrounds(play), image => Assert.Same(play.background_Sprites[1], image.sprite));
        Assert.Equal(new[] { 3 }, Shown(shop.fidgets));
        Assert.Same(shop.spinnerImages[3].transform, shop.tikImage.parent);
        // Slot 0 is owned from the seeded "fidget0", and slot 3 was set above.
        Assert.Equal(new[] { 0, 3 }, Shown(shop.SelectButtons));
        Assert.Equal(new[] { 1, 2, 4, 5, 6, 7, 8, 9 }, Shown(shop.buyButtons));
    }

    [Fact]
    public void ASwipeSpinsTheSpinnerUntilItSlowsToAStop()
    {
        var play = Play();
        Run("down 0 0", "move 300 0");
        // A single drag frame of 300 sets the displayed speed and the bar.
        Assert.Equal("300 MPH", play.spinSpeed_Text.text);
        Assert.Equal(0.6f, play.speedBar_Image.fillAmount, 0.001f);
        Assert.All(new[] { play.ThreeDView_Button, play.backGrounds_Button, play.upgrade_Button }, button => Assert.False(button.activeSelf));
        Run("wait 0.5");
        // Holding still for 30 frames lowers the force.
        Assert.True(play.force < 300);
        Run("move 600 0", "move 900 0");
        Assert.InRange(play.force, 500, 600);
        Run("up");
        // The release uses one swipe: 5 becomes 4.
        Assert.Equal("4", play.totalSwipeLeft_Text.text);
        Assert.True(play.fedgets.transform.localEulerAngles.z > 0);
        // 45 s is 2700 frames.
        Run("wait 45");
        Assert.Equal("0 MPH", play.spinSpeed_Text.text);
    }

    [Fact]
    public void EveryFourTriggerHitsCountASpinAndACoin()
    {
        var play = Play();
        Swipes(1, 60);
        Run("wait 5");
        // BladeTrigger sends one hit per 90°, so full turns are z / 360.
        int turns = (int)(play.fedgets.transform.localEulerAngles.z / 360);
        Assert.True(turns > 0);
        Assert.Equal(new[] { turns, turns, turns }, new[] { play.currentSpins, play.currentCoins, PlayerPrefs.GetInt("totalspin") });
        Assert.Equal(turns.ToString(), play.totalSpin_Text.text);
    }

    [Fact]
    public void HitsInThe3DViewCountNothing()
    {
        var play = Play();
        Run("click GamePlayScript.LookInto_3D");
        for (int i = 0; i < 4; i++)
        {
            // The hits are sent directly, bypassing BladeTrigger.
            play.fedgets.SendMessage("OnTriggerEnter", new Collider());
        }
        Assert.Equal(0, play.currentSpins);
    }

    [Fact]
    public void GameOverComesOnceWhenTheSpinDiesWithNoSwipeLeft()
    {
        var play = Play();
        var over = play.gameOverScript;
        // Five weak swipes use up every swipe. The strong sixth swipe then adds no force.
        Swipes(5, 30);
        float force = play.force;
        Swipes(1, 300);
        Assert.True(play.force < force);
        Assert.Equal("0", play.totalSwipeLeft_Text.text);
        Assert.False(GameConstants.isGameOver);
        Run("wait 12");
        int spins = play.currentSpins;
        Assert.True(GameConstants.isGameOver && spins > 0);
        Assert.Same(play.GO_Track, play.GP_AudioSource.clip);
        Assert.Equal(0.35f, play.GP_AudioSource.volume);
        Assert.True(play.GP_AudioSource.isPlaying);
        Assert.False(play.fedgets.activeSelf);
        Assert.True(over.gameOver_UI.activeSelf);
        // The final coins are the seeded 99 plus one per spin.
        Assert.Equal(new[] { spins, 99 + spins, spins, spins }.Select(n => n.ToString()), new[] { over.finalSpins_Text, over.finalCoin_Text, over.totalSpins_Text, over.bestSpins_Text }.Select(t => t.text));
        Assert.Equal(spins, PlayerPrefs.GetInt("bestspin"));
        Assert.Contains(MoPubManager.interstitial_GO, MoPubManager.ready);
        // A second later the coins are saved and the game-over ad is shown once.
        Run("wait 1");
        Assert.Equal(99 + spins, PlayerPrefs.GetInt("totalcoin"));
        Assert.Equal("ad interstitial_GO\n", output.ToString());
    }

    [Fact]
    public void RestartOpensANewGameAndHomeTheMainMenu()
    {
        var play = Play();
        Swipes(5, 0);
        // Six frames let the pending scene load.
        Run("click GameOverScript.RestartButton_OnClick", "wait 0.1");
        var again = Find<GamePlayScript>();
        Assert.NotSame(play, again);
        Assert.Equal(5, again.leftSwipe);
        Assert.False(GameConstants.isGameOver);
        Swipes(5, 0);
        Run("click GameOverScript.HomeButton_OnClick");
        Assert.False(GameConstants.isGameOver);
        Assert.Equal("MainMenu", Player.scene);
    }

    [Fact]
    public void The3DViewTurnsTheSpinnerWithTheTouchpadInsteadOfSwiping()
    {
        var play = Play();
        Run("click GamePlayScript.LookInto_3D");
        Assert.False(play.OffTo3DView.activeSelf || play.simpleRotation_Image.activeSelf);
        Assert.True(play.back_Button.activeSelf && play.t3DRotation_Image.activeSelf);
        Swipes(1, 10);
        Run("down 0 0", "move 0 20", "up");
        // The horizontal drag of 10 turns y by -10, and the vertical drag of 20 turns x by 20.
        Assert.Equal(new Vector3(20, -10, 0), play.fedgets.transform.localEulerAngles);
        Assert.Equal(0, play.force);
        Assert.Equal(5, play.leftSwipe);
        Run("click GamePlayScript.BackFrom3D");
        Assert.False(play.T3DView || play.back_Button.activeSelf || play.t3DRotation_Image.activeSelf);
        Assert.True(play.OffTo3DView.activeSelf && play.simpleRotation_Image.activeSelf);
        Assert.Equal(new Vector3(0, 0, 0), play.fedgets.transform.localEulerAngles);
    }

    [Fact]
    public void TheBackgroundListTogglesAndAPickIsShownAndSaved()
    {
        var play = Play();
        var list = play.backGrounds_Button.transform.GetChild(0).gameObject;
        Run("click GamePlayScript.BackGroundButton_OnClick");
        Assert.True(list.activeSelf);
        Run("click GamePlayScript.BackGroundButton_OnClick");
        Assert.False(list.activeSelf);
        Run("click GamePlayScript.SelectedBackground 3");
        Assert.All(Backgrounds(play), image => Assert.Same(play.background_Sprites[2], image.sprite));
        Assert.Equal(3, PlayerPrefs.GetInt("bg"));
    }

    [Fact]
    public void TheUpgradeScreenHidesTheSpinnerAndStopsSwiping()
    {
        var play = Play();
        Run("click GamePlayScript.Upgrade_Fedgets");
        Assert.True(play.upgrade_UI.activeSelf && play.upgrade_Canvas.activeSelf && play.upgrade_Camera.activeSelf);
        Assert.False(play.fedgets.activeSelf);
        Swipes(1, 300);
        Assert.Equal(0, play.force);
        Assert.Equal(5, play.leftSwipe);
        Run("click GamePlayScript.BackFromUpGrade");
        Assert.False(play.upgrade_UI.activeSelf || play.upgrade_Canvas.activeSelf || play.upgrade_Camera.activeSelf);
        Assert.True(play.fedgets.activeSelf);
    }

    [Fact]
    public void BuyingNeedsAtLeastThePriceAndAConfirmation()
    {
        var play = Play();
        var shop = Find<FidgetsUpgrade>();
        // The price is 300: 299 opens the locked dialog, and 300 asks for confirmation.
        PlayerPrefs.SetInt("totalcoin", 299);
        Run("click FidgetsUpgrade.purchasedFedget 1");
        Assert.True(shop.lockedDialog.activeSelf);
        Assert.False(shop.areYouSure.activeSelf);
        Run("click FidgetsUpgrade.OkLockedButton_OnClick");
        Assert.False(shop.lockedDialog.activeSelf);
        PlayerPrefs.SetInt("totalcoin", 300);
        Run("click FidgetsUpgrade.purchasedFedget 1");
        Assert.True(shop.areYouSure.activeSelf);
        Run("click FidgetsUpgrade.NoButton_OnClick");
        Assert.False(shop.areYouSure.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("fidget1"));
        Run("click FidgetsUpgrade.purchasedFedget 1", "click FidgetsUpgrade.YesButton_OnClick");
        Assert.False(shop.areYouSure.activeSelf);
        // Buying at exactly 300 leaves 0 coins.
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("fidget1"), PlayerPrefs.GetInt("totalcoin") });
        Assert.Equal(new[] { "0", "0" }, new[] { play.totalCoin_Text.text, play.upgradeCoin_Text.text });
        Assert.Equal(new[] { 0, 1 }, Shown(shop.SelectButtons));
        Assert.DoesNotContain(1, Shown(shop.buyButtons));
    }

    [Fact]
    public void SelectingShowsOnlyThatSpinnerMovesTheTickAndSavesIt()
    {
        Play();
        var shop = Find<FidgetsUpgrade>();
        Run("click FidgetsUpgrade.SelectButton_OnClick 2");
        Assert.Equal(new[] { 2 }, Shown(shop.fidgets));
        Assert.Same(shop.spinnerImages[2].transform, shop.tikImage.parent);
        Assert.Equal(2, PlayerPrefs.GetInt("selectedfidget"));
    }

    [Fact]
    public void SimpleRotateTurnsItsObjectEachFrame()
    {
        var rotate = Find<SimpleRotate>();
        var before = rotate.transform.localEulerAngles;
        Run("wait 1");
        var after = rotate.transform.localEulerAngles;
        // The per-second change is 60 frames times the axis times speed.
        Assert.Equal(new Vector3(60 * rotate.x * rotate.speed, 60 * rotate.y * rotate.speed, 60 * rotate.z * rotate.speed), new Vector3(after.x - before.x, after.y - before.y, after.z - before.z));
    }
}
