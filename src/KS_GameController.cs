/*
 * Runs one level's mission flow and is reached through a lazily found static Instance. Awake reads
 * the level index from GamePlayController and places the weapon rig and the tank. Start resets the
 * counters, hides every level, counts steps and enemies, and activates the first enemy group; each
 * group's child count is that step's enemy count. EnemyDie either completes the level or, once a
 * group is cleared, schedules StartNextStep, which activates the next group and moves the player
 * on. Pressing C swaps between FPS and tank controls and retargets the sniper enemies.
 */
using UnityEngine;
using System.Collections;

public class KS_GameController : MonoBehaviour {
    private static KS_GameController _instance;

    public PlayerType playerType;
    public Levels[] TotalLevel;
    public GameObject Player;
    public InputControl ref_InputControl;
    public int currentLevel;
    public int CurrentStep;
    public int totalLevelStep;
    public int TotalEnemyForCurrentStep;
    public int totalEnemy;
    public int totalEnemyDie;
    /// <summary>
    /// Counts the kills remaining in the whole level, not just the current step, and feeds
    /// UpdatePressText.
    /// </summary>
    private int enemyLeft;
    public bool isToActiveThis = false;
    public GamePlayController ref_GamePlayController;
    public GameObject Player_AllWeapons;
    public int heliDestroy;
    public Controls controls;

    /// <summary>
    /// Fetched from this GameObject the first time FadeScreen runs.
    /// </summary>
    private Fading fader;

    /// <summary>
    /// Searches the scene whenever the cache is null, which under Unity's overloaded equality
    /// includes a destroyed controller. Returns null if the scene has none.
    /// </summary>
    public static KS_GameController Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<KS_GameController>();
			}
			
			return _instance;
		}
	}


	public enum PlayerType{FPS,Tank,Heli}
	/// <summary>
	/// Values are explicit and not in declaration order: Grenade is 6 and RPG is 7.
	/// </summary>
	public enum LevelWeapons{
		M1911 = 1,
		MP5 = 2,
		M4 = 3,
		Shotgun = 4,
		Sniper = 5,
		RPG = 7,
		Grenade = 6,
		None = 0
	}

	/// <summary>
	/// StartNextStep compares against FPS_Tank to decide whether a new step switches control.
	/// </summary>
	public enum LevelTypes{FPS = 0,Tank,Heli,FPS_Heli,FPS_Tank,Tank_Heli,FPS_Heli_Tank}

	[System.Serializable]
	public class Levels  {
		public string LevelName;
		public LevelSteps Level;
	}

	/// <summary>
	/// Enemies and PlayerPosition share the step index, so PlayerPosition needs an entry for every
	/// step reached. A null TankTransform means the level has no tank.
	/// </summary>
	[System.Serializable]
	public class LevelSteps
	{
		public GameObject CurrentLevel;
		public Transform PlayerStartingPoint;
		public GameObject[] Enemies;
		public Transform []PlayerPosition;
		public Transform TankTransform;
		public LevelWeapons[] levelWeapon = {LevelWeapons.M1911,LevelWeapons.MP5,LevelWeapons.M4,LevelWeapons.Shotgun,LevelWeapons.Sniper,LevelWeapons.RPG};
		public LevelTypes levelType;
		public PlayerType[] playerTypeOnSteps;
	}
	
	[System.Serializable]
	public class TankControls
	{
		public GameObject player;
		public GameObject camera;
		public GameObject UI;
		public Transform mainGunParent;
		/// <summary>
		/// These stay hidden in the Inspector because SetTankControlsActive fills them from
		/// components on its first call.
		/// </summary>
		[HideInInspector]
		public RTC_TankGunController RTC_GunControler;
		[HideInInspector]
		public RTC_MainCamera RTC_Camera;
		[HideInInspector]
		public RTC_TankController RTC_TankControls;
	}
		[System.Serializable]
		public class FPSControls
		{
			public GameObject player;
			public GameObject camera;
			public GameObject UI;
			public GameObject Body;
			public GameObject Weapons;
		}
		[System.Serializable]
		public class HeliControls
		{
			
		}

		[System.Serializable]
		public class Controls
		{
			public FPSControls fpsControls;
			public TankControls tankControls;
			public HeliControls heliControls;
			
		}

	/// <summary>
	/// Awake runs before Start, so currentLevel is set here before SetInitialReference indexes
	/// TotalLevel with it.
	/// </summary>
	void Awake() {
		if(ref_InputControl == null)
			ref_InputControl = FindObjectOfType<InputControl>();
		if(ref_GamePlayController == null)
			ref_GamePlayController = FindObjectOfType<GamePlayController>();

		currentLevel = ref_GamePlayController.level;
		Player_AllWeapons.transform.position = TotalLevel[currentLevel].Level.PlayerStartingPoint.position;
		Player_AllWeapons.transform.eulerAngles =  TotalLevel[currentLevel].Level.PlayerStartingPoint.eulerAngles;

		// With no tank spawn point the tank object is hidden; otherwise it is moved onto that
		// point.
		if(TotalLevel[currentLevel].Level.TankTransform == null)
		{
			controls.tankControls.player.SetActive(false);
		}
		else
		{
			controls.tankControls.player.transform.position = TotalLevel[currentLevel].Level.TankTransform.position;
			controls.tankControls.player.transform.rotation = TotalLevel[currentLevel].Level.TankTransform.rotation;
		}
	}


	// Use this for initialization
	void Start () {
		SetInitialReference ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.C))
		{
			ChangeControl();
		}
	}
	
	/// <summary>
	/// Example: three groups with 4, 2 and 5 children give totalLevelStep 3, totalEnemy 11 and
	/// TotalEnemyForCurrentStep 4.
	/// </summary>
	void SetInitialReference(){

		totalEnemyDie = 0;
		totalLevelStep = 0;
		totalEnemy = 0;
		CurrentStep = 0;
		//Total Level 
		foreach (Levels l in TotalLevel) {
			// Every level root is hidden first, so only the current one is active afterwards.
			l.Level.CurrentLevel.SetActive (false);
		}

		//Enemies
		foreach (GameObject enemyGroup in TotalLevel[currentLevel].Level.Enemies) {
			// All groups start inactive; StartNextStep activates them one per step.
			enemyGroup.SetActive (false);
			totalLevelStep++;
		}

		for (int i = 0; i < TotalLevel[currentLevel].Level.Enemies.Length; i++) {
			totalEnemy = totalEnemy + TotalLevel[currentLevel].Level.Enemies[i].transform.childCount;
		}
		print ("total Enemies" + totalEnemy);
		print ("total Steps" + totalLevelStep);

		TotalEnemyForCurrentStep = TotalLevel [currentLevel].Level.Enemies [CurrentStep].transform.childCount;

		TotalLevel[currentLevel].Level.CurrentLevel.SetActive(true);
		TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);

