/*
 * Runs a play session. It reads touch input to steer the player's Rigidbody2D and to open or close
 * the umbrella, takes the score from the player's depth, and drives pause, mute, game over and
 * scene changes. Other scripts reach it through the static instance set in Awake. Update feeds the
 * player's vertical velocity to BackgroundScroller.current, and stops once playing is false or
 * paused is true. GameOver freezes time, offers score submission when the downloaded leaderboard
 * has room or the score beats its last entry, and asks DisplayAdsManager for an ad; submission
 * then runs through LockInput, SubmitScore and HiScoresScript.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class GameManager : MonoBehaviour {

    public Text scoreText;
    public GameObject player;
    public float velocity; //the force of the movement left and right
    private int score;
    private bool paused;
    public GameObject gameOverScreen;
    public GameObject pauseScreen;
    public Text gameOverScoreText;
    public Text hiScoreText;
    public Image soundButton;
    public Sprite muteSprite;
    public Sprite unmuteSprite;
    public GameObject openUmbrella;
    public GameObject closedUmbrella;
    public Text highscoreAlert;
    public Button submitScore;
    public InputField usernameInputField;
    public GameObject highscoreScreen;
    public GameObject submitScoreScreen;

    public AudioSource umbrellaClose;
    public AudioSource umbrellaOpen;
    public Scrollbar hiscoreScroller; //for the main live score hiscore list



    public static GameManager instance = null;

    /// <summary>
    /// Each tap flips this, which picks the umbrella object shown and the gravity scale.
    /// </summary>
    bool open = true; //the umbrella open or closed
    bool playing = true;
    bool submitScoreRdy = false;

    /// <summary>
    /// Minimum distance in screen pixels between touch start and end for a release to count as a
    /// swipe rather than a tap.
    /// </summary>
    float minSwipeDistX = 40.4f; //for detecting true swipes

    private Rigidbody2D rb;
    private Vector2 startPos;
    private GameObject trail;


    // Use this for initialization
    void Awake () {


        //making this a singelton
        if (instance == null)
        {
            instance = this; // now the GameManager object can be accessed from other scripts
        }
        else
        {
            Destroy(gameObject);
        }

        // Hides the text field Unity shows above the on-screen keyboard while a username is typed.
        TouchScreenKeyboard.hideInput = true;

        SetUp();
    }
	
    void SetUp()
    {
        // Time scale carries over between scene loads, so without this a restart after GameOver or
        // Pause set it to 0 would stay frozen.
        Time.timeScale = 1;
        rb = player.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Caps speed at PlayerScript.maxSpeed and keeps the direction; e.g. velocity (60, 80) has
    /// magnitude 100, and with maxSpeed 50 it becomes (30, 40).
    /// </summary>
    void FixedUpdate()
    {
        //limits the velocity
        if (rb.velocity.magnitude > player.GetComponent<PlayerScript>().maxSpeed)
        {
            rb.velocity = rb.velocity.normalized * player.GetComponent<PlayerScript>().maxSpeed;
        }
    }

	
	// Update is called once per frame
	void Update () {

        //if playing and not paused
        if (playing && !paused)
        {
            // Falling gives a negative y velocity, so the scroll speed is positive; e.g. a y
            // velocity of -10 gives 0.005 of texture offset per frame.
            BackgroundScroller.current.speed = rb.velocity.y * (-0.0005f);


            //touches & mouse inputs
            if (Input.touchCount > 0) // user touched the screen with a finger(s)
            {

                // Only the first finger is read.
                Touch touch = Input.touches[0];


                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        startPos = touch.position;

                        // The trail made here is moved in Moved and destroyed in Ended, so those
                        // phases depend on a Began having set it.
                        trail = SpecialEffects.MakeTrail(Camera.main.ScreenToWorldPoint(startPos));

                        break;

                    case TouchPhase.Moved:

                        //set position of trail
                        Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                        // Setting z to 0 keeps the trail on the game plane instead of at the
                        // camera's depth.
                        touchPosition.z = 0;
                        trail.transform.position = touchPosition;

                        break;

                    case TouchPhase.Ended:

                        Vector2 endPos = touch.position;

                        // Uses the full 2D distance, so a mostly vertical drag past the threshold
                        // still counts as a swipe and pushes sideways by the sign of its x.
                        float swipeDist = (endPos - startPos).magnitude;

                        if (swipeDist > minSwipeDistX)
                        {
                            //Swipe
                            float swipeValueX = Mathf.Sign(endPos.x - startPos.x);

                            // Mathf.Sign returns 1 for zero, so a purely vertical swipe pushes
                            // right.
                            if (swipeValueX > 0)//right swipe
                            {
                                rb.AddForce(Vector3.right * velocity);
                            }
                            else if (swipeValueX < 0)//left swipe
                            {
                                rb.AddForce(Vector3.left * velocity);

                            }

                        }
                        else
                        {
                            //tap
                            open = !open;

                            if (open)
                            {
                                openUmbrella.SetActive(true);
                                closedUmbrella.SetActive(false);

                                if (!umbrellaOpen.isPlaying) //plays sound once
                                {
                                    umbrellaOpen.Play();
                                }

                                // Opening stops all motion and makes gravity very weak, so the
                                // player drifts down slowly; closing sets gravity to 3 for a fast
                                // drop.
                                rb.velocity = Vector3.zero; //kills all movement left or right when tapping
                                rb.gravityScale = .09f;
                            }
                            else
                            {
                                openUmbrella.SetActive(false);
                                closedUmbrella.SetActive(true);

                                if (!umbrellaClose.isPlaying)//plays sound once
                                {
                                    umbrellaClose.Play();
                                }

                                rb.gravityScale = 3;
                            }
                        }

                        // Waits the trail's own lifetime before destroying it, so its tail fades
                        // instead of vanishing.
                        Destroy(trail, trail.GetComponent<TrailRenderer>().time);


                        break;
                }
              }


            // The score is the player's depth, and the cast truncates; e.g. y of -57.8 becomes
            // -57, then 57.
            score = Mathf.Abs((int)player.transform.position.y);

            scoreText.text = "Score: " + score;
        }
    }

    /// <summary>
    /// Uses the mouse rather than a touch, placing the existing trail at the pointer in world
    /// space.
    /// </summary>
    void Dragging()
    {
        //drag trail positions
        //get the touch position coords from 0-400, etc, and translate to world coordinates
        Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        touchPosition.z = 0;// keep it on same z position as camera
        trail.transform.position = touchPosition;


    }

    public void UpdateScore(int addScore)
    {
        score += addScore;
        scoreText.text = "Score: " + score;
    }

    public void Pause()
    {
        //do nothing if game is not playing
        if (!playing)
            return;

        // Flips the pause state and switches timeScale between 0 and 1, which halts physics and
        // scaled-time coroutines; it does nothing after game over because playing is false.
        paused = !paused;

        Time.timeScale = Time.timeScale == 0 ? 1 : 0;


        pauseScreen.SetActive(paused);

    }

    public void Quit()
    {
        gameOverScreen.SetActive(false);
        Application.LoadLevel("Main");


    }

    public void Restart()
    {
        Application.LoadLevel("MainLevel");
    }

    public void GameOver()
    {
        


        //if there is a new highscore, allow for input

        playing = false;
        // Setting paused stops BackgroundScroller and the input in Update; timeScale 0 halts
        // physics.
        paused = true;
        Time.timeScale = 0;

        gameOverScreen.SetActive(true);
        gameOverScoreText.text = "Score: " + score;

        // The list is null until a leaderboard download has finished, and then no submission is
        // offered.
        if (HiScoresScript.instance.highScoresList != null)
        {

            //if submit score list is not full, allow score submit
            if (HiScoresScript.instance.highScoresList.Length <100)
            {
                // Fewer than 100 entries means any score gets a place.
                highscoreAlert.gameObject.SetActive(true);
                submitScore.gameObject.SetActive(true);
                // A listener is added on each GameOver call; finishing the edit calls LockInput.
                usernameInputField.onEndEdit.AddListener(x => LockInput(usernameInputField));

            }
            else if (score > HiScoresScript.instance.highScoresList[99].score)
            {
                // With 100 or more entries, the score must beat index 99, the 100th entry.
                highscoreAlert.gameObject.SetActive(true);
                submitScore.gameObject.SetActive(true);
                usernameInputField.onEndEdit.AddListener(x => LockInput(usernameInputField));

            }
        }

        // Only every adCountDown-th call shows an ad, after a real-time delay.
        DisplayAdsManager.instance.showAd();


    }

    void LockInput(InputField input)
    {

        // Non-empty text marks the score ready and submits it at once; empty text keeps it blocked
        // and swaps the placeholder for a prompt.
        if(input.text.Length > 0)
        {
            submitScoreRdy = true;
            SubmitScore();

        }
        else if(input.text.Length == 0)
        {
            submitScoreRdy = false;
            print("Main Input Empty");
            usernameInputField.placeholder.GetComponent<Text>().text = "Enter username";
        }
        

    }

    public void SubmitScore()
    {
        if (submitScoreRdy)
        {

            // Appends '-' and a random number so repeated names stay separate entries;
            // HiScoresScript shows only the text before the first '-'.
            HiScoresScript.AddNewHighScore(usernameInputField.text +'-'+ Random.Range(0f, float.MaxValue), score);
            
            // Swaps the submit screen for the live leaderboard and hides the submit button.
            submitScoreScreen.SetActive(false);
            highscoreScreen.SetActive(true);
            submitScore.gameObject.SetActive(false);
        }
        //disable submit score screen
        //enable highscore screen
    }

    /// <summary>
    /// HiScoresScript calls this with the row of the just-uploaded name; it lowers the scrollbar by
    /// index/100 (row 20 lowers it by 0.2) and colours that row blue.
    /// </summary>
    public void repositionScroller(int index)
    {
        hiscoreScroller.value -= index/100f;
        HiScoresScript.instance.HighscoresDisplay.highscoreText[index].color = Color.blue;
    }

    public void MuteSounds()
    {
        // AudioListener.pause silences all audio at once, and the button sprite then shows the new
        // state.
        AudioListener.pause = !AudioListener.pause;

        soundButton.sprite = AudioListener.pause ? muteSprite : unmuteSprite;

        
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    /// <summary>
    /// BackgroundScroller reads this to stop scrolling while paused.
    /// </summary>
    public bool Paused
    {
        get { return paused; }
        set { paused = value; }
    }

    public Rigidbody2D Rb
    {
        get { return rb; }
        set { rb = value; }
    }
}
