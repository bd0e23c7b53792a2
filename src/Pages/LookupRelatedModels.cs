/*
 * Defines data-binding models for lookup results: LookupDataModel carries a total count and a list
 * of LookupItemModel entries, and each item raises PropertyChanged so bound views refresh. Each
 * setter returns early when the new value equals the old one, so unchanged values fire no event.
 * OnlyText and DisplayText have no storage of their own and are derived from Value, Text and the
 * stored display text, so setters that affect them also raise their names.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using Xamarin.Forms;

namespace ApplicantApp.Pages
{
    public class LookupDataModel
    {
        public int TotalCount { get; set; }
        public System.Collections.Generic.List<LookupItemModel> Lookups { get; set; }

        /// <summary>
        /// Starts Lookups as an empty list so callers can add items without a null check;
        /// TotalCount stays 0 until set, and no code here keeps it equal to the list's count.
        /// </summary>
        public LookupDataModel()
        {
            Lookups = new System.Collections.Generic.List<LookupItemModel>();
        }
    }

    public class LookupItemModel : INotifyPropertyChanged
    {
        Guid _value;
        decimal? _score;
        bool _hasApplication;
        string _description;
        /// <summary>
        /// Backs Text; because it is a public field, writing it directly bypasses the setter and
        /// raises no PropertyChanged.
        /// </summary>
        public string text;
        string _displayText;
        Color _searchItemBackground = Statics.WelvetoWhite;
        bool _onlyText;
        string _iconType;
        bool _isQualification;


        public Guid Value
        {
            get => _value;
            set
            {
                // OnlyText and DisplayText both depend on Value, so they are raised too: changing
                // a real id to Guid.Empty flips OnlyText to true, and DisplayText switches from
                // Text to the stored display text.
                if (_value == value) return;
                _value = value;
                OnPropertyChanged(nameof(OnlyText));
                OnPropertyChanged(nameof(DisplayText));
                OnPropertyChanged(nameof(Value));
            }
        }

        public decimal? Score
        {
            get => _score;
            set
            {
                if (_score == value) return;
                _score = value;
                OnPropertyChanged(nameof(Score));
            }
        }

        public bool HasApplication
        {
            get => _hasApplication;
            set
            {
                if (_hasApplication == value) return;
                _hasApplication = value;
                OnPropertyChanged(nameof(HasApplication));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                // Ordinal comparison, so a change in letter case alone counts as a new value and
                // raises the event.
                if (string.Equals(_description, value, StringComparison.Ordinal)) return;
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string Text
        {
            // The raw value is stored as given, and word-uppercasing is applied on every read.
            get => StringHelper.UppercaseWords(text);
            set
            {
                if (string.Equals(text, value, StringComparison.Ordinal)) return;
                text = value;
                // DisplayText returns Text when OnlyText is false, so changing Text can change
                // what DisplayText shows.
                OnPropertyChanged(nameof(DisplayText));
                OnPropertyChanged(nameof(Text));
            }
        }

        public string DisplayText
        {
            // For example, with Value equal to Guid.Empty this returns the word-uppercased stored
            // display text; with any other Value it returns Text, and the stored display text is
            // ignored.
            get => OnlyText ? StringHelper.UppercaseWords(_displayText) : Text;
            set
            {
                if (string.Equals(_displayText, value, StringComparison.Ordinal)) return;
                _displayText = value;
                OnPropertyChanged(nameof(DisplayText));
            }
        }

        /// <summary>
        /// True only while Value is Guid.Empty, which includes a new item whose Value was never
        /// set.
        /// </summary>
        public bool OnlyText => Value == Guid.Empty;

        public Color SearchItemBackground
        {
            get => _searchItemBackground;
            set
            {
                if (_searchItemBackground == value) return;
                _searchItemBackground = value;
                OnPropertyChanged(nameof(SearchItemBackground));
            }
        }

        public string IconType
        {
            get => _iconType;
            set
            {
                if (string.Equals(_iconType, value, StringComparison.Ordinal)) return;
                _iconType = value;
                OnPropertyChanged(nameof(IconType));
            }
        }

        public bool IsQualification
        {
            get => _isQualification;
            set
            {
                if (_isQualification == value) return;
                _isQualification = value;
                OnPropertyChanged(nameof(IsQualification));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is passed, although the
        /// setters here pass nameof explicitly; the null-conditional call skips raising when no
        /// handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
