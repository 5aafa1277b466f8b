/*
 * Moves one zombie straight to target and then repeats a three-second attack roll, driving the
 * Zombie object's Animator with named triggers. Hit and HitHead arrive through the public
 * zombieState field; Hit runs Damage, which cuts health and chooses Walk, Attack or Die, and both
 * death states finish in Des. Kills, headshots, damage to the player and mission completion are
 * reported to MSPFps and PlayerPosiToGenerateZombie on Player.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI1 : MonoBehaviour
{
    public Transform target;

    public float speed;

    public int health;

    public bool hit;
    public bool zombieDead;

    public Transform[] waypoint;

    /// <summary>
    /// When isNewZombie is true this must be set beforehand, since Start then skips looking up the
    /// child named Zombie.
    /// </summary>
    public Transform Zombie = null;
    public Transform Player;

    MSPFps mSPFps;
    PlayerPosiToGenerateZombie playerPosiToGenerateZombie;

    public AudioClip[] ZombieSounds;
    public SpriteRenderer blood;

    public float FaderValue;

    /// <summary>
    /// Set by either death branch; from then on Update does nothing, so the kill and headshot
    /// counts rise only once.
    /// </summary>
    bool ZombieDead = false;

    public ZombieState zombieState = ZombieState.empty;

    public enum ZombieState
    {
        empty,
        Walk,
        Hit,
        Attack,
        Die,
        HitHead,
        AttackInside
    }

    public int changeWaypoint;
    public bool isNewZombie = false;

    void Start()
    {
        transform.LookAt(target);
        if(isNewZombie == false)
        {
            Zombie = transform.Find("Zombie");
        }
        zombieState = ZombieState.Walk;
        mSPFps = Player.GetComponent<MSPFps>();
        playerPosiToGenerateZombie = Player.GetComponent<PlayerPosiToGenerateZombie>();
    }

    void Update()
    {
        if (!ZombieDead)
        {
            if (zombieState == ZombieState.Walk)
            {
                Zombie.GetComponent<Animator>().SetTrigger("Walk_4");

                float step = speed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, target.position, step);

                // MoveTowards stops exactly on target, so this equality becomes true on arrival
                // and hands over to Attack.
                if (transform.position == target.position)
                {
                    zombieState = ZombieState.Attack;
                }
            }
            else if (zombieState == ZombieState.Hit)
            {
                StopCoroutine("AttackMode");
                StopCoroutine("Damage");
                Zombie.GetComponent<Animator>().SetTrigger("Getting_shot_1");

                GetComponent<AudioSource>().PlayOneShot(ZombieSounds[0]);
                // Damage chooses the next state after 0.5 s; the running cycle and an earlier hit's
                // Damage were stopped above, so only one attack cycle follows. Setting empty stops
                // this block from repeating each frame.
                StartCoroutine("Damage");
                zombieState = ZombieState.empty;
            }
            else if (zombieState == ZombieState.HitHead)
            {
                // Cancels pending Damage and AttackMode so neither can change the state after
                // death; Des is started after this, so it keeps running.
                StopAllCoroutines();
                GetComponent<Rigidbody>().detectCollisions = false;
                transform.GetComponent<Collider>().enabled = false;
                GetComponent<AudioSource>().PlayOneShot(ZombieSounds[3]);
                Zombie.GetComponent<Animator>().SetTrigger("Dead_1_Falling_front");
                StartCoroutine(Des());
                mSPFps.MSPControl.ZombieHeadShoots++;
                ZombieDead = true;
            }
            else if (zombieState == ZombieState.Attack)
            {
                StartCoroutine("AttackMode");
                // Switching to empty right away means AttackMode is started once, not every frame.
                zombieState = ZombieState.empty;
            }
            else if (zombieState == ZombieState.Die)
            {
                StopAllCoroutines();
                GetComponent<Rigidbody>().detectCollisions = false;
                transform.GetComponent<Collider>().enabled = false;
                GetComponent<AudioSource>().PlayOneShot(ZombieSounds[3]);
                Zombie.GetComponent<Animator>().SetTrigger("Dead_1_Falling_front");
                StartCoroutine(Des());
                ZombieDead = true;
            }
        }
    }

    IEnumerator Des()
    {
        mSPFps.MSPControl.totalZombieKill++;
        yield return new WaitForSeconds(5f);
        // Destruction is deferred to the end of the frame, so the ZombiesEnd check below still
        // runs and can mark the mission accomplished.
        Destroy(gameObject);
        if (playerPosiToGenerateZombie.ZombiesEnd)
        {
            mSPFps.MissionAccomplished = true;
        }
        StopCoroutine(Des());
    }

    IEnumerator Damage()
    {
        // Health is tested before 10 is taken off: starting at 20, hits leave 10 and then 0, and
        // the third hit leads to Die.
        if (health <= 0)
        {
            yield return new WaitForSeconds(0.5f);
            zombieState = ZombieState.Die;
        }
        else
        {
            health -= 10;
            yield return new WaitForSeconds(0.5f);
            if (transform.position == target.position)
            {
                zombieState = ZombieState.Attack;
            }
            else
            {
                zombieState = ZombieState.Walk;
            }
        }
        StopCoroutine(Damage());
    }

    IEnumerator AttackMode()
    {
        // Integer Random.Range omits 10, so values 3 to 9 (seven in ten) only idle, while 0, 1 or
        // 2 land an attack.
        if (Random.Range(0, 10) > 2)
        {
            Zombie.GetComponent<Animator>().SetTrigger("idle_1");
        }
        else
        {
            Zombie.GetComponent<Animator>().SetTrigger("Attack_1");
            StartCoroutine(BloodEffect());
            GetComponent<AudioSource>().PlayOneShot(ZombieSounds[2]);
            // A landed attack adds 2.78 to MSPControl.PlayerHealth and starts the blood fade.
            mSPFps.MSPControl.PlayerHealth += 2.78f;
        }

        yield return new WaitForSeconds(3f);
        // Update restarts AttackMode from this state, so while the zombie is on target a new roll
        // comes every three seconds; off target, walking resumes.
        zombieState = ZombieState.Attack;
        if (transform.position != target.position)
        {
            zombieState = ZombieState.Walk;
        }
        StopCoroutine(AttackMode());
    }

    IEnumerator playIdleSound()
    {
        yield return new WaitForSeconds(4f);
        if (zombieState == ZombieState.Walk)
        {
            GetComponent<AudioSource>().PlayOneShot(ZombieSounds[1]);
        }
        if (zombieState == ZombieState.Die)
        {
            StopCoroutine(playIdleSound());
        }
        StopCoroutine(playIdleSound());
    }

    IEnumerator BloodEffect()
    {
        yield return new WaitForSeconds(0.05f);
        // The fade grows by 0.1 every 0.05 s, reaching 1 after about 0.5 s; no
        // step follows once it is at 1 or above.
        FaderValue += 0.1f;
        if (FaderValue < 1)
        {
            StartCoroutine(BloodEffect());
        }
    }

    void OnGUI()
    {
        // FaderValue becomes the alpha of a black tint on the blood sprite.
        blood.color = new Color(0, 0, 0, FaderValue);
    }
}
