/*
 * Prefab component holding themes, categories and an icon object, which are edited in the
 * Inspector, plus a Name field that the Inspector hides.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Database.Metadata
{
    public class ConvertToMetaObject : MonoBehaviour
    {
        [Tooltip("This isn't used in the game, please set this to true if you've modified this prefab")]
        public bool Modified;

        [HideInInspector] public string Name;
        public List<Theme> Themes;
        public List<Category> Categories;
        public GameObject Icon;
    }
}
