/*
 * Builds a survey form at run time from the first survey session of the given model, with one
 * block per question in OrderNo order, and posts the collected answers. The constructor creates an
 * Answer for each question and wires tap, picker and text handlers that write into it. Every
 * question block carries the question id as its AutomationId, and both the save handler and
 * RemoveErrorMessage use it to find the block again. Saving checks required answers in question
 * order, marks the first unanswered one with an error label and scrolls to it. Otherwise it
 * submits the answers, applies to the job with the returned id and replaces the main page. Closing
 * asks for confirmation, broadcasts a message and pops the modal page.
 */
using ApplicantApp.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Models;
using ApplicantApp.Pages.Master;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationSurveyPage : ContentPage
    {
        #region Contructor

        /// <summary>
        /// Expects checkSurvey.SurveySessionList to hold at least one session. Only its first entry
        /// is read: for the title, for the questions and for the session id sent on save.
        /// Everything below the XAML is added here, so InitializeComponent has to run first to
        /// create sl_survey_body, stack_Close, set_Survey and scrool_Body.
        /// </summary>
        public ApplicationSurveyPage(GetSurveySessionQuestionsListsOutModel checkSurvey)
        {
            InitializeComponent();
            // One Answer per question, shared by every tap, picker and text handler below and
            // sent as the request body on save. Handlers find their entry by QuestionID, so two
            // questions with the same id would share a single Answer.
            List<Answer> Answers = new List<Answer>();

            // The close control asks before leaving, because the answers exist only in memory on
            // this page and are dropped when it is popped.
            TapGestureRecognizer closeTapGestureRecognizer = new TapGestureRecognizer();
            closeTapGestureRecognizer.Tapped += (s, e) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // DisplayAlert resolves to true only for the accept button, so choosing the
                    // cancel button keeps the page open with its answers intact.
                    var close = await DisplayAlert("Uyarı", "Cevapları kaydetmeden çıkıyorsun, çıkmak istediğinden emin misin?", "Evet", "İptal");
                    if (close)
                    {
                        // Subscribers to this message name are notified before the modal page is
                        // removed from the stack.
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                });
            };
            stack_Close.GestureRecognizers.Add(closeTapGestureRecognizer);

            // The title comes from the same first session whose questions are built below.
            lbl_pageTitle.Text = checkSurvey.SurveySessionList[0].SurveySessionName;

            // Questions are laid out in ascending OrderNo, and Answers receives them in the same
            // order, which is also the order the save check walks.
            foreach (var survey in checkSurvey.SurveySessionList[0].SurveySessionQuestionsList.OrderBy(x=>x.OrderNo))
            {
                // The answer starts with only its identity and rules filled in. The value fields
                // keep their defaults until a handler writes them, and the required checks on save
                // test exactly those defaults.
                Answer answer = new Answer()
                {
                    QuestionID = survey.QuestionId,
                    AnswerType = survey.AnswerType,
                    IsRequired = survey.IsRequired,
                    OrderNo = survey.OrderNo
                };

                Answers.Add(answer);

                // AutomationId ties this block to its question, because the save handler and
                // RemoveErrorMessage find it by comparing with QuestionID.ToString().
                StackLayout layoutAnswers = new StackLayout
                {
                    AutomationId = survey.QuestionId.ToString(),
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };

                // This title label is the block's first child, the element the save handler
                // scrolls to. Example: OrderNo 3 gives a label starting with "3-) " followed by
                // the question name.
                layoutAnswers.Children.Add(new Label
                {
                    Text = $"{survey.OrderNo}-) {survey.QuestionName}",
                    TextColor = Statics.WelvetoFontGray,
                    Margin = new Thickness(0,30,0,10),
                    FontSize = 14
                });

                // The link row is added only when the question has a URL. Its text is the URL
                // description, or empty when that is null.
                if (!string.IsNullOrEmpty(survey.QuestionUrl))
                {
                    Label link = new Label
                    {
                        Text = $"{survey.QuestionUrlDescription ?? ""}",
                        TextColor = Statics.WelvetoRed,
                        Margin = new Thickness(0, 0, 0, 10),
                        FontSize = 14
                    };

                    TapGestureRecognizer tapGestureRecognizerlink = new TapGestureRecognizer();
                    tapGestureRecognizerlink.Tapped += async (s, e) => 
                    {
                        // Double quotes are stripped from the stored URL before it is parsed. A
                        // value that is still not an absolute URI is not opened.
                        if (Uri.TryCreate(survey.QuestionUrl.Replace("\"", ""), UriKind.Absolute, out Uri questionUri))
                            Device.OpenUri(questionUri);
                    };
                    link.GestureRecognizers.Add(tapGestureRecognizerlink);

                    layoutAnswers.Children.Add(link);
                }

                // Each option of this type gets a checkbox icon and a text label in a two-column
                // grid.
                if (survey.AnswerType == (int)AnswerTypeEnum.OneOption)
                {
                    Grid gridColumn = new Grid
                    { 
                        RowSpacing = 10, 
                        ColumnSpacing = 0
                    };
                    // The Auto column fits the 20-point icons and the star column gives the option
                    // text the remaining width. Each option gets its own row through rowIndex.
                    gridColumn.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    gridColumn.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    int rowIndex = 0;

                    foreach (var option in survey.QuestionOptionList)
                    {
                        // Only this icon carries the tap recognizer, so tapping the option text
                        // does not change the selection.
                        SvgCachedImage svg = new SvgCachedImage
                        {
                            Source = "ic_checkbox_gray.svg",
                            WidthRequest = 20,
                            HeightRequest = 20,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start
                        };

                        Label optionName = new Label
                        {
                            TextColor = Statics.WelvetoFontGray,
                            Text = option.QuestionOptionName,
                            Margin = new Thickness(20, 0, 0, 0)
                        };

                        gridColumn.Children.Add(svg, 0, rowIndex);
                        gridColumn.Children.Add(optionName, 1, rowIndex);

                        TapGestureRecognizer answerTapGestureRecognizer = new TapGestureRecognizer();

                        // Toggles this option in the answer's AnswerSelectedMultiOption list, so
                        // several options of one question can be checked at once. Example: tapping
                        // A and then B gives [A, B]; tapping A again removes it, grays its icon
                        // and leaves [B].
                        answerTapGestureRecognizer.Tapped += (s, e) =>
                        {
                            // Counts answers for this question whose list already contains this
                            // option. A count above zero means the option is currently checked.
                            var buttonAnswer = Answers.Where(x => x.QuestionID == survey.QuestionId && x.AnswerSelectedMultiOption != null && x.AnswerSelectedMultiOption.Contains(option.QuestionOptionID)).Count();

                            if (buttonAnswer > 0)
                            {
                                // RemoveAll drops every copy of the option id, so the list holds
                                // it at most zero times after an uncheck.
                                Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedMultiOption.RemoveAll(x => x == option.QuestionOptionID);
                                svg.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                                return;
                            }
                            else if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                            {
                                // The list is created on the first selection; later selections
                                // append to the existing list.
                                var isMultiChoice = Answers.Where(x => x.QuestionID == survey.QuestionId && x.AnswerSelectedMultiOption != null).Count();

                                if(isMultiChoice > 0)
                                    Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedMultiOption.Add(option.QuestionOptionID);
                                else
                                    Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedMultiOption = new List<Guid> { option.QuestionOptionID };
                            }
                            // The red icon marks a checked option. It is reached only after the
                            // option was added, because the uncheck path returns early.
                            svg.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                        };
                        svg.GestureRecognizers.Add(answerTapGestureRecognizer);

                        rowIndex++;
                    }
                    layoutAnswers.Children.Add(gridColumn);
                }
                else if (survey.AnswerType == (int)AnswerTypeEnum.YesNo)
                {
                    // Two rows: the yes icon and label on top, the no icon and label below.
                    Grid gridColumn = new Grid 
                    { 
                        RowSpacing = 10, 
                        ColumnSpacing = 0
                    };
                    gridColumn.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    gridColumn.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    SvgCachedImage svgYes = new SvgCachedImage
                    {
                        Source = "ic_radio_gray.svg",
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start
                    };

                    SvgCachedImage svgNo = new SvgCachedImage
                    {
                        Source = "ic_radio_gray.svg",
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    TapGestureRecognizer yesTapGestureRecognizer = new TapGestureRecognizer();

                    // Works as a radio pair: a tap stores true, turns this icon red and the other
                    // gray, and removes any error label an earlier save left on this question.
                    yesTapGestureRecognizer.Tapped += (s, e) =>
                    {
                        RemoveErrorMessage(survey.QuestionId);

                        if (Answers.Where(x => x.QuestionID == survey.QuestionId).Any())
                            Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerYesNo = true;

                        svgYes.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        svgNo.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    };

                    svgYes.GestureRecognizers.Add(yesTapGestureRecognizer);

                    Label yes = new Label
                    {
                        TextColor = Statics.WelvetoFontGray,
                        Text = "Evet",
                        Margin = new Thickness(20, 0)
                    };

                    TapGestureRecognizer noTapGestureRecognizer = new TapGestureRecognizer();

                    // Stores false and swaps the icons the other way, so after any tap exactly one
                    // of the two icons is red. Until the first tap AnswerYesNo stays null, which
                    // the required check reads as unanswered.
                    noTapGestureRecognizer.Tapped += (s, e) =>
                    {
                        if (Answers.Where(x => x.QuestionID == survey.QuestionId).Any())
                            Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerYesNo = false;

                        svgNo.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        svgYes.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    };

                    svgNo.GestureRecognizers.Add(noTapGestureRecognizer);

                    Label no = new Label
                    {
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = Statics.WelvetoFontGray,
                        Text = "Hayır",
                        Margin = new Thickness(20, 0)
                    };

                    gridColumn.Children.Add(svgYes, 0, 0);
                    gridColumn.Children.Add(yes, 1, 0);

                    gridColumn.Children.Add(svgNo, 0, 1);
                    gridColumn.Children.Add(no, 1, 1);

                    layoutAnswers.Children.Add(gridColumn);
                }
                else if (survey.AnswerType == (int)AnswerTypeEnum.OneScale)
                {
                    // Scale questions use a picker whose items come from the question's
                    // ScaleOptions.
                    CustomPicker picker = new CustomPicker();

                    List<IPicker> pickSource_Scales = new List<IPicker>();
                    // The first entry, with value -1, is a placeholder meaning no choice. The
                    // scale items follow in the order the server sent them.
                    pickSource_Scales.Add(new PickerItemModel<int>()
                    {
                        Text = "Seç",
                        Value = -1
                    });

                    foreach (var item in survey.ScaleOptions)
                    {
                        pickSource_Scales.Add(new PickerItemModel<int>()
                        {
                            Text = item.Text,
                            Value = item.Value
                        });
                    }

                    picker.PickerSource = pickSource_Scales;

                    // PropertyChanged fires for every property change of the picker, not only for
                    // the selection, so the handler re-reads GetPickerValue each time and writes
                    // the same result again. Example: picking an item with Value 4 sets
                    // AnswerScale to 4; going back to the placeholder sets it to null, which fails
                    // the required check.
                    picker.PropertyChanged += (sender, e) =>
                    {
                        if ((sender as CustomPicker).GetPickerValue != null)
                        {
                            if ((sender as CustomPicker).GetPickerValue is PickerItemModel<int> pickerSelectItem)
                            {
                                if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                                {
                                    if (pickerSelectItem.Value == -1)
                                        Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerScale = null;
                                    else Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerScale = pickerSelectItem.Value;
                                }
                                else if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                                {
                                    Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerScale = null;
                                }
                            }
                            else
                            {
                                // A selected item that is not a PickerItemModel<int> also clears
                                // the scale value.
                                if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                                {
                                    Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerScale = null;
                                }
                            }
                        }
                    };

                    layoutAnswers.Children.Add(picker);
                }

                else if (survey.AnswerType == (int)AnswerTypeEnum.OneOptionPicker)
                {
                    // Option-picker questions store the chosen option's Guid in
                    // AnswerSelectedOption.
                    CustomPicker picker = new CustomPicker();

                    List<IPicker> pickSource_QuestionOption = new List<IPicker>();
                    // The placeholder is a PickerItemModel<int> while the options are
                    // PickerItemModel<object> holding the option Guid. The handler below relies on
                    // this type difference to tell them apart.
                    pickSource_QuestionOption.Add(new PickerItemModel<int>()
                    {
                        Text = "Seç",
                        Value = -1
                    });

                    foreach (var item in survey.QuestionOptionList)
                    {
                        pickSource_QuestionOption.Add(new PickerItemModel<object>()
                        {
                            Text = item.QuestionOptionName,
                            Value = item.QuestionOptionID
                        });
                    }

                    picker.PickerSource = pickSource_QuestionOption;

                    picker.PropertyChanged += (sender, e) =>
                    {
                        if ((sender as CustomPicker).GetPickerValue != null)
                        {
                            // Only a real option passes this test, and its Guid is rebuilt from
                            // its string form. The placeholder fails the type test and falls to
                            // the else branch, which stores Guid.Empty, the value the required
                            // check treats as unanswered.
                            if ((sender as CustomPicker).GetPickerValue is PickerItemModel<object> pickerSelectItem && pickerSelectItem.Value.ToString() != "-1")
                            {
                                if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                                {
                                    if (pickerSelectItem.Value.ToString() == "-1")
                                        Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedOption = Guid.Empty;
                                    else Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedOption = new Guid(pickerSelectItem.Value.ToString());
                                }
                            }
                            else
                            {
                                if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                                {
                                    Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedOption = Guid.Empty;
                                }
                            }
                        }
                        else
                        {
                            // Having no selection at all also resets the answer to Guid.Empty.
                            if (Answers.Any(x => x.QuestionID == survey.QuestionId))
                            {
                                Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerSelectedOption = Guid.Empty;
                            }
                        }
                    };

                    layoutAnswers.Children.Add(picker);
                }

                else if (survey.AnswerType == (int)AnswerTypeEnum.ContentAnswer)
                {
                    // The editor sits in a gray box with a fixed height of 100, and the editor
                    // itself is transparent so the box color shows through.
                    StackLayout layoutEditor = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HeightRequest = 100,
                        BackgroundColor = Statics.WelvetoEntryBGGray
                    };

                    Editor noteEditor = new Editor()
                    {
                        FontSize = 14,
                        Margin = new Thickness(10, 0),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Statics.WelvetoFontGray,
                        BackgroundColor = Color.Transparent
                    };

                    // The text is stored on every change, so tapping Save without leaving the
                    // field keeps it. The required check treats
                    // text that is only whitespace as empty.
                    noteEditor.TextChanged += (s, e) =>
                    {
                        string content = (s as Editor).Text;

                        if (Answers.Where(x => x.QuestionID == survey.QuestionId).Any())
                            Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerComment = content;
                    };

                    layoutEditor.Children.Add(noteEditor);

                    layoutAnswers.Children.Add(layoutEditor);
                }
                else if (survey.AnswerType == (int)AnswerTypeEnum.Currency || survey.AnswerType == (int)AnswerTypeEnum.WholeNumber)
                {
                    // Currency and whole-number questions share one numeric entry, and the answer
                    // type decides which field receives the parsed value.
                    StackLayout layoutEditor = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HeightRequest = 40,
                        BackgroundColor = Statics.WelvetoEntryBGGray
                    };

                    // MaxLength caps input at 40 characters. The behavior's two flags are set from
                    // the answer type, so exactly one of them is true.
                    BorderlessEntry entryEditor = new BorderlessEntry()
                    {
                        MaxLength = 40,
                        FontSize = 14,
                        Margin = new Thickness(10, 0),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Statics.WelvetoFontGray,
                        Keyboard = Keyboard.Numeric,
                        Behaviors =
                        {
                            new Behaviors.NumericValidationBehavior
                            {
                                CommaControl = survey.AnswerType == (int)AnswerTypeEnum.Currency,
                                IntegerControl= survey.AnswerType == (int)AnswerTypeEnum.WholeNumber
                            }
                        }
                    };

                    entryEditor.TextChanged += (s, e) =>
                    {
                        string value = (s as BorderlessEntry).Text;

                        // Normalizes the text before parsing: trailing dots are cut, then trailing
                        // commas are cut, and any remaining dots become commas. Example: "1250."
                        // becomes "1250", and "12.5" becomes "12,5". Null text stays null.
                        value = value?.TrimEnd('.').TrimEnd(',').Replace(".", ",");

                        // Both values start as null, so empty or unparsable text clears the stored
                        // value instead of keeping the last valid one.
                        decimal? valueCurrency = null;
                        int? valueWholeNumber = null;

                        if (!string.IsNullOrEmpty(value))
                        {
                            // Parsing uses the current culture. Text it cannot parse, or a whole
                            // number above Int32 range, leaves the value null.
                            if (survey.AnswerType == (int)AnswerTypeEnum.Currency && decimal.TryParse(value, out decimal parsedCurrency))
                                valueCurrency = parsedCurrency;

                            if (survey.AnswerType == (int)AnswerTypeEnum.WholeNumber && int.TryParse(value, out int parsedWholeNumber))
                                valueWholeNumber = parsedWholeNumber;
                        }

                        // Only the field that matches the question type is written; the other
                        // numeric field keeps its default.
                        if (Answers.Where(x => x.QuestionID == survey.QuestionId).Any())
                        {
                            if (survey.AnswerType == (int)AnswerTypeEnum.Currency)
                                Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerCurrency = valueCurrency;
                            else
                                Answers.Where(x => x.QuestionID == survey.QuestionId).FirstOrDefault().AnswerWholeNumber = valueWholeNumber;
                        }
                    };

                    layoutEditor.Children.Add(entryEditor);

                    layoutAnswers.Children.Add(layoutEditor);
                }

                // The finished block is appended to the body in question order, which is where the
                // save handler and RemoveErrorMessage look for it by AutomationId.
                sl_survey_body.Children.Add(layoutAnswers);
            }

            TapGestureRecognizer saveTapGestureRecognizer = new TapGestureRecognizer();
            // Validation walks Answers in question order and stops at the first required question
            // that has no value, so at most one error label is added per tap. Answers that are not
            // required pass with whatever they hold.
            saveTapGestureRecognizer.Tapped += (s, e) =>
            {
                bool isValid = true;
                foreach (var answer in Answers)
                {
                    // Clearing first removes a label left by an earlier save once its question is
                    // answered. Questions after the failing one keep any old label until a later
                    // pass reaches them.
                    RemoveErrorMessage(answer.QuestionID);

                    // Looked up by the AutomationId set when the block was built, and cast on the
                    // assumption that the match is the question's StackLayout.
                    var layoutAnswer = (StackLayout)sl_survey_body.Children.Where(x => x.AutomationId == answer.QuestionID.ToString()).FirstOrDefault();

                    // A label is built on every pass but added only when the check below fails and
                    // the block does not already show one. It is recognized by its "lbl_error"
                    // plus question id AutomationId, which is also what RemoveErrorMessage
                    // searches for.
                    Label message = new Label
                    {
                        AutomationId = "lbl_error" + answer.QuestionID.ToString(),
                        Text = "Bu alanı doldurmalısın",
                        TextColor = Statics.WelvetoRed,
                        FontSize = 14
                    };

                    if (answer.AnswerType == (int)AnswerTypeEnum.OneOption && answer.IsRequired)
                    {
                        // A list that was created and then emptied by unchecking every option
                        // counts as unanswered, the same as no list at all.
                        if (answer.AnswerSelectedMultiOption == null || (answer.AnswerSelectedMultiOption != null && answer.AnswerSelectedMultiOption.Count == 0))
                        {
                            scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);

                            if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                                layoutAnswer.Children.Add(message);

                            // The scroll is posted to the main thread and targets the block's
                            // first child, its numbered title label, so the question text comes
                            // into view above the new error.
                            Device.BeginInvokeOnMainThread(async () => {
                                await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                            });

                            isValid = false;
                            // Leaving the loop here skips the checks of every later question, so
                            // the user sees one missing answer at a time.
                            break;
                        }
                    }
                    else if (answer.AnswerType == (int)AnswerTypeEnum.YesNo && answer.IsRequired)
                    {
                        // AnswerYesNo has a value only after one of the two icons was tapped.
                        if (!answer.AnswerYesNo.HasValue)
                        {
                            if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                                layoutAnswer.Children.Add(message);

                            Device.BeginInvokeOnMainThread(async () => {
                                await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                            });

                            isValid = false;
                            break;
                        }
                    }
                    else if (answer.AnswerType == (int)AnswerTypeEnum.OneScale && answer.IsRequired && !answer.AnswerScale.HasValue)
                    {
                        if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                            layoutAnswer.Children.Add(message);

                        Device.BeginInvokeOnMainThread(async () => {
                            await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                        });
                        // The scale stays null until a non-placeholder item is picked.
                        isValid = false;
                        break;
                    }
                    else if (answer.AnswerType == (int)AnswerTypeEnum.OneOptionPicker && answer.IsRequired && answer.AnswerSelectedOption == Guid.Empty)
                    {
                        if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                            layoutAnswer.Children.Add(message);

                        Device.BeginInvokeOnMainThread(async () => {
                            await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                        });
                        // Guid.Empty is the value for both the placeholder and no selection, so
                        // either one fails here.
                        isValid = false;
                        break;
                    }
                    else if (answer.AnswerType == (int)AnswerTypeEnum.ContentAnswer && answer.IsRequired &&  string.IsNullOrEmpty(answer.AnswerComment?.Trim()))
                    {
                        if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                            layoutAnswer.Children.Add(message);

                        Device.BeginInvokeOnMainThread(async () => {
                            await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                        });
                        isValid = false;
                        break;
                    }
                    else if (answer.AnswerType == (int)AnswerTypeEnum.WholeNumber && answer.IsRequired && !answer.AnswerWholeNumber.HasValue)
                    {
                        if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                            layoutAnswer.Children.Add(message);

                        Device.BeginInvokeOnMainThread(async () => {
                            await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                        });
                        // The whole number is null for empty text, text that fails to parse, or a
                        // number outside Int32 range.
                        isValid = false;
                        break;
                    }
                    else if (answer.AnswerType == (int)AnswerTypeEnum.Currency && answer.IsRequired && !answer.AnswerCurrency.HasValue)
                    {
                        if (!layoutAnswer.Children.Any(x => x.AutomationId == "lbl_error" + answer.QuestionID.ToString()))
                            layoutAnswer.Children.Add(message);

                        Device.BeginInvokeOnMainThread(async () => {
                            await scrool_Body.ScrollToAsync(layoutAnswer.Children[0], ScrollToPosition.MakeVisible, true);
                        });
                        // The currency value is null for empty or unparsable text in the current
                        // culture.
                        isValid = false;
                        break;
                    }
                }

                // Submission runs only when every required answer passed its check.
                if (isValid)
                {
                    var _viewModel = new ProfileUpdatePageViewModel();

                    // The body holds the whole Answers list, including questions left unanswered,
                    // together with the first session's id.
                    SetSurveySessionAnswerRequestModel inmodel = new SetSurveySessionAnswerRequestModel
                    {
                        Answers = Answers,
                        SurveySessionId = checkSurvey.SurveySessionList[0].SurveySessionID
                    };

                    // The requests run through Task.Run, so the tap handler returns at once. Only
                    // the page replacement is sent back to the main thread.
                    Task.Run(async () => {
                        // A null result ends the flow. A Guid is passed on to Apply together with
                        // the job id from the survey model.
                        var surveyResult = await _viewModel.Run<Guid?>(_viewModel.SetSurveySessionAnswer(inmodel));

                        if (surveyResult != null)
                        {
                            var anotherSurveyResponse = await _viewModel.Run<bool>(_viewModel.Apply(checkSurvey.JobId, surveyResult));

                            // When Apply returns false the page stays as it is, and no further
                            // action is taken here.
                            if (anotherSurveyResponse)
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // Setting MainPage replaces the whole navigation stack, this
                                    // modal page included, and opens the tabbed page on its
                                    // applications tab.
                                    Application.Current.MainPage = new MasterTabbedPage(MasterTabOptions.Applications);
                                });
                        }
                    });
                }
            };
            // The save control gets its single tap handler, which holds the Answers list and
            // checkSurvey in its closure.
            set_Survey.GestureRecognizers.Add(saveTapGestureRecognizer);
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Removes the error label that the save handler added to a question's block. It does
        /// nothing when no block carries that question id or the block has no such label, and only
        /// the first matching label is removed.
        /// </summary>
        private void RemoveErrorMessage(Guid questionId)
        {
            var layoutAnswer = sl_survey_body.Children.Where(x => x.AutomationId == questionId.ToString()).FirstOrDefault() as StackLayout;

            if (layoutAnswer != null)
            {
                var errorMessage = layoutAnswer.Children.Where(x => x.AutomationId == "lbl_error" + questionId.ToString()).FirstOrDefault() as Label;

                if (errorMessage != null)
                    layoutAnswer.Children.Remove(errorMessage);
            }
        }

        #endregion
    }
}
