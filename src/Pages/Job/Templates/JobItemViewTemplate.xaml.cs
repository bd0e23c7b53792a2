/*
 * Fills the labels of a job summary card, declared in the companion XAML, either with fixed sample
 * values or with the values passed in. The parameterized constructor hides each label whose value
 * is null or empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Job.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobItemViewTemplate : ContentView
    {
        public JobItemViewTemplate()
        {
            // InitializeComponent must run before the named labels are used, because they are not
            // yet assigned before it.
            InitializeComponent();
            // Only four labels are set here. lbl_WorkingModel keeps whatever text and visibility
            // the XAML gives it.
            lbl_PositionName.Text = "Çağrı Merkezi Yetkilisi";
            lbl_UnitName.Text = "Direkt Bankacılık Birimi";
            lbl_WorkType.Text = "Tam Zamanlı";
            lbl_LocationName.Text = "İstanbul";
        }

        public JobItemViewTemplate(string positionName, string unitName, string workType, string location, string workingModel)
        {
            InitializeComponent();
            lbl_PositionName.Text = positionName;
            lbl_PositionName.IsVisible = !string.IsNullOrEmpty(positionName);
            lbl_UnitName.Text = unitName;
            lbl_UnitName.IsVisible = !string.IsNullOrEmpty(unitName);
            lbl_WorkType.Text = workType;
            lbl_WorkType.IsVisible = !string.IsNullOrEmpty(workType);
            lbl_LocationName.Text = location;
            lbl_LocationName.IsVisible = !string.IsNullOrEmpty(location);
            lbl_WorkingModel.Text = workingModel;
            lbl_WorkingModel.IsVisible = !string.IsNullOrEmpty(workingModel);
        }
    }
}
