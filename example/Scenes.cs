// The game's scenes by build index, built as the Unity editor's scene files would hold them:
// every field that a script uses is wired, and all art is a blank placeholder sprite.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each private builder below makes one scene's objects, and Register stores the builders in
/// Player.scenes by build index. Objects come into being through Make, whose GameObject constructor
/// adds them to Player.objects. Press records each button's click target in clicks as it goes, so
/// the order of calls inside a builder is the order in which objects are created.
/// </summary>
public static class Scenes {
    // the publisher's server: GAME_SERVER_URL, else the server stand-in on this machine
    public static string Server {
        // The variable is read on every access rather than cached, so Register and the Promo scene
        // each see the value current when they run. When GAME_SERVER_URL is unset, the local
        // fallback is used.
        get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080"; }
    }

    // what the scenes' buttons call, by scene: "SCENE OBJECT METHOD"
    public static readonly HashSet<string> clicks = new HashSet<string>();

    /// <summary>
    /// Register overwrites WebServices.ServerUrl with the analytics path under Server, so a post
    /// made before Register runs goes to WebServices' own default. Indexes 0 to 5 are splash, main
    /// menu, game, my cats, promo and level editor.
    /// </summary>
    public static void Register() {
        JLabs.Web.WebServices.ServerUrl = Server + "/api/analytics";
        Player.scenes[0] = Splash;
        Player.scenes[1] = MainMenu;
        Player.scenes[2] = Game;
        Player.scenes[3] = MyCats;
        Player.scenes[4] = Promo;
        Player.scenes[5] = LevelEditor;
    }

    static void Splash() {
        MainCamera();
        GameObject splash = Art("Splash", "splash").gameObject;
        // A SetTrigger("StartGame") on this Animator makes the stub SendMessage OnSytartGame to
        // the MonoBehaviours on the splash object, so the message goes to the scripts added on the
        // next two lines.
        splash.AddComponent<Animator>().events["StartGame"] = "OnSytartGame";
        splash.AddComponent<SplashController>();
        splash.AddComponent<SplashLoader>();
        // The splash carries a MainMenuController flagged isSplash, with endLevel 20, initialLives
        // 5, initialBalls 3, maxBalls 5, lifeReplensihMinutes 1 and treatsTilCatUnlocked 3. The
        // MainMenu scene's controller sets none of these values.
        MainMenuController firstRun = Make("MainMenu").AddComponent<MainMenuController>();
        firstRun.isSplash = true;
        firstRun.endLevel = 20;
        firstRun.initialLives = 5;
        firstRun.initialBalls = 3;
        firstRun.maxBalls = 5;
        firstRun.lifeReplensihMinutes = 1;
        firstRun.treatsTilCatUnlocked = 3;
        Music("MusicManager", "menu_music").AddComponent<MusicManager>();
    }

    static void MainMenu() {
        MainCamera();
        // This object is tagged GameController, like the controller objects of the Game and
        // LevelEditor scenes, so a FindGameObjectWithTag("GameController") in this scene returns
        // the menu object.
        MainMenuController menu = Make("MainMenu", null, "GameController").AddComponent<MainMenuController>();
        // Press returns the button's object, so the tutorial label is made as a child of that
        // button; txtEnableTutorial starts empty.
        menu.txtEnableTutorial = Label("TxtTutorial", "", Press("Tutorial", "MainMenu OnEnableTutorial"));
        Press("Play", "MainMenu OnStartGame");
        Press("MyCats", "MainMenu OnOpenMyCats");
        Press("Promo", "MainMenu OnPromo");
        SignUpController signUp = Make("SignUp").AddComponent<SignUpController>();
        // The free-coins label is a child of the sign-up object itself.
        signUp.signupText = Label("TxtFreeCoins", "", signUp.gameObject);
        Art("Paddle", "paddle").gameObject.AddComponent<PaddleController>();
        Music("MusicManager", "menu_music").AddComponent<MusicManager>();
    }

