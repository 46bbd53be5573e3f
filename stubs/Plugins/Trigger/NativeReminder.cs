// Stand-in for the native notification plug-in's NativeReminder (the device's local notifications); not the plug-in's code.
using System;
using System.Globalization;
using UnityEngine;

namespace Trigger.Reminder
{
    public static class NativeReminder
    {
        // timestamp: seconds since 1970-01-01 UTC.
        public static void ScheduleNotification(string description, double timestamp)
        {
            string when = DateTime.UnixEpoch.AddSeconds(timestamp).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";
            Debug.Log("NativeReminder: notification at " + when + ": " + description);
        }
    }
}
