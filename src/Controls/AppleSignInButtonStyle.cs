/*
 * Three Apple sign-in button styles numbered 0 to 2 by position.
 */
namespace ApplicantApp.Controls
{
    public enum AppleSignInButtonStyle {
        Black,
        White,
        WhiteOutline
    }

}
