/*
 * Steers the player car sideways during a run and collects the add-ons it touches. Update takes
 * the accelerometer value, adds ±1 for held left or right keys, and moves x by steer × steerSpeed
 * × deltaTime, clamped to ±halfWidth. OnTriggerEnter, sent by the host's proximity pass, changes
 * LevelManager's counters by tag and returns the element to the pool.
 */
using UnityEngine;

public class MyPlayer : MonoBehaviour {
    //Road Half-Width and Steering Speed
    public float halfWidth;
    public float steerSpeed;
    
    private AudioSource carSound;
    
    void Awake() {
        carSound = GetComponent<AudioSource>();
    }
    
    public void Activate() {
        Vector3 position = transform.position;
        transform.position = new Vector3(0f, position.y, position.z);
        gameObject.SetActive(true);
    }
    
    public void PlayCarSound() {
        carSound.Play();
    }
    
    public void StopCarSound() {
        carSound.Stop();
    }
    
    //Steer Across the Road
    void Update() {
        if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME) {
            float steer = InputManager.Instance.GetAccelerometer();
            if(InputManager.Instance.GetLeftPressed())
                steer -= 1f;
            if(InputManager.Instance.GetRightPressed())
                steer += 1f;
            
            Vector3 position = transform.position;
            // For example, with steer 1.5, steerSpeed 12 and 1/30 s, x moves by 0.6 per frame;
            // from 5.8 the car stops at 6 instead of reaching 6.4.
            transform.position = new Vector3(Mathf.Clamp(position.x + steer * steerSpeed * Time.deltaTime, -halfWidth, halfWidth), position.y, position.z);
        }
    }
    
    //Pick Up Add-Ons while Running
    void OnTriggerEnter(Collider other) {
        if(LevelManager.Instance.levelstate != LevelManager.LevelStates.GAME)
            return;
        
        if(other.tag == "Coin") {
            LevelManager.Instance.coin_count++;
        } else if(other.tag == "Timer") {
            LevelManager.Instance.checktime += 5f;
        } else if(other.tag == "Sack") {
            LevelManager.Instance.Turbo();
        } else {
            // Any other tag, such as Enemy, leaves the element active and unchanged.
            return;
        }
        other.GetComponent<GameElement>().Deactivate();
    }
}
