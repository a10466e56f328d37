using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same per-wheel progress as ParkingLot but without the completion steps.
/// </summary>
public class ParkingLot1 : MonoBehaviour
{
	public Image progress;
	public GameObject FullImage;
	float CFS = 0;
	public bool stay;
	public bool exit;

	void Start ()
	{
	
	}

	void Update ()
	{
		progress.fillAmount = CFS;
		if (CFS == 0) {
			FullImage.SetActive (false);
		}
		else if (CFS > 0) {
			FullImage.SetActive (true);
		}
		// Checked after the CFS branch, so at full progress the hide wins in the same frame.
		if (progress.fillAmount == 1) {
			FullImage.SetActive (false);
			
		}
	}
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.name == "FL") {
			CFS = CFS + 0.25f;
		}
		if (col.gameObject.name == "FR") {
			CFS = CFS + 0.25f;
		}
		if (col.gameObject.name == "RR") {
			CFS = CFS + 0.25f;
		}
		if (col.gameObject.name == "RL") {
			CFS = CFS + 0.25f;
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.name == "FL") {
			CFS = CFS - 0.25f;
		}
		if (col.gameObject.name == "FR") {
			CFS = CFS - 0.25f;
		}
		if (col.gameObject.name == "RR") {
			CFS = CFS - 0.25f;
		}
		if (col.gameObject.name == "RL") {
			CFS = CFS - 0.25f;
		}
	}
}
