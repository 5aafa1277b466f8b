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
        AudioListener.pause = false;
    }

    public void Instantiating(Vector3 Point, Vector3 position)
    {
        // A random path is chosen. The zombie spawns at that path's first child and uses the path
        // as its waypoints.
        Transform pointIndex = waypoints[Random.Range(0, waypoints.Length)];
        Transform Gg = (Transform)Instantiate(Zombie[Random.Range(0, Zombie.Length)], pointIndex.GetChild(0).position, Quaternion.identity);
        Gg.GetComponent<ZombieAI>().player = player;
        Gg.GetComponent<ZombieAI>().waypoints = pointIndex;
        // Car-round data is set before SetActive so the zombie's Start sees it.
        if(isCarRound == true)
        {
            Gg.GetComponent<ZombieAI>().isCarRound = true;
            Gg.GetComponent<ZombieAI>().playerForCarRound = playerForCarRound;
        }
        Gg.gameObject.SetActive(true);
    }
}