    static void Game() {
        MainCamera();
        GameObject gc = Make("GameController", null, "GameController");
        GameController game = gc.AddComponent<GameController>();
        Wire(game);
        LevelManager levels = Make("LevelManager").AddComponent<LevelManager>();
        levels.mainImage = Make("Background").AddComponent<Image>();
        levels.bckIMages = new[] { Blank("bg1"), Blank("bg2"), Blank("bg3"), Blank("bg4") };
        // Music is given a null clip name here, so this object's AudioSource holds an unnamed
        // clip, and the three game clips are held on the manager instead.
        MainGameMusicManager music = Music("MainGameMusicManager", null).AddComponent<MainGameMusicManager>();
        music.clip1 = new AudioClip { name = "game_music1" };
        music.clip2 = new AudioClip { name = "game_music2" };
        music.clip3 = new AudioClip { name = "game_music3" };
        game.paddle = Art("Paddle", "paddle").gameObject;
        game.paddle.transform.position = new Vector3(0, -3.5f, 0);
        game.paddle.AddComponent<PaddleController>();
        // btnPipe holds the pipe's Button component at y 5, above the paddle at y -3.5; the
        // tutorial later reaches the pipe's object through btnPipe.gameObject.
        game.btnPipe = Press("Pipe", "GameController OnAddNewBall").GetComponent<Button>();
        game.btnPipe.transform.position = new Vector3(0, 5, 0);
        // In this scene both cats are tagged Cat. The MyCats scene builds the same two cats
        // untagged, so FindGameObjectsWithTag("Cat") finds them only in the Game scene.
        Cat("Cat1", 1, "Whiskers", "Cat");
        Cat("Cat2", 2, "Tiger", "Cat");
        // The Animator and the PanelCatsController share one object tagged PanelCatsController;
        // .gameObject steps back from the Animator to that object for the second AddComponent.
        Make("PanelCats", null, "PanelCatsController").AddComponent<Animator>().gameObject.AddComponent<PanelCatsController>();

        // the end of a level: the panel with its buttons, and the level's cat with its fish
        game.panelEndMenu = Make("PanelEndMenu", game.canvas.gameObject);
        game.btnNextLevel = Press("Next", "GameController OnLoadNextLevel", game.panelEndMenu).GetComponent<Button>();
        Label("TxtNext", "Next Level", game.btnNextLevel.gameObject);
        game.btnRetryLevel = Press("Retry", "GameController OnRetryLevel", game.panelEndMenu).GetComponent<Button>();
        game.txtRetry = Label("TxtRetry", "Retry Level", game.btnRetryLevel.gameObject);
        game.btnSkipLevel = Press("Skip", "GameController OnUse1Skip", game.panelEndMenu).GetComponent<Button>();
        game.txtSkips = Label("TxtSkips", "", game.btnSkipLevel.gameObject);
        Press("MainMenu", "GameController OnMainMenu", game.panelEndMenu);
        CatPanelController catPanel = gc.AddComponent<CatPanelController>();
        catPanel.parentPanel = Make("PanelCat", game.canvas.gameObject);
        catPanel.fishText = Label("TxtFish", "", catPanel.parentPanel);
        game.canvasCompletedGame = Make("CanvasCompletedGame").AddComponent<Canvas>();
        Label("TxtCompleted", "You have completed the game!", game.canvasCompletedGame.gameObject);
        Press("RestartSave", "GameController OnRestartSave", game.canvasCompletedGame.gameObject);
        Press("RestartErase", "GameController OnRestartErase", game.canvasCompletedGame.gameObject);
        // The fader is found by its CanvasFader tag. A "GameOver" trigger on its Animator sends
        // OnNextLevel to the MonoBehaviours on the fader.
        GameObject fader = Make("CanvasFader", null, "CanvasFader");
        fader.AddComponent<Animator>().events["GameOver"] = "OnNextLevel";
        fader.AddComponent<SceneLoader>();

        GameObject canvasLives = Make("CanvasLives");
        canvasLives.AddComponent<AudioSource>().clip = new AudioClip { name = "life" };
        canvasLives.AddComponent<LivesManager>();
        CanvasLivesController lives = canvasLives.AddComponent<CanvasLivesController>();
        lives.txtLivesCount = Label("TxtLives", "", canvasLives);
        lives.txtLivesReplenishCountdown = Label("TxtCountdown", "", canvasLives);
        Coins();
        CanvasShopController shop = Make("CanvasShop").AddComponent<CanvasShopController>();
        Press("OpenShop", "CanvasShop OnOpenShop", shop.gameObject);
        shop.panelShop = Make("PanelShop", shop.gameObject);
        shop.btnBuyLife = Press("BuyLife", "CanvasShop OnBuy1Life", shop.panelShop).GetComponent<Button>();
        shop.txtBuyLife = Label("TxtBuyLife", "Buy 1 Life", shop.btnBuyLife.gameObject);
        shop.btnBuyBall = Press("BuyBall", "CanvasShop OnBuyExtraBallSlot", shop.panelShop).GetComponent<Button>();
        shop.txtBuyBall = Label("TxtBuyBall", "Buy Ball Slot", shop.btnBuyBall.gameObject);
        Press("CloseShop", "CanvasShop OnCloseShop", shop.panelShop);
        // The shop panel is hidden only after its buttons are made under it. Because
        // activeInHierarchy checks each parent, the buttons and labels beneath the panel count as
        // inactive too.
        shop.panelShop.SetActive(false);

        GameObject canvasIAP = Make("CanvasIAP");
        CanvasIAPController store = canvasIAP.AddComponent<CanvasIAPController>();
        Press("OpenIAP", "CanvasIAP OnOpenIAP", canvasIAP);
        store.panelIAP = Make("PanelIAP", canvasIAP);
        // Each buy button gets its label as a child, and every label text starts empty.
        store.txtBuyCoins1 = Label("TxtBuyCoins1", "", Press("BuyCoins1", "CanvasIAP OnBuyCoins1", store.panelIAP));
        store.txtBuyCoins2 = Label("TxtBuyCoins2", "", Press("BuyCoins2", "CanvasIAP OnBuyCoins2", store.panelIAP));
        store.txtBuyCoins3 = Label("TxtBuyCoins3", "", Press("BuyCoins3", "CanvasIAP OnBuyCoins3", store.panelIAP));
        store.txtWatchAd = Label("TxtWatchAd", "", Press("WatchAd", "CanvasIAP OnEarnCoins", store.panelIAP));
        store.debugText = Label("TxtDebug", "", store.panelIAP);
        Press("CloseIAP", "CanvasIAP OnCloseIAP", store.panelIAP);
        store.panelIAP.SetActive(false);
        // Purchaser and AdManager are handed the same debug Text as the store, so all three write
        // to one label.
        canvasIAP.AddComponent<Purchaser>().txtDebug = store.debugText;
        canvasIAP.AddComponent<AdManager>().txtDebug = store.debugText;

        // The Game scene also carries a LevelEditor with the same prefabs. Unlike the LevelEditor
        // scene, it gets no input field or dropdown, so those fields stay unset here.
        gc.AddComponent<LevelEditor>().objectPrefabs = LevelPrefabs();
        TutorialController tutorial = gc.AddComponent<TutorialController>();
        tutorial.tutorialCanvas = Make("CanvasTutorial");
        tutorial.handImage = Picture("Hand", "hand", tutorial.tutorialCanvas);
        // The hand starts at (150, 300), while the two tapping images keep the default origin.
        tutorial.handImage.rectTransform.anchoredPosition = new Vector2(150, 300);
        tutorial.tappingImage = Picture("Tapping", "tapping", tutorial.tutorialCanvas);
        tutorial.tappingUpImage = Picture("TappingUp", "tapping_up", tutorial.tutorialCanvas);
        tutorial.pnlTutorial = Make("PanelTutorial", tutorial.tutorialCanvas);
        tutorial.txtSwipe = Label("TxtSwipe", "Swipe to turn the paddle", tutorial.pnlTutorial);
        tutorial.txtTap = Label("TxtTap", "Tap the pipe to drop a ball", tutorial.pnlTutorial);
        tutorial.btnClose = Press("Close", "GameController CloseTutorial", tutorial.pnlTutorial).GetComponent<Button>();
        tutorial.btnDisableTutorial = Press("DisableTutorial", "GameController OnDisableTutorial", tutorial.pnlTutorial).GetComponent<Button>();
        // These fields point at the paddle and pipe created above, so they must follow them. Set
        // any earlier, goPaggle would get null and game.btnPipe.gameObject would throw.
        tutorial.goPaggle = game.paddle;
        tutorial.goPipe = game.btnPipe.gameObject;
        tutorial.swipeInitPosX = 100;
        tutorial.swipeEndPosx = 620;
        tutorial.moveEndYPos = 900;
        tutorial.swipeSpeed = 400;
        tutorial.tapFlashSpeed = 0.25f;
        tutorial.tapFlashCount = 8;
    }

