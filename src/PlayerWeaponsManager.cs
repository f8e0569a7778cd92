using System.Collections.Generic;
using UnityEngine;

public class PlayerWeaponsManager : MonoBehaviour
{
    [Tooltip("Parent of every weapon the player holds")]
    public Transform weaponParentSocket;

    List<WeaponController> m_Weapons = new List<WeaponController>();
    int m_ActiveWeaponIndex = -1;

    void Update()
    {
        WeaponController activeWeapon = GetActiveWeapon();
        if (activeWeapon)
        {
            activeWeapon.HandleShootInputs(Input.GetButtonDown("Fire1"), Input.GetButton("Fire1"), Input.GetButtonUp("Fire1"));
        }
    }

    public bool AddWeapon(WeaponController weaponPrefab)
    {
        if (m_Weapons.Exists(w => w.sourcePrefab == weaponPrefab))
        {
            return false;
        }

        WeaponController weaponInstance = Instantiate(weaponPrefab, weaponParentSocket);
        weaponInstance.owner = gameObject;
        weaponInstance.sourcePrefab = weaponPrefab;
        weaponInstance.gameObject.SetActive(false);
        m_Weapons.Add(weaponInstance);
        return true;
    }

    public WeaponController GetActiveWeapon()
    {
        return m_ActiveWeaponIndex < 0 ? null : m_Weapons[m_ActiveWeaponIndex];
    }

    public void SwitchWeapon(bool ascendingOrder)
    {
        int step = ascendingOrder ? 1 : m_Weapons.Count - 1;
        m_ActiveWeaponIndex = (m_ActiveWeaponIndex + step) % m_Weapons.Count;
        for (int i = 0; i < m_Weapons.Count; i++)
        {
            m_Weapons[i].gameObject.SetActive(i == m_ActiveWeaponIndex);
        }
    }
}
