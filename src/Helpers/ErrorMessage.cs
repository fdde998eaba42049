/*
 * Holds the login-required message as a static, assignable string, so any assignment changes what
 * every later reader sees.
 */
namespace NorraLix.Helpers
{
    public class ErrorMessage
    {
        #region Public Constructors

        public ErrorMessage()
        {
        }

        #endregion Public Constructors

        #region Public Fields

        public static string RequiredLogin = "Devam edebilmek için lütfen giriş yapınız.";

        #endregion Public Fields
    }
}
