/*
 * Relays EndReload to the assigned WeaponController so another component can trigger it.
 */
using UnityEngine;

public class GunReload : MonoBehaviour
{
    [SerializeField] WeaponController weaponController;
    public void EndReload()
    {
        weaponController.EndReload();
    }
}
