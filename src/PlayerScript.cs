using UnityEngine;

public class PlayerScript : MonoBehaviour {

    public float maxSpeed = 50f;

    AudioSource crashSound;

    private Vector3 maxScreenBounds;
    private Vector3 minScreenBounds;

    // Use this for initialization
    void Start()
    {
        crashSound = GetComponent<AudioSource>();
    }
	
	
	// Update is called once per frame
	void Update () {

        //grab the camera's dimenstion in worldspace
        minScreenBounds = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        // Screen corners are converted to world units every frame, so a changed view still clamps
        // correctly. The player is kept one unit inside each side edge.
        maxScreenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        //-1 and +1 for the respective limits, 
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, minScreenBounds.x + 1, maxScreenBounds.x - 1), transform.position.y, transform.position.z);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //if you didn't collide with the spawner wall (which doesn't kill you), then do gameover
        if(other.tag != "wall")
        {

            if(!crashSound.isPlaying)
            {
                crashSound.Play();
            }
            GameManager.instance.GameOver();
        }
    }
}
