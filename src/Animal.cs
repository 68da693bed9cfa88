/*
 * Moves an animal over the NavMesh with a coroutine and a per-frame state machine. The move
 * coroutine picks a random reachable point and random walk, run and idle clips, waits, then clears
 * isStop. Update then picks the clip and agent speed each frame: idle or walk when calm, run when
 * the static Alert is set. An attacker switches to chasing the player after a random delay and
 * starts game over when close enough. A playing hit clip halts the agent and overrides all of
 * this.
 */
using UnityEngine;
using System.Collections;

public class Animal : MonoBehaviour {
	public enum Animals{Deer, Bear, Rhino, Rabit, Big_Dino, Small_Dino, Allosaurus, T_Rex, Compsognathus, 
		triceratops, parasaurolophus, tiranosaurus, spinosaurus, carnotaurus, brontosaurus}
	/// <summary>
	/// Shared by every Animal. Each animal's Start resets it to false, so spawning one clears any
	/// alert.
	/// </summary>
	public static bool Alert = false;
	public Animals TypeOfAnimal;
	
	public float walkRadius = 40f;
	public float walkSpeed = 1;	
	public float runSpeed = 1;
	public float attackSpeed = 1;
	public float restTime = 1f;
	public float attackingDistance = 1f;
	Animation anim;
	public NavMeshAgent agent;
	public bool isStop = false;
	public bool Attacker;
	public string[] walkAnim;
	public string[] runAnim;
	public string[] idleAnim;
	public string attackAnim;
	Vector3 currTarget;
	NavMeshPath path;
	public Material[] Mats;
	public SkinnedMeshRenderer Skin;
	public GameObject player;
	GamePlayController GPC;
	bool stop_chasing = false;
	int indexOfWalk = 0;
	int indexOfRun = 0;
	int indexOfIdle = 0;
	public string HitAnim ;
	bool isDirectAlert = false;
	void Start ()
	{
		stop_chasing = false;
		if (FindObjectOfType<GamePlayController> ()) {
			GPC = FindObjectOfType<GamePlayController> ();
		}
		agent = gameObject.GetComponent<NavMeshAgent> ();
		agent.updateRotation = true;
		Alert = false;
		path = agent.path;
		if (GameObject.FindWithTag ("Player")) {
			player = GameObject.FindWithTag ("Player");
			print ("KIRO" + player.transform.position);
		}
		// The Animation may sit on this object or on a child.
		if (GetComponent< Animation >()) {
						anim = GetComponent< Animation > ();
				} else {
						anim = GetComponentInChildren< Animation > ();
				}
		
		StartCoroutine (move ());
		
	}					
	/// <summary>
	/// "Sniper" centres the random offset on the animal. "Rifle" centres it on the player when the
	/// player is over 40 units away, pulling the animal closer, and on the animal otherwise. Any
	/// other value leaves the point near the world origin. The offset is scaled before walkRadius
	/// changes, so a new radius only affects the sampling here and the next call. For example, with
	/// walkRadius 40 and the player 50 away, the offset reaches up to 40 and sampling uses 25.
	/// </summary>
	public Vector3 getPos ()
	{			
			NavMeshHit hit;		
			Vector3 dest = Random.insideUnitSphere * walkRadius;

		if (PlayerPrefs.GetString ("GPSeries") == "Sniper") {			
						dest += transform.position;
				} else if (PlayerPrefs.GetString ("GPSeries") == "Rifle") {
					print("Distance : "+ Vector3.Distance(player.transform.position, this.transform.position)) ;
				if (Vector3.Distance (player.transform.position, this.transform.position)> 40f) {
					walkRadius = 25f;
					dest += player.transform.position;
				} else {
					walkRadius = 15f;
					dest += transform.position;

				}
						
				}
			NavMesh.SamplePosition (dest, out hit, walkRadius, 1);
			Vector3 destination = hit.position;
			print ("Getting pos again ");
		 return destination;

	}
	IEnumerator move() {
				path = new NavMeshPath ();

		currTarget = getPos ();
		// An x of Infinity is treated as "no NavMesh point found", and move restarts at once to
		// try another point.
		if (currTarget.x != Mathf.Infinity) {
						agent.destination = currTarget;
			// The clip arrays need at least one entry: for an empty array the index is 0, and
			// Update would read past its end.
			indexOfIdle = Random.Range(0,idleAnim.Length);
			indexOfWalk = Random.Range(0,walkAnim.Length);
			indexOfRun = Random.Range(0,runAnim.Length);
			
				// An alerted animal waits only 0.1 s before moving on. A calm one rests for
				// restTime, staying idle while isStop is true.
				if (Alert) {
						yield return new WaitForSeconds (0.1f);
				} else {
						yield return new WaitForSeconds (restTime);
				}
						
						isStop = false;
				} else {
						StartCoroutine (move ());
				}
	}
	void getHitted(){
		if (anim.GetClip (HitAnim)) {			
			anim.clip = anim.GetClip (HitAnim);
			anim.wrapMode = WrapMode.Once;
			anim.CrossFade (HitAnim, 0.2f);
		}
	}
	/// <summary>
	/// The integer Random.Range gives a 5 to 14 second wait before the attacker targets the player
	/// directly. Update may start this more than once, and the first to finish sets the flag.
	/// </summary>
	IEnumerator searchingForShooterDelay(){
		
		
		yield return new WaitForSeconds(Random.Range(5,15));
		isDirectAlert = true;
	}
	void Update ()
	{
		
		
	// While the hit clip plays the agent is held still and no other state runs.
	if (anim.IsPlaying (HitAnim)) {
			
			agent.acceleration = 60;
			agent.speed = 0;
			return;			
		}
		
		
		if (Alert) {						
			if (Attacker) {
				if (!isDirectAlert) {
					if (!anim.IsPlaying (runAnim [indexOfRun]) && !stop_chasing) {
						anim.clip = anim.GetClip (runAnim [indexOfRun]);
						anim.CrossFade (runAnim[indexOfRun]);
						agent.acceleration = 10;
						agent.speed = runSpeed;
						StartCoroutine(searchingForShooterDelay());
						
					}
					// Before the delay ends, the attacker runs between random points, picking a
					// new one within 2 units of the target.
					if (Vector3.Distance (currTarget, transform.position) < 2f) {	
						StartCoroutine (move ());
					}
				}
				else
				{
					// The player's position is re-sent to the agent every frame so the chase
					// follows the player.
					agent.SetDestination (player.transform.position);
					if (!anim.IsPlaying (runAnim [indexOfRun]) && !stop_chasing) {
						anim.clip = anim.GetClip (runAnim [indexOfRun]);
						anim.CrossFade (runAnim[indexOfRun]);
						agent.acceleration = 10;
						agent.speed = runSpeed;
						
						
					}
					// stop_chasing latches, so the attack and game over start only once.
					if (Vector3.Distance (gameObject.transform.position, player.transform.position) < attackingDistance && !stop_chasing) {
						agent.acceleration = 100;
						agent.speed = 0;
						stop_chasing = true;
						if(!anim.IsPlaying(attackAnim)){
							anim.CrossFade (attackAnim);	
							StartCoroutine (GPC.OnGameOver ());
						}
					}
				}
			} else {
				// A non-attacker keeps running between random points and never targets the player.
				if (!anim.IsPlaying (runAnim [indexOfRun])) {
					anim.clip = anim.GetClip (runAnim [indexOfRun]);
					anim.CrossFade (runAnim[indexOfRun]);
					agent.acceleration = 10;
					agent.speed = runSpeed;
					}
				if (agent.remainingDistance < 2f) {	
					StartCoroutine (move ());
				}
			}
		} else {
			if (isStop) {
				if (!anim.IsPlaying (idleAnim[indexOfIdle])) {
				
					anim.clip = anim.GetClip (idleAnim[indexOfIdle]);
					anim.CrossFade (idleAnim[indexOfIdle]);
					agent.acceleration = 100;
					agent.speed = 0;
				}
			} else {		
				if (!anim.IsPlaying (walkAnim[indexOfWalk])) {
						
					anim.clip = anim.GetClip (walkAnim[indexOfWalk]);
					anim.CrossFade (walkAnim[indexOfWalk]);
						agent.acceleration = 10;
						agent.speed = walkSpeed;
						}
						// Arriving within 2 units switches to idle. The new move coroutine clears
						// isStop after the rest.
						if (Vector3.Distance (currTarget, transform.position) < 2f) {
								isStop = true;
								StartCoroutine (move ());
						}
				}
		}
		
		}

} // END
