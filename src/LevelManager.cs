/*
 * Runs one timed driving level. It owns pooled obstacles, coins, timers and sacks, spawns them in
 * patterns from callArray, scales their speeds and the spawn interval with the coin count, and
 * moves levelstate through GAME, PAUSE and GAMEOVER. Awake creates the player and a starting pool
 * of each element kind. While GUIManager_Main shows the GAME screen, Update advances the spawn
 * clock and the countdown and calls CreateArray whenever spawntimed reaches spawntimer.
 * CreateArray places enemies directly and routes add-call slots through CallAddOn. All placement
 * goes through CreateElement, which reuses an inactive element before instantiating a new one.
 */
using UnityEngine;
using System.Collections.Generic;

//Serialize for Inspectors
[System.Serializable]
public class CallArray {
    /// <summary>
    /// These are the x positions for one spawn pattern. Each enemy_position entry gets an enemy and
    /// each addcall_position entry is offered to CallAddOn; all of them spawn at z = spawndistance.
    /// </summary>
    public float[] enemy_position;
    public float[] addcall_position;
}

//LevelManager Class
public class LevelManager : MonoBehaviour {
    
    //Euler's number
    public const float EulerNumber = 2.718281828459045235360f;
    
    //Singleton Access
    private static LevelManager instance;
    
    //State Machines
    public enum LevelMode {NORMAL, TURBO}
    /// <summary>
    /// levelstate starts at LOAD, the first member, unless set otherwise. Update promotes LOAD to
    /// GAME once the GAME screen is active, while StartGame sets GAME directly.
    /// </summary>
    public enum LevelStates {LOAD, GAME, PAUSE, GAMEOVER}
    public LevelMode levelmode;
    public LevelStates levelstate;
    
    public static int disablerPoint = -23;
    //Prefabs Calls
    public GameObject player;
    public GameObject[] enemys;
    public GameObject add_timer;
    public GameObject add_coin;
    public GameObject add_sack;
    
    //Spawn Arrays
    public CallArray[] callArray;
    
    //Spawn Clock
    private float spawndistance = 150f;
    /// <summary>
    /// spawntimed accumulates seconds since the last pattern and spawntimer is the threshold.
    /// Reload resets the threshold to 2, and CalculeTimer recomputes it after each pattern.
    /// </summary>
    public float spawntimed;
    public float spawntimer;
    public float turbotime;
    
    //Systematic Variables
    private int randomarray, lastarray;
    private int randomspawn;
    private int addcall, addon;
    private int i, index;
    public Vector3 position;
    private bool hasCreated;
    /// <summary>
    /// overClock records that the low-time extra timer has already been spawned, so it fires only
    /// once each time checktime drops to 3 or below.
    /// </summary>
    private bool overClock;
    
    //Unique Objects
    private MyPlayer mplayer;
    
    //Object Lists
    private List<GameElement> enemys_l;
    private List<GameElement> coins;
    private List<GameElement> ctimers;
    private List<GameElement> sacks;
    
    //Independent Indexes
    private int index_timer;
    /// <summary>
    /// Each pool keeps its own cursor, so CreateElement resumes scanning near where it last placed
    /// an element of that kind.
    /// </summary>
    private int index_enemys;
    private int index_sacks;
    private int index_coin;
    
    //Level Timer
    public float checktime;
    /// <summary>
    /// coin_count drives every speed and spawn-interval formula below and is the score inserted at
    /// game over.
    /// </summary>
    public int coin_count;
    public int iten_count;
    public int iten_need;
    
    //Formules
    //Enemy
    private float E_angularGrow;
    /// <summary>
    /// Each speed is base + growth × ln(1 + coin_count/50). Mathf.Log with EulerNumber as its base
    /// is the natural log.
    /// </summary>
    private float E_primarySpeed = 30f;
    private float E_constGrow = 5.5f;
    
    //Player
    private float P_angularGrow;
    private float P_primarySpeed = 30f;
    private float P_constGrow = 5.5f;
    
