/*
 * A user's email, full name, company, status and type, all strings and without JSON names.
 */
namespace NorraLix.Models
{
    public class UserModel
    {
        public string Email { get; set; }

        public string FullName { get; set; }

        public string Company { get; set; }

        public string UserStatus { get; set; }

        public string UserType { get; set; }
    }
}
