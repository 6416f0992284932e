// Stands in for Plugin.FirebasePushNotification (CrossFirebasePushNotification, FirebasePushNotificationManager),
// which is not served here. There is no push service: nothing arrives unless a test or the host hands a
// notification to RecibirNotificacion.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public static class CrossFirebasePushNotification
    {
        public static PushSimulado Current { get; } = new PushSimulado();
    }

    /// <summary>
    /// The push service stand-in: RecibirNotificacion raises OnNotificationReceived with the given data.
    /// </summary>
    public class PushSimulado
    {
        public event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        public void RecibirNotificacion(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }
    }

    public static class FirebasePushNotificationManager
    {
        /// <summary>
        /// Android side (MainActivity): the real one reports a notification that opened the activity
        /// (OnNotificationOpened, which the app does not handle); here no intent carries one, so it does nothing.
        /// </summary>
        public static void ProcessIntent(object activity, object intent, bool enableDelayedResponse = true)
        {
        }
    }
}
