/*
 * Loads the applicant's work experiences and the saved "no experience" flag through ApiManager,
 * and saves that flag. Each call hands its response to Read, which shows any server error and
 * yields null, so a failure returns false or null while the bound properties keep their last
 * values.
 */
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Experience;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The applicant's work experiences and the "I have no experience" flag.
    /// ApplicantWorkExperiences is never null, so the view can read it after a failed load.
    /// </summary>
    public class ExperienceViewViewModel : BaseViewModel
    {
        GetApplicantWorkExperiencesResponseModel _applicantWorkExperiences = new GetApplicantWorkExperiencesResponseModel();
        public GetApplicantWorkExperiencesResponseModel ApplicantWorkExperiences
        {
            get { return _applicantWorkExperiences; }
            set { Set(ref _applicantWorkExperiences, value, () => ApplicantWorkExperiences); }
        }

        bool _iHaveNoExperience;
        public bool IHaveNoExperience
        {
            get { return _iHaveNoExperience; }
            set { Set(ref _iHaveNoExperience, value, () => IHaveNoExperience); }
        }

        public async Task<bool> GetApplicantWorkExperiences()
        {
            var result = await this.Read<GetApplicantWorkExperiencesResponseModel>(await ApiManager.GetApplicantWorkExperiences());
            // Read has already shown the error; returning before the assignment keeps the previous
            // list on screen.
            if (result == null)
                return false;
            ApplicantWorkExperiences = result;
            return true;
        }

        /// <summary>
        /// The saved flag, or null when it could not be read.
        /// </summary>
        public async Task<bool?> GetApplicantNotHavingWorkExperienceStatus()
        {
            var result = await this.Read<GetApplicantNotHavingWorkExperienceStatusResponseModel>(await ApiManager.GetApplicantNotHavingWorkExperienceStatus());
            // A failed read gives null, distinct from a saved false; IHaveNoExperience is not set
            // here, so the caller assigns it.
            return result?.NotHavingWorkExperience;
        }

        public async Task<bool> UpdateApplicantNotHavingWorkExperienceStatus(bool status)
        {
            var response = await ApiManager.UpdateApplicantNotHavingWorkExperienceStatus(new UpdateApplicantNotHavingWorkExperienceStatusRequestModel { NotHavingWorkExperience = status });
            // True only when the server answered Success with no error message or model state
            // errors.
            return await this.Read<UpdateApplicantNotHavingWorkExperienceStatusResponseModel>(response) != null;
        }
    }
}