    static void MyCats() {
        MainCamera();
        MyCatsController myCats = Make("MyCats").AddComponent<MyCatsController>();
        // The cats here keep the default tag. Each name label is a child of its cat, so
        // catNames[0] and catNames[1] belong to cats[0] and cats[1].
        myCats.cats = new[] { Cat("Cat1", 1, "Whiskers"), Cat("Cat2", 2, "Tiger") };
        myCats.catNames = new[] { Label("TxtCat1", "", myCats.cats[0]), Label("TxtCat2", "", myCats.cats[1]) };
        Press("Back", "MyCats OnBack");
    }

    static void Promo() {
        MainCamera();
        GameObject promo = Make("Promo");
        // IxmeNoWeb gets promoVersion 2 and the promo path under Server; the result and title
        // labels have no parent.
        IxmeNoWeb web = promo.AddComponent<IxmeNoWeb>();
        web.promoVersion = 2;
        web.promo_url = Server + "/api/promo";
        web.txtResult = Label("TxtResult", "");
        PromoController controller = promo.AddComponent<PromoController>();
        controller.txtTitle = Label("TxtTitle", "Promo Codes");
        controller.txtTwo = Label("TxtTwo", "Enter your code to earn coins");
        controller.inputCode = Make("InputCode").AddComponent<InputField>();
        controller.btnSubmit = Press("Submit", "Promo OnSubmitCode").GetComponent<Button>();
        Press("Website", "Promo OnGotoWebsite");
        Press("Back", "Promo OnMainMenu");
        // Coins builds the same coin canvas as the Game scene.
        Coins();
    }

