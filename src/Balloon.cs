/*
 * Hides itself outside its own mission; the first trigger contact adds Capacity to the fuel tank,
 * which lowers fuel by up to 30 by default, then plays the pop.
 */
using UnityEngine;

public class Balloon : MonoBehaviour 
{
	private bool Triggered;	
	
	public int MissionNumber = 1;
	public int Capacity = -30;
	
	// Use this for initialization
	void Start () 
	{
		if(MissionNumber != Game_System_Logic.GSL.CurrentMission)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider MyCollider)
	{
		// Triggered stays true, so later contacts do nothing.
		if(!Triggered)
		{
			Triggered = true;
			Fuel.FuelTank.AddFuel(Capacity);	
			animation.Play("BallonPop", PlayMode.StopAll);
			audio.Play();
		}
	}
	
	void RemoveMe()
	{
		gameObject.SetActive(false);
	}

}
