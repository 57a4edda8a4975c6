using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// This is one leaderboard row, and its username has everything from the first '-' removed.
/// </summary>
public struct HighScore
{
    public string username;
    public int score;

    //constructor
    public HighScore(string _username, int _score)
    {
        username = _username;
        score = _score;
    }
}


public class HiScoresScript : MonoBehaviour {

    //notes
    //The leaderboard is currently loaded into the index when the user finishes their 
    //current game. Can't just press "Play" and reload their score (this was free mistake, 
    //but will be learned for future)
    //When creating a username from an input field, do not use spaces

    const string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";
    const string publicCode = "YOUR_DREAMLO_PUBLIC_CODE";
    public string webURL = "http://dreamlo.com/lb/"; //the leaderboard's address, set in the scene


    public HighScore[] highScoresList;
    public static HiScoresScript instance;


    DisplayHighScores highscoresDisplay;
    private string usernm = null;


    void Awake()
    {
        // The last instance loaded wins, and AddNewHighScore needs it to exist.
        instance = this;
        highscoresDisplay = GetComponent<DisplayHighScores>();

    }

    public static void AddNewHighScore(string username, int score)
    {

        instance.StartCoroutine(instance.UploadNewHighScore(username, score));
    }

    //format to upload new hi score to dreamlo
    IEnumerator UploadNewHighScore(string username, int score)
    {
        // Adding needs the private code. The name is URL-escaped because it becomes a path
        // segment.
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + score);
        yield return www;

        if(string.IsNullOrEmpty(www.error))
        {
            // The name is remembered so the next download can find this entry's row and scroll to
            // it.
            usernm = username;
            //the highscore has to be downloaded in order to get the index of it to readjust the highscore screen
            print("Upload Successful");
            DownloadHighScores();
        }
        else
        {
            print("Error Uploading: " + www.error);
        }


    }

    public void DownloadHighScores()
    {
        StartCoroutine("DownloadHighScoresFromDB");
    }

    IEnumerator DownloadHighScoresFromDB()
    {
        // The pipe format has one entry per line with fields split by '|', name first and score
        // second.
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;

        if(string.IsNullOrEmpty(www.error))
        {
            FormatHighScores(www.text);
            highscoresDisplay.OnHighScoresDownloaded(highScoresList);
        }
        else
        {
            print("Error Downloading: " + www.error);
        }
          
    }

    void FormatHighScores(string textStream)
    {

        // Empty lines are dropped, so an empty response gives an empty list.
        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        highScoresList = new HighScore[entries.Length];

        for (int x = 0; x < entries.Length; x++)
        {

            string[] entryInfo = entries[x].Split(new char[] { '|' });
            
            if(usernm!=null)
            {
                // This compares the full uploaded name, random suffix included, before the suffix
                // is stripped below.
                if(usernm.Equals(entryInfo[0]))
                {
                    GameManager.instance.repositionScroller(x);
                }
            }
            string[] entryUser = entryInfo[0].Split(new char[] { '-' });


            string username = entryUser[0];

            // int.Parse throws on a malformed line, leaving highScoresList partly filled and the
            // display not updated.
            int score = int.Parse(entryInfo[1]);
            highScoresList[x] = new HighScore(username, score);



        }
    }

    public DisplayHighScores HighscoresDisplay
    {
        get { return highscoresDisplay; }
        set { highscoresDisplay = value; }

    }



}
