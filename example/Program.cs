//The Engine's Part for the Game's Scripts: Builds the One Scene, Runs its Frames and Reads Commands
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main builds the scene, runs one frame and prints, then for each console line runs Command and
/// prints again; the tests call BuildScene, Frame and Command directly and never go through Main.
/// </summary>
public static class Program {
    /// <summary>
    /// Each Frame advances time by 1/30 s, so "wait 2" runs 60 frames.
    /// </summary>
    public const int FramesPerSecond = 30;

    //Every GUIDefiner of GUIManager_Main: Name, then its Rect in the 768x1024 Base Resolution
    private static readonly string[] layout = {
        "MainMenu_Background 0 0 768 1024", "MainMenu_Start 234 300 300 100", "MainMenu_Settings 234 450 300 100",
        "MainMenu_More 234 600 300 100", "MainMenu_GameCenter 234 750 300 100", "MainMenu_NoAds 584 900 150 100",
        "Settings_Background 0 0 768 1024", "Settings_MusicON 234 150 300 100", "Settings_MusicOFF 234 150 300 100",
        "Settings_Tutorial 234 300 300 100", "Settings_Rate 234 450 300 100", "Settings_Restore 234 600 300 100",
        "Settings_Back 234 750 300 100", "Tutorial_Background 0 0 768 1024", "Tutorial_Back 234 850 300 100",
        "Pause_Background 0 0 768 1024", "Pause_Menu 234 300 300 100", "Pause_Play 234 450 300 100", "Pause_More 234 600 300 100",
        "Game_Score 20 20 200 80", "Game_TXScore 40 40 160 40", "Game_Time 548 20 200 80", "Game_TXTime 568 40 160 40",
        "Game_PauseButton 334 20 100 80", "GameOver_Background 0 0 768 1024", "GameOver_toScore 234 600 300 100",
        "GameOver_YouScoreTX 184 400 400 100", "Score_Background 0 0 768 1024", "Score_toMenu 234 800 300 100",
        "Score_Score1 234 300 300 80", "Score_Score2 234 400 300 80", "Score_Score3 234 500 300 80"
    };

    //Builds the Scene, then sends Awake and Start to its Objects
    public static void BuildScene() {
        // The scene list is static, so without this a second BuildScene, as each test constructor
        // runs, would keep the old objects beside the new ones.
        GameObject.scene.Clear();
        // This is half of the layout's 768x1024 base, so a rect scaled by Calcule against that
        // base is halved: MainMenu_Start 234 300 300 100 becomes 117 150 150 50.
        Screen.width = 384;
        Screen.height = 512;
        
        GameObject gui = new GameObject("GUI");
        GUIManager_Main main = gui.AddComponent<GUIManager_Main>();
        foreach(string line in layout) {
            // Each entry holds a field name and then x, y, width and height. The name must match a
            // public field of GUIManager_Main, or GetField gives null and SetValue throws.
            string[] part = line.Split(' ');
            GUIDefiner definer = new GUIDefiner();
            definer.rect = new Rect(float.Parse(part[1]), float.Parse(part[2]), float.Parse(part[3]), float.Parse(part[4]));
            definer.texture = new Texture();
            definer.texture.name = part[0];
            // GUIDefiner is a struct, so its whole value is written into the field, and later
            // changes to definer do not reach main.
            typeof(GUIManager_Main).GetField(part[0]).SetValue(main, definer);
        }
        gui.AddComponent<InputManager>();
        gui.AddComponent<Preferences>();
        SoundManager sound = gui.AddComponent<SoundManager>();
        // Each music source sits on its own named object, because AudioSource.Play and Stop print
        // that object's name.
        sound.menuMusic = new GameObject("MenuMusic").AddComponent<AudioSource>();
        sound.levelMusic = new GameObject("LevelMusic").AddComponent<AudioSource>();
        new GameObject("Road").AddComponent<RoadController>().tileLength = 20f;
        
        LevelManager level = new GameObject("Level").AddComponent<LevelManager>();
        // The player is made as a prefab outside the scene. Player() searches only the scene, so
        // it can only find a copy of this object.
        level.player = Prefab("Player", "Player");
        level.player.AddComponent<AudioSource>();
        MyPlayer player = level.player.AddComponent<MyPlayer>();
        // With a steer of 1, the car moves 12 × 1/30 = 0.4 per frame, so it reaches the edge at 6
        // in 15 frames.
        player.halfWidth = 6f;
        player.steerSpeed = 12f;
        // Enemies are GameElements with a Collider, so the trigger pass also reaches them;
        // MyPlayer.OnTriggerEnter returns early for the Enemy tag.
        level.enemys = new GameObject[] { Element("Truck", "Enemy"), Element("Bus", "Enemy") };
        level.add_coin = Element("Coin", "Coin");
        level.add_timer = Element("Timer", "Timer");
        level.add_sack = Element("Sack", "Sack");
        level.callArray = new CallArray[] {
            Lanes(new float[] { -4f, 4f }, new float[] { 0f }),
            Lanes(new float[] { 0f }, new float[] { -4f, 4f }),
            Lanes(new float[] { -4f, 0f }, new float[] { 4f })
        };
        
        // Every object gets Awake before any object gets Start, so singletons set in Awake, such
        // as Preferences.Instance, exist by the time Start runs. ToArray takes a snapshot because
        // clones made by Instantiate join the scene list.
        foreach(GameObject go in GameObject.scene.ToArray())
            go.SendMessage("Awake");
        foreach(GameObject go in GameObject.scene.ToArray())
            go.SendMessage("Start");
    }

