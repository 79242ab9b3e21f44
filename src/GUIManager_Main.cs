/*
 * Draws the whole immediate-mode interface and acts as the screen state machine. mainstate picks
 * which screen OnGUI draws, and the GAME screen is split again by LevelManager's levelstate into
 * the play HUD, the pause overlay or the game-over panel. Awake registers the singleton and passes
 * every GUIDefiner field through the inherited Calcule against a 768×1024 base, so all rectangles
 * are prepared before the first OnGUI. Button handlers either change mainstate directly or call
 * into LevelManager, Preferences, SoundManager and the store and platform helpers. LevelManager in
 * turn reads mainstate every frame to know when play is running.
 */
using UnityEngine;

public class GUIManager_Main : GUIManager {
    //Singleton
    private static GUIManager_Main instance;
    
    //State Machines
    public enum MainStates {
        /// <summary>
        /// The game-over panel is not reached through the GAMEOVER member here; OnGUI draws it
        /// while mainstate stays GAME and LevelManager's levelstate is GAMEOVER.
        /// </summary>
        MENU, GAME, SETTINGS, TUTORIAL, GAMEOVER, SCORE
    }
    
    //GUI States
    public MainStates mainstate;
    
    //GUIManager_Main Variables
    private MainStates laststate;
    
    //Main Menu Rectangles
    public GUIDefiner MainMenu_Background;
    public GUIDefiner MainMenu_Start;
    public GUIDefiner MainMenu_Settings;
    public GUIDefiner MainMenu_More;
    public GUIDefiner MainMenu_GameCenter;
    public GUIDefiner MainMenu_NoAds;
    
    //Settings Rectangles
    public GUIDefiner Settings_Background;
    public GUIDefiner Settings_MusicON;
    public GUIDefiner Settings_MusicOFF;
    public GUIDefiner Settings_Tutorial;
    public GUIDefiner Settings_Rate;
    public GUIDefiner Settings_Restore;
    public GUIDefiner Settings_Back;

    //Tutorial Rectangles
    public GUIDefiner Tutorial_Background;
    public GUIDefiner Tutorial_Back;

    //Pause Rectangles
    public GUIDefiner Pause_Background, Pause_Menu, Pause_Play, Pause_More;
    
    //Game Rectangles
    public GUIDefiner Game_Score, Game_TXScore;
    public GUIDefiner Game_Time, Game_TXTime;
    public GUIDefiner Game_PauseButton;
    
    //GameOver Rectangles
    public GUIDefiner GameOver_Background;
    public GUIDefiner GameOver_toScore;
    public GUIDefiner GameOver_YouScoreTX;
    
    //Score Rectangles
    public GUIDefiner Score_Background;
    public GUIDefiner Score_toMenu;
    public GUIDefiner Score_Score1;
    public GUIDefiner Score_Score2;
    public GUIDefiner Score_Score3;
    
    //Set GUIS
    public GUIDefiner.GUIS GUISDefined = GUIDefiner.GUIS.DEFAULT;
    
    //GUIManager_Main Getter
    public static GUIManager_Main Instance {
        get {
            // Null until Awake runs. LevelManager.Update dereferences it every frame, so this
            // component has to exist in the scene alongside LevelManager.
            return instance;
        }
    }
    
    ///Awake
    void Awake () {
        //Start Singleton Instance
        GUIManager_Main.instance = this;
        
        //Set Rectangles
        CalculeRects();
    }
    
    /// <summary>
    /// Stops the device screen from dimming or sleeping for as long as the app runs.
    /// </summary>
    void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    //Calcule Device Ratio
    void CalculeRects(){
        //Set a base resolution
        bwidth = 768;
        // bwidth and bheight belong to the GUIManager base class. They are set before any Calcule
        // call below, so every rectangle is converted against the same 768×1024 base.
        bheight = 1024;
        
        //Main Menu
        Calcule(ref MainMenu_Background);
        // Each rectangle is passed by ref so Calcule can write its result back into the field. A
        // GUIDefiner added to this class needs its own call here, or it is never passed through
        // Calcule.
        Calcule(ref MainMenu_Start);
        Calcule(ref MainMenu_Settings);
        Calcule(ref MainMenu_More);
        Calcule(ref MainMenu_GameCenter);
        Calcule(ref MainMenu_NoAds);
        //Settings
        Calcule(ref Settings_Background);
        Calcule(ref Settings_MusicON);
        Calcule(ref Settings_MusicOFF);
        Calcule(ref Settings_Tutorial);
        Calcule(ref Settings_Rate);
        Calcule(ref Settings_Restore);
        Calcule(ref Settings_Back);
        //Tutorial
        Calcule(ref Tutorial_Background);
        Calcule(ref Tutorial_Back);
        //Game
        Calcule(ref Game_Score);
        Calcule(ref Game_TXScore);
        Calcule(ref Game_Time);
        Calcule(ref Game_TXTime);
        Calcule(ref Game_PauseButton);
        //Pause
        Calcule(ref Pause_Background);
        Calcule(ref Pause_Menu);
        Calcule(ref Pause_More);
        Calcule(ref Pause_Play);
        //GameOver
        Calcule(ref GameOver_Background);
        Calcule(ref GameOver_toScore);
        Calcule(ref GameOver_YouScoreTX);
        //Score
        Calcule(ref Score_Background);
        Calcule(ref Score_toMenu);
        Calcule(ref Score_Score1);
        Calcule(ref Score_Score2);
        Calcule(ref Score_Score3);
    }
    
