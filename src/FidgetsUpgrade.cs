/*
 * Runs the fidget shop for ten entries, keeping ownership, the selected entry and the coin balance
 * in PlayerPrefs under "fidget"+index, "selectedfidget" and "totalcoin". Buying takes two steps:
 * purchasedFedget checks the price and remembers the index, then YesButton_OnClick marks the entry
 * owned, refreshes the buttons and takes the price off the balance. Selecting an entry shows only
 * that model and moves the tick image onto its picture. At start, owned entries get their select
 * buttons before the saved selection is applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class FidgetsUpgrade : MonoBehaviour
{
    public GamePlayScript gamePlayScript;

    /// <summary>
    /// Prices share their index with fidgets, buyButtons, SelectButtons and spinnerImages, and
    /// entry 0 costs nothing.
    /// </summary>
    public int[] fidgetsPrice = { 0, 300, 500, 800, 1000, 1200, 1500, 1700, 2000, 2500 };
    public GameObject[] fidgets;
    public GameObject[] buyButtons;
    public GameObject[] SelectButtons;
    public GameObject[] spinnerImages;

    public GameObject lockedDialog;

    //sound
    public AudioSource GP_AudioSource;
    public AudioClip buttonClick_Clip;
    public AudioClip unlocking_Clip;

    public RectTransform tikImage;
    public GameObject areYouSure;

    /// <summary>
    /// Set in purchasedFedget and read by YesButton_OnClick, so the confirmation always applies to
    /// the last entry the player tried to buy.
    /// </summary>
    private int currentSpinner_Number;

    void Start()
    {
        CheckUnlock_Fidgets();
        SelectButton_OnClick(PlayerPrefs.GetInt("selectedfidget"));
    }

    void CheckUnlock_Fidgets()
    {
        // This only switches owned entries over to their select button and never switches them
        // back, so buyButtons and SelectButtons need at least ten elements.
        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.GetInt("fidget" + i, 0) == 1)
            {
                buyButtons[i].SetActive(false);
                SelectButtons[i].SetActive(true);
            }
        }
    }

    void DisableFidgets()
    {
        foreach (GameObject fidget in fidgets)
        {
            fidget.SetActive(false);
        }
    }

    public void purchasedFedget(int fNumber)
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);

        // A player holding at least the price can buy it.
        if (fidgetsPrice[fNumber] <= PlayerPrefs.GetInt("totalcoin"))
        {
            currentSpinner_Number = fNumber;
            areYouSure.SetActive(true);
        }
        else
        {
            lockedDialog.SetActive(true);
        }
    }

    public void OkLockedButton_OnClick()
    {

        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        lockedDialog.SetActive(false);
    }

    public void SelectButton_OnClick(int sNumber)
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);

        DisableFidgets();
        fidgets[sNumber].SetActive(true);
        PlayerPrefs.SetInt("selectedfidget", sNumber);
        // Reparenting first, then zeroing the position and resetting the scale, centres the tick
        // on the chosen picture.
        tikImage.transform.SetParent(spinnerImages[sNumber].transform);
        tikImage.anchoredPosition3D = new Vector3(0, 0, 0);
        tikImage.transform.localScale = new Vector3(1, 1, 1);
    }

    public void YesButton_OnClick()
    {
        GP_AudioSource.PlayOneShot(unlocking_Clip);
        PlayerPrefs.SetInt("fidget" + currentSpinner_Number, 1);
        CheckUnlock_Fidgets();
        // Example: with 600 coins, buying entry 2 at 500 leaves 100, and both coin labels are then
        // refreshed from the stored value.
        PlayerPrefs.SetInt("totalcoin", (PlayerPrefs.GetInt("totalcoin") - fidgetsPrice[currentSpinner_Number]));
        gamePlayScript.upgradeCoin_Text.text = PlayerPrefs.GetInt("totalcoin").ToString();
        gamePlayScript.totalCoin_Text.text = PlayerPrefs.GetInt("totalcoin").ToString();
        areYouSure.SetActive(false);

    }

    public void NoButton_OnClick()
    {
        GP_AudioSource.PlayOneShot(buttonClick_Clip);
        areYouSure.SetActive(false);
    }

}
