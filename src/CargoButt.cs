using UnityEngine;

public class CargoButt : MonoBehaviour 
{
	public int[] MissionsUsed;
	private bool HideButton = true;
	// Use this for initialization
	void Start () 
	{
		// The button stays only if the current mission is listed, so an empty MissionsUsed always
		// hides it.
		for(int i = 0;i < MissionsUsed.Length; i++)
		{
			if(MissionsUsed[i] == Game_System_Logic.GSL.CurrentMission)
			{
				HideButton = false;
			}		
		}
		
		if(HideButton)
		{
			gameObject.SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
