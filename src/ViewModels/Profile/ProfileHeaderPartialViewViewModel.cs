using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile;
using Xamarin.Forms;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The profile completion bar of the wizard header: Red and Gray are the star widths of its two
    /// columns.
    /// </summary>
    public class ProfileHeaderPartialViewViewModel : BaseViewModel
    {
        private GridLength red = new GridLength(0, GridUnitType.Star);
        public GridLength Red
        {
            get => red;
            set
            {
                if (red.Equals(value))
                    return;
                red = value;
                OnPropertyChanged(nameof(Red));
            }
        }

        private GridLength gray = new GridLength(100, GridUnitType.Star);
        public GridLength Gray
        {
            get => gray;
            set
            {
                if (gray.Equals(value))
                    return;
                gray = value;
                OnPropertyChanged(nameof(Gray));
            }
        }

        public GetApplicantDeficiencyInfoResponseModel ApplicantDeficiencyInfo { get; set; }

        /// <summary>
        /// Loads the completion ratio of the applicant's profile into ApplicantDeficiencyInfo.
        /// </summary>
        public async Task<bool> GetApplicantProfilePreview()
        {
            var response = await ApiManager.GetApplicantDeficiencyInfo();
            var result = await this.Read<GetApplicantDeficiencyInfoResponseModel>(response);
            if (result != null)
            {
                ApplicantDeficiencyInfo = result;
                return true;
            }

            return false;
        }
    }
}
