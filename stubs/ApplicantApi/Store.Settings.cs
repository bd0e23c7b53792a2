// Stand-in for the applicant API server's database: the settings state (notification choices,
// when each password was last changed).
using System;
using System.Collections.Generic;

namespace ApplicantApi
{
    public partial class Store
    {
        /// <summary>
        /// Each applicant's notification choices, by applicant Id; one not listed gets both on.
        /// </summary>
        public Dictionary<Guid, NotificationSetting> NotificationSettings { get; set; } = new Dictionary<Guid, NotificationSetting>();

        public NotificationSetting NotificationSettingOf(Applicant applicant)
        {
            if (!NotificationSettings.TryGetValue(applicant.Id, out var setting))
                NotificationSettings[applicant.Id] = setting = new NotificationSetting();
            return setting;
        }
    }

    public partial class Applicant
    {
        /// <summary>
        /// When the password was last changed in the settings; null never.
        /// </summary>
        public DateTime? PasswordChangeDate { get; set; }
    }

    public class NotificationSetting
    {
        public bool SendMobileNotification { get; set; } = true;
        public bool SendEmailNotification { get; set; } = true;
    }
}
