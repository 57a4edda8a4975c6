using UnityEngine;

public class SpawnScript : MonoBehaviour {


    public GameObject[] obj; //hold the array of objects to spawn
    public bool flip;
    public float spawnMin = 1f; //seconds before each spawn, randomly after min
    public float spawnMax = 2f;

    float randNum;

    // Use this for initialization
    void Start()
    {
        // The next spawn happens spawnMin to spawnMax units further from y = 0. For example, from
        // y = -10 with range 1 to 2, it spawns between 11 and 12.
        randNum = Random.Range(spawnMin, spawnMax);
        randNum += Mathf.Abs(transform.position.y);
    
    }
	
	// Update is called once per frame
	void Update () {
	
        if(Mathf.Abs(transform.position.y) > randNum)//checks y coords instead (absolute so it is positive value)
        {
            randNum = Random.Range(spawnMin, spawnMax);
            randNum += Mathf.Abs(transform.position.y);
            Spawn();
        }
    
    }

    void Spawn()
    {
        // The int overload of Random.Range excludes its max, so every element can be picked. obj
        // must not be empty.
        GameObject newSpawnObj = Instantiate(obj[Random.Range(0, obj.Length)], transform.position, Quaternion.identity) as GameObject;
        
        if (flip)
        {
            Vector3 newScale = newSpawnObj.transform.localScale;
            // This mirrors the spawned object horizontally.
            newScale.x *= -1;
            newSpawnObj.transform.localScale = newScale;
        }

    }
}
