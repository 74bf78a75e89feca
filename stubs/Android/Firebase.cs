// Stand-in for Firebase Cloud Messaging for Android (Xamarin.Firebase.Messaging, not served here): the
// device creates the service that has the MESSAGING_EVENT intent filter, hands it a fresh token at app
// start and delivers the messages of its `push` command.
using System.Collections.Generic;

namespace Firebase.Messaging
{
	public class RemoteMessage : Java.Lang.Object
	{
		public IDictionary<string, string> Data { get; }
		public RemoteMessage(IDictionary<string, string> data) { Data = data; }
	}

	public class FirebaseMessagingService : Android.App.Service
	{
		public virtual void OnNewToken(string token) { }
		public virtual void OnMessageReceived(RemoteMessage message) { }
	}
}
