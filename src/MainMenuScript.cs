/*
 * Runs the main menu. It fills in save data on the first run, starts the game after a short delay,
 * and opens an exit dialog with an interstitial ad from either the exit button or the Escape key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenuScript : MonoBehaviour {

    public AudioClip buttonClick_Sound;
    public AudioSource audioSource;

    public GameObject exitDialog;

	void Awake () 
	{
        Initialization();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton_OnClick();
        }
    }

    void Initialization()
    {
        // The "initial" flag makes this setup run only once: 99 coins, zero spin counts, fidget 0
        // owned and selected, and background 1.
        if(PlayerPrefs.GetInt("initial", 0) == 0)
        {
            PlayerPrefs.SetInt("totalcoin", 99);
            PlayerPrefs.SetInt("totalspin", 0);
            PlayerPrefs.SetInt("bestspin", 0);
            PlayerPrefs.SetInt("initial", 1);
            PlayerPrefs.SetInt("fidget" + 0, 1);
            PlayerPrefs.SetInt("bg", 1);
            PlayerPrefs.SetInt("selectedfidget", 0);


        }
    }

	public void PlayButton_OnClick()
	{
        audioSource.PlayOneShot(buttonClick_Sound);
        // The coroutine is started by name, so this string must match the method name of
        // PlayDelay.
        StartCoroutine("PlayDelay");
	}

    IEnumerator PlayDelay()
    {
        // The 0.4 s wait lets the click sound play before the scene changes.
        yield return new WaitForSeconds(0.4f);
        SceneManager.LoadSceneAsync("GamePlay");
    }

    public void ExitButton_OnClick()
    {
        audioSource.PlayOneShot(buttonClick_Sound);
        exitDialog.SetActive(true);
        MoPubManager.Show_Interstitial(MoPubManager.interstitial_MM);
        // Loads the next interstitial right after showing the current one.
        MoPubManager.Load_Interstitial(MoPubManager.interstitial_MM);
    }

    public void YesExit_OnClick()
    {
        audioSource.PlayOneShot(buttonClick_Sound);
        Application.Quit();
    }

    public void NoExit_OnClick()
    {
        audioSource.PlayOneShot(buttonClick_Sound);
        exitDialog.SetActive(false);
    }

	public void RateUsButton_OnClick()
	{
        audioSource.PlayOneShot(buttonClick_Sound);
        ElleBexUtils.rateUsLink();
	}

    public void MoreAppsButton_OnClick()
    {
        audioSource.PlayOneShot(buttonClick_Sound);
        ElleBexUtils.moreAppsLink();
    }
}
