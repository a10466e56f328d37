/*
 * Shows a hold-to-start prompt before the loading screen. Start applies first-run defaults when
 * "Loader" is "no", and skips the prompt when "Hold" is "no", the value set on returning to the
 * main menu. Down starts Drain, which fades and empties the prompt together, then shows the
 * loading screen and hides this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HoldToStart : MonoBehaviour
{
    public Image img;
    public bool Pressed;
    public CanvasGroup start;

    public GameObject LoadingScreen;


    public float i = 1f;

    private void Start()
    {
        if (PlayerPrefs.GetString("Loader") == "no")
        {
            PlayerPrefs.SetString("Hold", "Yes");
            PlayerPrefs.SetString("Loader", "Yes");
            PlayerPrefs.SetInt("SelectedVehicle", 0);
        }

        if (PlayerPrefs.GetString("Hold") == "no")
        {
            LoadingScreen.SetActive(true);
            PlayerPrefs.SetString("Hold", "Yes");
            gameObject.SetActive(false);
        }
        i = 1f;
        Pressed = false;
    }

    private void Update()
    {
    }

    IEnumerator Drain()
    {

        while (img.fillAmount > 0)
        {
            // Starting from 1, steps of 0.02 reach 0 after about 50 passes, and each pass waits at
            // least one frame.
            i -= 0.02f;
            start.alpha = i;
            img.fillAmount = i;
            yield return new WaitForSeconds(0.01f);
        }


        LoadingScreen.SetActive(true);
        gameObject.SetActive(false);

    }

    public void Down()
    {

        StartCoroutine(Drain());
    }


    public void UP()
    {
    }
}
