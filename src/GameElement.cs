/*
 * Moves a pooled road element toward lower z each frame by its SetSpeed speed times
 * Time.deltaTime, and deactivates it once z drops below LevelManager.disablerPoint. Activate
 * places and enables it, and isActive follows SetActive in both Activate and Deactivate.
 */
using UnityEngine;

public class GameElement : MonoBehaviour {
    public bool isActive;
    private float speed;
    
    public void Activate(Vector3 position) {
        transform.position = position;
        gameObject.SetActive(true);
        isActive = true;
    }
    
    public void Deactivate() {
        gameObject.SetActive(false);
        isActive = false;
    }
    
    public void SetSpeed(float speed) {
        this.speed = speed;
    }
    
    //Move Toward the Player and Disable after It
    void Update() {
        Vector3 position = transform.position;
        transform.position = new Vector3(position.x, position.y, position.z - speed * Time.deltaTime);
        
        if(transform.position.z < LevelManager.disablerPoint) {
            Deactivate();
        }
    }
}
