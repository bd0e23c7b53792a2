/*
 * Loads the applicant's dashboard profile and reads or changes whether the CV is published.
 * GetApplicantDashboardProfileInfo keeps the whole reply and also copies the first name into
 * App.Firstname for use elsewhere. The CV status calls return their result to the caller and do
 * not touch IsPublished.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile;

namespace ApplicantApp.ViewModels.Master
{
    /// <summary>
    /// The profile tab: the applicant's dashboard summary and whether the CV is published.
    /// </summary>
    public class ProfileTabViewViewModel : BaseViewModel
    {
        private string fullname;
        public string Fullname
        {
            get => fullname;
            set
            {
                if (string.Equals(fullname, value, StringComparison.Ordinal))
                    return;
                fullname = value;
                OnPropertyChanged(nameof(Fullname));
            }
        }

        private string lastUpdateText;
        public string LastUpdateText
        {
            get => lastUpdateText;
            set
            {
                if (string.Equals(lastUpdateText, value, StringComparison.Ordinal))
                    return;
                lastUpdateText = value;
                OnPropertyChanged(nameof(LastUpdateText));
            }
        }

        private bool isPublished;
        public bool IsPublished
        {
            get => isPublished;
            set
            {
                if (isPublished == value)
                    return;
                isPublished = value;
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public GetApplicantDashboardProfileResponseModel ApplicantDashboardProfileInfo { get; set; }

        /// <summary>
        /// On success, both ApplicantDashboardProfileInfo and App.Firstname are replaced; on a null
        /// model, both keep their earlier values.
        /// </summary>
        public async Task<bool> GetApplicantDashboardProfileInfo()
        {
            var response = await ApiManager.GetApplicantDashboardProfile();
            var result = await this.Read<GetApplicantDashboardProfileResponseModel>(response);
            if (result != null)
            {
                ApplicantDashboardProfileInfo = result;
                App.Firstname = result.FirstName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Whether the CV is published, or null when it could not be read.
        /// </summary>
        public async Task<bool?> GetApplicantCVStatus()
        {
            var response = await ApiManager.GetApplicantCVStatus();
            var result = await this.Read<GetApplicantCVStatusResponseModel>(response);
            // Returning bool? keeps the two cases apart: null means the status could not be read,
            // and false means the CV is not published.
            if (result != null)
                return result.IsActive;

            return null;
        }

        public async Task<bool> UpdateApplicantCVStatus(bool isActive)
        {
            var response = await ApiManager.UpdateApplicantCVStatus(new UpdateApplicantCVStatusRequestModel { IsActive = isActive });
            // Success means only that Read returned a non-null model; none of its fields are read.
            return await this.Read<UpdateApplicantCVStatusResponseModel>(response) != null;
        }
    }
}
