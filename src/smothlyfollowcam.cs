/*
 * Glides the camera between the entries of Cars. next and previous stop any running glide, step
 * the shared index and set targetPosition. The coroutine then lerps from wherever the camera
 * stands over MOVEMENT_TIME, copies the rotation of the current car's Camera each frame, and
 * finally snaps to the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class smothlyfollowcam : MonoBehaviour
{

    public GameObject[] Cars;
    private int CurrentActiveCarIndex;
    private const float MOVEMENT_TIME = 1.5f;


    // Use this for initialization
    void Start()
    {
        // Car 0 is the first target, so previous at index 0 does not glide to the world origin.
        targetPosition = Cars[CurrentActiveCarIndex].transform.position;
    }

    private void NextCar()
    {
        // This allows stepping up to index 4, so Cars needs at least five entries.
        if (CurrentActiveCarIndex <= 3)
        {
            CurrentActiveCarIndex = CurrentActiveCarIndex + 1;
            targetPosition = Cars[CurrentActiveCarIndex].transform.position;
          
        }
    }

    private void PreviousCar()
    {
        if (CurrentActiveCarIndex >= 1)
        {
            CurrentActiveCarIndex = CurrentActiveCarIndex - 1;
            targetPosition = Cars[CurrentActiveCarIndex].transform.position;
        }

    }

    IEnumerator MoveObject()
    {
        Vector3 startPosition = transform.position;
        NextCar();

        float t = 0f;
        while (t <= MOVEMENT_TIME)
        {

            // At t = 0.75 the camera is halfway, since 0.75 / 1.5 = 0.5.
            transform.position = Vector3.Lerp(startPosition, targetPosition, t / MOVEMENT_TIME);

            // Each entry in Cars must carry a Camera component.
            GetComponent<Camera>().transform.rotation = Cars[CurrentActiveCarIndex].GetComponent<Camera>().transform.rotation;
            t += Time.deltaTime;
            yield return null;
        }
        // The loop ends once t passes 1.5, after a last lerp that falls short of the end, so this
        // snap places the camera exactly on the target.
        transform.position = targetPosition;
    }

    IEnumerator PreviousObject()
    {
        Vector3 startPosition = transform.position;

        PreviousCar();

        float t = 0f;
        while (t <= MOVEMENT_TIME)
        {

            transform.position = Vector3.Lerp(startPosition, targetPosition, t / MOVEMENT_TIME);

            GetComponent<Camera>().transform.rotation = Cars[CurrentActiveCarIndex].GetComponent<Camera>().transform.rotation;
            t += Time.deltaTime;
            yield return null;
        }
        transform.position = targetPosition;
    }

    public void next()
    {
        StopAllCoroutines();
        StartCoroutine("MoveObject");
    }

    public void previous()
    {
        StopAllCoroutines();
        StartCoroutine("PreviousObject");
    }

}
