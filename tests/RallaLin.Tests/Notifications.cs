using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace RallaLin.Tests
{
    /// <summary>Collects what the pages broadcast on the default messenger, as the main window would receive it.</summary>
    internal class Notifications
    {
        public readonly List<string> Received = new List<string>();

        public Notifications()
        {
            Messenger.Default.Register<NotificationMessage>(this, m => Received.Add(m.Notification));
        }

        public string Last
        {
            get { return Received.Count == 0 ? null : Received[Received.Count - 1]; }
        }
    }
}
