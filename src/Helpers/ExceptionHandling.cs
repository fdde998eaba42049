/*
 * Declares a class with only an empty constructor; it holds no handling logic.
 */
namespace NorraLix.Helpers
{
    public class ExceptionHandling
    {
        #region Public Constructors

        public ExceptionHandling()
        {
        }

        #endregion Public Constructors
    }
}
