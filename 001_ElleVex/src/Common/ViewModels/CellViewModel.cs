/*
 * Adds bindable Subtitle and Icon strings to the base view model for list cells.
 */
namespace ElleVex.Common.ViewModels
{
	public class CellViewModel : BaseViewModel
	{
		/// <summary>
		/// Subtitle's backing field, so Subtitle starts as an empty string while Icon starts as
		/// null.
		/// </summary>
		string detail = string.Empty;

		/// <summary>
		/// These constants are the property names passed to SetProperty.
		/// </summary>
		public const string SubtitlePropertyName = "Subtitle";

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
				SetProperty(ref detail, value, SubtitlePropertyName);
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
