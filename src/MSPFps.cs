using UnityEngine;

/// <summary>
/// Round state on the player: the counters the zombies raise and whether the mission is done.
/// </summary>
public class MSPFps : MonoBehaviour
{
    public MSPControl MSPControl = new MSPControl();
    public bool MissionAccomplished;
}

[System.Serializable]
public class MSPControl
{
    public int totalZombieKill;
    public int ZombieHeadShoots;
    public float PlayerHealth;
}
