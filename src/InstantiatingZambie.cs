/*
 * Spawns zombies on demand: Instantiating clones a random prefab at the first point of a random
 * waypoint path and wires that path and the player into its ZombieAI.
 */
using UnityEngine;

public class InstantiatingZambie : MonoBehaviour {
    public float Far;

    public Transform[] Zombie;


    public float RangePose;

    public Transform[] waypoints;
    public Transform player;
    public GameObject playerForCarRound;
    public bool isCarRound;
    // Use this for initialization
    void Start()
    {
        // Clears the global AudioListener pause.
        AudioListener.pause = false;
    }

    public void Instantiating(Vector3 Point, Vector3 position)
    {
        // Integer Random.Range excludes the length, so indices stay in range; both arrays must be
        // non-empty.
        Transform path = waypoints[Random.Range(0, waypoints.Length)];
        Transform zombie = Instantiate(Zombie[Random.Range(0, Zombie.Length)], path.GetChild(0).position, Quaternion.identity);
        zombie.GetComponent<ZombieAI>().player = player;
        zombie.GetComponent<ZombieAI>().waypoints = path;
        if(isCarRound == true)
        {
            zombie.GetComponent<ZombieAI>().isCarRound = true;
            zombie.GetComponent<ZombieAI>().playerForCarRound = playerForCarRound;
        }
        zombie.gameObject.SetActive(true);
    }
}
