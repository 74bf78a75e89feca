/*
 * Lists the style options for an Apple sign-in button.
 */
namespace ElleVex.Common.Controls
{
    public enum AppleSignInButtonStyle
    {
        Black,
        White,
        WhiteOutline
    }
}
