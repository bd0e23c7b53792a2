using System.Threading.Tasks;

namespace ApplicantApp.ViewModels
{
    /// <summary>
    /// Reads the server's configuration variables.
    /// </summary>
    public class GeneralViewModel : BaseViewModel
    {
        /// <summary>
        /// Returns the variable's raw value, a JSON string with its quotes, or null when the
        /// request fails.
        /// </summary>
        public async Task<string> GetConfigurationVariable(string variable)
        {
            var response = await ApiManager.GetConfigurationVariable(variable);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            return null;
        }
    }
}
