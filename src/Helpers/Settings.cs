/*
 * Exposes persisted string values as static properties over Plugin.Settings. Each getter reads its
 * own key with an empty-string default and each setter writes through AddOrUpdateValue, so a value
 * stays stored across app restarts until removed. Other code keeps JSON here, such as the
 * favorites list, and reads the bearer token for each new HTTP client.
 */
using Plugin.Settings;

namespace NorraLix.Helpers
{
    using Plugin.Settings.Abstractions;

    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters.
    /// </summary>
    public static class Settings
    {
        #region Private Fields

        /// <summary>
        /// Key for GeneralSettings, the only property whose key and default are kept in fields.
        /// </summary>
        private const string SettingsKey = "settings_key";
        private static readonly string SettingsDefault = string.Empty;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// ServiceManager.GetClient reads this for the bearer header of each new client.
        /// </summary>
        public static string Token
        {
            get
            {
                return AppSettings.GetValueOrDefault("_token", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_token", value);
            }
        }

        public static string ServiceRequestPending
        {
            get
            {
                return AppSettings.GetValueOrDefault("_serviceRequestPending", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_serviceRequestPending", value);
            }
        }

        public static string CurrentOrder
        {
            get
            {
                return AppSettings.GetValueOrDefault("_currentOrder", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_currentOrder", value);
            }
        }

        public static string UserName
        {
            get
            {
                return AppSettings.GetValueOrDefault("_userName", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_userName", value);
            }
        }

        public static string CustomerInfo
        {
            get
            {
                return AppSettings.GetValueOrDefault("_customerInfo", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_customerInfo", value);
            }
        }

        /// <summary>
        /// Holds the JSON-serialized favorites list that FavoriteProductHelper reads, and rewrites
        /// when it changes.
        /// </summary>
        public static string FavoriteProducts
        {
            get
            {
                return AppSettings.GetValueOrDefault("_favoriteProducts", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_favoriteProducts", value);
            }
        }

        public static string SessionInfo
        {
            get
            {
                return AppSettings.GetValueOrDefault("_sessionInfo", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_sessionInfo", value);
            }
        }

        public static string CachedProducts
        {
            get
            {
                return AppSettings.GetValueOrDefault("_cachedProducts", string.Empty);
            }
            set
            {
                AppSettings.AddOrUpdateValue("_cachedProducts", value);
            }
        }

        public static string GeneralSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Fetched from CrossSettings on each access rather than cached in a field.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// ServiceManager.Put calls this on a 401. It removes and clears the token, user name,
        /// customer info and cached products keys. The favorites, pending service request and
        /// general settings keys are not touched.
        /// </summary>
        public static void ClearEverything()
        {
            CrossSettings.Current.Remove("_token");
            CrossSettings.Current.Remove("_userName");
            CrossSettings.Current.Remove("_customerInfo");
            CrossSettings.Current.Remove("_cachedProducts");

            CrossSettings.Current.Clear("_token");
            CrossSettings.Current.Clear("_userName");
            CrossSettings.Current.Clear("_customerInfo");
            CrossSettings.Current.Clear("_cachedProducts");

            // These setters write empty strings, so reading these properties afterwards returns
            // empty, the same as the getters' defaults.
            CurrentOrder = "";
            UserName = "";
            CustomerInfo = "";
            SessionInfo = "";
        }

        #endregion Public Methods
    }
}
