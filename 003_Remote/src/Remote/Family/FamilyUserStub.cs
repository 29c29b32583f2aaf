/*
 * Serializable record of a family account, built from a UserEntity plus a refresh token and saved
 * in the family-mode JSON. The parameterless constructor lets Json.NET create instances.
 */
using System;
using Newtonsoft.Json;
using Remote.WebServices.Responses.DataModels;

namespace Remote.Family
{
    [Serializable]
    public class FamilyUserStub
    {
        public string Username { get; set; }

        public string DisplayName { get; set; }

        public bool IsParent { get; set; }

        public int ID { get; set; }

        public string RefreshToken { get; set; }

        public FamilyUserStub()
        {
        }

        public FamilyUserStub(UserEntity user, string refreshToken = "")
        {
            DisplayName = user.DisplayName;
            Username = user.Username;
            // True only for the role strings ROLE_MANAGER and ROLE_FREE_STUDENT; any other Type
            // gives false.
            IsParent = user.Type == "ROLE_MANAGER" || user.Type == "ROLE_FREE_STUDENT";
            ID = user.ID;
            RefreshToken = refreshToken;
        }
    }
}
