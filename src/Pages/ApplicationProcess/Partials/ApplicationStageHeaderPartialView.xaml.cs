/*
 * Builds the header of an application stage screen: it picks the active stage from
 * CurrentStageCategory, fetches that stage's message through the view model, and then fills three
 * stacks (messages, body and footer) with stage-specific partial views and text. BuildUI is the
 * entry point, called from OnAppearing; it prepares the tabs, starts the stage load, and then sets
 * up the up arrow and footer. For every stage except Offer, the fetch runs on a pool thread and
 * each UI change is posted back to the main thread, with the message step queued before the body
 * step. The message step can raise IsReadOnly and LockDocuments, which the body views built
 * afterwards receive as settings.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class ApplicationStageHeaderPartialView : ContentView
    {
        private ApplicationStageCategories? currentStageCategory;
        /// <summary>
        /// One view model per view, created with the field and made the BindingContext in the
        /// constructor, so the XAML bindings read TimelineTabsVisible and the footer text from the
        /// same object that BuildUI and LoadFooter write.
        /// </summary>
        private readonly ApplicationStageHeaderPartialViewViewModel _viewModel = new ApplicationStageHeaderPartialViewViewModel();
        public ApplicationStageHeaderPartialView()
        {
            InitializeComponent();
            BindingContext = _viewModel;
        }
        /// <summary>
        /// Rebuilds the whole header on each call; the message and body stacks are cleared before
        /// they are refilled, so repeated calls replace content rather than add to it.
        /// </summary>
        public void OnAppearing()
        {
            BuildUI();
        }
        public void BuildUI()
        {
            // Tabs are set up first on every call, whatever the stage; if CurrentStageCategory
            // matches none of the branches below, only the tabs, up arrow and footer are updated.
            PrepareTabs();

            if (CurrentStageCategory == ApplicationStageCategories.General)
            {
                _viewModel.TimelineTabsVisible = false;

                // The fetch runs on a pool thread, and LoadStartStageMessage posts its own UI work
                // to the main thread; the body is posted only after that await, so the message
                // update is queued before the body is built.
                Task.Run(async () =>
                {
                    await LoadStartStageMessage();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadStartStageBody();
                    });
                });
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Application)
            {
                // Tabs are hidden while the user still has an action to take, and shown otherwise.
                if (UserNeedAction)
                {
                    _viewModel.TimelineTabsVisible = false;
                }
                else
                {
                    _viewModel.TimelineTabsVisible = true;
                }

                Task.Run(async () =>
                {
                    await LoadApplicationStageMessage();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadApplicationStageBody();
                        // ScrollToAsync is not awaited, so the posted action returns at once while
                        // the tab strip scrolls to the Application marker.
                        scroll_Tabs.ScrollToAsync(line_Application, ScrollToPosition.Start, true);
                    });
                });
            }
            else if (CurrentStageCategory == ApplicationStageCategories.ToolProcess)
            {
                _viewModel.TimelineTabsVisible = true;

                Task.Run(async () =>
                {
                    await LoadToolProcessStageMessage();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadToolProcessStageBody();
                        scroll_Tabs.ScrollToAsync(line_ToolProcess, ScrollToPosition.Start, true);
                    });
                });
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Interviews)
            {
                _viewModel.TimelineTabsVisible = true;

                Task.Run(async () =>
                {
                    await LoadInterviewsStageMessage();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadInterviewsStageBody();
                        scroll_Tabs.ScrollToAsync(line_Interviews, ScrollToPosition.Start, true);
                    });
                });
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Offer)
            {
                _viewModel.TimelineTabsVisible = true;

                // Offer runs the whole sequence inside one main-thread action and awaits each
                // step, because LoadOfferStageBody is itself async and awaits the offer view's
                // OnAppearing; the scroll starts only after the body has loaded.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoadOfferStageMessage();
                    await LoadOfferStageBody();
                    await scroll_Tabs.ScrollToAsync(line_Offer, ScrollToPosition.Start, true);
                });
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Evaluation)
            {
                _viewModel.TimelineTabsVisible = true;

                Task.Run(async () =>
                {
                    await LoadEvaluationStageMessage();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadEvaluationStageBody();
                        scroll_Tabs.ScrollToAsync(line_Evaluation, ScrollToPosition.Start, true);
                    });
                });
            }
            else if (CurrentStageCategory == ApplicationStageCategories.PreBoarding)
            {
                _viewModel.TimelineTabsVisible = true;

                Task.Run(async () =>
                {
                    await LoadPreboardingStage();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadPreboardingStageBody();
                        scroll_Tabs.ScrollToAsync(line_Preboarding, ScrollToPosition.Start, true);
                    });
                });
            }
            // These run right after the load is started, not after it ends, so the up arrow and
            // footer are set before the stage message and body arrive.
            PrepareUpArrowView();
            LoadFooter();
        }
        private async Task LoadStartStageMessage()
        {
            // Run wraps the view model's fetch; a null result, or a result with no Definition,
            // leaves stack_Messages empty after the clear.
            var horizontalStartStage = await _viewModel.Run(_viewModel.GetHorizontalStartStage(ApplicationId), true, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalStartStage != null && horizontalStartStage.Definition != null)
                {
                    // A SystemStatusCode of 440 or more switches IsReadOnly on; none of these
                    // methods set it back to false, so it stays on for later builds of this view.
                    if (horizontalStartStage.Definition.SystemStatusCode >= 440)
                        IsReadOnly = true;

                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalStartStage.Definition, ApplicationId, false, IsReadOnly));
                }
            });
        }
        private async Task LoadApplicationStageMessage()
        {
            var horizontalApplicationStage = await _viewModel.Run(_viewModel.GetHorizontalApplicationStage(ApplicationId), false, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalApplicationStage != null && horizontalApplicationStage.Definition != null)
                {
                    if (horizontalApplicationStage.Definition.SystemStatusCode >= 440)
                        IsReadOnly = true;

                    // The third argument is the inverse of UserNeedAction, the same flag BuildUI
                    // uses to decide whether the timeline tabs are shown.
                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalApplicationStage.Definition, ApplicationId, UserNeedAction ? false : true, IsReadOnly));
                }
            });
        }
        private async Task LoadToolProcessStageMessage()
        {
            var horizontalToolProcessStageResponseModel = await _viewModel.Run(_viewModel.GetHorizontalToolProcessStage(ApplicationId), false, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalToolProcessStageResponseModel != null && horizontalToolProcessStageResponseModel.Definition != null)
                {
                    if (horizontalToolProcessStageResponseModel.Definition.SystemStatusCode >= 440)
                        IsReadOnly = true;

                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalToolProcessStageResponseModel.Definition, ApplicationId, true, IsReadOnly));
                }
            });
        }
        private async Task LoadInterviewsStageMessage()
        {
            var horizontalInterviewStage = await _viewModel.Run(_viewModel.GetHorizontalInterviewStage(ApplicationId), false, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalInterviewStage != null && horizontalInterviewStage.Definition != null)
                {
                    if (horizontalInterviewStage.Definition.SystemStatusCode >= 440)
                        IsReadOnly = true;

                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalInterviewStage.Definition, ApplicationId, true, IsReadOnly));
                }
            });
        }
        private async Task LoadOfferStageMessage()
        {
            // This loader never raises IsReadOnly, so the offer message and body use whatever
            // value it already holds.
            var horizontalOfferResponseModel = await _viewModel.Run(_viewModel.GetHorizontalOfferStage(ApplicationId), true, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalOfferResponseModel != null && horizontalOfferResponseModel.Definition != null)
                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalOfferResponseModel.Definition, ApplicationId, true, IsReadOnly));
            });
        }
        private async Task LoadEvaluationStageMessage()
        {
            var horizontalEvaluationStage = await _viewModel.Run(_viewModel.GetHorizontalEvaluationStage(ApplicationId), false, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalEvaluationStage != null && horizontalEvaluationStage.Definition != null)
                {
                    // Two thresholds apply here: 430 or more locks documents, and 440 or more also
                    // makes the stage read-only. For example, 435 sets only LockDocuments, while
                    // 445 sets both; both flags then go to EvaluationPartialView in
                    // LoadEvaluationStageBody.
                    if (horizontalEvaluationStage.Definition.SystemStatusCode >= 430)
                        LockDocuments = true;

                    if (horizontalEvaluationStage.Definition.SystemStatusCode >= 440)
                        IsReadOnly = true;

                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalEvaluationStage.Definition, ApplicationId, true, IsReadOnly));
                }
            });
        }

        private async Task LoadPreboardingStage()
        {
            var horizontalPreboardingStage = await _viewModel.Run(_viewModel.GetHorizontalPreboardingStage(ApplicationId), false, false, null);

            Device.BeginInvokeOnMainThread(() =>
            {
                stack_Messages.Children.Clear();
                if (horizontalPreboardingStage != null && horizontalPreboardingStage.Definition != null)
                {
                    if (horizontalPreboardingStage.Definition.SystemStatusCode >= 440)
                        IsReadOnly = true;

                    stack_Messages.Children.Add(new StageMessagePartialView(horizontalPreboardingStage.Definition, ApplicationId, true, IsReadOnly));
                }
            });
        }

        /// <summary>
        /// The Start and Application stages show the same CV view; the body is cleared first so
        /// that a rebuild replaces the view instead of stacking a second one.
        /// </summary>
        private void LoadStartStageBody()
        {
            stack_Body.Children.Clear();
            var cvPartialView = new CVInfoPartialView()
            {
                Padding = 20,
            };
            stack_Body.Children.Add(cvPartialView);
            // OnAppearing is called by hand once the view has been added to stack_Body.
            cvPartialView.OnAppearing();
        }

        private void LoadApplicationStageBody()
        {
            stack_Body.Children.Clear();
            var svPartialView = new CVInfoPartialView()
            {
                Padding = 20,
            };
            stack_Body.Children.Add(svPartialView);
            svPartialView.OnAppearing();
        }
        private void LoadToolProcessStageBody()
        {
            stack_Body.Children.Clear();
            // ApplicationId is passed in through the initializer, before the view is added and its
            // OnAppearing runs.
            var svPartialView = new ToolProcessPartialView()
            {
                ApplicationId = ApplicationId,
                Padding = 20,
            };
            stack_Body.Children.Add(svPartialView);
            svPartialView.OnAppearing();
        }
        private void LoadInterviewsStageBody()
        {
            stack_Body.Children.Clear();
            // Receives IsReadOnly as it stands when this runs, which is after
            // LoadInterviewsStageMessage has had the chance to raise it.
            var svPartialView = new InterviewsPartialView
            {
                ApplicationId = ApplicationId,
                JourneyTypeValue = JourneyType,
                Padding = 20,
                IsReadOnly = IsReadOnly,
            };
            stack_Body.Children.Add(svPartialView);
            svPartialView.OnAppearing();
        }

        private void LoadEvaluationStageBody()
        {
            stack_Body.Children.Clear();
            // IsCurrentStage compares ApplicationStageCategory, a separate property from the
            // CurrentStageCategory that chose this branch, so the Evaluation body can be shown
            // while IsCurrentStage is false.
            var svPartialView = new EvaluationPartialView()
            {
                ApplicationId = ApplicationId,
                Padding = 20,
                IsReadOnly = IsReadOnly,
                LockDocuments = LockDocuments,
                IsCurrentStage = ApplicationStageCategory == ApplicationStageCategories.Evaluation,
            };
            stack_Body.Children.Add(svPartialView);
            svPartialView.OnAppearing();
        }

        private void LoadPreboardingStageBody()
        {
            stack_Body.Children.Clear();
            // Gets IsReadOnly after LoadPreboardingStage has had the chance to raise it.
            var svPartialView = new PreboardingPartialView()
            {
                ApplicationId = ApplicationId,
                Padding = 20,
                IsReadOnly = IsReadOnly
            };
            stack_Body.Children.Add(svPartialView);
            svPartialView.OnAppearing();
        }

        private async Task LoadOfferStageBody()
        {
            stack_Body.Children.Clear();

            // When TimelineDefinitionResult equals 2 the body stays empty after the clear; any
            // other value builds the offer view.
            if (TimelineDefinitionResult != 2)
            {
                var offerPartialView = new OfferPartialView
                {
                    ApplicationId = ApplicationId,
                    IsReadOnly = IsReadOnly
                };
                stack_Body.Children.Add(offerPartialView);
                // Awaited, so the scroll to the Offer tab in BuildUI waits until the offer view
                // has finished loading.
                await offerPartialView.OnAppearing();
            }
        }

        private void LoadFooter()
        {
            stack_Footer.IsVisible = CurrentStageCategory != ApplicationStageCategories.Offer;
            // Each known stage sets a subject and a description in the view model; a category
            // outside these branches leaves the previous text in place.
            if (CurrentStageCategory == ApplicationStageCategories.General)
            {
                _viewModel.FooterSubject = "Başvuru sürecini nasıl takip edebilirsin?";
                _viewModel.FooterDescription = "Başvurunla ilgili gelişmeleri Welveto Kariyer mobil uygulaması veya web sitesi üzerinden takip edebilirsin.";
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Application)
            {
                _viewModel.FooterSubject = "Başvuru sürecini nasıl takip edebilirsin?";
                _viewModel.FooterDescription = "Başvurunla ilgili gelişmeleri Welveto Kariyer mobil uygulaması veya web sitesi üzerinden takip edebilirsin.";
            }
            else if (CurrentStageCategory == ApplicationStageCategories.ToolProcess)
            {
                _viewModel.FooterSubject = "Online uygulamalarda nelere dikkat etmelisin?";
                _viewModel.FooterDescription = "Uygulamaları açtığın zaman karşına seni yönlendirecek bildirimler çıkacak, bu uyarıları dikkate almayı unutma!";
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Interviews)
            {
                _viewModel.FooterSubject = "Görüşme sürecini nasıl takip edebilirsin?";
                _viewModel.FooterDescription = "Görüşme süreciyle ilgili bilgileri Welveto Kariyer mobil uygulaması veya web sitesi üzerinden takip edebilirsin.";
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Offer)
            {
                // The footer is hidden for the offer stage only; LoadFooter shows it again for
                // the others.
                stack_Footer.IsVisible = false;
                // The text is emptied as well as hidden, so nothing from a previous stage stays
                // bound.
                _viewModel.FooterSubject = "";
                _viewModel.FooterDescription = "";
            }
            else if (CurrentStageCategory == ApplicationStageCategories.Evaluation)
            {
                _viewModel.FooterSubject = "Onay süreci nedir?";
                _viewModel.FooterDescription = "Bizimle paylaştığın tüm bilgi ve dokümanları kontrol ediyoruz. Bu aşama tamamlandığında işe alım sürecin sonuçlanmış oluyor.";
            }
            else if (CurrentStageCategory == ApplicationStageCategories.PreBoarding)
            {
                _viewModel.FooterSubject = "İşe başlamaya hazır mısın?";
                _viewModel.FooterDescription = "İşe başlayacağın güne kadar buradan seni bilgilendirmeye devam edeceğiz.";
            }
        }

        /// <summary>
        /// These five tab steps run in this fixed order on every BuildUI call, before any stage
        /// content is requested.
        /// </summary>
        private void PrepareTabs()
        {
            SetFocusedTap();
            SetTabsAndLinesColor();
            SetTabsClickEvents();
            PreapereToolProcessVisibility();
            PrepareFinishedJourneyLines();
        }
    }
}
