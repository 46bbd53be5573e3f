// Stand-in for the native notification plug-in's NativeReminder (the device's local notifications); not the plug-in's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Trigger.Reminder
{
    public static class NativeReminder
    {
        public class Notification
        {
            public string Description;
            public double Timestamp;
        }

        // The notifications asked for, in order (the host may read them).
        public static readonly List<Notification> Scheduled = new List<Notification>();

        // timestamp: seconds since 1970-01-01 UTC.
        public static void ScheduleNotification(string description, double timestamp)
        {
            Notification notification = new Notification();
            notification.Description = description;
            notification.Timestamp = timestamp;
            Scheduled.Add(notification);

            string when = DateTime.UnixEpoch.AddSeconds(timestamp).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";
            Debug.Log("NativeReminder: notification at " + when + ": " + description);
        }
    }
}