    //Road
    private float R_angularGrow;
    private float R_primarySpeed = 2f;
    private float R_constGrow = 1.25f;
    
    private float E_speed;
    private float P_speed;
    private float R_speed;

    //Timer
    private float T_angularGrow;
    private float T_constGrow = 1.5f;
    /// <summary>
    /// The negative growth makes the spawn interval shrink as coins rise, starting from 1.5 seconds
    /// at zero coins.
    /// </summary>
    private float T_primaryGrow = -0.225f;
    
    /**
     * Getter.
    */
    public static LevelManager Instance {
        get {
            return instance;
        }
    }
    
    
    /**
     * Initialize Instance, Player and Objects.
    */
    void Awake() {
        //Optics and Others
        addon = 0;
        addcall = 0;
        this.turbotime = 0;
        
        this.overClock = false;
        
        //Start Instance Singleton
        LevelManager.instance = this;
        
        //Initialize Posible Objects and Support
        this.position = new Vector3(50f, 0f, 0f);
        
        this.enemys_l = new List<GameElement>();
        this.coins = new List<GameElement>();
        this.ctimers = new List<GameElement>();
        this.sacks = new List<GameElement>();
        
        // The player is instantiated once at z = -6 and is only reactivated by StartGame. Pool
        // elements are parked at (50, 0, 0) until activated.
        mplayer = (Instantiate(player, new Vector3(0,0,-6), Quaternion.identity) as GameObject).GetComponent<MyPlayer>();
        
        //Enemys Spawn
        for(index = 0; index < this.enemys.Length; index++) {
            // The pools start with one instance per enemy prefab, three timers, two sacks and
            // three coins. CreateElement grows a pool whenever all of its members are active.
            this.enemys_l.Add((Instantiate(enemys[index], position, Quaternion.identity) as GameObject).GetComponent<GameElement>());
        }
        
        //Timers Spawn
        for(index = 0; index < 3; ++index) {
            this.ctimers.Add((Instantiate(add_timer, position, Quaternion.identity) as GameObject).GetComponent<GameElement>());
        }
        
        //Sacks Spawn
        for(index = 0; index < 2; ++index) {
            this.sacks.Add((Instantiate(add_sack, position, Quaternion.identity) as GameObject).GetComponent<GameElement>());
        }
        
        //Coins Spawn
        for(index = 0; index < 3; ++index) {
            this.coins.Add((Instantiate(add_coin, position, Quaternion.identity) as GameObject).GetComponent<GameElement>());
        }
    }
    
    
    /**
     * Spawn Element Clock.
    */
    void Update() {
        //Waiting Game Start Command
        if(GUIManager_Main.Instance.mainstate == GUIManager_Main.MainStates.GAME) {
            
            //Game Starting... Start Commands
            if(this.levelstate == LevelStates.LOAD) {
                this.levelstate = LevelStates.GAME;
            
                //Already Started Level
            } else if(this.levelstate == LevelStates.GAME) {
                //Check Speeds
                CalculeSpeeds();
                
                //Timed Lvl Clock
                this.spawntimed += Time.deltaTime;
                // Only the GAME levelstate reaches this branch, so neither clock advances while
                // paused.
                this.checktime -= Time.deltaTime;
                
                //Spawn Array if is time
                if(this.spawntimed >= this.spawntimer) {
                    this.CreateArray();
                    // The clock is reset to zero rather than reduced by spawntimer, so any
                    // overshoot past the threshold is dropped.
                    this.spawntimed = 0f;
                }
                
                if(LevelManager.Instance.checktime <= 0) {
                    // Leaving GAME stops this branch from running again, so game over is handled
                    // once: the coins are stored as a score, saved, and an ad is shown.
                    levelstate = LevelStates.GAMEOVER;
                    Preferences.Instance.InsertScore(LevelManager.Instance.coin_count);
                    Preferences.Instance.SaveConfigs();
                    MasterCenter_IOS.Instance.ShowAd();
                } else 
                    if(!overClock && LevelManager.Instance.checktime <= 3f){
                        overClock = true;
                        // With 3 seconds or less left, one extra timer spawns at a random add-call
                        // slot of a random pattern. overClock blocks repeats until checktime is
                        // back above 3.
                        randomarray = Random.Range(0, this.callArray.Length);
                        i = Random.Range(0, callArray[randomarray].addcall_position.Length);
                        CreateElement(add_timer, ref ctimers, new Vector3(callArray[randomarray].addcall_position[i], 0f, spawndistance), ref index_timer);
                    } else if(LevelManager.Instance.checktime > 3f) {
                        overClock = false;
                    }
                
            }
        }
    }
    
