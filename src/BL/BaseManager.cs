/*
 * Gives each derived manager its own ServiceManager, created in the constructor and exposed
 * through an internal field.
 */
using NorraLix.Helpers;

namespace NorraLix.BL
{
    public class BaseManager
    {
        #region Public Constructors

        public BaseManager()
        {
            _serviceManager = new ServiceManager();
        }

        #endregion Public Constructors

        #region Internal Fields

        internal ServiceManager _serviceManager;

        #endregion Internal Fields
    }
}
