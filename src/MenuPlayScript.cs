/*
 * Play button shows a loading image and loads the game scene; Awake resets the time scale to 1.
 */
using UnityEngine;


public class MenuPlayScript : MonoBehaviour {

    public GameObject loadingImage;

    void Awake()
    {
        Time.timeScale = 1;
    }

    public void OnClicked()
    {
        loadingImage.SetActive(true);
        Application.LoadLevel("MainLevel");//load game
    }
}
