/*
 * An immutable push message: its title, body and id, plus whether it arrived while the app was
 * open.
 */
namespace ElleVex.Common.Models
{
	public class PushNotification
	{
		public string Title {get; private set;}
		public string Body {get; private set;}
		public bool IsReceivedInApp {get; private set;}
		public string NotificationId {get; private set;}

		public PushNotification (string title, string body, string notificationId, bool isReceivedInApp)
		{
			Title = title;
			Body = body;
			NotificationId = notificationId;
			IsReceivedInApp = isReceivedInApp;
		}
	}
}
