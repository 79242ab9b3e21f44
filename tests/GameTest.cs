/*
 * Drives the whole game through Program's commands and checks menus, scores, input, the run,
 * pausing and the element pool. The constructor wipes PlayerPrefs and resets Time.timeScale, the
 * no-ads flag and the tilt, then rebuilds the scene and runs one frame, so each test starts on a
 * freshly drawn main menu with default settings. Buttons are pressed with Click, which aims at the
 * centre of a definer's rect, and time passes with Wait; both go through Program.Command and so
 * run real frames. Tests run one at a time because the scene and these engine values are static.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

//The Scene and the Engine's Statics are Shared
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTest {
    GUIManager_Main Main { get { return GUIManager_Main.Instance; } }
    LevelManager Level { get { return LevelManager.Instance; } }

    public GameTest() {
        // This runs before BuildScene, so Preferences.Awake loads the defaults rather than an
        // earlier test's settings.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        MasterCenter_StoreKit.sku_e_disable = false;
        Input.acceleration = new Vector3();
        Program.BuildScene();
        Program.Frame();
    }

    static void Click(GUIDefiner definer) {
        // For the scaled Start rect 117 150 150 50, this sends "click 192 175".
        Program.Command("click " + (definer.rect.x + definer.rect.width / 2) + " " + (definer.rect.y + definer.rect.height / 2));
    }

    static void Wait(float seconds) {
        Program.Command("wait " + seconds);
    }

    static List<GameElement> Active() {
        // Prefabs are not in the scene, so only pooled copies are counted.
        return GameObject.scene.Select(go => go.GetComponent<GameElement>()).Where(e => e != null && e.isActive).ToList();
    }

    static GameElement Pooled(string tag) {
        // This throws when every element with that tag is active.
        return GameObject.scene.First(go => go.tag == tag && !go.GetComponent<GameElement>().isActive).GetComponent<GameElement>();
    }

    static float PlayerX() {
        return Program.Player().transform.position.x;
    }

    [Fact]
    public void FirstFrameDrawsMainMenu() {
        Assert.Equal(GUIManager_Main.MainStates.MENU, Main.mainstate);
        Assert.Equal(new[] { "MainMenu_Background", "MainMenu_Start", "MainMenu_Settings", "MainMenu_More", "MainMenu_GameCenter", "MainMenu_NoAds" },
                     GUI.drawn.Select(d => d.Split(' ')[0]));
    }

    [Fact]
    public void NoAdsButtonHiddenOnceBought() {
        MasterCenter_StoreKit.sku_e_disable = true;
        Program.Frame();
        Assert.DoesNotContain(GUI.drawn, d => d.StartsWith("MainMenu_NoAds"));
    }

    [Fact]
    public void ButtonPressedOnlyInsideScaledRect() {
        //Centre of the Start Button in the Base Resolution, Outside its Scaled Rect
        Program.Command("click 384 350");
        Assert.Equal(GUIManager_Main.MainStates.MENU, Main.mainstate);
        Click(Main.MainMenu_Start);
        Assert.Equal(GUIManager_Main.MainStates.GAME, Main.mainstate);
    }

    [Fact]
    public void SettingsSwitchMusicOffAndOpenTutorial() {
        Assert.True(SoundManager.Instance.menuMusic.isPlaying);
        Click(Main.MainMenu_Settings);
        // The MusicON button is expected to switch music off and save the setting at once.
        Click(Main.Settings_MusicON);
        Assert.False(Preferences.Instance.musicEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled", 1));
        Click(Main.Settings_Tutorial);
        Assert.False(SoundManager.Instance.menuMusic.isPlaying);
        Assert.Equal(GUIManager_Main.MainStates.TUTORIAL, Main.mainstate);
        Click(Main.Tutorial_Back);
        Click(Main.Settings_Back);
        Assert.Equal(GUIManager_Main.MainStates.MENU, Main.mainstate);
    }

    [Fact]
    public void InsertScoreKeepsBestThree() {
        Preferences preferences = Preferences.Instance;
        // Tracing the inserts: 10 gives [10,0,0], 30 gives [30,10,0], and 20 gives [30,20,10];
        // then 5 fits nowhere but still becomes lastScore.
        preferences.InsertScore(10);
        preferences.InsertScore(30);
        preferences.InsertScore(20);
        Assert.Equal(new[] { 30, 20, 10 }, preferences.score);
        preferences.InsertScore(5);
        Assert.Equal(new[] { 30, 20, 10 }, preferences.score);
        Assert.Equal(5, preferences.lastScore);
    }

    [Theory]
    [InlineData("LeftArrow", true)]
    [InlineData("A", true)]
    [InlineData("RightArrow", false)]
    [InlineData("D", false)]
    public void KeysReadByTheirSide(string key, bool left) {
        Program.Command("press " + key);
        // GetLeftPressed is read after the frame that cleared keysDown, so the side is expected to
        // stay held from press until release.
        Assert.Equal(left, InputManager.Instance.GetLeftPressed());
        Assert.Equal(!left, InputManager.Instance.GetRightPressed());
        Program.Command("release " + key);
        Assert.False(InputManager.Instance.GetLeftPressed() || InputManager.Instance.GetRightPressed());
    }

    [Fact]
    public void RunPicksUpAndEndsOnScores() {
        Click(Main.MainMenu_Start);
        Assert.Equal(LevelManager.LevelStates.GAME, Level.levelstate);
        Vector3 player = Program.Player().transform.position;
        // All three sit on the player, so the next Frame's 2-unit trigger pass hits each: the coin
        // adds 1, the timer adds 5 s and the sack starts turbo.
        Pooled("Coin").Activate(player);
        Pooled("Timer").Activate(player);
        Pooled("Sack").Activate(player);
        Program.Frame();
        Assert.Equal(1, Level.coin_count);
        Assert.True(Level.checktime > 34f);
        Assert.Equal(LevelManager.LevelMode.TURBO, Level.levelmode);
        // A second Turbo call while turbo is on is expected to return false.
        Assert.False(Level.Turbo());
        Assert.Empty(Active());

        //Arrays Come Down the Road from z 150
        Wait(2.1f);
        Assert.Equal(LevelManager.LevelMode.TURBO, Level.levelmode);
        Assert.Contains(Active(), e => e.tag == "Enemy" && e.transform.position.z > 140f);
        Assert.Contains(GUI.drawn, d => d.StartsWith("\"" + (int)Level.checktime + "\""));
        Wait(3f);
        Assert.Equal(LevelManager.LevelMode.NORMAL, Level.levelmode);

        // This waits in one-second steps, at most 300 times, until the run leaves GAME.
        for(int second = 0; second < 300 && Level.levelstate == LevelManager.LevelStates.GAME; ++second)
            Wait(1f);
        // One more frame draws the game-over screen.
        Program.Frame();
        int score = Level.coin_count;
        Assert.Contains(GUI.drawn, d => d.StartsWith("\"Your Score was " + score + "\""));
        Click(Main.GameOver_toScore);
        Program.Frame();
        Assert.Contains(GUI.drawn, d => d.StartsWith("\"1 ... " + score + "\""));
    }

    [Fact]
    public void PauseStopsEverythingUntilPlay() {
        Click(Main.MainMenu_Start);
        Wait(2.5f);
        Click(Main.Game_PauseButton);
        Assert.Equal(LevelManager.LevelStates.PAUSE, Level.levelstate);
        GameElement enemy = Active().First();
        Transform road = GameObject.scene.Find(go => go.name == "Road").transform;
        // While paused, the enemy, the clock and the road must all keep these values.
        float z = enemy.transform.position.z, time = Level.checktime, roadZ = road.position.z;
        Wait(1f);
        Assert.Equal(z, enemy.transform.position.z);
        Assert.Equal(time, Level.checktime);
        Assert.Equal(roadZ, road.position.z);
        Click(Main.Pause_Play);
        Wait(0.4f);
        Assert.True(enemy.transform.position.z < z && Level.checktime < time);
        // The road wraps back by its 20-unit tile whenever it falls to startZ - 20, so from startZ
        // 0 it stays in (-20, 0].
        Assert.InRange(road.position.z, -20f, 0f);
        Assert.NotEqual(roadZ, road.position.z);
        Program.Command("background");
        // Going to the background during a run is expected to pause it.
        Assert.Equal(LevelManager.LevelStates.PAUSE, Level.levelstate);
    }

    [Fact]
    public void SteeringStopsAtRoadEdge() {
        // On LinuxPlayer the tilt of -1 is expected to be ignored, or it would cancel the right
        // arrow.
        Input.acceleration = new Vector3(-1f, 0f, 0f);
        Click(Main.MainMenu_Start);
        Program.Command("press RightArrow");
        Wait(2f);
        // The clamp returns halfWidth exactly, so after 60 frames x equals 6.
        Assert.Equal(6f, PlayerX());
        Program.Command("release RightArrow");
        Program.Command("press A");
        Wait(0.5f);
        Assert.True(PlayerX() < 6f);
    }

    [Fact]
    public void AccelerometerSteersOnPhone() {
        // The platform is static and read while the scene builds, so the scene is rebuilt after
        // setting it; finally restores it for the other tests.
        Application.platform = RuntimePlatform.Android;
        try {
            Program.BuildScene();
            Input.acceleration = new Vector3(-1f, 0f, 0f);
            Click(Main.MainMenu_Start);
            Wait(1f);
            Assert.True(PlayerX() < 0f);
        } finally {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void CreateArrayNeverRepeatsTheLast() {
        // This reads the private index of the last chosen array; the first call only has to differ
        // from -1.
        FieldInfo chosen = typeof(LevelManager).GetField("randomarray", BindingFlags.Instance | BindingFlags.NonPublic);
        int last = -1;
        for(int call = 0; call < 50; ++call) {
            Level.CreateArray();
            Assert.NotEqual(last, (int)chosen.GetValue(Level));
            last = (int)chosen.GetValue(Level);
        }
    }

    [Fact]
    public void AddOnsCycleAndPoolIsReusedAfterReload() {
        string cycle = "";
        for(int call = 0; call < 42; ++call) {
            List<GameElement> before = Active();
            Level.CallAddOn(new Vector3(0f, 0f, 150f));
            // The first letter of each newly activated tag is appended: T for Timer, C for Coin, S
            // for Sack.
            cycle += string.Concat(Active().Except(before).Select(e => e.tag[0]));
        }
        // There are 14 letters for 42 calls.
        Assert.Equal("TCCCTCCCTCCCST", cycle);

        int elements = GameObject.scene.Count;
        Level.Reload();
        Assert.Empty(Active());
        for(int call = 0; call < 3; ++call)
            Level.CallAddOn(new Vector3(0f, 0f, 150f));
        Assert.Single(Active());
        // An unchanged scene count means Reload reuses the pooled elements instead of making new
        // clones.
        Assert.Equal(elements, GameObject.scene.Count);
    }

    [Fact]
    public void ElementPastDisablerPointIsDeactivated() {
        Click(Main.MainMenu_Start);
        GameElement coin = Pooled("Coin");
        // At x 50 the coin is far beyond the player's 2-unit reach, so only passing disablerPoint
        // can deactivate it.
        coin.Activate(new Vector3(50f, 0f, LevelManager.disablerPoint + 1f));
        Wait(0.2f);
        Assert.False(coin.isActive);
    }
}
