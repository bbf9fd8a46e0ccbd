/*
 * Schedules local notifications through Unity's iOS notification services. ScheduleNotifications
 * cancels every pending local notification and then raises scheduleNotificationsStartedEvent, so
 * each listener adds its reminders afresh by calling ScheduleDelayedNotification, whose seconds
 * overload converts the delay to a TimeSpan and forwards it.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.Events;

namespace CalriRio {
    /// <summary>
    /// Local reminders. When the game goes to the background the old ones are cancelled and every
    /// listener schedules its own again.
    /// </summary>
    public static class NotificationLocalManager {
        #region Events
        public static event UnityAction scheduleNotificationsStartedEvent;
        #endregion //Events

        #region Methods
        public static void ScheduleNotifications() {
            // Cancelling comes first; done after the event, it would also remove the reminders the
            // listeners had just scheduled.
            NotificationServices.CancelAllLocalNotifications();
            if (scheduleNotificationsStartedEvent != null) scheduleNotificationsStartedEvent();
        }

        public static void ScheduleDelayedNotification(string text, TimeSpan delay, string sound, int badgeNumber = 1) {
            Debug.LogFormat("NotificationLocalManager:ScheduleDelayedNotification - \"{0}\" in {1}", text, delay);
            // The fire date is the current time from DateTimeUtils plus delay, so a one-hour delay
            // fires an hour after this call.
            NotificationServices.ScheduleLocalNotification(new LocalNotification {
                alertBody = text,
                fireDate = DateTimeUtils.Now().Add(delay),
                soundName = sound,
                applicationIconBadgeNumber = badgeNumber,
            });
        }

        public static void ScheduleDelayedNotification(string text, long delaySeconds, string sound, int badgeNumber = 1) {
            ScheduleDelayedNotification(text, TimeSpan.FromSeconds(delaySeconds), sound, badgeNumber);
        }
        #endregion //Methods
    } //NotificationLocalManager
}
