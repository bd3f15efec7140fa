/*
 * Turns every requiredSpinHit trigger hits outside 3D view into one reported spin, and plays a
 * sound on each hit.
 */
using UnityEngine;

public class Fidgets : MonoBehaviour
{
    public GamePlayScript gamePlayScript;

    public int requiredSpinHit = 4;
    public int currentCount;

    public AudioSource spinHit_Audio;
    public AudioClip spinHit_Clip;

    private void OnTriggerEnter(Collider other)
    {
       
        Debug.Log("alex");
        if (!gamePlayScript.T3DView)
        {
            currentCount++;
            spinHit_Audio.PlayOneShot(spinHit_Clip);
            // With the default of 4, the fourth hit reports a spin and the count restarts from 0.
            if (currentCount == requiredSpinHit)
            {
                gamePlayScript.IncreaseSpinNumber();
                currentCount = 0;
            }
        }
    }
}
