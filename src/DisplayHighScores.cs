/*
 * Fills each leaderboard line with a placeholder, then asks the sibling HiScoresScript to download
 * scores every 30 seconds; that script calls OnHighScoresDownloaded with the parsed list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DisplayHighScores : MonoBehaviour {

    public Text[] highscoreText; //1-10
    HiScoresScript highscoreManager;


	// Use this for initialization
	void Start () {

        for(int x = 0; x < highscoreText.Length; x++)
        {
            highscoreText[x].text = (x + 1) + ". Fetching...";
        }

        highscoreManager = GetComponent<HiScoresScript>();

        StartCoroutine("RefreshHighScores");

    }
	
	public void OnHighScoresDownloaded(HighScore[] highscoreList)
    {
        for (int x = 0; x < highscoreText.Length; x++)
        {
            highscoreText[x].text = (x + 1) + ". ";

            //if an item exists
            if(highscoreList.Length > x)
            {
                highscoreText[x].text += highscoreList[x].username + " - " + highscoreList[x].score;
            }
        }
    }

    IEnumerator RefreshHighScores()
    {
        while (true)
        {
            highscoreManager.DownloadHighScores();
            // WaitForSeconds runs on scaled time, so refreshing halts while timeScale is 0.
            yield return new WaitForSeconds(30);
        }
    }
}
