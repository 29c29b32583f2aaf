/*
 * Component holding a single integer damage value, editable in the inspector.
 */
using UnityEngine;

namespace Character.Equipment.EquipmentModels.Weapons
{
    public class BaseWeaponModel : MonoBehaviour
    {
        public int WeaponDamage;
    }
}
