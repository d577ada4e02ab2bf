/*
 * Spawns pooled zombies on a timer near a player, with the interval set by the saved level and by
 * whether a second player exists. Start finds the players and the pool and picks the interval.
 * Update then schedules spawns once the level has run six seconds, capped by a configured enemy
 * count. Each spawn picks an offset and a target player, then runs a coroutine that takes a zombie
 * from the pool, plays an effect, waits, activates it and counts it. Other code must call
 * RemoveEnemy when a zombie goes away, or the cap stays reached.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameLogic : MonoBehaviour
{

	/// <summary>
	/// When true, Start skips the interval setup and Update never spawns anything.
	/// </summary>
	[HideInInspector]
	public bool howto;

	[HideInInspector]
	public Transform playerOneTransform;

	[HideInInspector]
	public Transform playerTwoTransform;

	/// <summary>
	/// The player the next spawn is placed around; SpawnEnemy rewrites it before each ChooseZombie
	/// coroutine reads it.
	/// </summary>
	[HideInInspector]
	public Transform playerTransform;

	/// <summary>
	/// Interval in seconds at levels 1 to 5 with one player; spawnTimeStep is taken off once per
	/// five-level band, at most three times.
	/// </summary>
	public float spawnTime = 3;

	public float spawnTimeStep = 0.2f;


	/// <summary>
	/// Two-player counterparts of spawnTime and spawnTimeStep, used once Player2 is found.
	/// </summary>
	public float spawnTimeInTwo = 1.5f;

	public float spawnTimeStepInTwo = 0.3f;


	/// <summary>
	/// Read from PlayerPrefs in Awake; a missing key gives 0, which lands in the last band, the
	/// shortest interval.
	/// </summary>
	private int level = 1;
	private float spawnInterval = 3f;
	/// <summary>
	/// Starts far in the past so the first Update resets it to the current frame.
	/// </summary>
	private float nextSpawnTime = -10f;

	private GamePool gamePool;

	/// <summary>
	/// Zombies now active, compared with the configured maximum; it rises only after the spawn
	/// delay, and falls only through RemoveEnemy.
	/// </summary>
	private int zombieCount = 0;
	private int zombieCountBackward = 0;

	/// <summary>
	/// While true, SpawnEnemy does nothing. Update still advances the schedule, so those spawns are
	/// dropped, not deferred.
	/// </summary>
	private bool chronosphere = false;

	private PlayerTwoController playerTwoScript;

	private PlayerController playerOneScript;

	private bool isTwoPlayer = false;

	[HideInInspector]
	public ZombieEffectDataSettings m_ZombieEffectDataSettings;

	public UnityScript.Lang.Array ZombieTransformArray = new UnityScript.Lang.Array();


	/*-----------------------------------------------------------------------------------------------------
	Awake------------------------------------------------------------------------------------------------*/
	public void Awake ()
	{
		level = PlayerPrefs.GetInt ("level");

		// Only looked up when nothing was assigned; a missing "ZombieEffectDataSettings" object
		// would make this line throw.
		if (m_ZombieEffectDataSettings == null)
			m_ZombieEffectDataSettings = (ZombieEffectDataSettings)GameObject.Find ("ZombieEffectDataSettings").transform.GetComponent (typeof(ZombieEffectDataSettings));
	}

	/*-----------------------------------------------------------------------------------------------------
	Start------------------------------------------------------------------------------------------------*/
	public void Start ()
	{

		// Player2's presence alone decides two-player mode below, even if "Player" is absent.
		if (GameObject.Find ("Player"))
			playerOneTransform = GameObject.Find ("Player").transform;

		if (playerOneTransform)
			playerOneScript = (PlayerController)playerOneTransform.GetComponent (typeof(PlayerController));

		if (GameObject.Find ("Player2"))
			playerTwoTransform = GameObject.Find ("Player2").transform; 

		// The pool object is required; every spawn goes through it.
		gamePool = (GamePool)GameObject.Find ("Pool").GetComponent (typeof(GamePool));


		if (playerTwoTransform) {
			playerTwoScript = (PlayerTwoController)playerTwoTransform.GetComponent (typeof(PlayerTwoController));
			isTwoPlayer = true;
		} 

		if (howto) 
			return;

		// With one player the interval comes from spawnTime and spawnTimeStep, and with two
		// players from the "InTwo" fields. Example at level 7: one player 3 - 0.2 = 2.8 s, two
		// players 1.5 - 0.3 = 1.2 s.
		if (!isTwoPlayer) {
			// Bands are 1 to 5, 6 to 10, 11 to 15 and everything else, so level 20 and level 0
			// both get three steps: 3 - 0.6 = 2.4 s with the defaults.
			if (level >= 1 && level <= 5)
				spawnInterval = spawnTime;
			else if (level >= 6 && level <= 10)
				spawnInterval = spawnTime - spawnTimeStep;
			else if (level >= 11 && level <= 15)
				spawnInterval = spawnTime - (spawnTimeStep * 2);
			else
				spawnInterval = spawnTime - (spawnTimeStep * 3);
		} else {
			if (level >= 1 && level <= 5)
				spawnInterval = spawnTimeInTwo;
			else if (level >= 6 && level <= 10)
				spawnInterval = spawnTimeInTwo - spawnTimeStepInTwo;
			else if (level >= 11 && level <= 15)
				spawnInterval = spawnTimeInTwo - (spawnTimeStepInTwo * 2);
			else
				spawnInterval = spawnTimeInTwo - (spawnTimeStepInTwo * 3);
		
		}
	}

	/*-----------------------------------------------------------------------------------------------------
	Update-----------------------------------------------------------------------------------------------*/
	public void Update ()
	{
		// Spawning stops as soon as either player reports the level cleared.
		if (howto || (playerOneScript && playerOneScript.levelClear) || (playerTwoScript && playerTwoScript.levelClear))
			return;

		//Spawn enemies
		if (Time.time - spawnInterval > nextSpawnTime)
			nextSpawnTime = Time.time - Time.deltaTime;

		// The cap depends on player count, so a two-player game uses its own limit.
		int maxEnemyNumber = m_ZombieEffectDataSettings.m_DataSettings.maxEnemyNumber;
		if (isTwoPlayer)
			maxEnemyNumber = m_ZombieEffectDataSettings.m_DataSettings.maxEnemyNumberInTwo;
		// Right after the reset above, nextSpawnTime is a frame behind Time.time. One spawn
		// happens, and adding the interval pushes it past Time.time, so a long gap never turns
		// into a burst. Example: interval 2.8, time 10.0, previous frame 9.98: spawn, and next
		// becomes 12.78.
		while ((nextSpawnTime < Time.time) && 
		       (Time.timeSinceLevelLoad > 6) && 
		       (zombieCount < maxEnemyNumber)) {
			SpawnEnemy ();
			nextSpawnTime += spawnInterval;
		}
	}

	/*-----------------------------------------------------------------------------------------------------
	SpawnEnemy-------------------------------------------------------------------------------------------*/
	public void SpawnEnemy ()
	{
		// Checked here rather than in Update, so the schedule keeps moving during the effect.
		if (chronosphere == true)
			return;

		//Choose where spawn
		int direction = Random.Range (0, 5);
		// Int Range excludes the maximum. Direction 0 (one chance in five) gives an offset of -2,
		// behind the player on x. Other values give 2 to 7 ahead.
		float spawnOffset;
		if (direction == 0)
			spawnOffset = Random.Range (-2, -1);
		else
			spawnOffset = Random.Range (2, 8);

		//If two players
		if (playerTwoTransform && playerOneTransform) {
			// With both players present each is picked with equal chance; otherwise whichever
			// exists is used.
			int choosePlayer = Random.Range (0, 2);
			if (choosePlayer == 1)
				playerTransform = playerTwoTransform;
			else
				playerTransform = playerOneTransform;
		} else if (playerTwoTransform)
			playerTransform = playerTwoTransform;
		else if (playerOneTransform)
			playerTransform = playerOneTransform;


		//Choose zombie from GamePool

		StartCoroutine (ChooseZombie (spawnOffset));

	}

	/*-----------------------------------------------------------------------------------------------------
	ChooseZombie----------------------------------------------------------------------------------*/
	IEnumerator ChooseZombie (float spawn)
	{
		// Int Range excludes the upper bound, so ids run from 1 to GuaiKindCount - 1; each id maps
		// to one pool initializer below.
		int id = Random.Range (1, m_ZombieEffectDataSettings.m_DataSettings.GuaiKindCount);

		GameObject zombie = null;
		AIController zombieController = null;
		switch (id) {
			case 1:
				{
					// Every kind spawns at the target's x plus the offset, at the configured
					// EnemyPointY height and a fixed z of 0.25.
					zombie = gamePool.InitializeZombie1 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					
					break;
					
				}
			case 2:
				{
					zombie = gamePool.InitializeZombie2 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 3:
				{
					zombie = gamePool.InitializeZombie3 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 4:
				{
					zombie = gamePool.InitializeZombie4 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 5:
				{
					zombie = gamePool.InitializeZombie5 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 6:
				{
					zombie = gamePool.InitializeZombie6 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 7:
				{
					zombie = gamePool.InitializeZombie7 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 8:
				{
					zombie = gamePool.InitializeZombie8 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 9:
				{
					zombie = gamePool.InitializeZombie9 (new Vector3 (playerTransform.position.x + spawn, 
					                                                 m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                 0.25f));
					break;
				}
			case 10:
				{
					zombie = gamePool.InitializeZombie10 (new Vector3 (playerTransform.position.x + spawn, 
					                                                  m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                  0.25f));
					break;
				}
			case 11:
				{
					zombie = gamePool.InitializeZombie11 (new Vector3 (playerTransform.position.x + spawn, 
					                                                  m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                  0.25f));
					break;
				}
			case 12:
				{
					zombie = gamePool.InitializeZombie12 (new Vector3 (playerTransform.position.x + spawn, 
					                                                  m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                  0.25f));
					break;
				}
			case 13:
				{
					zombie = gamePool.InitializeZombie13 (new Vector3 (playerTransform.position.x + spawn, 
					                                                  m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                  0.25f));
					break;
				}
			case 14:
				{
					zombie = gamePool.InitializeZombie14 (new Vector3 (playerTransform.position.x + spawn, 
					                                                  m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                  0.25f));
					break;
				}
			case 15:
				{
					zombie = gamePool.InitializeZombie15 (new Vector3 (playerTransform.position.x + spawn, 
					                                                  m_ZombieEffectDataSettings.m_DataSettings.EnemyPointY, 
					                                                  0.25f));
					break;
				}
				
			
		}

		// The controller lives on a child object; its id selects the spawn effect below.
		if (!zombieController)
			zombieController = (AIController)zombie.GetComponentInChildren (typeof(AIController));

		// Kept hidden while the effect plays, so it cannot act or be hit before it appears.
		zombie.SetActive (false);
		
		m_ZombieEffectDataSettings.ShowChuanSongEffect (zombie.transform, zombieController.id);
		
		// playerTransform may have changed during this wait, but the position was already fixed
		// above.
		yield return new WaitForSeconds(m_ZombieEffectDataSettings.GuaiBirthtime);
		zombie.SetActive (true);
		// Reused pooled objects need their state reset on each activation.
		zombie.SendMessage ("ResetStatus");
		// Counted only now, so zombies still waiting out their birth delay do not count toward the
		// cap.
		zombieCount++;
		
	}

	/*-----------------------------------------------------------------------------------------------------
	RemoveEnemy------------------------------------------------------------------------------------------*/
	public void RemoveEnemy ()
	{
		// Lowers the count that caps spawning in Update; nothing here stops it from going below
		// zero.
		zombieCount--;
	}

	/*-----------------------------------------------------------------------------------------------------
	EnableChronosphere-----------------------------------------------------------------------------------*/
	public void EnableChronosphere ()
	{
		// Stops new spawns from starting; coroutines already waiting still finish and activate
		// their zombies.
		chronosphere = true;
		
	}

	/*-----------------------------------------------------------------------------------------------------
	DisableChronosphere----------------------------------------------------------------------------------*/
	public void DisableChronosphere ()
	{
		// Spawning resumes at the next scheduled time; spawns skipped while it was on are not made
		// up.
		chronosphere = false;
		
	}
}
