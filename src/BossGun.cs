/*
 * Boss weapon type that adds nothing to WeaponController.
 */
using UnityEngine;

public class BossGun : WeaponController
{
}
