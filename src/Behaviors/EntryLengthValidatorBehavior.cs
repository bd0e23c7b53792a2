/*
 * Trims an entry's text to MaxLength by handling TextChanged while attached and writing the cut
 * text back, which raises TextChanged again with text that now fits.
 */
using Xamarin.Forms;

namespace ApplicantApp.Behaviors
{
    /// <summary>
    /// Keeps an entry's text no longer than MaxLength characters.
    /// </summary>
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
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
            // Null text is skipped. With MaxLength left at 0, any typed text is cut to nothing:
            // "ab" has length 2, which is greater than 0, so it becomes Substring(0, 0).
            if (args.NewTextValue != null && args.NewTextValue.Length > MaxLength)
            {
                ((Entry)sender).Text = args.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
