using UnityEngine;
using System.Collections;

/// <summary>
/// Game system logic.
/// </summary>
[System.Serializable]
class PlayerData
{
    public int UnlockedMissionIndex;
    public int CurrentMission;
    public int MedalsEarned;
}
public class Mission_System_Logic: MonoBehaviour 
{
    public int test123;

}

public  class Game_System_Logic : MonoBehaviour 
{
    public static Game_System_Logic GSL;
    
    public GameObject AudioManagerGO;
    public GameObject InputControllerGO;
    
    
    public bool Pressed;
    
    //used so you can only have one mission running at a time
    public bool OverRideMissionId = false;
    public bool MissionRunning = false;
    public bool ReachedLastMission = false;
    public bool SceneLoading = false;
    public bool debugMode = false;
    public int testint = 0;
    
    //objective logic
    public int ObjectiveCount;
    public float AirSpeedFloat = 0;
    public float AltitudeFloat = 0;
    //AirSpeed Gui Strings
    public string AirSpeed = "0";
    public string Altitude = "Altitude";
    
	private bool UnlockAllMissions = false;
	
	private int StartValue_MissionIndex = 1;
	private int SceneIndex;
	private int TempIndex;
    private int MainMenuIndex = 0;

	//the first selectable scene for missions
    public int MissionIndex = 2;
	//the loading scene index
    public int LoadingIndex = 1;
	
	
    //used to load the mission states
    public int CurrentMission = 1;
    public int OverRideMission = 1;
    public int UnlockedMission = 19;
    public int Max_Missions = 20;
    
	//prefer save file name
	public string PlayerSaveFile = "/PlayerInfo.dat";
	
	public int MissionId()
	{
        return CurrentMission;
	}
	
	void Awake()
	{
		if(GSL == null)
		{
			// The first instance lives across scene loads and creates the audio manager once.
			// Copies that come with reloaded scenes destroy themselves.
			DontDestroyOnLoad(transform.gameObject);
			GSL = this;
			
			Instantiate(AudioManagerGO);
		}
		else
		{
			if(GSL != this)
			{
				Destroy(gameObject);
			}
		}
    }
	
	
	
	// Use this for initialization
	void Start() 
	{
        //set all missions to unlock and game on
		//only for the debug game
		if(Debug.isDebugBuild)
		{
			// This must be set before Load, because Load reads it to unlock every mission.
			UnlockAllMissions = true;
		}
        //Check for the player prefs
        Load();
        StartMusic();
	}
	
	// Update is called once per frame
	void Update()
	{
	   if(MissionRunning)
	   {
            MissionUpDate();
	   }
	}
	
	/// <summary>
	/// Checks the prefabs in the game system gui 
	/// as set in the object logic.
	/// </summary>
	private void AssetControl()
	{
		//i was troubleshooting the audiomanager creating itself 
		//causing timing issues
		string NameOfPF = AudioManagerGO.name;
		// TempIndex stops after the first call. LoadPF calls back here 2.01 s later, finds
		// TempIndex at 1, and does nothing more.
		if(TempIndex <= 0)
		{
			TempIndex++;
			StartCoroutine(LoadPF(NameOfPF));
		}
	}
	
	/// <summary>
	/// Loads a prefab.
	/// </summary>
	/// <param name='NameOfPF'>
	/// Name of PF.
	/// </param>
	private IEnumerator  LoadPF(string NameOfPF)
	{
	
		Instantiate(Resources.Load(NameOfPF));
		yield return new WaitForSeconds(2.01f);
		AssetControl();
	}
    /// <summary>
    /// Buttons events fired in the main menu.
    /// </summary>
    /// <param name="MyMission">My mission.</param>

	public void MissionButtonPressed(int MyMission)
    {
        // The count is cleared before the new scene's objectives register, so the count starts
        // again from 0.
        ObjectiveLogicReset();
		CurrentMission = MyMission;
        CalcSceneNumber(MyMission);
 		LoadMissionWithLoadingScene(SceneIndex);             	
    }
	
	/// <summary>
	/// Resets the Mission to the mission currently 
	/// stored in currentmission in logic.
	/// </summary>
	public void MissionReset()
	{
		// This reuses the SceneIndex from the last CalcSceneNumber call. Before any mission is
		// chosen, it is 0.
		LoadMissionWithLoadingScene(SceneIndex);
	}
	/// <summary>
	/// Objectives the logic reset.
	/// </summary>
	public void ObjectiveLogicReset()
	{
		MissionRunning = false;
		ObjectiveCount = 0;
	}
    
	/// <summary>
	/// Loads the mission with loading screen.
	/// </summary>
	/// <param name='MyScene'>
	/// My scene.
	/// </param>
	/// MyScene: the scene to load after the loading screen has played
	public void LoadMissionWithLoadingScene(int MyScene)
	{
        // Requests made while a load is running are ignored until LoadScene clears SceneLoading.
        if(!SceneLoading)
        {
			SceneLoading = true;
			ObjectiveLogicReset();
			StartCoroutine(LoadScene(MyScene));
			MusicOff();
        }
	}

	/// <summary>
	/// hack fix as main menu scene index = 0
	/// </summary>
    public void LoadMainMenu()
    {
		// This sets SceneLoading directly and skips the guard, so the menu can load even during
		// another load.
		SceneLoading = true;
        StartCoroutine(LoadSceneAsync(MainMenuIndex));
        MusicOn();
    }
	private IEnumerator LoadSceneAsync(int MyScene)
	{
        AsyncOperation LoadingScene = Application.LoadLevelAsync(MyScene);
		yield return LoadingScene;
		SceneLoading = false;
       
	}
    
