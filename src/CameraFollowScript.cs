using UnityEngine;

public class CameraFollowScript : MonoBehaviour {

    public Transform player;
	
	// Update is called once per frame
	 void Update () {
        // The camera follows only vertically and sits 3 units below the player, with x fixed at 0
        // and z at -10.
        transform.position = new Vector3(0, player.position.y - 3, -10);

    }
}
