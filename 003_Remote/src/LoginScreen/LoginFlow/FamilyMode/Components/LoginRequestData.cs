/*
 * Mutable username and password pair sent with a login submit event.
 */
namespace LoginScreen.LoginFlow.FamilyMode.Components
{
    public class LoginRequestData
    {
        public string Username { set; get; }
        public string Password { set; get; }
    }
}
