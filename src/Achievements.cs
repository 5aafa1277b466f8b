/*
 * Keeps running cash, xp and rank totals in PlayerPrefs: each method reads the stored float (0
 * when the key is missing), applies the change and writes it back.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {
	private float cash = 0;
	private float xp = 0;
	private float rank;

	public void AddCashAndXp (float Cash, float Xp) {

		cash = PlayerPrefs.GetFloat ("cash");
		xp = PlayerPrefs.GetFloat ("xp");

		// A negative argument lowers the total: stored 50 with Cash -20 saves 30.
		cash = cash + Cash;
		xp = xp + Xp;

		PlayerPrefs.SetFloat ("cash", cash);
		PlayerPrefs.SetFloat ("xp", xp);
	}

	public void SubtractCash (float Cash) {

		cash = PlayerPrefs.GetFloat ("cash");

		cash = cash - Cash;

		PlayerPrefs.SetFloat ("cash", cash);
	}

	public void AddRank (float Rank) {
		
		rank = PlayerPrefs.GetFloat ("rank");
		
		rank = rank + Rank;
		
		PlayerPrefs.SetFloat ("rank", rank);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
