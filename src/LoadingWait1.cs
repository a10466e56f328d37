using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoadingWait1 : MonoBehaviour
{

    public Image full;

    public Text percentage;

    public GameObject menu;
    //opens the da car/bike selection page after the animation has finished


    // happens when the player presses the play button
    private bool playing;
    private void OnEnable()
    {
        StartCoroutine(Wait());
    }
private void Update()
    {
        // The fill grows per frame, not per second: about 334 frames, or roughly 5.6 s at 60 fps.
        // fillAmount clamps at 1, which lets the equality check be reached.
        full.fillAmount += .003f;
        percentage.text = ((int)(full.fillAmount * 100)).ToString();

        if (full.fillAmount ==1)
        {
            percentage.text = "98 %";
            menu.SetActive(true);
            // Disabling itself stops Update, so the menu opens and the interstitial is shown only
            // once.
            gameObject.SetActive(false);

            ADManager.ShowInterstitial();

        }
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(6);
    }
}
