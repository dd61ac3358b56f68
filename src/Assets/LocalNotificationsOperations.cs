/*
 * Schedules two Android local notifications when the notification setting is on. The first comes
 * at the next 19:30 that is at least 24 hours away, and the second 72 hours after that. Turning
 * notifications off only cancels the stored ids.
 */
using System;
using UnityEngine;
using Prime31;

public class LocalNotificationsOperations : MonoBehaviour
{
    private const int NUM_NOTIF = 2;

	public static LocalNotificationsOperations instance;

    #region Singleton instance

    void Awake()
    {
        if (instance)
        {
            print("Only one instance of the PushNotificationOperations script in a scene is allowed");
            return;
        }

        instance = this;
    }

    #endregion
	
	private void localisationLoaded()
	{
		DateTime dt = DateTime.Now;
		dt = dt.AddHours(24);
		
		// At 10:00 the shifted time is 10:00 tomorrow, before 19:30, so the first alert is 33.5
		// hours away; at 21:00 it is past 19:30, so the alert moves one more day and is 46.5 hours
		// away.
		DateTime notificationTime = new DateTime(dt.Year, dt.Month, dt.Day, 19, 30, 0);
		if ( dt.Hour > notificationTime.Hour || (dt.Hour == notificationTime.Hour && dt.Minute > notificationTime.Minute))
		{
			notificationTime = notificationTime.AddDays(1);
		}
		
		// Moves dt onto the chosen time so that the second delay is counted from the first alert.
		dt = dt.AddTicks(notificationTime.Ticks - dt.Ticks);
		
		int[] delays = new int[NUM_NOTIF];
		delays[0] = (int)dt.Subtract(DateTime.Now).TotalSeconds;
		
		dt = dt.AddHours(72);
		delays[1] = (int)dt.Subtract(DateTime.Now).TotalSeconds;

		// Ids stored by earlier calls are cancelled first, so calling this again replaces the
		// alerts instead of adding more.
		EtceteraAndroid.cancelNotification(Configuration.currentNotifIdAndroid());
		for (int i=0; i<NUM_NOTIF; ++i)
			EtceteraAndroid.cancelNotification(Configuration.localNotifIdAndroid(i));
		
		if (Configuration.notifications() == true)
		{
			int notificationId = 0;
			for (int i=0; i<NUM_NOTIF; ++i)
			{
				notificationId = EtceteraAndroid.scheduleNotification(delays[i],Configuration.APP_NAME, Localizer.getString("notif1"), Localizer.getString("notif1"), "scratchCard");
				// The id returned for each slot is stored so that a later call can cancel it.
				Configuration.localNotifIdAndroid(i, notificationId);
			}
		}
	}
	
	public void enableNotifications(bool status)
	{
		if (status == true)
		{
			localisationLoaded();
		}
		else 
		{
			//cancel notification
			EtceteraAndroid.cancelNotification(Configuration.currentNotifIdAndroid());
			for (int i=0; i<NUM_NOTIF; ++i)
				EtceteraAndroid.cancelNotification(Configuration.localNotifIdAndroid(i));
		}
	}
}
