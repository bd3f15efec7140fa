/*
 * Shows the results screen when GamePlayScript.LevelFailed calls GameOver, adds the coins from
 * that game to the saved total and shows an interstitial ad. Its Restart and Home buttons reset
 * the static GameConstants flags before loading a scene, because static fields keep their values
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScript : MonoBehaviour {

	public GamePlayScript gamePlayScript;
	public Text finalSpins_Text, finalCoin_Text, totalSpins_Text, bestSpins_Text;
	public GameObject gameOver_UI;

    //sound
    public AudioSource GO_AudioSource;
    public AudioClip buttonClick_Clip;
    public AudioClip GO_Track_Clip;

	public void GameOver()
	{
		finalSpins_Text.text = gamePlayScript.currentSpins.ToString();
		// Coins are saved only here, and finalCoin_Text shows the new total: for example, 99 saved
		// plus 12 earned shows 111.
		PlayerPrefs.SetInt ("totalcoin", (PlayerPrefs.GetInt ("totalcoin") + gamePlayScript.currentCoins));
		finalCoin_Text.text = PlayerPrefs.GetInt ("totalcoin").ToString ();
		totalSpins_Text.text = gamePlayScript.totalSpin_Text.text;
		bestSpins_Text.text = gamePlayScript.bestSpin.ToString ();
		gameOver_UI.SetActive (true);
        GO_AudioSource.Play();
		// Shows the interstitial that is already loaded, then loads another one for the next game
		// over.
		MoPubManager.Show_Interstitial (MoPubManager.interstitial_GO);
		MoPubManager.Load_Interstitial (MoPubManager.interstitial_GO);
		Debug.Log ("Game Over");
	}
    public void RestartButton_OnClick()
    {
        GO_AudioSource.PlayOneShot(buttonClick_Clip);
        GameConstants.isGameStarted = false;
        GameConstants.isGameOver = false;
        // Sets the volume back to full, because LevelFailed lowered it to 0.35 for the game-over
        // track.
        gamePlayScript.GP_AudioSource.clip = GO_Track_Clip;
        gamePlayScript.GP_AudioSource.volume = 1f;
        gamePlayScript.GP_AudioSource.Play();
        gamePlayScript.leftSwipe = 5;
        SceneManager.LoadScene("GamePlay");
		
    }
	public void HomeButton_OnClick()
	{
        GO_AudioSource.PlayOneShot(buttonClick_Clip);
        gamePlayScript.leftSwipe = 5;
		GameConstants.isGameStarted = false;
		GameConstants.isGameOver = false;
		SceneManager.LoadScene ("MainMenu");
	}
    public void MoreAppsButton_OnClick()
    {
        GO_AudioSource.PlayOneShot(buttonClick_Clip);
        ElleBexUtils.moreAppsLink();
    }
    public void RateusButton_OnClick()
    {
        GO_AudioSource.PlayOneShot(buttonClick_Clip);
        ElleBexUtils.rateUsLink();
    }
}