    void CalculeSpeeds() {
        //Enemy Speed
        E_angularGrow = LevelManager.Instance.coin_count / 50.0f;
        // Worked example: with 50 coins the growth term is ln 2 ≈ 0.693, so E_speed ≈ 30 + 5.5 ×
        // 0.693 ≈ 33.8. P_speed comes out the same, and R_speed ≈ 2 + 1.25 × 0.693 ≈ 2.87.
        E_speed = E_primarySpeed + E_constGrow * Mathf.Log(1+E_angularGrow, EulerNumber);
        
        //Player Speed
        P_angularGrow = LevelManager.Instance.coin_count / 50.0f;
        P_speed = P_primarySpeed + P_constGrow * Mathf.Log(1+P_angularGrow, EulerNumber);
        
        //Road Speed
        R_angularGrow = LevelManager.Instance.coin_count / 50.0f;
        R_speed = R_primarySpeed + R_constGrow * Mathf.Log(1+R_angularGrow, EulerNumber);
        
        //Turbo Mode!!!!
        if(this.levelmode == LevelMode.TURBO) {
            // turbotime only counts down here, so it drains only while levelstate is GAME.
            this.turbotime -= Time.deltaTime;
            
            //Speed Up Turbo Mode
            SetSpeed(ref enemys_l, E_speed * 2);
            // Turbo doubles every normal speed: enemies 2×E, coins 2×P, sacks 3×P instead of
            // 1.5×P, timers 2×P, and the road 80×R instead of 40×R.
            SetSpeed(ref coins, P_speed * 2);
            SetSpeed(ref sacks, 3 * P_speed);
            SetSpeed(ref ctimers, 2 * P_speed);
            RoadController.SetSpeed(R_speed * 80);
            
            if(turbotime <= 0) {
                // Expiry is checked after the turbo speeds are applied, so the normal speeds take
                // over on the next frame.
                this.levelmode = LevelMode.NORMAL;
            }
        //Normal Velocity Set
        } else {
            SetSpeed(ref enemys_l, E_speed);
            SetSpeed(ref coins, P_speed);
            SetSpeed(ref sacks, 3 * P_speed/2);
            SetSpeed(ref ctimers, P_speed);
            RoadController.SetSpeed(R_speed * 40);
        }
    }
    
    void CalculeTimer() {
        //Spawn Speed
        T_angularGrow = LevelManager.Instance.coin_count / 50.0f;
        // At 0 coins spawntimer is 1.5 s; at 50 coins it is 1.5 − 0.225 × 0.693 ≈ 1.34 s.
        // CreateArray calls this, so the new value sets the wait before the following pattern.
        spawntimer = T_constGrow + T_primaryGrow * Mathf.Log(1+T_angularGrow, EulerNumber);
    }
    
    void OnApplicationPause(bool pause) {
        // When the app is backgrounded mid-game the level is paused. It stays paused after the app
        // returns until the Play button calls Resume.
        if(levelstate == LevelStates.GAME && pause == true) {
            LevelManager.Instance.Pause();
        }
    }
    
