/*
 * Contract for a Facebook login service: login state, name, token, login and logout.
 */
using System.Threading.Tasks;

namespace ElleVex.Common.Services
{
	public interface IFacebookService
	{
		bool IsLoggedIn { get; }

		string Name { get; }

		string AccessToken { get; }

		Task LoginAsync();

		void Logout();
	}
}
