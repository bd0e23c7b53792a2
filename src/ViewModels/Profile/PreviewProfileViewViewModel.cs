/*
 * Loads the applicant's whole profile preview into ApplicantProfile and reports whether the load
 * succeeded.
 */
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile.Preview;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The whole profile as the preview step of the wizard shows it.
    /// </summary>
    public class PreviewProfileViewViewModel : BaseViewModel
    {
        private GetApplicantProfilePreviewResponseModel applicantProfile;
        public GetApplicantProfilePreviewResponseModel ApplicantProfile
        {
            get => applicantProfile;
            set
            {
                // Equals skips assigning the same value, so no PropertyChanged is raised for it.
                // ApplicantProfile stays null until the first successful load.
                if (Equals(applicantProfile, value))
                    return;
                applicantProfile = value;
                OnPropertyChanged(nameof(ApplicantProfile));
            }
        }

        public async Task<bool> GetApplicantProfilePreview()
        {
            var response = await ApiManager.GetApplicantProfilePreview();
            var result = await this.Read<GetApplicantProfilePreviewResponseModel>(response);
            // On a failed read, ApplicantProfile keeps its previous value and the method returns
            // false, after Read has shown the error.
            if (result != null)
            {
                ApplicantProfile = result;
                return true;
            }

            return false;
        }
    }
}
