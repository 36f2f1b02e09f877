/*
 * Handles the player's trigger contacts in the round. An enemy-tagged object, only while
 * Gameplay.pause is false, is destroyed, plays the destroy sound and vibrates when GameManager's
 * settings are 1, and shows the game over. A gift-tagged object is destroyed and swaps the
 * silenced basic gun for the advanced one, whose sound plays when sound is 1.
 */
using UnityEngine;

public class playercollision : MonoBehaviour
{
    [SerializeField]
    private GameObject basicgun;
    [SerializeField]
    private GameObject advancegun;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "enemy" && Gameplay.pause == false)
        {
            Destroy(other.gameObject, 0f);
            if (GameManager.Instance.sound == 1)
            {
                GameObject.Find("destroysound").GetComponent<AudioSource>().Play();
            }
            if (GameManager.Instance.vibration == 1)
            {
                Handheld.Vibrate();
            }
            GameObject.Find("Gameplay").GetComponent<Gameplay>().showGameover();
        }
        else if (other.gameObject.tag == "gift")
        {
            Destroy(other.gameObject, 0f);
            basicgun.GetComponent<AudioSource>().Stop();
            basicgun.SetActive(false);
            advancegun.SetActive(true);
            if (GameManager.Instance.sound == 1)
            {
                advancegun.GetComponent<AudioSource>().Play();
            }
        }
    }
}
