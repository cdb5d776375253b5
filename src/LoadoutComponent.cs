/*
 * Holds inspector data for an objective's plane stats, tag-team loadouts, and its starting and
 * maximum weapon level.
 */
using UnityEngine;

/// <summary>
/// Load the data from this component into the Plane component and weaponlevel
/// </summary>
public class LoadoutComponent : MonoBehaviour
{
    public PlaneStats objectiveLoadout;
    public PlaneStats[] tagTeamObjectiveLoadout;

    public int startingWeaponLevel = 1;
    public int maxWeaponLevel = 6;
}
