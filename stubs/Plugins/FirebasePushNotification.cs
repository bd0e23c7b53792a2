// Stand-in for Plugin.FirebasePushNotification: the push events the app listens to. The host
// program (the device) raises them through RefreshToken and OpenNotification, and gives each app
// it starts a new Current, as a new app process has.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; set; } = new FirebasePushNotificationManager();
    }

    public interface IFirebasePushNotification
    {
        string Token { get; }

        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier = "")
        {
            Data = data;
            Identifier = identifier;
        }

        /// <summary>
        /// The action button the user chose; empty when the notification itself was opened.
        /// </summary>
        public string Identifier { get; }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        public string Token { get; private set; }

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

#pragma warning disable CS0067 // a device raises these; the host has no command for them
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;
#pragma warning restore CS0067

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        /// <summary>
        /// The push service hands the device a new token.
        /// </summary>
        public void RefreshToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        /// <summary>
        /// The user opens a notification that carries this data.
        /// </summary>
        public void OpenNotification(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }
    }
}
