/*
 * Holds one push-notification device token string together with a flag for whether it is synced.
 */
using SQLite;

namespace ApplicantApp.Models
{
    public class PushNotificationDeviceToken
    {
        public string DeviceToken { get; set; }

        public bool IsSynced { get; set; }
    }
}
