/*
 * Carries one PushNotification as the payload of the "pushNotification" message; it cannot be
 * changed after construction.
 */
using ElleVex.Common.Models;

namespace ElleVex.Common.Messaging
{
	public class PushNotificationMessagingEventArgs
	{
		public PushNotification Notification {get; private set;}

		public PushNotificationMessagingEventArgs (PushNotification notification)
		{
			Notification = notification;
		}
	}
}
