using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElleVex.Common.Resx;

namespace ElleVex.Common.Helpers.Localization
{
    /// <summary>
    /// XAML markup extension that looks up Text in the app resources for the culture captured at
    /// construction.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {

        readonly CultureInfo ci;
        const string ResourceId = "ElleVex.Common.Resx.AppResources"; //if the namespace and assembly  is difrent change this

        /// <summary>
        /// The culture is read once here, so a later language change does not affect existing
        /// instances.
        /// </summary>
        public TranslateExtension() //you will need to initialize ci whenever you use different localization
        {
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null key yields an empty string instead of throwing.
            if (Text == null)
            {
                return "";
            }
            ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = resmgr.GetString(Text, ci);
            if (translation == null)
            {
                // A missing resource key falls back to the key itself, so untranslated text still
                // shows.
                translation = Text; //returns the same text if cant find the right tag.
            }
            return translation;
        }
    }
}