//		player
		Player.transform.position = TotalLevel[currentLevel].Level.PlayerStartingPoint.position;
		Player.transform.rotation = TotalLevel[currentLevel].Level.PlayerStartingPoint.rotation;
		Player.GetComponent<NavMeshAgent> ().enabled = true;

		// Starts from the whole level's total, not the first step's count.
		enemyLeft = totalEnemy;
		ref_GamePlayController.UpdatePressText (enemyLeft);

		// The first move order waits 3 seconds. At start, enemies are alerted only from level
		// index 1 upward, after 5 seconds.
		Invoke ("WaitForWeaponToLoad", 3f);
		if(currentLevel >= 1)
			Invoke ("AlertEnemeies", 5f);
	}
	
	public void WaitForWeaponToLoad()
	{
		ref_InputControl.SetPlayerDest( TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]) ;
		print ("playerPosition :" + TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]);
	}
	
	public void AlertEnemeies()
	{
		// Alerts each active SniperEnemies and points it at the current player object. When
		// playerType is Heli, the target is left unchanged.
		SniperEnemies[] enemies = GameObject.FindObjectsOfType<SniperEnemies>();
		foreach(SniperEnemies a in enemies)
		{
			a.getAlert();
			if(playerType.Equals(PlayerType.FPS))
			{
				a.player = controls.fpsControls.player;
			}
			else if(playerType.Equals(PlayerType.Tank))
			{
				a.player = controls.tankControls.player;
			}
		}
	}
	
	/// <summary>
	/// Completion is checked against the level total before the step counter. With steps of 4, 2
	/// and 5, the fourth kill empties step 0 and schedules StartNextStep after 1.5 seconds, and the
	/// eleventh kill completes the mission.
	/// </summary>
	public void EnemyDie()
	{
		print ("EnemyDie");
		GameConstants.addDailyChief();
		totalEnemyDie++;
		enemyLeft--;
		ref_GamePlayController.UpdatePressText (enemyLeft);
		if (totalEnemyDie >= totalEnemy) {
			ref_GamePlayController.ShowMessage ("Mission Completd","Well Played :Ready For Next Mission", "NEXT");
			ref_GamePlayController.UpdatePressText (0);
			ref_GamePlayController.LevelCompleted();
		} else {
			TotalEnemyForCurrentStep--;
			if(TotalEnemyForCurrentStep <=0)
				
			{
				Invoke("StartNextStep", 1.5f);
			}
		}
	}
	
	/// <summary>
	/// Only the FPS player is moved. In tank mode, the destination is sent again when ChangeControl
	/// returns to FPS.
	/// </summary>
	public void SetPlayerNextDestination(){
		if(playerType.Equals(PlayerType.FPS))
		{
			ref_InputControl.SetPlayerDest( TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]) ;
			print ("playerPosition :" + TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]);
		}
	}
	
	/// <summary>
	/// CurrentStep advances first; past the last group the call does nothing.
	/// </summary>
	public void StartNextStep()
	{
		CurrentStep++;
		if (CurrentStep < totalLevelStep)
		{
			// In an FPS_Tank level, a tank player passes the new step number to SwitchControl.
			if(playerType.Equals(PlayerType.Tank) && TotalLevel[currentLevel].Level.levelType.Equals(LevelTypes.FPS_Tank))
			{
				ref_GamePlayController.SwitchControl( CurrentStep);
			}
			TotalEnemyForCurrentStep = TotalLevel [currentLevel].Level.Enemies [CurrentStep].transform.childCount;
			TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);
			SetPlayerNextDestination();
			// New groups are alerted after 3 seconds on every level, unlike the level-1-and-up
			// rule at start.
			Invoke("AlertEnemeies", 3f);
		}
	}

	public void HeliDestroy()
	{
		heliDestroy++;
	}
		
	/// <summary>
	/// Each call starts a screen fade, including when disabling. The three tank components are
	/// looked up once and cached in controls.tankControls.
	/// </summary>
	void SetTankControlsActive(bool isActive){
		StartCoroutine (FadeScreen ());

		controls.tankControls.camera.SetActive(isActive);
		controls.tankControls.UI.SetActive(isActive);
		if (controls.tankControls.RTC_GunControler == null) {
			controls.tankControls.RTC_GunControler = controls.tankControls.player.GetComponent<RTC_TankGunController> ();
		}
		if (controls.tankControls.RTC_Camera == null){
			controls.tankControls.RTC_Camera = controls.tankControls.camera.GetComponent<RTC_MainCamera> ();
		}
		if (controls.tankControls.RTC_TankControls == null){
			controls.tankControls.RTC_TankControls = controls.tankControls.player.GetComponent<RTC_TankController> ();
		}
		
		controls.tankControls.RTC_GunControler.tankCamera = controls.tankControls.RTC_Camera;
		controls.tankControls.RTC_GunControler.enabled = isActive;
		controls.tankControls.RTC_TankControls.enabled = isActive;
		
		// Activating makes Tank the player type, starts the engine, retargets snipers to the tank
		// and hands mainGunParent to GamePlayController. Deactivating only stops the engine.
		if(isActive)
		{
			playerType = PlayerType.Tank;
			controls.tankControls.RTC_TankControls.StartEngine();
			SniperEnemies[] enemies = GameObject.FindObjectsOfType<SniperEnemies>();
			foreach(SniperEnemies a in enemies)
			{
				a.playerHead = controls.tankControls.player;
 
			}
			ref_GamePlayController.SetPlayerTransfrom(controls.tankControls.mainGunParent.transform);
		}
		else
		{
			controls.tankControls.RTC_TankControls.KillEngine();
		}
	}
	
	/// <summary>
	/// Unlike the tank, the whole FPS player object is toggled, and without a fade.
	/// </summary>
	void SetFPSControlsActive(bool isActive){
		controls.fpsControls.player.SetActive(isActive);
		controls.fpsControls.camera.SetActive(isActive);
		controls.fpsControls.UI.SetActive(isActive);
		controls.fpsControls.Weapons.SetActive(isActive);
		controls.fpsControls.Body.SetActive(isActive);

		if(isActive)
		{
			playerType = PlayerType.FPS;
			ref_GamePlayController.SetPlayerTransfrom(controls.fpsControls.player.transform);

			SniperEnemies[] enemies = GameObject.FindObjectsOfType<SniperEnemies>();
			foreach(SniperEnemies a in enemies)
			{
				// Snipers aim at the FPS player's first child, so that child must stay at index 0.
				a.playerHead = controls.fpsControls.player.transform.GetChild(0).gameObject;
			}
		}
		
	}

	public LevelSteps GetCurrentGameLevel()
	{
		return TotalLevel [currentLevel].Level;
	}

	 /// <summary>
	 /// The activating call sets playerType, and SetPlayerNextDestination needs it to be FPS before
	 /// it will resend the player to the current step's position. With Heli, nothing changes.
	 /// </summary>
	 public void ChangeControl()
	{

		if(playerType.Equals(PlayerType.FPS))
		{
			SetFPSControlsActive(false);
			SetTankControlsActive(true);
		}else if(playerType.Equals(PlayerType.Tank))
		{
			SetFPSControlsActive(true);
			SetTankControlsActive(false);
			SetPlayerNextDestination();
		}

	}


	/// <summary>
	/// Enables the fader, fades from alpha 0 toward 1, waits the time BeginFade returns, then
	/// disables the fader again.
	/// </summary>
	private IEnumerator FadeScreen()
	{
		if (fader == null)
		{
			fader = gameObject.GetComponent<Fading>();
		}
		fader.enabled = true;
		//Set the alpha to 0 before starting the fade
		fader.alpha = 0.0f;
		
		// Start fading in and get the time to wait for before fading out
		float fadeTime = fader.BeginFade(1);
		
		//Wait for fade in time
		yield return new WaitForSeconds(fadeTime);
		
		//Disable the fader
		fader.enabled = false;
		StopCoroutine (FadeScreen ());
	}

}
