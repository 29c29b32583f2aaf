/*
 * Stores a character's appearance: seven GameObject slots plus hair and head colours. The values
 * are serialized so they persist with the scene or prefab, and `ExecuteInEditMode` lets the
 * component run in the editor. Each property setter stores its value first and then raises its
 * matching event synchronously, so handlers can already read the new value. Setters do not compare
 * old and new values, so assigning the same value still fires the event. `Clear` resets every slot
 * through these setters.
 */
using System;
using Utils.ExposedProperties;
using UnityEngine;

namespace Character.Models
{
    [ExecuteInEditMode]
    public class CharacterAppearanceModel : ExposableMonobehavior
    {
        public event EventHandler HatChangedEvent;
        public event EventHandler HairChangedEvent;
        public event EventHandler HairColorChangedEvent;
        public event EventHandler RightWeaponChangedEvent;
        public event EventHandler LeftWeaponChangedEvent;
        public event EventHandler BodyChangedEvent;
        public event EventHandler HeadChangedEvent;
        public event EventHandler BackItemChangedEvent;
        public event EventHandler HeadColorChangedEvent;

        /// <summary>
        /// Both colours start as white, which is also the value `Clear` restores.
        /// </summary>
        [SerializeField, HideInInspector]
        private Color hairColor = Color.white;
        [SerializeField, HideInInspector]
        private Color headColor = Color.white;
        [SerializeField, HideInInspector]
        private GameObject hat;
        [SerializeField, HideInInspector]
        private GameObject hair;
        [SerializeField, HideInInspector]
        private GameObject weapon;
        [SerializeField, HideInInspector]
        private GameObject handGear;
        [SerializeField, HideInInspector]
        private GameObject body;
        [SerializeField, HideInInspector]
        private GameObject head;
        [SerializeField, HideInInspector]
        private GameObject backGear;

        /// <summary>
        /// Because each reset goes through a property, `Clear` raises all nine events once, in the
        /// order written. The colours go back to white rather than to a null-like value.
        /// </summary>
        public void Clear()
        {
            Hat = null;
            Hair = null;
            HairColor = Color.white;
            Weapon = null;
            HandGear = null;
            Body = null;
            Head = null;
            BackItem = null;
            HeadColor = Color.white;
        }

        [ExposeProperty]
        public GameObject Hat
        {
            get { return hat; }
            // Assigning null is allowed and fires `HatChangedEvent` the same as any other value.
            set { hat = value; FireEvent(HatChangedEvent); }
        }

        [ExposeProperty]
        public GameObject Hair
        {
            get { return hair; }
            set { hair = value; FireEvent(HairChangedEvent); }
        }

        [ExposeProperty]
        public Color HairColor
        {
            get { return hairColor; }
            set { hairColor = value; FireEvent(HairColorChangedEvent); }
        }

        [ExposeProperty]
        public GameObject Weapon
        {
            get { return weapon; }
            // Setting `Weapon` raises `RightWeaponChangedEvent`, not an event named after the
            // property.
            set { weapon = value; FireEvent(RightWeaponChangedEvent); }
        }

        [ExposeProperty]
        public GameObject HandGear
        {
            get { return handGear; }
            // Setting `HandGear` raises `LeftWeaponChangedEvent`.
            set { handGear = value; FireEvent(LeftWeaponChangedEvent); }
        }

        [ExposeProperty]
        public GameObject Body
        {
            get { return body; }
            set { body = value; FireEvent(BodyChangedEvent); }
        }
        [ExposeProperty]
        public GameObject Head
        {
            get { return head; }
            set { head = value; FireEvent(HeadChangedEvent); }
        }
        [ExposeProperty]
        public GameObject BackItem
        {
            // `BackItem` is stored in the `backGear` field.
            get { return backGear; }
            set { backGear = value; FireEvent(BackItemChangedEvent); }
        }
        [ExposeProperty]
        public Color HeadColor
        {
            get { return headColor; }
            set { headColor = value; FireEvent(HeadColorChangedEvent); }
        }
        /// <summary>
        /// Delegates are immutable, so the handler list passed in is fixed when the setter reads
        /// the event. A handler that subscribes during the call is not invoked until the next
        /// change. With no subscribers, the null check skips the call.
        /// </summary>
        protected void FireEvent(EventHandler eventHandler)
        {
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }
    }
}
