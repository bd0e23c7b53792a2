/*
 * Restricts an Entry's text to digits, commas and dots as it changes, by subscribing to
 * TextChanged on attach and unsubscribing on detach. Each change is cleaned and written back to
 * the Entry, with IntegerControl dropping separators and CommaControl limiting commas to one.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace ApplicantApp.Behaviors
{
    public class NumericValidationBehavior : Behavior<Entry>
    {
        private bool _commaControl;
        public bool CommaControl
        {
            get { return _commaControl; }
            set
            {
                // Skips the change notification when the value is unchanged.
                if (_commaControl == value)
                {
                    return;
                }
                _commaControl = value;
                OnPropertyChanged(nameof(CommaControl));
            }
        }

        private bool _integerControl;
        public bool IntegerControl
        {
            get { return _integerControl; }
            set
            {
                if (_integerControl == value)
                {
                    return;
                }
                _integerControl = value;
                OnPropertyChanged(nameof(IntegerControl));
            }
        }


        protected override void OnAttachedTo(Entry entry)
        {
            // Unhooked in OnDetachingFrom so the Entry holds no handler after the behavior is
            // removed.
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Strips leading commas, then leading dots, so ",.5" becomes ".5" and then "5".
            var val = args.NewTextValue?.TrimStart(new[] { ',' }).TrimStart(new[] { '.' });

            if (IntegerControl)
            {
                // Starts again from the raw text, so the leading trim is discarded and every
                // separator goes: "1.2,3" becomes "123".
                val = args.NewTextValue?.Replace(".", "").Replace(",", "");
            }

            // Empty or whitespace-only text is left as it is.
            if (!string.IsNullOrWhiteSpace(val))
            {
                bool isValid = val.ToCharArray().All(x => char.IsDigit(x) || x.Equals(',') || x.Equals('.'));
                // Counts commas only; dots are not limited here.
                bool oneSpatorControl = val.ToCharArray().Count(z => z.Equals(',')) > 1 ? false : true;
                // With "1,2," there are two commas, so the last character is cut, giving "1,2".
                if (CommaControl == true)
                {
                    ((Entry)sender).Text = isValid && oneSpatorControl ? val : val.Remove(val.Length - 1);
                }
                else
                {
                    ((Entry)sender).Text = isValid ? val : val.Remove(val.Length - 1);
                }

            }


        }
    }
}
