using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingWait : MonoBehaviour
{

    // happens when the player presses the play button
    private bool playing;
    public GameObject CarSelection;


    //opens the da car/bike selection page after the animation has finished
    private void OnEnable()
    {
        StartCoroutine(Wait());
        playing = false;
    }

    private void Update()
    {
        if (playing)
        {
            CarSelection.SetActive(true);
            // Deactivating this object also stops its coroutine.
            gameObject.SetActive(false);
        }
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(6);
        playing = true;
        GetComponent<Animator>().enabled = true;
    }
}
