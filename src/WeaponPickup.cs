using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Pickup))]
public class WeaponPickup : MonoBehaviour
{
    [Tooltip("The prefab for the weapon that will be added to the player on pickup")]
    public WeaponController weaponPrefab;

    private Pickup m_Pickup;

    private void Start()
    {
        m_Pickup = GetComponent<Pickup>();
        DebugUtility.HandleErrorIfNullGetComponent<Pickup, WeaponPickup>(m_Pickup, this, gameObject);

        // Subscribe to the pickup action
        m_Pickup.onPick += OnPicked;

        // Set the layer in children
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if (t != transform)
            {
                // Every child moves to layer 0 (Default); the root keeps its own layer.
                t.gameObject.layer = 0;
            }
        }
    }

    void OnPicked(PlayerCharacterController byPlayer)
    {
        PlayerWeaponsManager w = byPlayer.GetComponent<PlayerWeaponsManager>();
        // With no PlayerWeaponsManager, or when AddWeapon refuses, nothing happens and the pickup
        // stays in the scene.
        if (w && w.AddWeapon(weaponPrefab))
        {
            // Handle auto-switching to weapon if no weapons currently
            if (w.GetActiveWeapon() == null)
            {
                // Only an unarmed player is switched to the new weapon; an armed one keeps the
                // current weapon.
                w.SwitchWeapon(true);
            }

            //We need to call any necessary pickup feedback
            m_Pickup.PlayPickupFeedback();

            //We don't need this gameobject anymore
            Destroy(gameObject);
        }
    }
}
