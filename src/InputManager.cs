/*
 * Gives gameplay code one place to query input. Update latches the held state of the arrow keys
 * and their A/D alternates, and the getters report key holds, a Return press, a touch or mouse
 * click inside a rectangle, and sideways tilt. Awake registers the singleton and clears the
 * remote-debug flags outside the editor, which decides where GetAccelerometer reads the sensor.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    private static InputManager instance;
    
    private bool buttonRightPressed;
    private bool buttonLeftPressed;
    private bool ALTbuttonRightPressed;
    private bool ALTbuttonLeftPressed;
    private readonly KeyCode buttonRight=KeyCode.RightArrow;
    private readonly KeyCode buttonLeft=KeyCode.LeftArrow;
    private readonly KeyCode ALTbuttonRight=KeyCode.D;
    private readonly KeyCode ALTbuttonLeft=KeyCode.A;

    /**
     * Android and Iphone RemoteDebug. 
    */
    public bool remotedebug_android=true;
    /// <summary>
    /// Awake forces both flags false in built players, so they only have an effect inside the Unity
    /// editor.
    /// </summary>
    public bool remotedebug_iphone=true;
    
    /**
     * Getter.
    */
    public static InputManager Instance {
        get {
            return instance;
        }
    }
    
    /**
     * Initialize Instance and Flags.
    */
    void Awake() {    
        // Outside the Windows or macOS editor the remote-debug flags are cleared, so a build reads
        // the accelerometer only on Android or iPhone players.
        if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
            remotedebug_android = false;
            remotedebug_iphone = false;
        }            
            
        if(remotedebug_iphone && remotedebug_android)
            Debug.LogWarning("RemoteDebug Activated to Two Platforms!");
        
        instance = this;
        // The ALT flags are not reset here; as bool fields they already start false.
        this.buttonLeftPressed = false;
        this.buttonRightPressed = false;
    }
    
    
    /**
     * Update and Engine Control
    */
    void Update() {
        // Each key's flag is set on its GetKeyDown frame and cleared on its GetKeyUp frame, so it
        // stays true for every frame the key is held. The same pattern repeats for the other three
        // keys.
        if(buttonLeftPressed == false) {
            if(Input.GetKeyDown(buttonLeft)) {
                this.buttonLeftPressed = true;
            }
        } else {
            if(Input.GetKeyUp(buttonLeft)) {
                this.buttonLeftPressed = false;
            }
        }
        if(buttonRightPressed == false) {
            if(Input.GetKeyDown(buttonRight)) {
                this.buttonRightPressed = true;
            }
        } else {
            if(Input.GetKeyUp(buttonRight)) {
                this.buttonRightPressed = false;
            }
        }
        
        if(ALTbuttonLeftPressed == false) {
            if(Input.GetKeyDown(ALTbuttonLeft)) {
                this.ALTbuttonLeftPressed = true;
            }
        } else {
            if(Input.GetKeyUp(ALTbuttonLeft)) {
                this.ALTbuttonLeftPressed = false;
            }
        }
        if(ALTbuttonRightPressed == false) {
            if(Input.GetKeyDown(ALTbuttonRight)) {
                this.ALTbuttonRightPressed = true;
            }
        } else {
            if(Input.GetKeyUp(ALTbuttonRight)) {
                this.ALTbuttonRightPressed = false;
            }
        }
    }
    
    //Return if Touch has Pressed
    public bool GetAnyTouch() {
        // Only a Return key press in this exact frame counts; touches are not checked in this
        // method.
        if(Input.GetKeyDown(KeyCode.Return))
            return true;
            
        return false;
    }
    
    //Return if Touch was on region
    public bool GetTouchOn(Rect region) {
        
        bool hasTouch = false;

        //Touch support
        if(Input.touchCount > 0) {
            
            // Only touches in their Began phase count. The loop stops at the first one strictly
            // inside the region, because the comparisons exclude the edges.
            for(int i = 0; !hasTouch && i < Input.touchCount; ++i) {
                if(Input.touches[i].phase == TouchPhase.Began) {
                    //Try the region
                    if(Input.touches[i].position.x > region.xMin)
                        if(Input.touches[i].position.x < region.xMax)
                            if(Input.touches[i].position.y > region.yMin)
                                if(Input.touches[i].position.y < region.yMax)
                                    hasTouch = true;
                }
            }
                       
                       
        //Mouse Debug
        } else 
            if(Input.GetMouseButtonDown(0)) {
                //Try the region
                if(Input.mousePosition.x > region.xMin)
                    if(Input.mousePosition.x < region.xMax)
                        if(Input.mousePosition.y > region.yMin)
                            if(Input.mousePosition.y < region.yMax)
                                hasTouch = true;
            }	
        
        // The mouse button 0 check runs only when there are no touches. The region must use the
        // same bottom-left-origin screen pixels that Input positions use.
        return hasTouch;
    }     
    
    public bool GetRightPressed() {
        // Either the arrow key or its letter alternate counts as a press.
        return buttonRightPressed || ALTbuttonRightPressed;
    }
    
    public bool GetLeftPressed() {
        return buttonLeftPressed || ALTbuttonLeftPressed;
    }
    
    public float GetAccelerometer() {
        // Both platform branches return the x axis of Input.acceleration, the sideways tilt. Any
        // other platform without a remote-debug flag gets 0.
        if(Application.platform == RuntimePlatform.Android || remotedebug_android)
            return Input.acceleration.x;
        else if(Application.platform == RuntimePlatform.IPhonePlayer || remotedebug_iphone)
            return Input.acceleration.x;
        else 
            return 0f;
    }
}
