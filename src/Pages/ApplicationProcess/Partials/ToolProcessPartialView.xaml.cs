/*
 * Shows the online assessment step of an application: when the host triggers it, the view fetches
 * timeline data for ApplicationId and fills in dates and help texts. OnAppearing starts BuildUI,
 * which runs the view-model request on a background task. It then moves back to the main thread to
 * call FillToolProcessDatas. That method picks one of three fixed question-and-answer sets by the
 * exam types present and shows either one date or two. ApplicationId must be set before
 * OnAppearing runs, because the background task reads it when it starts.
 */
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolProcessPartialView : ContentView
    {
        private Guid _applicationId;

        /// <summary>
        /// Plain CLR property, not a BindableProperty. The setter raises PropertyChanged on the
        /// view only when the Guid actually changes, so assigning the same id again notifies
        /// nobody.
        /// </summary>
        public Guid ApplicationId
        {
            get { return _applicationId; }
            set
            {
                if (_applicationId == value)
                    return;

                _applicationId = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }

        /// <summary>
        /// Created once with the view and reused on every OnAppearing call.
        /// </summary>
        private ToolProcessPartialViewViewModel _viewModel = new ToolProcessPartialViewViewModel();

        public ToolProcessPartialView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No member of this class calls this, so the caller must invoke it each time the view
        /// should refresh.
        /// </summary>
        public void OnAppearing()
        {
            BuildUI();
        }

        /// <summary>
        /// Returns at once; the fetch and UI update finish later. If the result or its Definition
        /// is null, nothing on screen changes.
        /// </summary>
        private void BuildUI()
        {
            Task.Run(async () =>
            {
                var result = await _viewModel.Run(_viewModel.GetHorizontalToolProcessStage(ApplicationId));

                // The controls updated in FillToolProcessDatas belong to the UI, so the update
                // must go through the main thread rather than the Task.Run thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (result?.Definition != null)
                    {
                        FillToolProcessDatas(result.Definition);
                    }
                });
            });
        }

        /// <summary>
        /// Returns early on a null or empty interview list. In that case neither the bullet list
        /// nor the date grids are touched.
        /// </summary>
        private void FillToolProcessDatas(TimelineDefinitionItemModel definitions)
        {
            if (definitions.Interviews == null || !definitions.Interviews.Any())
                return;

            // The combined check comes first; otherwise an interview list holding both types would
            // match only the assessment branch. An interview list with neither type leaves the
            // bullets as they were.
            if (definitions.Interviews.Any(z => z.ExamType == ExamTypes.Assestment) && definitions.Interviews.Any(z => z.ExamType == ExamTypes.Screening))
            {
                FillScreeningAndAssestmentInfo();
            }
            else if (definitions.Interviews.Any(z => z.ExamType == ExamTypes.Assestment))
            {
                FillAssestment();
            }
            else if (definitions.Interviews.Any(z => z.ExamType == ExamTypes.Screening))
            {
                FillScreeningInfo();
            }

            // The date layout depends only on the count, not on the types. With two assessment
            // interviews, the first date shows the first assessment's text and the second date is
            // empty, because no screening entry exists.
            if (definitions.Interviews.Count > 1)
            {
                grid_MoreThanOne.IsVisible = true;

                lbl_MoreThanOneDate1.Text = definitions.Interviews.FirstOrDefault(z => z.ExamType == ExamTypes.Assestment) != null ? definitions.Interviews.FirstOrDefault(z => z.ExamType == ExamTypes.Assestment).ToolProcessDateText: string.Empty;
                lbl_MoreThanOneDate2.Text = definitions.Interviews.FirstOrDefault(z => z.ExamType == ExamTypes.Screening) != null ? definitions.Interviews.FirstOrDefault(z => z.ExamType == ExamTypes.Screening).ToolProcessDateText : string.Empty;
            }
            else
            {
                // Reached only with exactly one interview, since the early return rules out zero.
                // FirstOrDefault therefore is never null here.
                grid_OneDate.IsVisible = true;
                lbl_OneDate.Text = definitions.Interviews.FirstOrDefault().ToolProcessDateText;
            }
        }

        private void FillScreeningAndAssestmentInfo()
        {
            // Each Fill method clears the stack first, so calling one again replaces the bullets
            // rather than appending duplicates.
            stack_BulletInfos.Children.Clear();

            stack_BulletInfos.Children.Add(PrepareBulletInfo("Online Uygulamalar kaç bölümden oluşuyor?", "Uygulamalar Genel Yetenek Testi ve Kişilik Envanteri olmak üzere iki kısımdan oluşuyor."));
            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamalarda zaman kısıtlaması var mı?", "Uygulamayı yukarıda belirttiğimiz zaman aralığında gerçekleştirebilirsin."));
            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamalara nasıl katılabiliyorum?", "Genel Yetenek testine Assessment System, Kişilik Envanteri'ne ise SHL firması tarafından e-postana gönderilen linkler aracılığıyla katılabilirsin."));
            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamalara herhangi bir bilgisayardan katılabilir miyim?", "Kamerası ve internet bağlantısı olan masaüstü veya dizüstü bilgisayar ile katılabilirsin.Uygulama süresince kameran sana dönük ve açık olmalı, yüzünün karşıdan net bir şekilde görülebilir olmasına dikkat etmelisin.Aksi taktirde uygulaman geçersiz sayılıyor."));

        }

        private void FillScreeningInfo()
        {
            stack_BulletInfos.Children.Clear();

            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamalarda zaman kısıtlaması var mı?", "Uygulamayı yukarıda belirttiğimiz zaman aralığında gerçekleştirebilirsin."));
            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamaya nasıl katılabiliyorum?", "E-postana SHL firması tarafından gönderilen link aracılığıyla katılabilirisin."));
        }

        private void FillAssestment()
        {
            stack_BulletInfos.Children.Clear();

            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamalarda zaman kısıtlaması var mı?", "Uygulamayı yukarıda belirttiğimiz zaman aralığında gerçekleştirebilirsin."));
            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamaya nasıl katılabiliyorum?", "E-postana Assessment System firması tarafından gönderilen link aracılığıyla katılabilirisin."));
            stack_BulletInfos.Children.Add(PrepareBulletInfo("Uygulamalara herhangi bir bilgisayardan katılabilir miyim?", "Kamerası ve internet bağlantısı olan masaüstü veya dizüstü bilgisayar ile katılabilirsin.Uygulama süresince kameran sana dönük ve açık olmalı, yüzünün karşıdan net bir şekilde görülebilir olmasına dikkat etmelisin.Aksi taktirde uygulaman geçersiz sayılıyor."));
        }

        /// <summary>
        /// Builds one bullet item as a two-column grid: a fixed 40-unit column for the icon and a
        /// star column for the text. The title sits in row 0 and the icon sits beside the answer in
        /// row 1.
        /// </summary>
        private View PrepareBulletInfo(string topText, string bottomText)
        {
            var grid = new Grid()
            {
                Margin = new Thickness(0, 0, 0, 20),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = 40 },
                    new ColumnDefinition{ Width = GridLength.Star }
                }
            };

            // Children.Add takes column then row, so this title goes into column 1, row 0, leaving
            // the icon column empty beside it.
            grid.Children.Add(new Label
            {
                AutomationId = "lbl_BulletTitle",
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(10, 0, 0, 10),
                Text = topText
            }, 1, 0);

            // Placed at column 0, row 1, so the bullet lines up with the answer text rather than
            // the title.
            grid.Children.Add(new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ak_bullet.svg"),
                Margin = new Thickness(10, 0),
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            }, 0, 1);

            grid.Children.Add(new Label
            {
                AutomationId = "lbl_BulletText",
                FontSize = 16,
                TextColor = Statics.WelvetoFontDarkGray,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(10, 0),
                Text = bottomText
            }, 1, 1);

            return grid;
        }
    }
}
