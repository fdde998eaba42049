namespace NorraLix.Helpers
{
    /// <summary>
    /// Only a constructor; it carries no state or behaviour.
    /// </summary>
    internal class NotificationService
    {
        #region Public Constructors

        public NotificationService()
        {
        }

        #endregion Public Constructors
    }
}
