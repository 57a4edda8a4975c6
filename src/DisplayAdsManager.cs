using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class DisplayAdsManager : MonoBehaviour {

    private int counter; //keeps count of how many times this has been called

    public int adCountDown = 1; //this is how many ad counts before it displays

    public static DisplayAdsManager instance; //instance of class

    private float waitTime = 0.5f;


	// Initialization stuff
	void Awake () {

        // The first instance survives scene loads, and copies brought in by reloaded scenes
        // destroy themselves.
        if(instance == null)
        {
            DontDestroyOnLoad(gameObject);

            instance = this;

            counter = adCountDown;

            //Note to future self: Replace this ad code for any implimentation of this script.
            if (Advertisement.isSupported)
            {
                Advertisement.allowPrecache = true;  // Display operations will load content from the network if cached content is not available instead of skipping
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);  // GET THIS FROM OUR UNITY ADVERTISMENT
            }

        }
        else
        {
            Destroy(gameObject);
        }


	
	}

    //called from the GameManager to display the ad
    public void showAd()
    {
        
        // An ad shows every adCountDown calls, so with 3 it shows on calls 3, 6 and 9. With 0 or
        // less the counter never reaches zero.
        counter--;

        if(counter == 0)
        {
            counter = adCountDown;

            StartCoroutine("displayAd");
        }

    }

    IEnumerator displayAd()
    {

        // This waits in real time because GameOver sets timeScale to 0 before calling showAd.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));

        //if ad is ready, then play ad
        if (Advertisement.isReady())
        {
            Advertisement.Show();
        }

    }
}