    //Generate a OnGUI Method that selects States Machines to Draw States
    void OnGUI() {        
        //MAIN MENU
        if(mainstate == MainStates.MENU) {
            
            //Main Menu
            GMENU();
            
        //SETTINGS
        } else if(mainstate == MainStates.SETTINGS) {
            
            //Settings
            GSETTINGS();
            
        //TUTORIAL
        } else if(mainstate == MainStates.TUTORIAL) {
            
            //Tutorial
            GTUTORIAL();
            
        //GAME
        } else if (mainstate == MainStates.GAME) {
            
            // Within GAME, the drawn panel follows LevelManager.levelstate. In LOAD none of these
            // branches match, so nothing is drawn for that frame.
            if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME) {
                
                //Game
                GGAME_GAME();
                
            } else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.PAUSE) {
                
                //Game Pause
                GGAME_PAUSE();
                
            } else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER) {
                
                //GameOver Style
                GGAMEOVER();
                
            }
            
        //SCORE
        } else if(mainstate == MainStates.SCORE) {
            
            //Score
            GSCORE();
            
        }
    }
    //MAIN MENU
    void GMENU() {
        
        // Every menu-type screen calls PlayMenu on each OnGUI pass; only the running game HUD
        // calls PlayLevel instead.
        SoundManager.Instance.PlayMenu();
        
        //Main Background Interface
        MainMenu_Background.DrawTexture(GUISDefined);
        
        //Start/Restart Button
        if(MainMenu_Start.DrawButton(GUISDefined)) {
            
            //Change to Game
            mainstate = MainStates.GAME;
            
            //Restart LevelManager
            LevelManager.Instance.Reload();
            // Reload must run before StartGame. Reload resets the 30-second clock, the coin count
            // and the spawn timers and deactivates all pooled elements; StartGame then sets
            // levelstate to GAME and sets time scale to 1.
            LevelManager.Instance.StartGame();
            
        //Settings Button    
        } else if(MainMenu_Settings.DrawButton(GUISDefined)) {
            //Change to Settings
            mainstate = MainStates.SETTINGS;
            
        //More Games Button    
        } else if(MainMenu_More.DrawButton(GUISDefined)) {
            //Change to More
            MasterCenter_IOS.Instance.MoreGamesPage();
			
		//GameCenter Button
        } else if(MainMenu_GameCenter.DrawButton(GUISDefined)) {
            //Show Leaderboard
            MasterCenter_IOS.Instance.Leaderboard_ShowLeaderboard();
        }
        
        //NoAds
        if(MasterCenter_StoreKit.sku_e_disable == false)
        if(MainMenu_NoAds.DrawButton(GUISDefined)) {

            // Reached only while sku_e_disable is false. This button sits outside the else-if
            // chain above, so it is drawn even in a pass where another menu button reported a
            // click.
            MasterCenter_StoreKit.Instance.Billing_Buy_DisableAds();
        }
        

    }
    //SETTINGS
    void GSETTINGS() {
        
        SoundManager.Instance.PlayMenu();
        
        //Settings Interface
        Settings_Background.DrawTexture(GUISDefined);
        
        //Music On
        if(Preferences.Instance.musicEnabled == true) {
            //Music ON/OFF Button
            if(Settings_MusicON.DrawButton(GUISDefined)) {
                // Only one of the two music buttons is drawn, chosen by the current setting. A
                // click therefore always flips the flag to the other state and saves it at once
                // through SaveConfigs.
                Preferences.Instance.musicEnabled = !Preferences.Instance.musicEnabled;
                Preferences.Instance.SaveConfigs();
            }
        //Music Off
        } else {
            //Music ON/OFF Button
            if(Settings_MusicOFF.DrawButton(GUISDefined)) {
                Preferences.Instance.musicEnabled = !Preferences.Instance.musicEnabled;
                Preferences.Instance.SaveConfigs();
            }
        }
        
        //Tutorial Button
        if(Settings_Tutorial.DrawButton(GUISDefined)) {
            //Change to Tutorial
            mainstate = MainStates.TUTORIAL;
        } else if(Settings_Rate.DrawButton(GUISDefined)) {
            // Tutorial, rate and back form one else-if chain: once one of them reports a click,
            // the later ones are not drawn in that pass.
            MasterCenter_IOS.Instance.RateIt();
        
        //Back Button
        } else if(Settings_Back.DrawButton(GUISDefined)) {
            //Change to Menu
            mainstate = MainStates.MENU;
        }
        
        //Restore Button
        if(Settings_Restore.DrawButton(GUISDefined)) {
            // Restore is a separate if, so it is drawn on every settings pass regardless of the
            // chain above.
            MasterCenter_StoreKit.Instance.RestorePurchases();
        }
    }
    //TUTORIAL
    void GTUTORIAL() {
        
        // The back button returns to SETTINGS, the screen the tutorial is opened from, not to
        // MENU.
        SoundManager.Instance.PlayMenu();
        
        //Tutorial Background Interface
        Tutorial_Background.DrawTexture(GUISDefined);
        
        //Back Button
        if(Tutorial_Back.DrawButton(GUISDefined)) {
            //Change to Settings
            mainstate = MainStates.SETTINGS;
        }
    }
    //GAMEOVER
    void GGAMEOVER() {
        
        SoundManager.Instance.PlayMenu();
        
        //GameOver Background GUI
        GameOver_Background.DrawTexture(GUISDefined);
        // The number shown comes from Preferences, not from LevelManager.coin_count. LevelManager
        // hands coin_count to Preferences.InsertScore when checktime reaches zero.
        GameOver_YouScoreTX.DrawText(GUISDefined,"Your Score was " + Preferences.Instance.lastScore.ToString());
        
        if(GameOver_toScore.DrawButton(GUISDefined)) {
            // Switching to SCORE leaves levelstate at GAMEOVER; it only changes again when the
            // next Start from the menu calls StartGame.
            mainstate = MainStates.SCORE;
        }
    }
            
    //SCORE
    void GSCORE() {
        
        SoundManager.Instance.PlayMenu();

        //Score Interface
        Score_Background.DrawTexture(GUISDefined);
        // Preferences.score must hold at least three entries, at indexes 0 to 2, or these lines
        // throw.
        Score_Score1.DrawText(GUISDefined,"1 ... " + Preferences.Instance.score[0].ToString());
        Score_Score2.DrawText(GUISDefined,"2 ... " + Preferences.Instance.score[1].ToString());
        Score_Score3.DrawText(GUISDefined,"3 ... " + Preferences.Instance.score[2].ToString());

        //Menu Button
        if(Score_toMenu.DrawButton(GUISDefined)) {
            mainstate = MainStates.MENU;
        }
    }

    //GAME
    void GGAME_GAME() {
        
        SoundManager.Instance.PlayLevel();
        
        //Score Bar
        Game_Score.DrawTexture(GUISDefined);
        Game_TXScore.DrawText(GUISDefined, LevelManager.Instance.coin_count.ToString());

        Game_Time.DrawTexture(GUISDefined);
        // checktime is a float counting down. The int cast truncates toward zero, so 2.7 seconds
        // shows as 2 and the last fraction of a second shows as 0.
        Game_TXTime.DrawText(GUISDefined, ((int)LevelManager.Instance.checktime).ToString());
             
        //PauseButton GUI
        if(Game_PauseButton.DrawButton(GUISDefined)) {
            // Pause sets Time.timeScale to 0 and levelstate to PAUSE, so the next OnGUI pass draws
            // the pause overlay instead of this HUD.
            LevelManager.Instance.Pause();
        }
        
    }
    //GAME PAUSE
    void GGAME_PAUSE() {
        
        SoundManager.Instance.PlayMenu();
        
        //Pause Background Interface
        Pause_Background.DrawTexture(GUISDefined);
        
        //Menu Button
        if(Pause_Menu.DrawButton(GUISDefined)) {
            // Pause left time scale at 0, so it is restored before leaving. Exit then marks the
            // level GAMEOVER, which stops LevelManager's game branch and skips the score insertion
            // that only happens when the clock runs out.
            Time.timeScale = 1;
            
            LevelManager.Instance.Exit();
            // Because MENU is set right after Exit, the game-over panel is never shown for an
            // abandoned run.
            mainstate = MainStates.MENU;
        
            //More Button
        } else if(Pause_More.DrawButton(GUISDefined)) {
            MasterCenter_IOS.Instance.MoreGamesPage();
            
            //Play Button
        } else if(Pause_Play.DrawButton(GUISDefined)) {
            // Resume restores time scale 1 and levelstate GAME; checktime continues from the value
            // it had when Pause froze it.
            LevelManager.Instance.Resume();
            
        }
    }
}
