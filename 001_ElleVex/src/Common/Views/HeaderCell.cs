/*
 * Declares a ViewCell subclass whose constructor does no setup of its own.
 */
using Xamarin.Forms;

namespace ElleVex.Common.Views
{
	public class HeaderCell : ViewCell
	{
		public HeaderCell()
		{

		}

	}
}
