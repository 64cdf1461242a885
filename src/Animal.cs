/*
 * Drives a wandering animal on a NavMesh and plays idle, walk, run or attack clips each frame.
 * Start sets a roam radius from the saved series, gives deer a random material and starts move.
 * move picks a reachable point via getPos and later clears isStop. Update reads the static Alert
 * flag shared by every animal: calm animals walk until near their target and then idle, and
 * alerted deer and rabbits flee. Alerted bears and rhinos flee until searchingForShooterDelay lets
 * them chase the player and start the game-over coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animal : MonoBehaviour {
	/// <summary>
	/// Static, so one alert switches every animal into its run branch at once; each Start resets it
	/// to false.
	/// </summary>
	public static bool Alert=false;
	public enum Animals{Deer,Bear,Rhino,Rabit};
	public Animals TypeOfAnimal;
	private Animation anim;
	public bool isStop;
	public string[] walkAnim;
	public string[] runAnim;
    public string[] idleAnim;

	public string attackAnim;
	public Vector3 currTarget;
	public UnityEngine.NavMeshAgent agent;
    UnityEngine.NavMeshPath path;
	public Material[] Mats;
	public SkinnedMeshRenderer Skin;
	public GameObject player;
    private GamePlayController GPC;
	private int indexOfWalk;
	private int indexOfRun;
	private int indexOfIdle;
	private bool isDirectAlert;

    public float walkRadius = 5f;
	// Use this for initialization
	void Start () {
        GPC = FindObjectOfType<GamePlayController>();

        if (PlayerPrefs.GetString("CurrentSeries") == "rifle")
        {
            walkRadius = 30f;
        }
        else if(PlayerPrefs.GetString("CurrentSeries") == "shotgun")
        {
            walkRadius = 15f;
        }

        agent = gameObject.GetComponent<UnityEngine.NavMeshAgent>();
		agent.updateRotation = true;
		Alert = false;
        path = agent.path;
		player = GameObject.FindWithTag ("Player");
		anim = gameObject.GetComponent<Animation> ();
        if(TypeOfAnimal.Equals(Animals.Deer)) {
            // Renderer.materials returns a copy, so the array is edited and assigned back; only
            // slot 0 is replaced, with any index from 0 to Mats.Length - 1.
            Material[] mats = Skin.materials;
            mats[0] = Mats[Random.Range(0,Mats.Length)];
            Skin.materials = mats;
        }
		StartCoroutine(move());
    }

    public Vector3 getPos()
    {
        UnityEngine.NavMeshHit hit;
        // Picks an offset up to walkRadius from the centre chosen below; e.g. in the rifle series
        // a deer at the origin gets a point within 30 units of itself.
        Vector3 randomDirection = Random.insideUnitSphere * walkRadius;
        if(PlayerPrefs.GetString("CurrentSeries") == "rifle")
        {
            randomDirection += transform.position;
        }
        else if(PlayerPrefs.GetString("CurrentSeries") == "shotgun")
        {
            print("Distance : " + Vector3.Distance(player.transform.position, transform.position));
            // In the shotgun series an animal more than 40 units from the player samples around
            // the player with radius 25, which draws distant animals back toward the shooter.
            if (Vector3.Distance(player.transform.position,transform.position)>40)
            {
                walkRadius = 25f;
                randomDirection += player.transform.position;
            }
            else {
                walkRadius = 15f;
                randomDirection += transform.position;
            }
            
        }
        else
        {
            randomDirection += transform.position;
        }
		// Snaps to the nearest NavMesh point within walkRadius on area mask 1, Unity's default
		// Walkable area; move checks the returned x against infinity to detect a failed sample.
		UnityEngine.NavMesh.SamplePosition(randomDirection, out hit, walkRadius, 1);
		Vector3 finalPosition = hit.position;
        print("Getting pos again ");
        return finalPosition;
    }
	/// <summary>
	/// When alerted, waits 2 s before re-targeting; otherwise it rolls new animation indices, walks
	/// toward a fresh point for 5 s and then sets isStop so Update plays idle.
	/// </summary>
	IEnumerator LetsChange() {
        if(Alert==true){
           
            yield return new WaitForSeconds(2f);
            currTarget = getPos();
            agent.SetDestination(currTarget);

        }
        else {
			indexOfIdle = Random.Range(0, idleAnim.Length);
			indexOfWalk = Random.Range(0, walkAnim.Length);
			indexOfRun = Random.Range(0, runAnim.Length);
			isStop = false;
            currTarget = getPos();
            agent.SetDestination(currTarget);
            yield return new WaitForSeconds(5f);
            isStop = true;
        }
       
	}
	IEnumerator move() {
        path = new UnityEngine.NavMeshPath();
        currTarget = getPos();
        if (currTarget.x != Mathf.Infinity)
        {
            agent.SetDestination(currTarget);
            indexOfIdle = Random.Range(0, idleAnim.Length);
            indexOfWalk = Random.Range(0, walkAnim.Length);
            indexOfRun = Random.Range(0, runAnim.Length);
            // Alerted animals resume almost at once, while calm ones keep the isStop that Update
            // set for 5 s, so they idle that long before walking.
            if (Alert == true)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(5f);
            }
            isStop = false;
        }
        else
        {
            // Retries a frame later when no nav mesh point was found, so repeated failure does not
            // recurse.
            yield return null;
            StartCoroutine(move());
        }
	}

	void OnAlertReaction()
	{
	}
	IEnumerator searchingForShooterDelay()
	{
		// Uses the integer overload, so the delay is a whole number of seconds from 5 to 14 before
		// the bear or rhino switches from fleeing to chasing.
		yield return new WaitForSeconds(Random.Range(5,15));
		isDirectAlert = true;
	}
	// Update is called once per frame
	void Update () {
		if (Alert == true){
			if(TypeOfAnimal.Equals(Animals.Bear) || TypeOfAnimal.Equals(Animals.Rhino)) 
			{
				agent.acceleration = 2f;
				agent.speed = Random.Range(3f,6f);
				if(!isDirectAlert)
				{
    				if(!anim.IsPlaying(runAnim[indexOfRun])) {
    					anim.clip = anim.GetClip(runAnim[indexOfRun]);
    					anim.CrossFade(runAnim[indexOfRun]);
    					StartCoroutine(searchingForShooterDelay());
    				}
    				if(agent.remainingDistance < 2f){
    					StartCoroutine(move());
    				}
				}
				else
				{
					agent.SetDestination(player.transform.position);
					if(Vector3.Distance(gameObject.transform.position,player.transform.position) < 3f)
					{
						// High acceleration with zero speed halts the agent almost immediately for
						// the attack; the attack clip check keeps OnGameOver from being started on
						// every frame while it plays.
						agent.acceleration = 60f;
						agent.speed = 0f;
						if(!anim.IsPlaying(attackAnim)) {
					    	anim.CrossFade(attackAnim);
					    	StartCoroutine(GPC.OnGameOver());
						}
					}
				}
			
			}
			else {
			    if(!anim.IsPlaying(runAnim[indexOfRun])) {
				anim.clip = anim.GetClip(runAnim[indexOfRun]);
				anim.CrossFade(runAnim[indexOfRun]);
				agent.acceleration = 2f;
					if(TypeOfAnimal.Equals(Animals.Deer)) {
						agent.speed = Random.Range(2.5f,3.5f);
					} 
					else if(TypeOfAnimal.Equals(Animals.Rabit))
					{
						agent.speed = Random.Range(0.5f,1.5f);
					}
    			}
    			if(agent.remainingDistance < 2f){
    				StartCoroutine(move());
    			}
			}
		} else {
			if (isStop)
            {
            	if(!anim.IsPlaying(idleAnim[indexOfIdle])) {
            		anim.clip = anim.GetClip(idleAnim[indexOfIdle]);
            		anim.CrossFade(idleAnim[indexOfIdle]);
            	}
            	agent.acceleration = 60f;
            	agent.speed = 0f;
            }
            else {
            	if(!anim.IsPlaying(walkAnim[indexOfWalk])) {
            		anim.clip = anim.GetClip(walkAnim[indexOfWalk]);
            		anim.CrossFade(walkAnim[indexOfWalk]);
            	}
            	agent.acceleration = 2f;
               	if( TypeOfAnimal.Equals(Animals.Bear)) {
					agent.speed = 1f;
				} 
				else if( TypeOfAnimal.Equals(Animals.Rhino)) {
					agent.speed = 1f;
				}
				else if(TypeOfAnimal.Equals(Animals.Deer)) {
					agent.speed = 0.4f;
				} 
				else if(TypeOfAnimal.Equals(Animals.Rabit))
				{
					agent.speed = 0.35f;
				}
            	// Setting isStop first moves later frames into the idle branch, so move is started
            	// only once per arrival rather than on every frame within 5 units.
            	if(agent.remainingDistance < 5f){
            		isStop = true;
            		StartCoroutine(move());
            	}

            }
        }
		
	}
	
}
