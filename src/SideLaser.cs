/*
 * A LaserBeam subclass that adds no members and inherits all behaviour.
 */
using UnityEngine;

public class SideLaser : LaserBeam
{
}
