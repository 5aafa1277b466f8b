using UnityEngine;

public class Move : MonoBehaviour {

	public float speed;

	public Transform player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The object moves along its current facing first and then turns toward the player, so
        // each move uses the previous frame's heading.
        transform.position +=  transform.forward *Time.deltaTime *speed;
		transform.LookAt (player);
	}
}
