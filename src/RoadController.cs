using UnityEngine;

public class RoadController : MonoBehaviour {
    //Road Speed, Set by the Level
    private static float speed;
    
    //Length of One Road Tile
    public float tileLength;
    private float startZ;
    
    public static void SetSpeed(float speed) {
        RoadController.speed = speed;
    }
    
    void Awake() {
        startZ = transform.position.z;
    }
    
    //Run the Road and Put it Back by a Tile
    void Update() {
        Vector3 position = transform.position;
        float z = position.z - speed * Time.deltaTime;
        while(z <= startZ - tileLength) {
            z += tileLength;
        }
        transform.position = new Vector3(position.x, position.y, z);
    }
}
