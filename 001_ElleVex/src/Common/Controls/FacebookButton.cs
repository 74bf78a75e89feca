/*
 * Declares a Xamarin.Forms Button subclass; its constructor adds no setup beyond Button's own.
 */
using Xamarin.Forms;

namespace ElleVex.Common.Controls
{
	public class FacebookButton : Button
	{
		public FacebookButton()
		{
		}
	}
}
