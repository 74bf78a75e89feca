/*
 * Plain mutable holder pairing two views with a stored size and an open flag.
 */
using Xamarin.Forms;

namespace Ellevex.Core.Accordion.Forms
{
	public class AccordionEntry
	{
		public AccordionEntry()
		{
		}



		public View View{ get; set; }

		public View Cell{ get; set; }

		public Size OriginalSize{ get; set; }

		public bool IsOpen{ get; set; }
	}
}
