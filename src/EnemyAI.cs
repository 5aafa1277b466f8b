/*
 * Drives one zombie through a per-frame state machine: Walk moves it straight toward target, and
 * arriving there starts AttackMode, which repeats every three seconds. Hit and HitHead come in
 * through the public zombieState field; Hit hands off to Damage, which lowers health and picks the
 * next state, while Die and HitHead end in Des. Player must carry MSPFps and
 * PlayerPosiToGenerateZombie, which receive kills, headshots, health changes and mission
 * completion.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour
{
    public Transform target;

    public float speed;

    public int health;

    public bool hit;
    public bool zombieDead;

    public Transform[] waypoint;

    Transform Zombie;
    public Transform Player;

    MSPFps mSPFps;
    PlayerPosiToGenerateZombie playerPosiToGenerateZombie;

    public AudioClip[] ZombieSounds;
    public SpriteRenderer blood;

    public float FaderValue;

    /// <summary>
    /// Once true, Update skips every branch, so the death handling below runs only once.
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

    void Start()
    {
        transform.LookAt(target);
        Zombie = transform.Find("Zombie");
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
                Zombie.GetComponent<Animation>().Play("Walk_4");

                float step = speed * Time.deltaTime;
                // MoveTowards never overshoots, so the zombie lands exactly on target and the
                // equality test below can succeed.
                transform.position = Vector3.MoveTowards(transform.position, target.position, step);

                if (transform.position == target.position)
                {
                    zombieState = ZombieState.Attack;
                }
            }
            else if (zombieState == ZombieState.Hit)
            {
                StopCoroutine("AttackMode");
                StopCoroutine("Damage");
                Zombie.GetComponent<Animation>().Stop();
                Zombie.GetComponent<Animation>().Play("Getting_shot_1");
                GetComponent<AudioSource>().PlayOneShot(ZombieSounds[0]);
                // Damage decides the follow-up state after 0.5 s; the running cycle and an earlier
                // hit's Damage were stopped above, so only one attack cycle follows. Setting empty
                // meanwhile keeps this block from rerunning each frame.
                StartCoroutine("Damage");
                zombieState = ZombieState.empty;
            }
            else if (zombieState == ZombieState.HitHead)
            {
                // Stopping coroutines first cancels any pending Damage or AttackMode that could
                // change the state after death; Des is started afterwards, so it survives.
                StopAllCoroutines();
                Zombie.GetComponent<Animation>().Stop();
                GetComponent<Rigidbody>().detectCollisions = false;
                transform.GetComponent<Collider>().enabled = false;
                GetComponent<AudioSource>().PlayOneShot(ZombieSounds[3]);
                Zombie.GetComponent<Animation>().Play("Dead_1_Falling_front");
                StartCoroutine(Des());
                // Only the head-shot path adds to ZombieHeadShoots; both death paths count the
                // kill in Des.
                mSPFps.MSPControl.ZombieHeadShoots++;
                ZombieDead = true;
            }
            else if (zombieState == ZombieState.Attack)
            {
                StartCoroutine("AttackMode");
                zombieState = ZombieState.empty;
            }
            else if (zombieState == ZombieState.Die)
            {
                StopAllCoroutines();
                Zombie.GetComponent<Animation>().Stop();
                GetComponent<Rigidbody>().detectCollisions = false;
                transform.GetComponent<Collider>().enabled = false;
                GetComponent<AudioSource>().PlayOneShot(ZombieSounds[3]);
                Zombie.GetComponent<Animation>().Play("Dead_1_Falling_front");
                StartCoroutine(Des());
                ZombieDead = true;
            }
        }
    }

    IEnumerator Des()
    {
        // The kill counts as soon as Des starts; the object is destroyed five seconds later.
        mSPFps.MSPControl.totalZombieKill++;
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this check still runs and ends the
        // mission when PlayerPosiToGenerateZombie reports ZombiesEnd.
        if (playerPosiToGenerateZombie.ZombiesEnd)
        {
            mSPFps.MissionAccomplished = true;
        }
        StopCoroutine(Des());
    }

    IEnumerator Damage()
    {
        // Health is checked before the 10-point cut, so a zombie at 30 survives hits that leave it
        // at 20, 10 and 0, and dies on the fourth hit.
        if (health <= 0)
        {
            yield return new WaitForSeconds(0.5f);
            zombieState = ZombieState.Die;
        }
        else
        {
            health -= 10;
            yield return new WaitForSeconds(0.5f);
            // After the half-second flinch, the zombie resumes attacking if it already stands on
            // target; otherwise it walks on.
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
        // Random.Range with ints excludes the upper bound, so 3 to 9 (7 in 10) give an idle turn
        // and 0 to 2 (3 in 10) give a real attack.
        if (Random.Range(0, 10) > 2)
        {
            Zombie.GetComponent<Animation>().Play("idle_1");
        }
        else
        {
            Zombie.GetComponent<Animation>().Play("Attack_1");
            StartCoroutine(BloodEffect());
            GetComponent<AudioSource>().PlayOneShot(ZombieSounds[2]);
            // Each landed attack adds 2.78 to MSPControl.PlayerHealth and starts the blood fade.
            mSPFps.MSPControl.PlayerHealth += 2.78f;
        }

        yield return new WaitForSeconds(3f);
        // Setting Attack makes Update start the next cycle, so the attack roll repeats every three
        // seconds until the zombie is moved off target.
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
        // The fade rises by 0.1 every 0.05 s, reaching 1 after about ten steps (0.5 s);
        // no step follows once it is at 1 or above.
        FaderValue += 0.1f;
        if (FaderValue < 1)
        {
            StartCoroutine(BloodEffect());
        }
    }

    void OnGUI()
    {
        blood.color = new Color(0, 0, 0, FaderValue);
    }
}
