/*
 * Shows the success or failed menu, hides the flight controls when the tank empties, and has the
 * game system reset the mission when the plane explodes. A destroyed IM compares equal to null, so
 * each newly loaded scene's manager takes over.
 */
using UnityEngine;

public class Input_Manager : MonoBehaviour
{
    //public singleton
    public static Input_Manager IM;
    
	public GameObject SuccessMenu;
	public GameObject FailedMenu;
	public GameObject FlightControls;
	
	void Awake () 
	{
        if(IM == null)
        {
            IM = this;
        }
        else
        {
            if(IM != this)
            {
                Destroy(gameObject);
            }
        }
	}
	
	public void MissionSuccess()
	{
		SuccessMenu.SetActive(true);
	}
	
	public void MissionFailed()
	{
		FailedMenu.SetActive(true);
	}
	
	public void FuelTankEmpty()
	{
		//the plane can no longer be flown
		FlightControls.SetActive(false);
	}
	
	public void PlaneExploded()
	{
		Game_System_Logic.GSL.MissionReset();
	}
}
