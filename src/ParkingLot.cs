/*
 * Fills a progress image as car wheels enter this trigger. When all four are in, it ends the
 * level: it freezes the player, hides the controls, shows the UI's first child, unlocks the next
 * level, adds score and requests an ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingLot : MonoBehaviour
{
	public GameObject controls;
	public Image progress;
	public GameObject FullImage;
	float fill = 0;
	public bool stay;
	public bool exit;

	void Start ()
	{
	
	}

	void Update ()
	{
		progress.fillAmount = fill;
		if (fill == 0) {
			FullImage.SetActive (false);
		}
		else if (fill > 0) {
			FullImage.SetActive (true);
		}
		if (progress.fillAmount == 1) {
			GameObject.FindWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = true;
			controls.SetActive (false);
			FullImage.SetActive (false);
			GameObject.FindGameObjectWithTag ("UI").transform.GetChild (0).gameObject.SetActive (true);
			// Reads Level as an integer and unlocks the next one, for example Level "3" writes
			// Level4 = unlocked; int.Parse throws if Level is not a number.
			PlayerPrefs.SetString ("Level" + (int.Parse (PlayerPrefs.GetString ("Level")) + 1), "unlocked");
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + 200);
			TimeController.parktest = true;
			// Resetting fill lets the completion block run once instead of every frame.
			fill = 0;
			print("hello");
			ADManager.GameplayAd();

		}
	}
	void OnTriggerEnter (Collider col)
	{
		// Each wheel adds a quarter, and 0.25 sums exactly to 1 after four wheels, which the
		// equality check above relies on.
		if (col.gameObject.name == "FL") {
			fill = fill + 0.25f;
		}
		if (col.gameObject.name == "FR") {
			fill = fill + 0.25f;
		}
		if (col.gameObject.name == "RR") {
			fill = fill + 0.25f;
		}
		if (col.gameObject.name == "RL") {
			fill = fill + 0.25f;
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.name == "FL") {
			fill = fill - 0.25f;
		}
		if (col.gameObject.name == "FR") {
			fill = fill - 0.25f;
		}
		if (col.gameObject.name == "RR") {
			fill = fill - 0.25f;
		}
		if (col.gameObject.name == "RL") {
			fill = fill - 0.25f;
		}
	}
}
