/*
 * Backs a timeline view of up to four steps, each with a title and a text, whose XAML binds to the
 * view's own properties. Every setter returns early on an equal value, so PropertyChanged fires
 * only on a real change. Titles are plain stored values. Each Text setter derives visibility flags
 * from the titles already stored: setting Text n sets IsTitle n from Title n, and for n below four
 * also sets HasTitle n+1 from the next title. Titles therefore have to be assigned before their
 * texts, because a title assigned later leaves the flags as they were.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Job.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobTimelineTemplate : ContentView
    {
        public JobTimelineTemplate()
        {
            InitializeComponent();
            // Pointing the binding context at the view itself makes the XAML bindings resolve
            // against the properties below instead of inheriting the parent's context.
            this.BindingContext = this;
        }

        /// <summary>
        /// No member in this class sets this flag; only outside callers change it.
        /// </summary>
        private bool _IsToolProcessVisible;
        public bool IsToolProcessVisible
        {
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (_IsToolProcessVisible == value)
                    return;

                _IsToolProcessVisible = value;
                OnPropertyChanged("IsToolProcessVisible");
            }

            get
            {
                return _IsToolProcessVisible;
            }
        }

        /// <summary>
        /// The Text1 setter overwrites this flag whenever Text1 changes, so a value set directly
        /// lasts only until then.
        /// </summary>
        private bool _IsTitle1;
        public bool IsTitle1
        {
            set
            {
                if (_IsTitle1 == value)
                    return;

                _IsTitle1 = value;
                OnPropertyChanged("IsTitle1");
            }

            get
            {
                return _IsTitle1;
            }
        }

        private bool _IsTitle2;
        public bool IsTitle2
        {
            set
            {
                if (_IsTitle2 == value)
                    return;

                _IsTitle2 = value;
                OnPropertyChanged("IsTitle2");
            }

            get
            {
                return _IsTitle2;
            }
        }

        private bool _IsTitle3;
        public bool IsTitle3
        {
            set
            {
                if (_IsTitle3 == value)
                    return;

                _IsTitle3 = value;
                OnPropertyChanged("IsTitle3");
            }

            get
            {
                return _IsTitle3;
            }
        }

        private bool _IsTitle4;
        public bool IsTitle4
        {
            set
            {
                if (_IsTitle4 == value)
                    return;

                _IsTitle4 = value;
                OnPropertyChanged("IsTitle4");
            }

            get
            {
                return _IsTitle4;
            }
        }

        /// <summary>
        /// The Text1 setter sets this flag, not the Text2 setter, so the second step's title state
        /// is known as soon as the first step's text arrives.
        /// </summary>
        private bool _HasTitle2;
        public bool HasTitle2
        {
            set
            {
                if (_HasTitle2 == value)
                    return;

                _HasTitle2 = value;
                OnPropertyChanged("HasTitle2");
            }

            get
            {
                return _HasTitle2;
            }
        }

        private bool _HasTitle3;
        public bool HasTitle3
        {
            set
            {
                if (_HasTitle3 == value)
                    return;

                _HasTitle3 = value;
                OnPropertyChanged("HasTitle3");
            }

            get
            {
                return _HasTitle3;
            }
        }

        private bool _HasTitle4;
        public bool HasTitle4
        {
            set
            {
                if (_HasTitle4 == value)
                    return;

                _HasTitle4 = value;
                OnPropertyChanged("HasTitle4");
            }

            get
            {
                return _HasTitle4;
            }
        }

        private string _Title1;
        public string Title1
        {
            set
            {
                // Ordinal comparison treats two nulls as equal, so assigning null to a title that
                // was never set raises no notification.
                if(string.Equals(_Title1, value, StringComparison.Ordinal))
                    return;

                _Title1 = value;
                OnPropertyChanged("Title1");
            }

            get
            {
                return _Title1;
            }
        }

        private string _Title2;
        public string Title2
        {
            set
            {
                if (string.Equals(_Title2, value, StringComparison.Ordinal))
                    return;

                _Title2 = value;
                OnPropertyChanged("Title2");
            }

            get
            {
                return _Title2;
            }
        }

        private string _Title3;
        public string Title3
        {
            set
            {
                if (string.Equals(_Title3, value, StringComparison.Ordinal))
                    return;

                _Title3 = value;
                OnPropertyChanged("Title3");
            }

            get
            {
                return _Title3;
            }
        }

        private string _Title4;
        public string Title4
        {
            set
            {
                if (string.Equals(_Title4, value, StringComparison.Ordinal))
                    return;

                _Title4 = value;
                OnPropertyChanged("Title4");
            }

            get
            {
                return _Title4;
            }
        }

        public string _Text1;
        public string Text1
        {
            set
            {
                // When the text is unchanged the method returns here, so the flags are not
                // recomputed even if titles changed since the last assignment.
                if (string.Equals(_Text1, value, StringComparison.Ordinal))
                    return;

                // Example: with Title1 "Applied" and Title2 null, setting Text1 to a new value
                // makes IsTitle1 true and HasTitle2 false. Both flag notifications fire before the
                // Text1 notification.
                IsTitle1 = !string.IsNullOrEmpty(Title1);
                HasTitle2 = !string.IsNullOrEmpty(Title2);
                _Text1 = value;
                OnPropertyChanged("Text1");
            }
            get
            {
                return _Text1;
            }
        }

        public string _Text2;
        public string Text2
        {
            set
            {
                if (string.Equals(_Text2, value, StringComparison.Ordinal))
                    return;

                // Same pattern shifted by one step: this step's own title flag, then the HasTitle
                // flag of the step after it.
                IsTitle2 = !string.IsNullOrEmpty(Title2);
                HasTitle3 = !string.IsNullOrEmpty(Title3);
                _Text2 = value;
                OnPropertyChanged("Text2");
            }
            get
            {
                return _Text2;
            }
        }

        public string _Text3;
        public string Text3
        {
            set
            {
                if (string.Equals(_Text3, value, StringComparison.Ordinal))
                    return;

                // Example: with Title3 empty and Title4 "Hired", a new Text3 sets IsTitle3 false
                // and HasTitle4 true.
                IsTitle3 = !string.IsNullOrEmpty(Title3);
                HasTitle4 = !string.IsNullOrEmpty(Title4);
                _Text3 = value;
                OnPropertyChanged("Text3");
            }
            get
            {
                return _Text3;
            }
        }

        public string _Text4;
        public string Text4
        {
            set
            {
                if (string.Equals(_Text4, value, StringComparison.Ordinal))
                    return;

                // The fourth step is the last one, so only its own title flag is derived here.
                IsTitle4 = !string.IsNullOrEmpty(Title4);
                _Text4 = value;
                OnPropertyChanged("Text4");
            }
            get
            {
                return _Text4;
            }
        }

    }
}