    static void LevelEditor() {
        MainCamera();
        GameController game = Make("GameController", null, "GameController").AddComponent<GameController>();
        game.isLevelEditor = true;
        // The editor reuses Wire, so it gets the same end-level canvas, ball template and five
        // life icons as the Game scene; only its controller is marked isLevelEditor.
        Wire(game);
        LevelEditor editor = game.gameObject.AddComponent<LevelEditor>();
        editor.objectPrefabs = LevelPrefabs();
        editor.inputField = Make("LevelNumber").AddComponent<InputField>();
        editor.ddlLevel = Make("Levels").AddComponent<Dropdown>();
        // Save and Load are recorded in clicks against GameController, not against the LevelEditor
        // component.
        Press("SaveLevel", "GameController OnSaveLevel");
        Press("LoadLevel", "GameController OnLoadLevel");
    }

    // what the game and the level editor share of GameController's fields
    static void Wire(GameController game) {
        game.canvas = Make("CanvasEndLevel").AddComponent<Canvas>();
        // The ball comes from Player.Prefab rather than Make. It is tagged Ball, given a 2D
        // collider, and its BallController gets x bounds of -3.5 and 3.5 and a finish threshold of
        // 0.1.
        game.ball = Player.Prefab("Ball");
        game.ball.tag = "Ball";
        game.ball.AddComponent<SpriteRenderer>().sprite = Blank("ball");
        game.ball.AddComponent<Collider2D>();
        BallController ball = game.ball.AddComponent<BallController>();
        ball.leftBound = -3.5f;
        ball.rightBound = 3.5f;
        ball.ballFinishedThreshold = 0.1f;
        game.ballStartPos = new Vector2(-2.5f, 4.5f);
        game.ballFilled = Blank("ball_filled");
        game.ballGrey = Blank("ball_grey");
        game.lives = new GameObject[5];
        // Five icons sit in a row at y 6: x = -3 + 0.5 * i gives -3, -2.5, -2, -1.5 and -1. The
        // loop count has to match the array size of 5.
        for (int i = 0; i < 5; i++) {
            game.lives[i] = Art("BallIcon" + (i + 1), "ball_filled").gameObject;
            game.lives[i].transform.position = new Vector3(-3 + 0.5f * i, 6, 0);
            // The blank sprite that Art made is replaced by game.ballFilled, so all five icons
            // hold the same Sprite instance as ballFilled.
            game.lives[i].GetComponent<SpriteRenderer>().sprite = game.ballFilled;
        }
    }

