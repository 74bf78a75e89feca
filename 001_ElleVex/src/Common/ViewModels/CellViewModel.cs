namespace ElleVex.Common.ViewModels
{
	/// <summary>
	/// Cell model whose Subtitle and Icon raise change notifications.
	/// </summary>
	public class CellViewModel : BaseViewModel
	{
		string detail = string.Empty;

		public const string DetailPropertyName = "Detail";

		string icon;

		public const string IconPropertyName = "Icon";

		public CellViewModel ()
		{
		}

		public string Subtitle {
			get {
				return detail;
			}

			set {
				// The change is announced as "Detail", not "Subtitle", so bindings must listen for
				// that name.
				SetProperty(ref detail, value, DetailPropertyName);
			}
		}

		public string Icon {
			get {
				return icon;
			}

			set {
				SetProperty(ref icon, value, IconPropertyName);
			}
		}
	}
}
