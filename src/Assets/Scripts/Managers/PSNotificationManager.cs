/*
 * Schedules the game's local notifications on the device. ScheduleLocalNotifications cancels
 * everything already scheduled and queues four reminders at fixed delays taken from PSConstants.
 * It then queues hourly and daily bonus reminders whose due times are read from PlayerPrefs. Those
 * due times are stored as strings of UTC DateTime ticks, so whatever writes the bonus_time and
 * next_daily_bonus_time keys must use that format. All notifications share the same colour and
 * icon.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

using System;

public class PSNotificationManager : MonoBehaviour
{
    void Start()
    {
    }

    public static void InitNotifications() {
    }

    public static void ScheduleLocalNotifications() {
        DoScheduling();
    }

    private static void DoScheduling() {
        
        Debug.Log("cancel all the local notifications if they exist");
        // Cancelling first keeps each call from adding to the reminders an earlier call scheduled.
        NotificationManager.CancelAll();

        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(PSConstants.FirstDefaultNotificaitonTime),
            DefaultAppSpecificConstants.FirstBonusNotificationTitle,
            DefaultAppSpecificConstants.FirstBonusNotificationMessage,
            new Color(0, 0.6f, 1), NotificationIcon.Message);

        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(PSConstants.SecondDefaultNotificaitonTime),
            DefaultAppSpecificConstants.SecondBonusNotificationTitle,
            DefaultAppSpecificConstants.SecondBonusNotificationMessage,
            new Color(0, 0.6f, 1), NotificationIcon.Message);

        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(PSConstants.ThirdDefaultNotificaitonTime),
            DefaultAppSpecificConstants.ThirdBonusNotificationTitle,
            DefaultAppSpecificConstants.ThirdBonusNotificationMessage,
            new Color(0, 0.6f, 1), NotificationIcon.Message);

        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(PSConstants.FourthDefaultNotificaitonTime),
            DefaultAppSpecificConstants.FourthBonusNotificationTitle,
            DefaultAppSpecificConstants.FourthBonusNotificationMessage,
            new Color(0, 0.6f, 1), NotificationIcon.Message);

        RescheduleHourlyBonusNotification();
        RescheduleDailyBonusNotification();
    }

    private static void RescheduleHourlyBonusNotification() {

        if (PlayerPrefs.HasKey("bonus_time")) {
            string stringTicks = PlayerPrefs.GetString("bonus_time");
            // Remaining time is the stored UTC ticks minus now. A stored value one hour ahead
            // gives 36,000,000,000 ticks, which is 3600 seconds. A non-numeric string makes
            // Convert.ToInt64 throw.
            long ticks = Convert.ToInt64(stringTicks) - DateTime.UtcNow.Ticks;
            TimeSpan time = TimeSpan.FromTicks(ticks);
            // A due time that has already passed gives zero or negative seconds, and nothing is
            // scheduled.
            if (time.TotalSeconds > 0) {
                Debug.Log("schedule notificaiton in " + Convert.ToInt32(time.TotalSeconds) + " seconds");
                NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(time.TotalSeconds),
                    DefaultAppSpecificConstants.HourlyBonusNotificationTitle,
                    DefaultAppSpecificConstants.HourlyBonusNotificationMessage,
                    new Color(0, 0.6f, 1), NotificationIcon.Message);
            }
        }
    }

    private static void RescheduleDailyBonusNotification() {

        // Same computation as the hourly bonus, using the next daily bonus time.
        if (PlayerPrefs.HasKey("next_daily_bonus_time")) {
            string stringTicks = PlayerPrefs.GetString("next_daily_bonus_time");
            long ticks = Convert.ToInt64(stringTicks) - DateTime.UtcNow.Ticks;
            TimeSpan time = TimeSpan.FromTicks(ticks);
            if (time.TotalSeconds > 0) {
                Debug.Log("schedule notificaiton in " + Convert.ToInt32(time.TotalSeconds) + " seconds");
                NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(time.TotalSeconds),
                    DefaultAppSpecificConstants.DailyBonusNotificationTitle,
                    DefaultAppSpecificConstants.DailyBonusNotificationMessage,
                    new Color(0, 0.6f, 1), NotificationIcon.Message);
            }
        }
    }

    void Update()
    {
    }
}
