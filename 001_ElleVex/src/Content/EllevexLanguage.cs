using System.Diagnostics;

namespace ElleVex.Content
{
	/// <summary>
	/// Link row pairing one Ellevex id with one language id. Each supported language needs its own
	/// instance.
	/// </summary>
	public class EllevexLanguage
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int ellevexId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int languageId;
		public int EllevexId
		{
			get => ellevexId;
			set => ellevexId = value;
		}
		public int LanguageId
		{
			get => languageId;
			set => languageId = value;
		}
	}
}
