// The game's three scenes, built in code since the scene files are not here: each object is named
// after the field that holds it, parented as the screen is, with the values a scene holds. Sprites
// and clips are blank placeholders.
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Player.Load clears the object list before it calls a builder, so every load builds a fresh
    /// set of objects.
    /// </summary>
    public static void Register()
    {
        Player.scenes["Splash"] = Splash;
        Player.scenes["MainMenu"] = MainMenu;
        Player.scenes["GamePlay"] = GamePlay;
    }

    /// <summary>
    /// The GameObject constructor adds the object to Player.objects. Creation order is therefore
    /// the order in which Frame sends Awake, Start and Update. An object built inactive is woken on
    /// the first frame it is active in the hierarchy.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent != null)
        {
            o.transform.SetParent(parent.transform);
        }
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => New(name, parent).AddComponent<T>();

    static void Splash()
    {
        var splash = Add<SplashScreen>("SplashScreen");
        // The clip goes on the SplashScreen's own object, so GetComponent<AudioSource> on the
        // splash finds it.
        splash.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
        splash.Logo = Add<Image>("Logo", splash.gameObject);
        // Image fill starts at 1, so the logo is set empty here.
        splash.Logo.fillAmount = 0;
    }

    static void MainMenu()
    {
        var menu = Add<MainMenuScript>("MainMenuScript");
        menu.audioSource = Add<AudioSource>("audioSource");
        menu.buttonClick_Sound = new AudioClip();
        menu.exitDialog = New("exitDialog", null, false);
        var rotate = Add<SimpleRotate>("SimpleRotate");
        // SimpleRotateTurnsItsObjectEachFrame expects one second to add 60 × z × speed, here 120,
        // to the z angle.
        rotate.z = 1;
        rotate.speed = 2;
    }

    static void GamePlay()
    {
        var play = Add<GamePlayScript>("GamePlayScript");
        var over = play.gameOverScript = Add<GameOverScript>("gameOverScript");
        var shop = Add<FidgetsUpgrade>("FidgetsUpgrade");
        // One GamePlayScript instance is shared by the game-over panel, the shop and, below, the
        // spinner.
        over.gamePlayScript = shop.gamePlayScript = play;
        play.needToRotate = true;
        play.spinFixedSpeed = 60;
        play.GP_AudioSource = shop.GP_AudioSource = Add<AudioSource>("GP_AudioSource");
        over.GO_AudioSource = Add<AudioSource>("GO_AudioSource");
        play.buttonClick_Clip = shop.buttonClick_Clip = over.buttonClick_Clip = new AudioClip();
        // The same clip object is shared, and the game-over test checks this identity on
        // GP_AudioSource.
        play.GO_Track = over.GO_Track_Clip = new AudioClip();
        shop.unlocking_Clip = new AudioClip();
        // The saved "bg" value counts from 1: the tests expect bg 2 to show sprite index 1.
        play.background_Sprites = new[] { new Sprite { name = "bg1" }, new Sprite { name = "bg2" }, new Sprite { name = "bg3" } };

        play.gp_Bg_Image = Add<Image>("gp_Bg_Image");
        play.fedgets = New("fedgets");
        var fidget = play.fedgets.AddComponent<Fidgets>();
        fidget.gamePlayScript = play;
        // Fidgets, its AudioSource and BladeTrigger sit on one object, so the OnTriggerEnter that
        // BladeTrigger sends reaches Fidgets.
        fidget.spinHit_Audio = play.fedgets.AddComponent<AudioSource>();
        fidget.spinHit_Clip = new AudioClip();
        play.fedgets.AddComponent<BladeTrigger>();
        play.totalCoin_Text = Add<Text>("totalCoin_Text");
        play.totalSpin_Text = Add<Text>("totalSpin_Text");
        play.currentSpin_Text = Add<Text>("currentSpin_Text");
        play.totalSwipeLeft_Text = Add<Text>("totalSwipeLeft_Text");
        play.spinSpeed_Text = Add<Text>("spinSpeed_Text");
        play.speedBar_Image = Add<Image>("speedBar_Image");
        play.OffTo3DView = New("OffTo3DView");
        // These buttons are children of OffTo3DView, so hiding that object hides all of them in
        // the hierarchy.
        play.ThreeDView_Button = New("ThreeDView_Button", play.OffTo3DView);
        play.backGrounds_Button = New("backGrounds_Button", play.OffTo3DView);
        // This list must be the first child of backGrounds_Button, because the tests reach it with
        // GetChild(0).
        New("backgroundList", play.backGrounds_Button, false);
        play.upgrade_Button = New("upgrade_Button", play.OffTo3DView);
        play.simpleRotation_Image = New("simpleRotation_Image");
        play.t3DRotation_Image = New("t3DRotation_Image", null, false);
        play.back_Button = New("back_Button", null, false);
        play.touchPad = Add<Touchpad>("touchPad");

        // Its children stay inactive in the hierarchy, and so are not woken, until the panel is
        // shown.
        over.gameOver_UI = New("gameOver_UI", null, false);
        play.go_Bg_Image = Add<Image>("go_Bg_Image", over.gameOver_UI);
        over.finalSpins_Text = Add<Text>("finalSpins_Text", over.gameOver_UI);
        over.finalCoin_Text = Add<Text>("finalCoin_Text", over.gameOver_UI);
        over.totalSpins_Text = Add<Text>("totalSpins_Text", over.gameOver_UI);
        over.bestSpins_Text = Add<Text>("bestSpins_Text", over.gameOver_UI);

        play.upgrade_UI = New("upgrade_UI", null, false);
        play.upgrade_Canvas = New("upgrade_Canvas", null, false);
        play.upgrade_Camera = New("upgrade_Camera", null, false);
        play.UpG_Bg_Image = Add<Image>("UpG_Bg_Image", play.upgrade_UI);
        play.upgradeCoin_Text = Add<Text>("upgradeCoin_Text", play.upgrade_UI);
        // Each array holds ten slots, filled one index at a time by the loop below.
        shop.fidgets = new GameObject[10];
        shop.buyButtons = new GameObject[10];
        shop.SelectButtons = new GameObject[10];
        shop.spinnerImages = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // The spinners are children of fedgets, so hiding fedgets hides every spinner.
            shop.fidgets[i] = New("fidgets[" + i + "]", play.fedgets);
            shop.spinnerImages[i] = New("spinnerImages[" + i + "]", play.upgrade_UI);
            shop.buyButtons[i] = New("buyButtons[" + i + "]", play.upgrade_UI);
            shop.SelectButtons[i] = New("SelectButtons[" + i + "]", play.upgrade_UI, false);
        }
        // A RectTransform replaces the object's Transform, so tikImage is that object's transform.
        // SetParent starts the tick under the first spinner image.
        shop.tikImage = New("tikImage").AddComponent<RectTransform>();
        shop.tikImage.SetParent(shop.spinnerImages[0].transform);
        shop.areYouSure = New("areYouSure", play.upgrade_UI, false);
        shop.lockedDialog = New("lockedDialog", play.upgrade_UI, false);
    }
}
