using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile.Education;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The applicant's education list. ApplicantEducations is never null, so the view can read it
    /// after a failed load.
    /// </summary>
    public class EducationViewViewModel : BaseViewModel
    {
        GetApplicantEducationInfosResponseModel _applicantEducations = new GetApplicantEducationInfosResponseModel();
        public GetApplicantEducationInfosResponseModel ApplicantEducations
        {
            get { return _applicantEducations; }
            set { Set(ref _applicantEducations, value, () => ApplicantEducations); }
        }

        public async Task<bool> GetApplicantEducationInfos()
        {
            var result = await this.Read<GetApplicantEducationInfosResponseModel>(await ApiManager.GetApplicantEducationInfos());
            if (result == null)
                return false;
            ApplicantEducations = result;
            return true;
        }
    }
}
