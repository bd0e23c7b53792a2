/*
 * A generic picker entry pairing a typed value with its display text; Text never returns null,
 * reading back as an empty string when unset or set to null or empty.
 */
namespace ApplicantApp.Models
{
    public class PickerItemModel<T> : IPicker
    {
        public T Value { get; set; }

        private string text;

        public string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }

                return string.Empty;
            }
            set
            {
                text = value;
            }
        }
    }
}
