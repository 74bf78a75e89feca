/*
 * Subclasses the Xamarin.Forms list view, adding no members or behavior.
 */
using ElleVex.Content;
using Xamarin.Forms;

namespace Ellevex.Core.HelpClasses
{
    public class ListView : Xamarin.Forms.ListView
    {
        public ListView()
        {
        }
    }
}