    public void CallAddOn(Vector3 position) {
        
                // Only every third add-call slot spawns anything. addon then cycles through
                // thirteen spawns: timer, three coins, timer, three coins, timer, three coins,
                // then a sack at addon 12, which resets it to 0. Reload resets neither counter.
                addcall++;
                //Spawn a ADD-ON
                if(addcall >= 3) {
                    
                    if(addon >= 12) {
                        CreateElement(add_sack, ref sacks, position, ref index_sacks);
                        addon = 0;
                    } else if(addon == 0 || addon == 4 || addon == 8) {
                        CreateElement(add_timer, ref ctimers, position, ref index_timer);
                        addon++;
                    } else {
                        CreateElement(add_coin, ref coins, position, ref index_coin);
                        addon++;
                    }
                    addcall = 0;
                }
    }
    
    /**
     * Spawn a Array of Enemys
    */
    public void CreateArray() {
        //Get a Random Array and...
        randomarray = Random.Range(0, this.callArray.Length);
        
        //Never Get the Same Array
        if(randomarray == lastarray) {
            // Stepping to the next index, wrapping to 0, avoids repeating the previous pattern;
            // with a single pattern the wrap lands back on it. lastarray starts at 0.
            randomarray++;
            if(randomarray == this.callArray.Length) {
                randomarray = 0;
            }
        }
        
        //For Sure The Last Array if Stored
        lastarray = randomarray;
        
        //Create Enemy Elements
        if(this.callArray[randomarray].enemy_position.Length > 0) {
            for(i = 0; i < this.callArray[randomarray].enemy_position.Length; ++i) {
                //Change One Index from a Random Values
                position = new Vector3(this.callArray[randomarray].enemy_position[i], 0, spawndistance);
                randomspawn = Random.Range(0, this.enemys.Length);
                
                // The prefab matters only when the pool has no inactive element. Otherwise any
                // inactive member of enemys_l is reused, whatever its kind.
                CreateElement(enemys[randomspawn], ref enemys_l, position, ref index_enemys);
            }
        }
        
        // The interval is recomputed between spawning the enemies and the add-ons, from the coin
        // count at this moment.
        CalculeTimer();
        //Create Other Elements
        if(this.callArray[randomarray].addcall_position.Length > 0) {
            for(i = 0; i < this.callArray[randomarray].addcall_position.Length; ++i) {
                
                CallAddOn(new Vector3(this.callArray[randomarray].addcall_position[i], 0, spawndistance));
            }
        }
    }
    
    //Create a Element of a array
    void CreateElement(GameObject ThisElement, ref List<GameElement> elements, Vector3 position, ref int index) {
        // The scan starts one past the cursor from the previous call. After a hit the trailing
        // increment still runs, so the cursor ends one past the activated element.
        hasCreated = false;

        //Try Get the Next Deactivated Element From Index
        index++;
        while(!hasCreated  &&  index < elements.Count) {
            if(index < elements.Count) 
            if(!elements[index].isActive) {
                elements[index].Activate(position);
                hasCreated = true;
            }
            index++;
        }
        
        //Get the First Deactivated Element
        if(!hasCreated) {    
            // The second pass starts over from 0 and takes the first inactive element; break
            // leaves index on that element.
            index = 0;
            while(index < elements.Count) {
                if(!elements[index].isActive) {
                        elements[index].Activate(position);
                        hasCreated = true;
                        break;
                }
                index++;
            }
        }
        
        //Instantiate a New Element
        if(!hasCreated) {  
            // Every member is active, so the pool grows by one. The new element stays in the list
            // and can be reused later.
            elements.Add((Instantiate(ThisElement, position, Quaternion.identity) as GameObject).GetComponent<GameElement>());
            index = elements.Count-1;
            elements[index].Activate(position);
        }
    }
    
