using System.Globalization;
using Xamarin.Forms;

namespace ApplicantApp.Behaviors
{
    /// <summary>
    /// Keeps a numeric entry's value no greater than MaxValue: a change that goes above it is
    /// undone.
    /// </summary>
    public class EntryMaxValueValidationBehavior : Behavior<Entry>
    {
        public int MaxValue { get; set; }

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
            if (decimal.TryParse(args.NewTextValue?.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) && value > MaxValue)
            {
                ((Entry)sender).Text = args.OldTextValue;
            }
        }
    }
}
