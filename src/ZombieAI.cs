/*
 * Moves a zombie along a waypoint path with a NavMeshAgent, then turns to attack the player when
 * the path ends; in a car round it chases the player directly. Each Update first checks health,
 * which HitBody and HitHead change from outside, and switches to DIE below 10. The DIE branch runs
 * once, reports the kill and leaves the zombie in EMPTY until DestroyMe removes it. waypoints and
 * player must be set before Start, as InstantiatingZambie does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieAI : MonoBehaviour
{
    public EnemyState enemyState;
    public Transform[] points;
    public Transform waypoints;
    /// <summary>
    /// Index of the next path point to head for; it only advances outside car rounds.
    /// </summary>
    private int pointIndex=0;
    public float destanceFromPlayer;
    public NavMeshAgent agent;
    private Animator animator;
    public float attackTimer;
    public float attackAgainTime;
    public float attackRate;
    public Transform player;
    public int health;
    public GameObject leftHand;
    public GameObject righHand;
    private bool isArrived = false;
    public AudioClip DieSound;
    public AudioClip AttackSound;
    public AudioClip GetHitSound;
    public AudioClip EatSound;
    public bool isZombieEat;
    public float followSpeed;
    public bool isZombieAttackRound;
    public GameObject playerForCarRound;
    private float startSpeed;
    public bool zombieKillOnec;
    private bool isDie;

    public enum EnemyState
    {
        IDLE,
        WALK,
        RUN,
        ATTACK,
        HIT,
        EMPTY,
        REACHED_TO_PLAYER,
        WAITING,
        DIE
    }
    public int nextWaypointPassRadius = 1;
    public float damping = 6.0f;
    public bool isCarRound = false;
    private bool AttackDelay;
    private Vector3 prePos;
    public float enableHandTime;

    void Start()
    {
        // The path's children become points in sibling order, so the child order defines the
        // route.
        points = new Transform[waypoints.childCount];
        for(int i = 0; i < points.Length; i++)
        {
            points[i] = waypoints.GetChild(i);
        }
        agent = GetComponent<NavMeshAgent>();
        if(isCarRound == true)
        {
            agent.speed = followSpeed;
            agent.acceleration = 50f;
        }
        animator = GetComponent<Animator>();
        GotoNextPoint();
        // Recorded after the car-round override, so EnableSpeed restores followSpeed in car
        // rounds.
        startSpeed = agent.speed;
    }

    void Update()
    {
        if(zombieKillOnec == false)
        {
            // Runs until zombieKillOnec is set; a HitBody that drops health from 30 to 5 is
            // overridden here in the same frame, so DIE replaces HIT.
            if(health < 10)
            {
                agent.speed = 0f;
                GetComponent<Collider>().enabled = false;
                enemyState = EnemyState.DIE;
                if(isZombieAttackRound == true)
                {
                    leftHand.SetActive(false);
                    righHand.SetActive(false);
                }
                animator.SetTrigger("Dead_1_Falling_front");
            }
        }
            if (enemyState == EnemyState.WALK)
            {
            if (zombieKillOnec == false)
            {
                // Outside car rounds this advances to the next point; in a car round it re-aims at
                // the player's current position.
                if (agent.remainingDistance < nextWaypointPassRadius)
                {
                    GotoNextPoint();
                }
                animator.SetTrigger("Walk_4");
            }
            }
            else if (enemyState == EnemyState.HIT)
            {
                // The zombie stands still and its hands are disabled for one second; the state
                // changes in this same frame, so one hit runs this block once.
                agent.speed = 0f;
                Invoke("EnableSpeed", 1f);
                GetComponent<AudioSource>().PlayOneShot(GetHitSound, 1f);
                animator.SetTrigger("Getting_shot_1");
                righHand.SetActive(false);
                leftHand.SetActive(false);
                Invoke("EnableHands", 1f);
                if (isArrived == false)
                    enemyState = EnemyState.WALK;
                else
                    enemyState = EnemyState.ATTACK;
            }
            else if (enemyState == EnemyState.ATTACK)
            {
                Vector3 direction = player.position - transform.position;
                direction.y = 0;
                Quaternion rotation = Quaternion.LookRotation(direction);
                // Turns on the horizontal plane only, closing part of the gap each frame at a rate
                // set by damping.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);

                // attackTimer fills at attackAgainTime per second; with attackAgainTime 1 and
                // attackRate 2, an attack fires about every 2 s, and subtracting keeps the
                // overshoot.
                attackTimer += attackAgainTime * Time.deltaTime;
                if (attackTimer > attackRate)
                {
                    if (isZombieEat == false)
                    {
                        animator.SetTrigger("Attack_1");
                    }
                    else
                    {
                        animator.SetTrigger("Eat");
                    }
                    attackTimer -= attackRate;
                }
                else
                {
                    if (isZombieEat == false)
                    {
                        animator.SetTrigger("idle_1");
                    }
                    else
                    {
                        animator.SetTrigger("Walk_4");
                    }
                if (Vector3.Distance(transform.position, player.position) < destanceFromPlayer)
                    {
                        enemyState = EnemyState.ATTACK;

                    }
                }
            }
            else if (enemyState == EnemyState.DIE)
            {
            // Expects at least three children; the third is hidden on death.
            if(transform.GetChild(2).gameObject != null)
            {
                transform.GetChild(2).gameObject.SetActive(false);
            }
                animator.SetLayerWeight(1, 0);
                if (isCarRound == false)
                agent.speed = 0f;
                agent.enabled = false;
                GetComponent<AudioSource>().PlayOneShot(DieSound, 1f);
                GetComponent<Collider>().enabled = false;
                StartCoroutine(DestroyMe());
            if (zombieKillOnec == false)
            { 
                // Kills in attack rounds are not reported; in car rounds the count goes to
                // playerForCarRound instead of player.
                if (isZombieAttackRound == false)
                {
                    if (isCarRound == false)
                    {
                        player.GetComponent<PlayerPosiToGenerateZombie>().ZombieKillInc();
                    }
                    else
                    {
                        playerForCarRound.GetComponent<PlayerPosiToGenerateZombie>().ZombieKillInc();
                    }
                }
                zombieKillOnec = true;
            }
                // EMPTY matches no branch, so nothing more happens until DestroyMe removes the
                // object four seconds later.
                enemyState = EnemyState.EMPTY;
            }
    }

    void GotoNextPoint()
    {
        // An empty path leaves the destination unchanged.
        if (points.Length == 0)
        {
            return;
        }
        if (pointIndex < points.Length)
        {
            if (isCarRound == false)
            {
                agent.destination = points[pointIndex].position;
                pointIndex++;
            }
            else
            {
                agent.destination = player.position;
                // In car rounds the attack animation plays whenever the player is within
                // destanceFromPlayer, while AttackDelay limits the sound to once per three
                // seconds.
                if (Vector3.Distance(transform.position, player.position) < destanceFromPlayer)
                {
                    animator.SetTrigger("Attack_1");
                    if (AttackDelay == false)
                    {
                        GetComponent<AudioSource>().PlayOneShot(AttackSound, 1f);
                        AttackDelay = true;
                        StartCoroutine(ResetAttackDelay());
                    }
                }
            }
        }
        else
        {
            if (isCarRound == false)
            {
                // After the last point the zombie switches to attacking, and isArrived makes later
                // hits return to ATTACK.
                enemyState = EnemyState.ATTACK;
                agent.stoppingDistance = 1f;
                isArrived = true;
            }
            else
            {
                if (Vector3.Distance(transform.position, player.position) < destanceFromPlayer)
                {
                    print("close");
                    animator.SetTrigger("Attack_1");
                    if (AttackDelay == false)
                    {
                        GetComponent<AudioSource>().PlayOneShot(AttackSound, 1f);
                        AttackDelay = true;
                        StartCoroutine(ResetAttackDelay());
                    }
                }
            }
            
        }
    }

    IEnumerator ResetAttackDelay()
    {
        yield return new WaitForSeconds(3f);
        AttackDelay = false;
    }

    public void HitBody(int val)
    {
        health -= val;
        enemyState = EnemyState.HIT;
    }

    public void HitHead()
    {
        // Zeroing health makes the next Update run the death path.
        health = 0;
    }

    IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }

    public void EnableHands()
    {
        righHand.SetActive(true);
        leftHand.SetActive(true);
    }
    public void DisableHands()
    {
        righHand.SetActive(false);
        leftHand.SetActive(false);
    }

    /// <summary>
    /// Invoked one second after a hit to undo its stop.
    /// </summary>
    void EnableSpeed()
    {
        agent.speed = startSpeed;
    }
}
