using System.Threading.Tasks;
using ElleVex.Content;
using Ellevex.Core.Services;

namespace Ellevex.Core.Models
{
    public class ArticleViewModel
    {
        public Article Article { get; private set; }

        /// <summary>The article's content as the page a web view shows.</summary>
        public string WebViewHtml => "<html><body>" + Article?.Content + "</body></html>";

        public async Task Get(int id)
        {
            Article = await new EllevexClient().Get<Article>("Article/" + id);
        }
    }
}
