/*
 * Fills a progress bar by 0.004 each frame. Once the bar is full, it loads scene 1 when
 * UI_Manager.bike is set, or scene 2 when UI_Manager.car is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class LoadingWait2 : MonoBehaviour
{

    public Image full;

    public Text percentage;



    // happens when the player presses the play button
    private bool playing;
    private void OnEnable()
    {
    }
    private void Update()
    {
        full.fillAmount += .004f;
        percentage.text = ((int)(full.fillAmount * 100)).ToString();

        // fillAmount is clamped to 1, so exact equality holds after about 250 frames.
        if (full.fillAmount == 1)
        {
            percentage.text = "98 %";
            if (UI_Manager.bike)
            {
                SceneManager.LoadScene(1);
            }
            if (UI_Manager.car)
            {
                SceneManager.LoadScene(2);
            }
        }
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(6);
    }
}
