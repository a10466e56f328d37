using UnityEngine;
using UnityEngine.UI;

public class ParkingLot : MonoBehaviour
{
	public GameObject controls;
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
		if (progress.fillAmount == 1) {
			GameObject.FindWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = true;
			controls.SetActive (false);
			FullImage.SetActive (false);
			GameObject.FindGameObjectWithTag ("UI").transform.GetChild (0).gameObject.SetActive (true);
			// Saved Level "3" unlocks "Level4"; int.Parse throws if Level is not a whole number.
			PlayerPrefs.SetString ("Level" + (int.Parse (PlayerPrefs.GetString ("Level")) + 1), "unlocked");
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + 200);
			TimeController.parktest = true;
			// Resetting to 0 stops this block from repeating next frame.
			CFS = 0;
			print("hello");
			ADManager.GameplayAd();

		}
	}
	/// <summary>
	/// Each named wheel adds a quarter; 0.25 is exact in binary, so four wheels give exactly 1.
	/// </summary>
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
