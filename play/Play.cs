// The start: does what Unity's player does for this game. It builds scene 1 (the menu) and scene 2
// (the round) from the real scripts, runs frames on the engine stand-in and reads typed commands:
// click NAME, drag X, wait S, show, quit. Missing art is a named blank sprite.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    public static void Main()
    {
        Start();
        // Ends at end of input or at quit, with surrounding spaces ignored; quit never reaches
        // Run, which would only print the usage for it.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Run(line);
        }
    }

    public static void Start()
    {
        Engine.Reset();
        SceneManager.builders[1] = Menu;
        SceneManager.builders[2] = Round;
        SceneManager.LoadScene(1);
        Engine.Frame();
    }

    /// <summary>Runs one command, then a frame.</summary>
    public static void Run(string line)
    {
        // Splitting into at most two parts keeps the rest of the line as one argument: "click Main
        // Camera" gives "click" and "Main Camera", and a bare "show" gets an empty argument.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "drag": Drag(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            // Engine.Run runs round(S / 0.02) frames and the Frame below adds one more, so wait 1
            // gives 51 frames, or 1.02 s of engine time.
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            default: Console.WriteLine("commands: click NAME, drag X, wait S, show, quit"); break;
        }
        // Every command, including show, an empty line and the usage, advances one 0.02 s frame,
        // so timed scripts move on between commands.
        Engine.Frame();
    }

    static void Click(string name)
    {
        // Find takes the first object with this name that is active in the hierarchy, so of two
        // back or two home buttons only the one on the shown panel is found.
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine(name + " is not shown");
        else if (!button.enabled) Console.WriteLine(name + " is disabled");
        else button.onClick();
    }

    /// <summary>Presses on the player, moves the finger to screen x, and lets go.</summary>
    static void Drag(float x)
    {
        var player = GameObject.Find("player");
        if (player == null)
        {
            Console.WriteLine("no player here");
            return;
        }
        // Puts the finger on the player's screen point so the press hits its collider: with the
        // camera at (0, 0, -10), the player at (0, -4) is pixel (270, 96).
        Input.mousePosition = Camera.main.WorldToScreenPoint(player.transform.position);
        Engine.mouseHeld = true;
        Engine.Frame();
        // Only x moves, so the drag is sideways at the player's height, and this second held frame
        // sends OnMouseDrag; pixel 0 is world x -2.8125 and pixel 540 is 2.8125.
        Input.mousePosition = new Vector3(x, Input.mousePosition.y, 0);
        Engine.Frame();
        // After release, the frame that Run adds sends OnMouseUp and clears the pressed object.
        Engine.mouseHeld = false;
    }

    static void Show()
    {
        // Engine.Objects holds only objects active in the hierarchy, in creation order, so hidden
        // panels and prefabs are left out; an Image without a sprite prints empty brackets.
        foreach (var o in Engine.Objects)
        {
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            var button = o.GetComponent<Button>();
            var sound = o.GetComponent<AudioSource>();
            Console.WriteLine(o.name + " " + o.transform.position
                + (text != null ? " \"" + text.text + "\"" : "")
                + (image != null ? " [" + image.sprite?.name + "]" : "")
                + (button != null ? (button.enabled ? " enabled" : " disabled") : "")
                + (sound != null ? (sound.isPlaying ? " playing" : " silent") : ""));
        }
    }

    static void Menu()
    {
        MainCamera();
        Obj("Title", y: 60);
        Obj("bgsound").AddComponent<AudioSource>().Play();
        Obj("clicksound").AddComponent<AudioSource>();
        // AddComponent runs Awake at once, so Mainmenu's Awake sees none of the fields set below;
        // its Start comes on the next frame, after all of them are set.
        var menu = Obj("Mainmenu").AddComponent<Mainmenu>();
        // The panels start inactive, which hides them and all their children from Find, Show and
        // the frame loop until a script activates them.
        var controls = Obj("MainMenuControls", active: false);
        var select = Obj("SelectCharControls", active: false);
        var settings = Obj("Settings", active: false);
        Sprite on = Art("on"), off = Art("off");
        var sprites = Enumerable.Range(1, 6).Select(n => Art("char" + n)).ToArray();
        Set(menu, "MainMenuControls", controls);
        Set(menu, "SelectCharControls", select);
        Set(menu, "Settings", settings);
        Set(menu, "mainmenuthings", new[]
        {
            Btn("play", controls, menu.playbtn, active: false),
            Btn("characters", controls, menu.Loadselectionmenu, active: false),
            Btn("settings", controls, menu.settingmenu, active: false),
        });
        Set(menu, "highscoremain", Label("highscoremain", controls));
        var locked = Art("locked");
        Set(menu, "charactersunlock", Enumerable.Range(1, 6).Select(n => Btn("unlock" + n, select, () => menu.unlockchar(n), locked)).ToArray());
        Set(menu, "characters", Enumerable.Range(1, 6).Select(n =>
        {
            var character = Obj("char" + n, select, n == 1 ? 5.482202f : 100);
            Btn("select" + n, character, () => menu.selectchar(n));
            return character;
        }).ToArray());
        Set(menu, "nextbutton", Btn("next", select, menu.gonextbtn));
        var prev = Btn("prev", select, menu.gobackbtn);
        prev.GetComponent<Button>().enabled = false;
        Set(menu, "prevbutton", prev);
        Set(menu, "unlockat", Label("unlockat", select));
        Set(menu, "highscore", Label("highscore", select));
        var charshow = Obj("charshow", select);
        charshow.AddComponent<Image>().sprite = sprites[0];
        Set(menu, "charshow", charshow);
        Btn("back", select, menu.gobacksetting);
        Set(menu, "soundbtn", Btn("sound", settings, menu.soundoff, on));
        Set(menu, "vibrationbtn", Btn("vibration", settings, menu.vibrationoff, on));
        Btn("back", settings, menu.gobacksetting);
        Set(menu, "onn", on);
        Set(menu, "off", off);
        Set(menu, "selected", Art("selected"));
        Set(menu, "unlocksprite", Art("unlocked"));
        Set(menu, "sprites", sprites);
        var shop = Obj("IAPManager");
        var iap = shop.AddComponent<IAPManager>();
        Btn("noads", shop, iap.NoAdsFunc);
        Btn("unlockall", shop, iap.UnlockAllLevelsFunc);
    }

    static void Round()
    {
        MainCamera();
        Obj("Admob").AddComponent<GoogleMobileAdsDemoScript>();
        Obj("destroysound").AddComponent<AudioSource>();
        var game = Obj("Gameplay").AddComponent<Gameplay>();
        var gameover = Obj("gameover", active: false);
        Btn("playagain", gameover, game.playagin);
        Btn("home", gameover, game.home);
        var pausepanel = Obj("pausepanel", active: false);
        Btn("resume", pausepanel, game.resume);
        Btn("home", pausepanel, game.home);
        var player = Obj("player", y: -4);
        player.AddComponent<Renderer>();
        player.AddComponent<Collider>();
        player.AddComponent<Drag>();
        game.characters = Enumerable.Range(1, 6).Select(n =>
        {
            var character = Obj("char" + n, player, active: false);
            character.AddComponent<Renderer>();
            return character;
        }).ToArray();
        // Only the basic gun starts active and playing; the advanced gun waits inactive, with
        // bullets 0.6 wide against 0.2, until playercollision swaps it in.
        var basicgun = Gun<bulletfiring, bullletmovement>("basicgun", player, "bullet", 0.2f, true);
        var advancegun = Gun<advancegunfiring, advancebulletmovement>("advancegun", player, "advancebullet", 0.6f, false);
        var collision = player.AddComponent<playercollision>();
        Set(collision, "basicgun", basicgun);
        Set(collision, "advancegun", advancegun);
        game.bombarray = new[] { "blackbomb", "whitebomb", "redbomb" }.Select(n => Falling(n, "enemy", 6)).ToArray();
        Set(game, "blackbomb", game.bombarray[0]);
        Set(game, "whitebomb", game.bombarray[1]);
        Set(game, "redbomb", game.bombarray[2]);
        Set(game, "gift", Falling("gift", "gift", 4));
        Set(game, "Scoretext", Label("score", null));
        Set(game, "Gameover", gameover);
        Set(game, "Pausegame", pausepanel);
        Set(game, "pausebtn", Btn("pause", null, game.pausegame));
        Set(game, "basicgun", basicgun);
        Set(game, "advancegun", advancegun);
        Set(game, "positions", new GameObject[0]);
        Set(game, "Explosion", Obj("Explosion", y: -4, active: false));
    }

    /// <summary>A gun on the player, its sound playing on awake when active, with a muzzle that
    /// turns its bullets upward and a bullet prefab whose explosion is a child.</summary>
    static GameObject Gun<TFiring, TMovement>(string name, GameObject player, string bullet, float width, bool active)
        where TFiring : MonoBehaviour, new() where TMovement : MonoBehaviour, new()
    {
        var gun = Obj(name, player, active: active);
        var sound = gun.AddComponent<AudioSource>();
        if (active) sound.Play();
        var muzzle = Obj("muzzle", gun, y: 0.8f);
        // Euler(0, 0, 90) turns the x axis onto y: this rotation times (1, 0, 0) gives (0, 1, 0),
        // so a body with this rotation that Translates along its own x moves up.
        muzzle.transform.rotation = Quaternion.Euler(0, 0, 90);
        var prefab = Obj(bullet);
        // localScale is the box the trigger test uses, so a basic bullet is 0.2 by 0.4 and an
        // advanced one 0.6 by 0.4.
        prefab.transform.localScale = new Vector3(width, 0.4f, 1);
        prefab.AddComponent<Collider>();
        var movement = prefab.AddComponent<TMovement>();
        Set(movement, "speed", 10f);
        Set(movement, "Explosion", Obj("explosion", prefab, active: false));
        var firing = gun.AddComponent<TFiring>();
        // Engine.Prefab takes the bullet and its explosion child out of the scene, so only clones
        // update and collide, each with its Explosion pointed at its own copy.
        Set(firing, "bullet", Engine.Prefab(prefab));
        Set(firing, "bulletpos", muzzle);
        return gun;
    }

    static GameObject Falling(string name, string tag, float speed)
    {
        var prefab = Obj(name);
        prefab.tag = tag;
        prefab.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        prefab.AddComponent<Collider>();
        prefab.AddComponent<bombmovement>().speed = speed;
        return Engine.Prefab(prefab);
    }

    static void MainCamera()
    {
        // Camera.main is the first active object with a Camera, so each scene builds its own after
        // the load removes the old one.
        var camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
    }

    /// <summary>x and y are from the parent.</summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var o = new GameObject(name);
        // x and y are offsets from the parent's position, or from the origin, and z is the
        // parent's: a muzzle at y 0.8 on a gun at (0, -4, 0) lands at (0, -3.2, 0).
        o.transform.position = (parent == null ? new Vector3(0, 0, 0) : parent.transform.position) + new Vector3(x, y, 0);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static GameObject Btn(string name, GameObject parent, Action onClick, Sprite sprite = null, bool active = true)
    {
        var o = Obj(name, parent, active: active);
        o.AddComponent<Button>().onClick = onClick;
        if (sprite != null) o.AddComponent<Image>().sprite = sprite;
        return o;
    }

    static GameObject Label(string name, GameObject parent)
    {
        var o = Obj(name, parent);
        o.AddComponent<Text>();
        return o;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>Fills a serialized field, as Unity does from the scene file.</summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
}
