/*
 * Runs a timed tire-change sequence when the object this component is on collides with an object
 * named "TirePoint". The body is stopped and snapped to CarPos, the controls and markers are
 * hidden, and the stand and changer animators are switched on. TireChange then steps both changers
 * through three animator bool stages while swapping which tire objects are visible, about 26
 * seconds in total (5+7+9+5). At the end it restores the controls, shows the park prompt and
 * brings back the rain. Entering a trigger named "TireRain" turns rain off before all this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TireShop : MonoBehaviour
{
    public GameObject dummies;
    public GameObject tirepoint;
    public GameObject stand;
    public GameObject changer;
    public GameObject changer1;
    public GameObject CarPos;
    public GameObject Tire1;
    public GameObject TireCar;
    public GameObject Tire2;
    public GameObject TireShop1;
    public GameObject ArrowTireShop;
    public GameObject rain;
    public GameObject Controls;
    public GameObject gopark;
    // Start is called before the first frame update
    void Start()
    {
        // Tire1, Tire2 and the shop object start hidden; TireChange shows and hides them later.
        Tire1.SetActive(false);
        Tire2.SetActive(false);
        TireShop1.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
       

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "TireRain")
        {

            rain.SetActive(false);

        }
    }
    void OnCollisionEnter(Collision other)
{
        if (other.gameObject.name == "TirePoint")
        {
            // Zeroing the velocity stops the body before position() moves it onto CarPos.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            Controls.SetActive(false);
            TireShop1.SetActive(true);
            StartCoroutine(position());
            StartCoroutine(EnableAnimators());
            tirepoint.SetActive(false);
            ArrowTireShop.SetActive(false);
            // This runs alongside the two coroutines above, and its first step waits 5 seconds.
            StartCoroutine(TireChange());
        }
}
  

    IEnumerator TireChange()
    {
        yield return new WaitForSeconds(5f);
        Tire2.SetActive(true);
        Tire1.SetActive(true);
        TireCar.SetActive(false);
        // Both changers get the same bool at each stage: Changebool1, Changebool2 and Changebool3
        // are set 5, 12 and 21 seconds after the collision.
        changer1.GetComponent<Animator>().SetBool("Changebool1", true);
        changer.GetComponent<Animator>().SetBool("Changebool1", true);
        yield return new WaitForSeconds(7f);
        changer.GetComponent<Animator>().SetBool("Changebool2", true);
        changer1.GetComponent<Animator>().SetBool("Changebool2", true);
        yield return new WaitForSeconds(9f);
        // At 21 seconds the loose tires hide and TireCar shows again.
        Tire1.SetActive(false);

        TireCar.SetActive(true);
        Tire2.SetActive(false);
        changer.GetComponent<Animator>().SetBool("Changebool3", true);
        changer1.GetComponent<Animator>().SetBool("Changebool3", true);
        yield return new WaitForSeconds(5f);
        stand.GetComponent<Animator>().SetBool("TireChange", true);
        TireShop1.SetActive(false);
        Controls.SetActive(true);
        // GoPark shows the prompt for 3 seconds, while raincontinue restores rain after 5 seconds
        // only if GamePlay.env is true.
        StartCoroutine(GoPark());
        StartCoroutine(raincontinue());
    }
    IEnumerator GoPark()
    {
        gopark.SetActive(true);
        yield return new WaitForSeconds(3f);
        gopark.SetActive(false);
    }
    IEnumerator raincontinue()
    {
        yield return new WaitForSeconds(5f);
        if (GamePlay.env)
        {
            rain.SetActive(true);
        }
      
    }
    IEnumerator position()
    {
        yield return new WaitForSeconds(0f);
        tirepoint.SetActive(false);
        transform.position = CarPos.transform.position;
        transform.rotation = CarPos.transform.rotation;
        

    }
    IEnumerator EnableAnimators()
    {
        yield return new WaitForSeconds(0f);
        stand.GetComponent<Animator>().enabled = true;
        changer.GetComponent<Animator>().enabled = true;
        changer1.GetComponent<Animator>().enabled = true;
       
    }

}
