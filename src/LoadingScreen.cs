using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    //public singleton
    public static LoadingScreen LScreen;
	
	void Awake () 
	{
        if(LScreen == null)
        {
            // Stays up while the mission scene loads behind it.
            DontDestroyOnLoad(gameObject);
            LScreen = this;
        }
        else
        {
            if(LScreen != this)
            {
                Destroy(gameObject);
            }
        }
	}
	
	public void Finish()
	{
		//the mission scene is in
		Destroy(gameObject);
	}
}
