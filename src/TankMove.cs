/*
 * Adds no members to WeaponMove; tanks use its movement unchanged.
 */
using UnityEngine;

public class TankMove : WeaponMove
{
}
