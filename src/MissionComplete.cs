/*
 * Calls MissionComplete on the linked PlayerPosiToGenerateZombie as soon as this object starts.
 */
using UnityEngine;

public class MissionComplete : MonoBehaviour
{
	public PlayerPosiToGenerateZombie MissionCompleteS;
	void Start()
	{
		MissionCompleteS.MissionComplete();
	}
}
