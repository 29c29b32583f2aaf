/*
 * Holds family-mode state in PlayerPrefs under two keys: the enabled flag as a string, and the
 * rest of the model as JSON. Enabled is read lazily and written through at once. FamilyUsers and
 * RequirePassword are stored only when Save is called. JsonIgnore keeps Enabled and LoggedInStub
 * out of that JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Remote.Family
{
    public class FamilyModeModel
    {
        private const string FAMILY_MODE_ENABLED_KEY = "FamilyMode-Enabled";
        private const string FAMILY_MODE_MODEL_KEY = "FamilyMode-Model";

        [JsonIgnore]
        private bool? enabled;

        [JsonIgnore]
        public bool Enabled
        {
            get
            {
                if(!enabled.HasValue)
                {
                    // Parses the stored True or False text and falls back to false when the key is
                    // missing. The result is cached so PlayerPrefs is read only once.
                    enabled = bool.Parse(PlayerPrefs.GetString(FAMILY_MODE_ENABLED_KEY, false.ToString()));
                }

                return enabled ?? false;
            }
            set
            {
                // Setting the current value again returns early, so no write happens and no event
                // fires.
                if(enabled == value)
                {
                    return;
                }

                enabled = value;
                PlayerPrefs.SetString(FAMILY_MODE_ENABLED_KEY, enabled.ToString());

                // Disabling wipes both the saved JSON and the in-memory list, so re-enabling
                // starts with no users.
                if(!value)
                {
                    PlayerPrefs.DeleteKey(FAMILY_MODE_MODEL_KEY);
                    FamilyUsers.Clear();
                }

                EnabledChanged?.Invoke(this, value);
            }
        }

        [JsonIgnore]
        public FamilyUserStub LoggedInStub { get; set; }

        public event EventHandler<bool> EnabledChanged;

        public bool Save()
        {
            try
            {
                var json = JsonConvert.SerializeObject(this);
                PlayerPrefs.SetString(FAMILY_MODE_MODEL_KEY, json);
            }
            catch(JsonException e)
            {
                Debug.LogException(e);
                return false;
            }

            return true;
        }

        public bool Load()
        {
            // A missing key deserializes an empty object, which keeps the initializer defaults: an
            // empty user list and RequirePassword true.
            var json = PlayerPrefs.GetString(FAMILY_MODE_MODEL_KEY, "{}");
            try
            {
                // Values are copied from a separately deserialized instance because an object
                // cannot deserialize into itself here.
                var loaded = JsonConvert.DeserializeObject<FamilyModeModel>(json);
                RequirePassword = loaded.RequirePassword;
                FamilyUsers = loaded.FamilyUsers;
            }
            catch(JsonException e)
            {
                Debug.LogException(e);
                return false;
            }

            return true;
        }

        public List<FamilyUserStub> FamilyUsers { get; private set; } = new List<FamilyUserStub>();

        public bool RequirePassword { get; set; } = true;
    }
}
