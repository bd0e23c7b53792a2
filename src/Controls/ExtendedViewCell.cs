/*
 * A ViewCell carrying two bindable values for its renderer: SelectedBackgroundColor, which is
 * Color.Default unless set, and NoneBackgroundColor, which is false unless set.
 */
using Xamarin.Forms;

namespace ApplicantApp.Controls
{
    /// <summary>
    /// A view cell whose selected background colour the platform renderer applies.
    /// </summary>
    public class ExtendedViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCell), Color.Default);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Neither value is read within this class; setting one only stores it and raises the
        /// property change for whatever observes the cell.
        /// </summary>
        public static readonly BindableProperty NoneBackgroundColorProperty =
            BindableProperty.Create(nameof(NoneBackgroundColor), typeof(bool), typeof(ExtendedViewCell), false);

        public bool NoneBackgroundColor
        {
            get { return (bool)GetValue(NoneBackgroundColorProperty); }
            set { SetValue(NoneBackgroundColorProperty, value); }
        }
    }
}
