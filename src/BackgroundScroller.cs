using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Scrolls the texture offset of this renderer's material, wrapped to stay within 0..1.
/// </summary>
public class BackgroundScroller : MonoBehaviour
{
    //public variable
    public float   speed; // moving speed
    public bool reverse; // for the movement to go upwards instead of downwards

    public static BackgroundScroller current;

    private float pos;

    public bool horizontal = true; //scroll either horizontally(true) or vertically(false)

    // Use this for initialization
    void Start()
    {
        // The last scroller to start wins, and GameManager writes its speed through this every
        // frame.
        current = this;
    }

    // Update is called once per frame
    public void Update()
    {
        //no scrolling while the game is paused
        if (GameManager.instance.Paused)
        {
            return;
        }

        //checks reverse boolean to see if we are reversing movement of background
        if (!reverse)
        {
            //scroll background
            pos += speed;
            // The texture repeats, so an offset of 1.2 looks the same as 0.2. Only one wrap
            // happens per frame.
            if (pos > 1.0F)
            {
                pos -= 1.0F;
            }
        }
        else
        {
            //scroll background
            pos -= speed;
            // This mirrors the forward wrap. For example, 0.1 minus a speed of 0.3 gives -0.2,
            // which becomes 0.8.
            if (pos < 0.0F)
            {
                pos += 1.0F;
            }
        }
        

        if (horizontal)
        {
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(pos, 0);
        }
        else
        {
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, pos);
        }


    }
}
