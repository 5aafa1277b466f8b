using UnityEngine;

/// <summary>
/// Kill count and round end on the player, beside MSPFps. The kills are the same count that
/// EnemyAI raises directly on MSPFps.
/// </summary>
public class PlayerPosiToGenerateZombie : MonoBehaviour
{
    // Number of zombies in the round, set with the scene.
    public int zombiesInRound;

    public bool ZombiesEnd
    {
        get { return GetComponent<MSPFps>().MSPControl.totalZombieKill >= zombiesInRound; }
    }

    public void ZombieKillInc()
    {
        GetComponent<MSPFps>().MSPControl.totalZombieKill++;
    }

    public void MissionComplete()
    {
        GetComponent<MSPFps>().MissionAccomplished = true;
    }
}
