/*
 * Fills the logo image at 0.75 per second while a coroutine plays the sound at 0.2 s, preloads
 * both interstitials at 1.2 s and opens MainMenu at 4.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {
	
	public Image Logo;
	private float speed = 0.75f;

	void Start()
	{
		StartCoroutine (GoingToMainMenu ());
	}
	void Update()
	{
		if (Logo.fillAmount <= 1)
		{
			Logo.fillAmount += speed * Time.deltaTime;
		}
	}

	IEnumerator GoingToMainMenu ()
	{
		yield return new WaitForSeconds (0.2f);
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (1f);
		MoPubManager.Load_Interstitial (MoPubManager.interstitial_MM);
		MoPubManager.Load_Interstitial (MoPubManager.interstitial_GO);
		yield return new WaitForSeconds (3f);
		SceneManager.LoadScene ("MainMenu");
	}
}
