using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Facebook.Login.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LoginResult = Xamarin.Facebook.Login.LoginResult;

[assembly: ExportRenderer(
    typeof(ElleVex.Common.Controls.FacebookButton),
    typeof(ElleVex.Droid.Renderers.FacebookButtonRenderer))]
namespace ElleVex.Droid.Renderers
{
    /// <summary>
    /// Replaces the native view of the FacebookButton with the social login button.
    /// </summary>
    public class FacebookButtonRenderer : ButtonRenderer
    {
        private LoginButton _loginButton;

        public FacebookButtonRenderer(Context context) : base(context)
        {
            _loginButton = new LoginButton(context);
            _loginButton.Debug(4);
            _loginButton.SetPermissions(new[] { "email" });
            _loginButton.Gravity =  GravityFlags.Center;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            // The FacebookButton shows this login button, whatever its text or command.
            SetNativeControl(_loginButton);
        }
    }
}