    //Create a Element of a list of array
    void CreateElement(int n_element, ref GameObject[] TheseElement, ref List< List<GameElement> > elements, Vector3 position, ref int index) {
        // Same three-step search as the single-list overload, applied to the sublist chosen by
        // n_element, with any new instance made from TheseElement[n_element].
        hasCreated = false;
        
        //Try Get the Next Deactivated Element From Index
        index++;
        while(!hasCreated  &&  index < elements[n_element].Count) {
            if(index < elements[n_element].Count) 
            if(!elements[n_element][index].isActive) {
                elements[n_element][index].Activate(position);
                hasCreated = true;
            }
            index++;
        }
        
        //Get the First Deactivated Element
        if(!hasCreated) {
            index = 0;
            while(index < elements[n_element].Count) {
                if(!elements[n_element][index].isActive) {
                        elements[n_element][index].Activate(position);
                        hasCreated = true;
                        break;
                }
                index++;
            }
        }
        
        //Instantiate a New Element
        if(!hasCreated) {
            elements[n_element].Add((Instantiate(TheseElement[n_element], position, Quaternion.identity) as GameObject).GetComponent<GameElement>());
            index = elements[n_element].Count-1;
            elements[n_element][index].Activate(position);
            Debug.Log("Created New Element: " + n_element);
        }
    }
    
    //Deactivate all Single Elements
    void DeactivateAll(ref List<GameElement> elements) {   
    
        foreach(GameElement G in elements) {
            G.Deactivate();
        }
    }
    
    //Deactivate all List of Elements
    void DeactivateAll(ref List< List<GameElement> > elements) {
    
        foreach(List<GameElement> GL in elements) {
            foreach(GameElement G in GL) {
                G.Deactivate();
            }
        }
        
    }
    
    //Speed Set All Elements one by One in a List
    void SetSpeed(ref List<GameElement> elements, float speed) {   
    
        foreach(GameElement G in elements) {
            G.SetSpeed(speed);
        }
    }
    
    //Speed Set All Elements one by One (Jagged Arrays)
    void SetSpeed(ref List< List<GameElement> > elements, float speed) {
    
        foreach(List<GameElement> GL in elements) {
            foreach(GameElement G in GL) {
                G.SetSpeed(speed);
            }
        }
    
    }
    
    /**
     * Reload LevelManager.
    */
    public void Reload() {
        //Timer, enemys...
        spawntimed = 0.0f;
        // Reload resets clocks and counters but not levelstate, levelmode, addcall or addon. With
        // turbotime at 0, a leftover TURBO mode ends on the first CalculeSpeeds.
        spawntimer = 2f;
        
        //Points
        checktime = 30f;
        turbotime = 0f;
        coin_count = 0;
        
        //Clear the Road
        DeactivateAll(ref enemys_l);
        DeactivateAll(ref coins);
        DeactivateAll(ref ctimers);
        DeactivateAll(ref sacks);
    }
    /**
     * Start the Game.
    */
    
    public void StartGame() {
        Instance.levelstate = LevelStates.GAME;
        // The game-over ad is loaded at each start; Update calls ShowAd when checktime reaches
        // zero.
        MasterCenter_IOS.Instance.AdmobLoadGameOverAd();
        Debug.Log("AdmobLoadGameOverAd");
        mplayer.Activate();
        mplayer.PlayCarSound();
        
        // Sets time scale back to 1, since Pause leaves it at 0.
        Time.timeScale = 1;
    }
    
    public void Pause() {
        // Time scale 0 stops all Time.deltaTime-driven motion and clocks until Resume, or the
        // pause menu's Menu button, sets it back to 1.
        Time.timeScale = 0;
        mplayer.StopCarSound();
        MasterCenter_IOS.Instance.ShowApplovin();
        levelstate = LevelStates.PAUSE;
    }
    
    public void Resume() {
        Time.timeScale = 1;
        mplayer.PlayCarSound();
        Instance.levelstate = LevelStates.GAME;
    }
    
    public void Exit() {
        // Exit only changes levelstate. No score is inserted, and pooled elements stay active
        // until the next Reload.
        Instance.levelstate = LevelStates.GAMEOVER; 
    }
    
    public bool Turbo() {
        if(this.levelmode != LevelMode.TURBO) {
            this.levelmode = LevelMode.TURBO;
            // Turbo lasts 5 seconds of play. The method returns false while turbo is already on,
            // so a second call does not extend it.
            this.turbotime = 5f;
            return true;
        }        
        return false;
    }
    
    
    
}
