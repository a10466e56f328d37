/*
 * Detects when all four wheels of a car are inside this trigger and then shows a timed message.
 * OnTriggerStay and OnTriggerExit keep one flag per wheel tag, and Update polls the four flags.
 * The successcounter flags set for each spot decide which message coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Parking : MonoBehaviour
{
    public bool FrontLeft;
    public bool FrontRight;
    public bool RearLeft;
    public bool RearRight;

    /// <summary>
    /// Static, so every Parking component shares it: once one spot succeeds, no spot fires again
    /// until some Start resets it to false.
    /// </summary>
    public static bool Success;
    public GameObject parking1;
    public GameObject refuler;
    public bool successcounter1;
    public bool successcounter2;
    public bool successcounter3;
    string currentlevel;
    public string currentparking;
    public GameObject parkm;



    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only returns active objects, so refuler and Ground1 must be active when
        // Start runs; refuler is hidden just below.
        refuler = GameObject.Find("refuler");
        parking1 = GameObject.Find("Ground1");
        Success = false;
        StartCoroutine(Blink());
        parkm.SetActive(false);
        refuler.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // Once all four wheels are inside, the spot's message coroutines run a single time.
        if (FrontLeft && FrontRight && RearLeft && RearRight && !Success)
        {
            // Set before the coroutines start, so the next frame fails the check and they are not
            // restarted every frame.
            Success = true;
            if (successcounter1)
            {
                StartCoroutine(P1false());
            }
            if (successcounter2)
            {
                StartCoroutine(P2false());
            }
            if (successcounter3)
            {
                StartCoroutine(parkme());
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if(col.gameObject.tag == "WheelFR")
        {
            // Only the front-right wheel records which spot the car is in.
            currentparking = gameObject.name;
            FrontRight = true;
        }
        if (col.gameObject.tag == "WheelFL")
        {
            FrontLeft = true;
        }
        if (col.gameObject.tag == "WheelRR")
        {
            RearRight = true;
        }
        if (col.gameObject.tag == "WheelRL")
        {
            RearLeft = true;
        }
    }
    void OnTriggerExit(Collider col)
    {
        // Clearing a wheel flag does not clear Success, so driving out and back in does not repeat
        // the message.
        if (col.gameObject.tag == "WheelFR")
        {
            FrontRight = false;
        }
        if (col.gameObject.tag == "WheelFL")
        {
            FrontLeft = false;
        }
        if (col.gameObject.tag == "WheelRR")
        {
            RearRight = false;
        }
        if (col.gameObject.tag == "WheelRL")
        {
            RearLeft = false;
        }
    }
   

    IEnumerator Blink()
    {
        yield return new WaitForSeconds(0.5f);
 
    }
   /// <summary>
   /// Shows the message and refuler, then after 4 s hides the message and deactivates Ground1;
   /// refuler stays on.
   /// </summary>
   IEnumerator P1false()
   {

            parkm.SetActive(true);
            refuler.SetActive(true);
            yield return new WaitForSeconds(4f);
            parkm.SetActive(false);
            parking1.SetActive(false);

   }

   IEnumerator P2false()
   {

            parkm.SetActive(true);
            yield return new WaitForSeconds(4f);
            parkm.SetActive(false);
   }
   

   IEnumerator parkme()
   {
            parkm.SetActive(true);
            yield return new WaitForSeconds(5f);
            parkm.SetActive(false);

   }
}
