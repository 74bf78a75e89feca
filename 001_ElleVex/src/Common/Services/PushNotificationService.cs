/*
 * Holds the current push registration token and passes push notifications on through
 * MessagingCenter. ElleVexService listens for the "gcmtokenChanged" message and re-sends the token
 * to the server.
 */
using ElleVex.Common.Messaging;
using ElleVex.Common.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ElleVex.Common.Services
{
	public class PushNotificationService
	{
		private string _currentToken;
		private PushNotification _launchedNotification;

		public string CurrentToken {
			get {
				return _currentToken;
			}
			set {
				// Sends the message only on a real change, so assigning the same token again does
				// not trigger a reload.
				if (value != _currentToken) {
					_currentToken = value;
					MessagingCenter.Send(this, "gcmtokenChanged", _currentToken);
				}
			}
		}

		/// <summary>
		/// Returns the held notification until DidDisplayLaunchedNotification clears it.
		/// </summary>
		public PushNotification LaunchedNotificationToDisplay ()
		{
			return _launchedNotification;
		}

		public void DidDisplayLaunchedNotification (PushNotification notification)
		{
			_launchedNotification = null;
		}

		public void ReceivedNotification(PushNotification notification)
		{
			// Wraps the notification and broadcasts it to "pushNotification" subscribers.
			MessagingCenter.Send<PushNotificationService, PushNotificationMessagingEventArgs> (this, "pushNotification", new PushNotificationMessagingEventArgs(notification));
		}
	}
}
