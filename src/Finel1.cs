/*
 * Runs the same trigger logic as Finel with the tags swapped: a "Bike" entering fails the round,
 * while a "car" succeeds, unlocking the next level and adding 200 to the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Finel1 : MonoBehaviour
{
    public GameObject FailedPannel;
    public GameObject SeccessPannel;
    public GameObject controls;

    /// <summary>
    /// Separate from Finel.hit, so the two triggers do not block each other.
    /// </summary>
    public static bool hit;

    void Start()
    {
        hit = false;
    }


    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Bike" && hit == false)
        {
            FailedPannel.SetActive(true);
            controls.SetActive(false);
            hit = true;
            ADManager.GameplayAd();        
        }
        if (col.gameObject.tag == "car" && hit == false)
        {
            SeccessPannel.SetActive(true);
            controls.SetActive(false);
            hit = true;
            // Reads Level as an integer and unlocks the level key one above it.
            PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 200);
            ADManager.GameplayAd();

        }
    }
}
