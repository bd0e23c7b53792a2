using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Models;
using Xamarin.Forms;

namespace ApplicantApp.FormControls
{
    /// <summary>
    /// A picker over IPicker items, showing each item's Text. ItemText is the text shown while no
    /// item is selected; PickerIsNotValid asks the platform renderer for the error border.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty PickerSourceProperty =
            BindableProperty.Create(nameof(PickerSource), typeof(List<IPicker>), typeof(CustomPicker), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomPicker)bindable).ItemsSource = (List<IPicker>)newValue);

        public static readonly BindableProperty PickerIsNotValidProperty =
            BindableProperty.Create(nameof(PickerIsNotValid), typeof(bool), typeof(CustomPicker), false);

        public CustomPicker()
        {
            ItemDisplayBinding = new Binding(nameof(IPicker.Text));
        }

        public List<IPicker> PickerSource
        {
            get { return (List<IPicker>)GetValue(PickerSourceProperty); }
            set { SetValue(PickerSourceProperty, value); }
        }

        public bool PickerIsNotValid
        {
            get { return (bool)GetValue(PickerIsNotValidProperty); }
            set { SetValue(PickerIsNotValidProperty, value); }
        }

        /// <summary>
        /// The selected item, or null while none is selected.
        /// </summary>
        public object GetPickerValue => SelectedItem;

        /// <summary>
        /// Selects the item, or the source item with the same text; an item that is in neither
        /// clears the selection and shows its text instead (null keeps the shown text).
        /// </summary>
        public IPicker SetSelectedItem
        {
            set
            {
                RefreshItems();
                var item = PickerSource?.FirstOrDefault(z => z == value) ?? PickerSource?.FirstOrDefault(z => value != null && z.Text == value.Text);
                if (item == null)
                    ItemText = value?.Text ?? Title;
                else
                    SelectedItem = item;
            }
        }

        /// <summary>
        /// The view models may fill a source list after setting it, so the items are read again
        /// before an item is selected or the picker opens.
        /// </summary>
        void RefreshItems()
        {
            if (PickerSource != null && PickerSource.Count != Items.Count)
            {
                ItemsSource = null;
                ItemsSource = PickerSource;
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsFocusedProperty.PropertyName && IsFocused)
                RefreshItems();
        }

        /// <summary>
        /// Clears the selection and shows this text in its place.
        /// </summary>
        public string ItemText
        {
            get { return Title; }
            set
            {
                SelectedIndex = -1;
                Title = value;
            }
        }
    }
}
