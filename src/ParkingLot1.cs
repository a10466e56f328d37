/*
 * Shows the same four-wheel progress fill, but only updates the image and hides the overlay at
 * full progress, with no level completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingLot1 : MonoBehaviour
{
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
		// Checked after the fill branch, so at full progress the hide wins in the same frame.
		if (progress.fillAmount == 1) {
			FullImage.SetActive (false);
			
		}
	}
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name == "FL") {
			// Each named wheel adds 0.25: three wheels give 0.75 and show FullImage, and four give
			// exactly 1.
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
			// Exits subtract the same quarter, so fill returns to 0 only when every wheel that
			// entered has left.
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
