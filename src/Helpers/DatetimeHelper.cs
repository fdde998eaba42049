/*
 * Declares an internal class with only an empty constructor and no members.
 */
namespace NorraLix.Helpers
{
    internal class DatetimeHelper
    {
        #region Public Constructors

        public DatetimeHelper()
        {
        }

        #endregion Public Constructors
    }
}
