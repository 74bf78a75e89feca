/*
 * A Xamarin.Forms Label subtype that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace Ellevex.Core.Customs
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {

        }
    }
}
