using UnityEngine;

public class SpecialEffects : MonoBehaviour {

    public GameObject trailPrefab; //the finger trail

    public static SpecialEffects instance;

    void Awake()
    {
        instance = this;
    }

    //makes a finger trail at the position
    public static GameObject MakeTrail(Vector3 position)
    {
        // Needs an awake SpecialEffects first; before Awake, instance is null.
        return Instantiate(instance.trailPrefab, position, Quaternion.identity) as GameObject;
    }
}
