/*
 * Keeps the first Cargo as the static CargoHold and destroys later duplicates; DropCargo spawns a
 * CargoItem copy at this object's position and rotation.
 */
using UnityEngine;

public class Cargo : MonoBehaviour 
{
    public static Cargo CargoHold;
	
	public GameObject CargoItem;
	
	// Use this for initialization
	void Awake () 
	{
        if(CargoHold == null)
        {
            CargoHold = this;
        }
        else
        {
            if(CargoHold != this)
            {
                Destroy(gameObject);
            }
        }
        
	}
	
	void Start () 
	{
        
	}
    void Update() 
    {
    
    }
	
	public void DropCargo()
	{
		Instantiate(CargoItem,transform.position,transform.rotation);
	}
	

}
