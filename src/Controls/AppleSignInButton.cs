/*
 * A Button with a ButtonStyle bindable property that defaults to Black, and a SignIn event raised
 * on every Clicked with this button as sender and empty arguments.
 */
using System;
using Xamarin.Forms;

namespace ApplicantApp.Controls
{
    /// <summary>
    /// The "Sign in with Apple" button; a click raises SignIn.
    /// </summary>
    public class AppleSignInButton : Button
    {
        public static readonly BindableProperty ButtonStyleProperty =
            BindableProperty.Create(nameof(ButtonStyle), typeof(AppleSignInButtonStyle), typeof(AppleSignInButton), AppleSignInButtonStyle.Black);

        public AppleSignInButtonStyle ButtonStyle
        {
            get { return (AppleSignInButtonStyle)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        public event EventHandler SignIn;

        public AppleSignInButton()
        {
            // SignIn is null until a handler is attached, so a click then raises only Clicked.
            Clicked += (s, e) => SignIn?.Invoke(this, EventArgs.Empty);
        }
    }
}
