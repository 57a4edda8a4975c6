/*
 * Destroys whatever enters its 2D trigger, taking the collider's parent object when it has one so
 * the whole parent goes, not only the child.
 */
using UnityEngine;


public class DestroyerScript : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other)
        {
            if (other.transform.parent != null)
            {
                
                Destroy(other.transform.parent.gameObject);
            }
            else
            {
                
                Destroy(other.gameObject);
            }
        }
    }
}