    // the level objects, tagged as LevelEditor saves and loads them
    static GameObject[] LevelPrefabs() {
        // The order is bouncy block, brick, brittle brick, target. Only the brittle brick gets a
        // BoxCollider2D, and the plain brick gets no controller.
        GameObject bouncy = Prefab("BouncyBlock");
        bouncy.AddComponent<BouncyBlockController>();
        GameObject brick = Prefab("Brick");
        GameObject brittle = Prefab("BrittleBrick");
        brittle.AddComponent<BoxCollider2D>();
        brittle.AddComponent<AudioSource>().clip = new AudioClip { name = "crack" };
        brittle.AddComponent<BrittleBrickController>().fadeAmount = 0.5f;
        GameObject target = Prefab("Target");
        target.AddComponent<Animator>();
        target.AddComponent<AudioSource>().clip = new AudioClip { name = "ding" };
        target.AddComponent<TargetController>();
        return new[] { bouncy, brick, brittle, target };
    }

    /// <summary>
    /// The tag and the sprite name both equal the prefab name; for example, Prefab("Target") is
    /// tagged Target and shows a sprite named Target.
    /// </summary>
    static GameObject Prefab(string name) {
        GameObject prefab = Player.Prefab(name);
        prefab.tag = name;
        prefab.AddComponent<SpriteRenderer>().sprite = Blank(name);
        return prefab;
    }

    /// <summary>
    /// For id 2, the renderer shows "cat2_locked", and the owned and sad sprites are "cat2_owned"
    /// and "cat2_sad". lockedSprite is the renderer's own Sprite instance, and _sr keeps the
    /// renderer itself.
    /// </summary>
    static GameObject Cat(string name, int id, string catName, string tag = "Untagged") {
        SpriteRenderer art = Art(name, "cat" + id + "_locked", null, tag);
        Cat cat = art.gameObject.AddComponent<Cat>();
        cat.catID = id;
        cat.catName = catName;
        cat.lockedSprite = art.sprite;
        cat.ownedSprite = Blank("cat" + id + "_owned");
        cat.sadSprite = Blank("cat" + id + "_sad");
        cat._sr = art;
        return cat.gameObject;
    }

    /// <summary>
    /// Shared by the Game and Promo scenes. The coin label is a child of the coin canvas, whose
    /// AudioSource holds the "coins" clip.
    /// </summary>
    static void Coins() {
        GameObject canvasCoins = Make("CanvasCoins");
        canvasCoins.AddComponent<AudioSource>().clip = new AudioClip { name = "coins" };
        canvasCoins.AddComponent<CoinCanvasController>().txtCurrentCoins = Label("TxtCoins", "", canvasCoins);
    }

    static Image Picture(string name, string sprite, GameObject parent) {
        Image image = Make(name, parent).AddComponent<Image>();
        image.sprite = Blank(sprite);
        return image;
    }

    /// <summary>
    /// Parenting passes worldPositionStays as false, and a null parent leaves the object at the
    /// root. Every object made here joins the scene at construction.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged") {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two blanks with the same name are distinct objects.
    /// </summary>
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Camera.main searches for the MainCamera tag, and each scene builder calls this first.
    /// </summary>
    static void MainCamera() { Make("Main Camera", null, "MainCamera").AddComponent<Camera>(); }

    static SpriteRenderer Art(string name, string sprite, GameObject parent = null, string tag = "Untagged") {
        SpriteRenderer art = Make(name, parent, tag).AddComponent<SpriteRenderer>();
        art.sprite = Blank(sprite);
        return art;
    }

    static Text Label(string name, string words, GameObject parent = null) {
        Text text = Make(name, parent).AddComponent<Text>();
        text.text = words;
        return text;
    }

    // a button with its onClick entry, "OBJECT METHOD", kept for the loaded scene
    static GameObject Press(string name, string onClick, GameObject parent = null) {
        // The key joins Player.scene, read at build time, to the onClick text. For instance, if
        // Player.scene is 2, the pipe button adds "2 GameController OnAddNewBall". Being a set,
        // clicks stores an entry from a rebuilt scene once.
        clicks.Add(Player.scene + " " + onClick);
        GameObject button = Make(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        return button;
    }

    /// <summary>
    /// A null clip name, as the MainGameMusicManager call passes, still makes an AudioClip, just an
    /// unnamed one.
    /// </summary>
    static GameObject Music(string name, string clip) {
        GameObject music = Make(name);
        music.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        return music;
    }
}
