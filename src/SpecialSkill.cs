/*
 * Dispatches a pilot's special ability by character to methods on the component that flies the
 * plane: Plane for the player, WingmanAlly for allied clones and EnemyPilotClone for enemy clones.
 * The class keeps no state; each method only branches on the Characters value, and a character
 * with no case does nothing.
 */
using UnityEngine;

public class SpecialSkill
{

	/// <summary>
	/// Use the Special ability for a pilot
	/// </summary>
	/// <param name="pilot">Pilot that is in use</param>
	/// <param name="player">Plane that is flying</param>
	public void UseSpecial(Characters pilot, GameObject player)
    {
        switch (pilot)
        {

            case (Characters.ANDREA):

                GameObject[] enemies = Global.FindEnemiesSortedByDistance(player);
                foreach (GameObject enemy in enemies)
                {
                    // DontRequireReceiver skips enemies with no Jam method instead of logging an
                    // error.
                    enemy.SendMessage("Jam", SendMessageOptions.DontRequireReceiver);
                }
                // Only the player's version also slows enemies.
                player.GetComponent<Plane>().SlowEnemies(0);
                break;

            case (Characters.EVA):
                player.GetComponent<Plane>().AddHealth();
                break;

            case (Characters.HAYDE):
                player.GetComponent<Plane>().SlowEverything(5f);
                break;
            case (Characters.HINA):
                player.GetComponent<Plane>().SpawnClones();
                break;
            case (Characters.ROB):
                // StartCoroutine by name looks up ShootRobSpecial only at run time, so renaming
                // that coroutine on Plane breaks this call without a compile error.
                player.GetComponent<Plane>().StartCoroutine("ShootRobSpecial");
                break;
            case (Characters.SIL):
                player.GetComponent<Plane>().TripleDamage();
                break;
        }

    }

	/// <summary>
	/// Use the clone Special ability for a pilot
	/// </summary>
	/// <param name="pilot">Pilot that is in use</param>
	/// <param name="player">WingmanAlly that is flying</param>
    public void UseCloneSpecial(Characters pilot, GameObject player)
    {
        // Clones jam enemies too but skip the slow call. Every path, including characters with no
        // case, reaches the log at the end.
        switch (pilot)
        {

            case (Characters.ANDREA):    
                GameObject[] enemies = Global.FindEnemiesSortedByDistance(player);
                foreach (GameObject enemy in enemies)
                {
                    enemy.SendMessage("Jam", SendMessageOptions.DontRequireReceiver);
                }
                break;

            case (Characters.EVA):
                player.GetComponent<WingmanAlly>().AddHealth();
                break;

            case (Characters.HAYDE):
                player.GetComponent<WingmanAlly>().SlowEverything(5f);
                break;
            case (Characters.HINA):
                player.GetComponent<WingmanAlly>().SpawnClones();
                break;
            case (Characters.ROB):
                // The same start by name, looked up on WingmanAlly.
                player.GetComponent<WingmanAlly>().StartCoroutine("ShootRobSpecial");
                    break;
            case (Characters.SIL):
                player.GetComponent<WingmanAlly>().TripleDamage();
                break;
        }
        Debug.Log("Using Special Clone");
    }

	/// <summary>
	/// Use the Enemy Clone Special ability for a pilot
	/// </summary>
	/// <param name="pilot">Pilot that is in use</param>
	/// <param name="enemy">EnemyPilotClone that is flying</param>
    public void UseEnemyCloneSpecial(Characters pilot, GameObject enemy)
    {
        switch (pilot)
        {
            case (Characters.ANDREA):
                // For enemy clones the jam goes the other way, to player 0, which must exist in
                // PlayerManager.players.
                PlayerManager.Instance.players[0].SendMessage("Jam", SendMessageOptions.DontRequireReceiver);
                break;

            case (Characters.EVA):
                enemy.GetComponent<EnemyPilotClone>().AddHealth();
                break;

            case (Characters.HAYDE):
                enemy.GetComponent<EnemyPilotClone>().SlowEverything(5f);
                break;
            case (Characters.HINA):
                enemy.GetComponent<EnemyPilotClone>().SpawnClones();
                break;
            case (Characters.ROB):
                enemy.GetComponent<EnemyPilotClone>().StartCoroutine("ShootRobSpecial");
                break;
            case (Characters.SIL):
                enemy.GetComponent<EnemyPilotClone>().TripleDamage();
                break;
            // PROFESSOR and SEBASTIAN are handled only here, so passing them to UseSpecial or
            // UseCloneSpecial does nothing.
            case (Characters.PROFESSOR):
                enemy.GetComponent<EnemyPilotClone>().SpawnProfessorClones();
                break;
            case (Characters.SEBASTIAN):
                enemy.GetComponent<EnemyPilotClone>().SebastianSpecial();
                break;
        }
               
    }
}
