using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile.Preview;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Holds the applicant's profile preview shown as the CV on the first stages.
    /// </summary>
    public class CVInfoPartialViewViewModel : ApplicationProcessPartialViewViewModel
    {
        private GetApplicantProfilePreviewResponseModel _ApplicantProfile;
        public GetApplicantProfilePreviewResponseModel ApplicantProfile
        {
            get => _ApplicantProfile;
            set
            {
                if (Equals(_ApplicantProfile, value))
                    return;

                _ApplicantProfile = value;
                OnPropertyChanged(nameof(ApplicantProfile));
            }
        }

        /// <summary>
        /// True when the preview was read into ApplicantProfile.
        /// </summary>
        public async Task<bool> GetApplicantProfilePreview()
        {
            var model = await this.Read<GetApplicantProfilePreviewResponseModel>(await ApiManager.GetApplicantProfilePreview());
            if (model == null)
                return false;

            ApplicantProfile = model;
            return true;
        }
    }
}