	private IEnumerator LoadScene(int MyScene)
	{
        // The loading scene is shown first, and Finish is only called after the mission scene has
        // fully loaded.
        AsyncOperation LoadingSceneIndex = Application.LoadLevelAsync(LoadingIndex);
		yield return LoadingSceneIndex;
        AsyncOperation LoadingScene = Application.LoadLevelAsync(MyScene);
		yield return LoadingScene;		

		LoadingScreen.LScreen.Finish();

		SceneLoading = false;
	}
	
    /// <summary>
    /// Missions the delay.
    /// </summary>
    /// <returns>The delay.</returns>
	private IEnumerator MissionDelay()
	{
		yield return new WaitForSeconds(0.1f);
		MissionRunning = true;
	}

    /// <summary>
    /// Calculates the scene number based on the current mission, one scene per 5 missions.
    /// </summary>
    /// <param name="MyMission">My mission.</param>
	public void CalcSceneNumber(int MyMission)
	{

		// Five missions share each scene. With MissionIndex 2, mission 7 loads scene 3 and mission
		// 20 loads scene 5. Values of 0 or less map to the first scene, and values above 20 leave
		// SceneIndex unchanged.
		if(MyMission <= 5)
		{
			SceneIndex = MissionIndex;
		}
		else if(MyMission <= 10)
		{
			SceneIndex =  	MissionIndex + 1;
		}
		else if(MyMission <= 15)
		{
			SceneIndex =  MissionIndex + 2;
		}
		else if(MyMission <= 20)
		{
			SceneIndex =  MissionIndex + 3;
		}
	}
	
	/// <summary>
	/// Save this instance.
	/// </summary>
	public void Save()
	{
		// Save only updates keys that already exist. Load creates both keys on first run, so Load
		// must run before Save can persist anything.
		bool MyPref = PlayerPrefs.HasKey("UnlockedMission");
		if(MyPref)
		{
			PlayerPrefs.SetInt("UnlockedMission",UnlockedMission);		
		}
		//save current marks
		MyPref = PlayerPrefs.HasKey("CurrentMission");
		if(MyPref)
		{
			PlayerPrefs.SetInt("CurrentMission",CurrentMission);		
		}
	}
	
	/// <summary>
	/// Load this instance.
	/// </summary>
	public void Load()
	{
		bool MyPref = PlayerPrefs.HasKey("UnlockedMission");
		if(MyPref)
		{
			UnlockedMission = PlayerPrefs.GetInt("UnlockedMission");
		}
		else
		{
			UnlockedMission = 1;
			PlayerPrefs.SetInt("UnlockedMission",UnlockedMission);	
		}
        // This unlocks everything in memory only, but a later Save will store Max_Missions.
        if(UnlockAllMissions)
        {
            UnlockedMission = Max_Missions;
        }
		//do current mission
		MyPref = PlayerPrefs.HasKey("CurrentMission");
		if(MyPref)
		{
			CurrentMission = PlayerPrefs.GetInt("CurrentMission");
		}
		else
		{
			PlayerPrefs.SetInt("CurrentMission",CurrentMission);	
		}
        // The override is applied last, so it wins over the stored mission.
        if (OverRideMissionId)
        {
            CurrentMission = OverRideMission;
        }
	}
	
    /// <summary>
    /// Adds the object count once an object is deemed to be interactive.
    /// </summary>
	public void AddObjectCount()
	{
		ObjectiveCount++;
		// Only the first objective starts the timer. Running begins 0.1 s later, after the other
		// objectives have had a chance to register.
		if(ObjectiveCount == 1)
		{
			StartCoroutine(MissionDelay());
		}
	}
	
    /// <summary>
    /// Subs the object count once an object has been completed or passed
    /// </summary>
	public void SubObjectCount()
	{
		ObjectiveCount--;
	}
	
    /// <summary>
    /// Missions the up date.
    /// </summary>
	private void MissionUpDate()
	{
		if(ObjectiveCount <= 0)
		{
			// Cleared before MissionCompleted, so success is reported only once.
			MissionRunning = false;
            MissionCompleted();
		}
	}
	
    /// <summary>
    /// Missions the completed.
    /// </summary>
	private void MissionCompleted()
	{
		Instantiate(Resources.Load("houseadpop"));
		Fuel.FuelTank.CutEngine();
        Input_Manager.IM.MissionSuccess();
	}
	
    /// <summary>
    /// Loads the next mission.
    /// </summary>
   public void LoadNextMission()
   {
   		IncrementCurrentMissionNumber();
		if(!ReachedLastMission)
		{
	   		MissionButtonPressed(CurrentMission);
		}
		else
		{
			// The flag is used once, so a later mission can go on to the next one again.
			ReachedLastMission = false;
			LoadMainMenu();
		}
   }
   
   	/// <summary>
	/// Increments the current mission number.
	/// past the last mission it stays at the last one and the main menu follows
	/// </summary>
	private void IncrementCurrentMissionNumber()
	{
		CurrentMission++;
        // The cap is one past Max_Missions, and ReachedLastMission is set once CurrentMission
        // reaches it.
        int MaxPlusMainmenu = Max_Missions + 1;
        if (CurrentMission >= MaxPlusMainmenu)
        {
			CurrentMission = Max_Missions;
			ReachedLastMission = true;
			
        }
		// Progress is saved only when the new mission reaches or passes the highest unlocked one.
		if(CurrentMission >= UnlockedMission)
		{
			
			UnlockedMission = CurrentMission;
            //save this info.
            Save();
		}	
	}
	
	private void StartMusic()
	{
        AudioController.PlayMusicPlaylist();
	}
	
	private void MusicOn()
	{
        AudioController.PlayMusicPlaylist();
	}
	
	private void MusicOff()
	{
        AudioController.StopMusic();
	}
}
