using UnityEngine;
using System.Collections;

public class Fuel : MonoBehaviour
{
    //public singleton
    public static Fuel FuelTank;
    
	public int FuelCapacity = 100;
	public int FuelRemaining = 100;
	
	private bool EngineOn = true;
	
	// Use this for initialization
	void Awake () 
	{
        if(FuelTank == null)
        {
            FuelTank = this;
        }
        else
        {
            if(FuelTank != this)
            {
                Destroy(gameObject);
            }
        }
	}
	
	void Start () 
	{
        StartCoroutine(ConsumeFuel());
	}
    void Update() 
    {
    
    }
	
	/// <summary>
	/// Clamps to 0..FuelCapacity. For example, 90 + 30 gives 100, and 20 - 30 gives 0.
	/// </summary>
	public void AddFuel(int Amount)
	{
		FuelRemaining += Amount;
		//stop the fuel gauge over filling
		if(FuelRemaining >= FuelCapacity)
		{
			FuelRemaining = FuelCapacity;
		}
		//stop the fuel gauge going to low
		if(FuelRemaining <= 0)
		{
			FuelRemaining = 0;
		}
	}
	
	private void CheckFuelGauge()
	{
		//if the fuel is above 0
		if(FuelRemaining >= 1)
		{
			//keep consuming fuel every second
			StartCoroutine(ConsumeFuel());
		}
		else
		{
			//stop the menus and end mission
			Input_Manager.IM.FuelTankEmpty();
			// The chain has stopped at this point, so failure is reported only once per empty
			// tank.
			Input_Manager.IM.MissionFailed();
			Instantiate(Resources.Load("houseadpop"));
		}
	}
	
	public void CutEngine()
	{
		//used to stop the engine from depleting the fuel
		EngineOn = false;	
	}
	
	public void StartEngine()
	{
		//used to restart the engines	
		EngineOn = true;	
	}
	
	/// <summary>
	/// Each tick waits one second and then calls CheckFuelGauge, which starts the next tick. The
	/// chain ends only when the tank is empty.
	/// </summary>
	public IEnumerator ConsumeFuel()
	{
		yield return new WaitForSeconds(1f);
		
		// With the engine cut, the ticks keep running but no fuel is used.
		if(EngineOn)
		{
			FuelRemaining--;
		}
			
		CheckFuelGauge();
	}
}
