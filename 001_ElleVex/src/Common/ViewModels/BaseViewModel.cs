/*
 * Gives view models a Title and a SetProperty helper that stores a new value and raises
 * PropertyChanged with the given name, as Title's setter does.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ElleVex.Common.ViewModels
{
	/// <summary>
	/// Base of the view models: a Title and property change notifications.
	/// </summary>
	public class BaseViewModel : INotifyPropertyChanged
	{
		public const string TitlePropertyName = "Title";

		string title = string.Empty;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Title {
			get { return title; }
			set { SetProperty(ref title, value, TitlePropertyName); }
		}

		protected void SetProperty<T>(ref T backingStore, T value, string propertyName)
		{
			// Equal values return early, so assigning the current value raises no event.
			if (EqualityComparer<T>.Default.Equals(backingStore, value))
				return;

			backingStore = value;
			OnPropertyChanged(propertyName);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
