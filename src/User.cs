/*
 * Holds the account, password, organization name and token of a login result; GetToken
 * deserializes the login response into Result<User> and reads its Token.
 */
namespace Common
{
    class User
    {

        private string account;
        private string password;
        private string organizationName;
        private string token;

        public string Account { get => account; set => account = value; }
        public string Password { get => password; set => password = value; }
        public string OrganizationName { get => organizationName; set => organizationName = value; }
        public string Token { get => token; set => token = value; }
    }
}
