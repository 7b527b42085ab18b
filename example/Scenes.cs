// The game's scenes by build index, built as the Unity editor's scene files would hold them:
// every field that a script uses is wired, and all art is a blank placeholder sprite.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    // the publisher's server: GAME_SERVER_URL, else the server stand-in on this machine
    public static string Server {
        get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080"; }
    }

    public static void Register() {
        JLabs.Web.WebServices.ServerUrl = Server + "/api/analytics";
        Player.scenes[0] = Splash;
        Player.scenes[1] = MainMenu;
    }

    static void Splash() {
        MainCamera();
        GameObject splash = Art("Splash", "splash").gameObject;
        splash.AddComponent<Animator>().events["StartGame"] = "OnSytartGame";
        splash.AddComponent<SplashController>();
        splash.AddComponent<SplashLoader>();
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
        MainMenuController menu = Make("MainMenu", null, "GameController").AddComponent<MainMenuController>();
        menu.txtEnableTutorial = Label("TxtTutorial", "", Press("Tutorial"));
        Press("Play");
        Press("MyCats");
        Press("Promo");
        SignUpController signUp = Make("SignUp").AddComponent<SignUpController>();
        signUp.signupText = Label("TxtFreeCoins", "", signUp.gameObject);
        Art("Paddle", "paddle").gameObject.AddComponent<PaddleController>();
        Music("MusicManager", "menu_music").AddComponent<MusicManager>();
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged") {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static Sprite Blank(string name) { return new Sprite { name = name }; }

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

    static GameObject Press(string name, GameObject parent = null) {
        GameObject button = Make(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        return button;
    }

    static GameObject Music(string name, string clip) {
        GameObject music = Make(name);
        music.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        return music;
    }
}
