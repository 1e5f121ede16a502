using UnityEngine;

public class ShowAds : MonoBehaviour {

	private int tim;
	private bool StartAds;

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt ("ShowAdsBool", 2);
		StartAds = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(StartAds)
		{
			tim++;
			// The first Update after Start clears the flag and resets tim to 0.
			if(tim == 1)
			{
				tim = 0;
				StartAds = false;
			}
		}

	}
}
