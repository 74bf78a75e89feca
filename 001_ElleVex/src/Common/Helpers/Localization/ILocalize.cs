/*
 * Declares a per-platform interface that reports the device's current CultureInfo, so shared code
 * can read it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ElleVex.Common.Helpers.Localization
{
	[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Platform interfaces should be named I<PlatformName>.")]
	public interface ILocalize
	{
		CultureInfo GetCurrentCultureInfo();
	}
}
