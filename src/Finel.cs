/*
 * Ends the round when a tagged object enters this trigger: a "car" shows the failed panel, while a
 * "Bike" shows the success panel, unlocks the next level and adds 200 to the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Finel : MonoBehaviour
{
    public GameObject FailedPannel;
    public GameObject SeccessPannel;
    public GameObject controls;
    /// <summary>
    /// Static, so all instances share it; Start clears it, and the first qualifying entry after
    /// that blocks any later one.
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
        if (col.gameObject.tag == "car" && hit == false)
        {
            FailedPannel.SetActive(true);
            controls.SetActive(false);
            hit = true;
            ADManager.GameplayAd();
           
            
        }
        if (col.gameObject.tag == "Bike" && hit == false)
        {
            SeccessPannel.SetActive(true);
            controls.SetActive(false);
            hit = true;
            // A stored Level of "3" unlocks "Level4"; a Level that is not an integer makes
            // int.Parse throw.
            PlayerPrefs.SetString("Level" + (int.Parse(PlayerPrefs.GetString("Level")) + 1), "unlocked");
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 200);
            ADManager.GameplayAd();

        }
    }
}
