/*
 * Runs one game of swipe-to-spin. Dragging over this object's collider adds to force, and Update
 * turns the fidget by force degrees each frame while force decays. Fidgets reports spins through
 * IncreaseSpinNumber, and each spin also earns one coin. A swipe is used up on each release; once
 * none are left and force truncates to zero, LevelFailed saves the best score and hands over to
 * GameOverScript. The 3D view and the upgrade screen both clear readyForSwape so mouse input stops
 * adding force, and leaving either of them sets it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CnControls;

public class GamePlayScript : MonoBehaviour {

    public GameObject fedgets;
    public GameOverScript gameOverScript;

    private float rotateY, rotateX;
    public Text totalCoin_Text, totalSwipeLeft_Text, totalSpin_Text, currentSpin_Text, upgradeCoin_Text;

    private float xoffset;


    /// <summary>
    /// Swipes per game; the 5 set on restart must match.
    /// </summary>
    private int totalSwipe = 5;
    public float spinFixedSpeed;
    public int leftSwipe;
    public int qualityLevel = 10;
    public int currentCoins, currentSpins, bestSpin;
    private int totalSpins;

    public GameObject ThreeDView_Button, backGrounds_Button, upgrade_Button, OffTo3DView, back_Button;
    public Touchpad touchPad;
    public GameObject simpleRotation_Image;
    public GameObject t3DRotation_Image;

    //sound
    public AudioSource GP_AudioSource;
    public AudioClip buttonClick_Clip;
	public AudioClip GO_Track;

    /// <summary>
    /// When true, Update turns the fidget from the input axes instead of spinning it, and Fidgets
    /// stops counting hits.
    /// </summary>
    public bool T3DView;

    private bool bgbutton_Toggle = true;
    public Image gp_Bg_Image, go_Bg_Image, UpG_Bg_Image;
    public Sprite [] background_Sprites;

    public GameObject upgrade_UI, upgrade_Canvas, upgrade_Camera;

    private float spinSpeed;
    public Text spinSpeed_Text;
    public Image speedBar_Image;

    private bool readyForSwape = true;

    /// <summary>
    /// Spin speed in degrees per frame; dragging raises it and every frame lowers it.
    /// </summary>
    public float force;
    public bool needToRotate;
    Vector3 distance;
    Vector3 lastMousePosition;


    void Start()
    {
        Initialization();
    }

    void Update()
    {
        if (!GameConstants.isGameOver)
        {
            if (!T3DView && needToRotate)
            {
                spinSpeed_Text.text = Mathf.Abs((int)force).ToString() + " MPH";
                // 500 is the level at which OnMouseDrag stops adding force, so the bar shows force
                // as a fraction of that.
                speedBar_Image.fillAmount = force / 500;

                if (force > 0)
                {
                    fedgets.transform.Rotate(0, 0, Mathf.Abs(force));
                    // Force decays by 1.5 × qualityLevel per second; with the default of 10 that
                    // is 15 per second, so a force of 300 runs down in about 20 seconds.
                    force -= 1.5f * Time.deltaTime * qualityLevel;

                    ThreeDView_Button.SetActive(false);
                    backGrounds_Button.SetActive(false);
                    upgrade_Button.SetActive(false);

                }
                // Truncating to int makes any force between -1 and 1 count as zero; LevelFailed
                // sets isGameOver, which stops this check on later frames.
                if ((int)force == 0 & leftSwipe == 0 & !GameConstants.isGameOver)
                {
					LevelFailed ();
                }

            }
            else if (T3DView)
            {
                // The angles add up across frames and across visits to the 3D view, so re-entering
                // the view brings back the last orientation on the next frame.
                rotateX += CnInputManager.GetAxis("Mouse X");
                rotateY += CnInputManager.GetAxis("Mouse Y");
                fedgets.transform.localEulerAngles = new Vector3(rotateY, -rotateX, 0);

            }
        }

    }

    void OnMouseDrag()
    {
        if (readyForSwape && leftSwipe>0)
        {
            // The change since the previous drag frame; OnMouseDown sets the starting point, so
            // the first frame measures from where the press began.
            distance = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;

                if (Mathf.Abs(distance.x) < 500 || Mathf.Abs(distance.y) < 500)
                {
                    if (force < 500)
                    {
                    // Example: dx 30, dy 40, deltaTime 0.02 and spinFixedSpeed 10 add 70 × 0.02 ×
                    // 10 = 14, and the last addition can push force a little past 500.
                    force += (Mathf.Abs(distance.x) + Mathf.Abs(distance.y)) * Time.deltaTime * spinFixedSpeed;
                    }
                }
        }
    }

    void OnMouseDown()
    {
        if (readyForSwape)
        {
            lastMousePosition = Input.mousePosition;
        }
    }

    void OnMouseUp()
    {
        // A swipe is used up when the finger lifts, so the last swipe's drag still counts.
        if (readyForSwape)
        {
            DecreaseSwipeNumber();
        }
    }

    /// <summary>
    /// Loads the saved coin, spin and best totals, gives a full set of swipes and applies the saved
    /// background.
    /// </summary>
    void Initialization()
    {
        totalCoin_Text.text = PlayerPrefs.GetInt("totalcoin").ToString();
        totalSpin_Text.text = PlayerPrefs.GetInt("totalspin").ToString();
        upgradeCoin_Text.text = PlayerPrefs.GetInt("totalcoin").ToString();
        totalSwipeLeft_Text.text = totalSwipe.ToString();
        currentSpin_Text.text = "0";
        leftSwipe = totalSwipe;

        totalSpins = PlayerPrefs.GetInt("totalspin");
        bestSpin = PlayerPrefs.GetInt("bestspin");

        SelectedBackground(PlayerPrefs.GetInt("bg"));
    }

    /// <summary>
    /// Called by Fidgets; the lifetime spin total is saved at once, while the coins for this game
    /// are saved only in GameOver.
    /// </summary>
    public void IncreaseSpinNumber()
    {
        currentSpins++;
        currentSpin_Text.text = currentSpins.ToString();

        totalSpins = totalSpins + 1;
        totalSpin_Text.text = totalSpins.ToString();
        PlayerPrefs.SetInt("totalspin", totalSpins);
        IncreaseCoins();

    }

    public void IncreaseCoins()
    {
        currentCoins = currentCoins + 1;
    }


    public void DecreaseSwipeNumber()
    {
        // The count never goes below zero, and the game-over check in Update relies on that.
        if (leftSwipe > 0)
        {
            leftSwipe--;
            totalSwipeLeft_Text.text = leftSwipe.ToString();
        }

    }

    public  void LevelFailed()
    {
         // Set first so that Update stops spinning the fidget and this method runs only once.
         GameConstants.isGameOver = true;
		GP_AudioSource.clip = GO_Track;
		GP_AudioSource.volume = 0.35f;
		GP_AudioSource.Play ();

        fedgets.SetActive(false);
        if (currentSpins > bestSpin)
        {
            bestSpin = currentSpins;
            PlayerPrefs.SetInt("bestspin", bestSpin);
        }
        // Called after bestSpin is updated, because GameOver displays it.
        gameOverScript.GameOver();
    }

    public void LookInto_3D ()
	{
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        T3DView = true;
        OffTo3DView.SetActive(false);
        back_Button.SetActive(true);
        simpleRotation_Image.SetActive(false);
        t3DRotation_Image.SetActive(true);
        // Zeroing the rotation clears the spin angle; Update then applies the 3D angles added up
        // so far.
        fedgets.transform.eulerAngles = new Vector3(0, 0, 0);
        readyForSwape = false;
	}
	public void BackFrom3D ()
	{
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        T3DView = false;
        OffTo3DView.SetActive(true);
        back_Button.SetActive(false);
        simpleRotation_Image.SetActive(true);
        t3DRotation_Image.SetActive(false);
        fedgets.transform.eulerAngles = new Vector3(0, 0, 0);
        readyForSwape = true;
    }

    public void BackGroundButton_OnClick()
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        // bgbutton_Toggle starts true, so the first click shows the first child and the next click
        // hides it.
        if (bgbutton_Toggle)
        {
            backGrounds_Button.transform.GetChild(0).gameObject.SetActive(true);
            bgbutton_Toggle = !bgbutton_Toggle;

        }
        else
        {
            backGrounds_Button.transform.GetChild(0).gameObject.SetActive(false);
            bgbutton_Toggle = !bgbutton_Toggle;
        }
    }

    public void Upgrade_Fedgets()
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        upgrade_UI.SetActive(true);
        upgrade_Canvas.SetActive(true);
        upgrade_Camera.SetActive(true);
        fedgets.SetActive(false);
        readyForSwape = false;
    }

    public void BackFromUpGrade()
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        upgrade_UI.SetActive(false);
        fedgets.SetActive(true);
        upgrade_Canvas.SetActive(false);
        upgrade_Camera.SetActive(false);
        readyForSwape = true;
    }

    public void SelectedBackground(int bgNumber)
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        // bgNumber counts from 1: the saved value 1 picks sprite 0, which is applied to the
        // gameplay, game-over and upgrade backgrounds.
        gp_Bg_Image.sprite = background_Sprites[bgNumber - 1];
        go_Bg_Image.sprite = background_Sprites[bgNumber - 1];
        UpG_Bg_Image.sprite = background_Sprites[bgNumber - 1];
        PlayerPrefs.SetInt("bg", bgNumber);
    }
}
