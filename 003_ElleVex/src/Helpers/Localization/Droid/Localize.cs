/*
 * Maps the Android default locale to a .NET CultureInfo and caches it, so later calls skip the
 * lookup. It tries the full tag first, then its language part, then nl-NL.
 */
using System;
using System.Globalization;
using ElleVex.Common.Helpers.Localization;
using ElleVex.Helpers.Localization.Droid;
using Java.Util;

[assembly: Xamarin.Forms.Dependency(typeof(Localize))]

namespace ElleVex.Helpers.Localization.Droid
{
	public class Localize : ILocalize
	{
		CultureInfo cultureInfo;

		public CultureInfo GetCurrentCultureInfo()
		{
			if (cultureInfo != null)
				return cultureInfo;

            var androidLocale = Java.Util.Locale.Default;

            // Android writes locales like "en_US"; swapping underscores gives "en-US" for
            // CultureInfo.
            var netLanguage = androidLocale.ToString().Replace("_", "-");


            try
            {
                cultureInfo = new CultureInfo(netLanguage);
            }
            catch (Exception ex)
            {
            }

            if (cultureInfo != null)
				return cultureInfo;

            // From "en-US" this keeps "en"; a tag without a dash stays whole.
            netLanguage = netLanguage.Split(new char[] { '-' }, 2)[0];
            try
            {
                cultureInfo = new CultureInfo(netLanguage);
            }
            catch (Exception ex)
            {
            }

            if (cultureInfo != null)
				return cultureInfo;

			cultureInfo = new CultureInfo("nl-NL");
			return cultureInfo;
		}
    }
}
