/*
 * Holds the student sign-up data that the create-account screens fill in step by step: the
 * verified classroom, username, display name and password. These values are read back when the
 * account is submitted.
 */
using Remote.WebServices.Responses.MixedEntities;

namespace LoginScreen.LoginFlow.CreateAccount {
    public class CreateAccountModel
    {
        public VerifyClassroomResponse Classroom { get; set; }
        public string Username { get; set; }
        public string DisplayName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Sets the classroom to null and the three strings to empty rather than null.
        /// </summary>
        public void Clear() {
            Classroom = null;
            Username = string.Empty;
            DisplayName = string.Empty;
            Password = string.Empty;
        }
    }
}
