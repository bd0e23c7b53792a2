/*
 * Shows a survey as a modal page: each question gets a row of star images and a label for its
 * answer, and a free-text comment box comes last. The page's view model is its binding context. It
 * loads the questions for SurveySessionId and later sends the answers for it. Loading runs on a
 * background task, and the controls are built in code on the main thread once the load succeeds.
 * Tapping a star stores that option's value on the question and recolours the stars in its row.
 * Send closes the page only when the view model reports success.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Controls;
using ApplicantApp.Helpers;
using ApplicantApp.ViewModels.Message;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ImageSourceConverter = FFImageLoading.Forms.ImageSourceConverter;

namespace ApplicantApp.Pages.Message
{
    public partial class SurveyPage : ContentPage
    {
        /// <summary>
        /// One instance serves as the page's binding context, holds the loaded Questions and the
        /// CommentAnswer text, and runs both the load and the send through Run.
        /// </summary>
        SurveyPageViewModel _viewModel = new SurveyPageViewModel();
        public SurveyPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;
            // The top back area and the cancel area both close the modal without sending anything.
            var topBackTap = new TapGestureRecognizer();
            topBackTap.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(topBackTap);
            
            var tapCancel = new TapGestureRecognizer();
            tapCancel.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(tapCancel);
            
            var tapSend = new TapGestureRecognizer();
            // The answers stored on each question by the star taps are sent for the current
            // SurveySessionId; when Run returns false the page stays open so the user can try
            // again.
            tapSend.Tapped += async (sender, e) =>
            {
                var request = await _viewModel.Run(_viewModel.SetSurveySessionQuestionAnswerList(SurveySessionId));

                if (request)
                {
                    await Navigation.PopModalAsync();
                }
                
            };
            stack_Send.GestureRecognizers.Add(tapSend);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The question controls are built each time the page appears, so SurveySessionId has
            // to be set before then.
            BuildUI();
        }
        
        void BuildUI()
        {
            // The fetch runs off the UI thread; PrepareUI changes the layout, so it is marshalled
            // back to the main thread, and only after Run returns true.
            Task.Run(async () =>
            {
                var request = await _viewModel.Run(_viewModel.GetSurveySessionQuestionList(SurveySessionId));

                if (request)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PrepareUI();
                    });
                }
            });
        }
        
        /// <summary>
        /// Adds one block per question in the order of Questions, then the comment block last.
        /// </summary>
        void PrepareUI()
        {
            foreach (var question in _viewModel.Questions)
            {
                stack_Questions.Children.Add(GenerateQuestionItem(question));
            }
            stack_Questions.Children.Add(AddCommentQuestion());
        }
        

        /// <summary>
        /// Builds a column with the question text above a horizontal row that holds one star per
        /// option followed by a label showing the chosen answer.
        /// </summary>
        View GenerateQuestionItem(Question question)
        {
            var questionBindQuestion = new StackLayout()
            {
                BindingContext = question,
                Spacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0,0,0,10)
            };
            var stackQuestion = questionBindQuestion;

            stackQuestion.Children.Add(new Label()
            {
                AutomationId = "lbl_Question",
                Text = question.Text,
                TextColor = Color.FromHex("#99000000"),
                FontSize = 14
            });

            // The stars and the answer label are siblings in this row; the tap handler below
            // relies on that to find every star of the same question.
            var stackAnswerOption = new StackLayout()
            {
                BindingContext = question.Options,
                Spacing = 0,
                Padding = new Thickness(0,10),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal
            };
                
            stackQuestion.Children.Add(stackAnswerOption);
                
            foreach (var option in question.Options)
            {
                var optionItem = GenerateOptionItem(option);

                var optionTap = new TapGestureRecognizer();
                optionTap.Tapped += (sender, e) =>
                {

                    // The tapped star's BindingContext is the OptionItemModel given to
                    // GenerateOptionItem, so its Value becomes the question's answer.
                    question.Answer = ((sender as View)?.BindingContext as OptionItemModel )?.Value;

                    // Walks every child of the tapped star's row; the trailing answer label is not
                    // an SvgCachedImage, so it is skipped.
                    foreach (var child in ((((sender as View)?.Parent) as StackLayout).Children))
                    {
                        
                        if (child is SvgCachedImage)
                        {
                            // Stars up to and including the chosen value turn red and the rest
                            // turn grey. For options valued 1 to 5, tapping 3 gives red 1–3 and
                            // grey 4–5. If either side is null, the lifted comparison is false and
                            // the star is grey.
                            if (((child as SvgCachedImage)?.BindingContext as OptionItemModel)?.Value <= question.Answer)
                            {
                                (child as SvgCachedImage).Source = SvgImageSource.FromFile("ic_star_red.svg");
                            }
                            else
                            {
                                (child as SvgCachedImage).Source = SvgImageSource.FromFile("ic_star_gray.svg");
                            }
                        }
                      
                    }
                };
                optionItem.GestureRecognizers.Add(optionTap);
                    
                stackAnswerOption.Children.Add(optionItem);
            }

            var answerText = new Label()
            {
                BindingContext = question,
                Margin = new Thickness(10,0,0,0),
                TextColor = Color.FromHex("#99000000"),
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
            };
                
            // Text follows the question's AnswerText property, so it updates when the question
            // raises a change for it.
            answerText.SetBinding(Label.TextProperty, "AnswerText");

            stackAnswerOption.Children.Add(answerText);

            return stackQuestion;
        }
        
        /// <summary>
        /// Each star starts grey, and its BindingContext is the option that the tap handler reads
        /// back.
        /// </summary>
        View GenerateOptionItem(OptionItemModel option) 
        {
            return new SvgCachedImage()
            {
                AutomationId = "img_Star",
                BindingContext = option,
                HeightRequest = 40,
                WidthRequest = 40,
                Source = SvgImageSource.FromFile("ic_star_gray.svg"),
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0,0,10,0),
                HorizontalOptions = LayoutOptions.Start,
            };
        }
        
        /// <summary>
        /// Builds the prompt and a framed editor for a free-text comment that is not tied to any
        /// question.
        /// </summary>
        View AddCommentQuestion()
        {
            var questionCommentStack = new StackLayout()
            {
                Spacing = 0,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0,0,0,10)
            };

            questionCommentStack.Children.Add(new Label()
            {
                Text = "Eklemek istediğin bir şey var mı ?",
                TextColor = Color.FromHex("#99000000"),
                Margin = new Thickness(0,0,0,10),
                FontSize = 14
            });
                    
            // The frame clips the editor to rounded corners and adds no shadow of its own.
            var frameComment = new Frame
            {
                Padding = 0,
                Margin = 0,
                BackgroundColor = Color.Transparent,
                CornerRadius = 5,
                IsClippedToBounds = true,
                HasShadow = false
            };
            questionCommentStack.Children.Add(frameComment);
            
            var border = new BorderlessEditor()
            {
                AutomationId = "editor_Comment",
                Placeholder = "Buraya yazabilirsin.",
                PlaceholderColor = Color.FromHex("#66000000"),
                BackgroundColor = Color.FromHex("#0f000000"),
                HeightRequest = 120,
                BindingContext = _viewModel
            };
            
            // Editor.Text binds two-way by default, so typed text is written into the view model's
            // CommentAnswer for the send step.
            border.SetBinding(Editor.TextProperty, "CommentAnswer");
                
            frameComment.Content = border;
            
            return questionCommentStack;
        }
        

        public Guid SurveySessionId 
        {
            get => _surveySessionId;
            set 
            {
                // Setting the same value again returns early and raises no change notification.
                if (_surveySessionId == value) return;

                _surveySessionId = value;
                OnPropertyChanged("SurveySessionId");

            }
        }
        private Guid _surveySessionId;
    }
}