    //A Prefab Takes no Part in the Frames
    static GameObject Prefab(string name, string tag) {
        GameObject prefab = new GameObject(name);
        // The GameObject constructor adds every object to the scene. Removing the prefab keeps it
        // out of Frame's loops and out of Player().
        GameObject.scene.Remove(prefab);
        prefab.tag = tag;
        prefab.AddComponent<Collider>();
        return prefab;
    }

    static GameObject Element(string name, string tag) {
        GameObject prefab = Prefab(name, tag);
        prefab.AddComponent<GameElement>();
        return prefab;
    }

    static CallArray Lanes(float[] enemies, float[] addons) {
        CallArray lanes = new CallArray();
        lanes.enemy_position = enemies;
        lanes.addcall_position = addons;
        return lanes;
    }

    public static GameObject Player() {
        // This gives null when no player is in the scene, and Frame and Print then throw at its
        // transform.
        return GameObject.scene.Find(go => go.GetComponent<MyPlayer>() != null);
    }

    //Update, the Trigger Pass, then OnGUI
    public static void Frame() {
        // The step is fixed; Time.deltaTime multiplies it by Time.timeScale, so a timeScale of 0
        // leaves every mover in place.
        Time.unscaledDeltaTime = 1f / FramesPerSecond;
        // The list is cleared first, so after a frame GUI.drawn holds only what that frame's OnGUI
        // calls drew.
        GUI.drawn.Clear();
        foreach(GameObject go in GameObject.scene.ToArray())
            if(go.activeSelf)
                go.SendMessage("Update");
        
        GameObject player = Player();
        // An active GameElement within 2 units of the player on both x and z counts as touched. An
        // element offset by x 1.5 and z -2 is hit, while one at z -2.5 is not.
        foreach(GameObject go in GameObject.scene.ToArray())
            if(go.activeSelf && go.GetComponent<GameElement>() != null
               && Math.Abs(go.transform.position.x - player.transform.position.x) <= 2f
               && Math.Abs(go.transform.position.z - player.transform.position.z) <= 2f)
                player.SendMessage("OnTriggerEnter", go.GetComponent<Collider>());
        
        // OnGUI runs after the trigger pass, so labels include this frame's pick-ups.
        foreach(GameObject go in GameObject.scene.ToArray())
            if(go.activeSelf)
                go.SendMessage("OnGUI");
        
        // Keys and touches last one frame. They are cleared only after OnGUI, where buttons read
        // the touches, has run.
        Input.keysDown.Clear();
        Input.keysUp.Clear();
        Input.touches = new Touch[0];
    }

    public static void Command(string line) {
        string[] part = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0f, b = 0f;
        // a and b are set only when part[1] parses and, if a third part exists, that parses too;
        // with two parts b stays 0.
        bool numbers = part.Length > 1 && float.TryParse(part[1], out a) && (part.Length < 3 || float.TryParse(part[2], out b));
        KeyCode key;
        if(part.Length == 3 && part[0] == "click" && numbers) {
            Touch touch = new Touch();
            // Touches count y from the bottom, so y is flipped: on the 512-high screen, "click 192
            // 175" gives a touch at 192, 337, and DrawButton flips it back through Screen.height -
            // rect.yMax.
            touch.position = new Vector2(a, Screen.height - b);
            touch.phase = TouchPhase.Began;
            Input.touches = new Touch[] { touch };
            Frame();
        } else if(part.Length == 2 && (part[0] == "press" || part[0] == "release") && Enum.TryParse(part[1], out key)) {
            (part[0] == "press" ? Input.keysDown : Input.keysUp).Add(key);
            Frame();
        } else if(part.Length == 2 && part[0] == "wait" && numbers) {
            // This runs Math.Round(a × 30) frames: "wait 2.1" runs 63, while "wait 0.01" or a
            // negative wait runs none.
            for(int i = 0; i < Math.Round(a * FramesPerSecond); ++i)
                Frame();
        } else if(line == "background") {
            // This sends OnApplicationPause(true) to every object without running a frame.
            foreach(GameObject go in GameObject.scene.ToArray())
                go.SendMessage("OnApplicationPause", true);
        } else {
            // This branch is also reached by a known word with the wrong number of parts or with
            // numbers that don't parse, such as "click 10".
            Console.WriteLine("Unknown command: " + line);
        }
    }

    static void Print() {
        // The int cast truncates checktime toward zero.
        Console.WriteLine("state " + GUIManager_Main.Instance.mainstate + ", level " + LevelManager.Instance.levelstate
                          + ", time " + (int)LevelManager.Instance.checktime + ", coins " + LevelManager.Instance.coin_count
                          + ", x " + Player().transform.position.x);
        foreach(string drawn in GUI.drawn)
            Console.WriteLine("  " + drawn);
    }

    public static void Main() {
        // The invariant culture makes float parsing and printing use a dot, as in "wait 2.1" and
        // the printed rects.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        BuildScene();
        // One frame runs before the first print, so the main menu has already drawn.
        Frame();
        Print();
        string line;
        while((line = Console.ReadLine()) != null) {
            // Trim drops spaces and a trailing carriage return, which would otherwise fail the
            // exact "background" comparison.
            Command(line.Trim());
            Print();
        }
    }
}
