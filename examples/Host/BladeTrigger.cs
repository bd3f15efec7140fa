// Stand-in for Unity's physics on the spinner: a blade passing the trigger sends OnTriggerEnter,
// once for each quarter turn the spinner makes.
using UnityEngine;

public class BladeTrigger : MonoBehaviour
{
    int quarters;

    void Update()
    {
        int now = (int)(transform.localEulerAngles.z / 90);
        for (int i = quarters; i < now; i++)
        {
            gameObject.SendMessage("OnTriggerEnter", new Collider());
        }
        quarters = now;
    }
}
