/*
 * Schedules and cancels local Android notifications through NotificationManager. Each notification
 * is addressed by an integer id, and cancelling uses the same id that scheduling used.
 * ScheduleNotifications cancels the nine default ids. The piggy-bank reminder uses id 101, outside
 * that list, so default cancelling leaves it in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationHandle: MonoBehaviour
{

  public Texture2D notificationIcon;
  List<int> defaultNotificationIds = new List<int>(){1,2,3,4,5,6, 7, 8, 9};

  public void ScheduleNotifications()
  {

      int timeShift = 0;

      // Covers hours 1 through 9 inclusive; at 03:00 the shift is 28800 seconds.
      if(DateTime.Now.Hour >= 1 && DateTime.Now.Hour <= 9)
      {
        timeShift = 28800 ; // 8 hour * 60 minute * 60 sec
        Debug.Log("Shifting notification time to not to disturb user in the middle of the night");
      }

      Debug.Log("ScheduleNotifications call start");
      
      cancelDefaultNotifications ();
  }
  
  public int GetSDKLevel()
  {
    // "$" names the nested VERSION class of Build, and "I" is the JNI signature for an int field.
    var clazz = AndroidJNI.FindClass ("android.os.Build$VERSION");
    var fieldID = AndroidJNI.GetStaticFieldID (clazz, "SDK_INT", "I");
    return AndroidJNI.GetStaticIntField (clazz, fieldID);
  }

  void cancelDefaultNotifications ()
  {
    foreach (int id in defaultNotificationIds) {
      cancelNotification (id);
    }
  }
 
  void cancelNotification (int id)
  {
    NotificationManager.Cancel(id);
  }

  void scheduleNotification (int id, string title, string body, int delay)
  {
    // The fire date is local time, delay seconds from now.
    var fireDate = System.DateTime.Now.AddSeconds (delay);

    {
      // android notifications
      var n = new Notification ("iconlocalnotif", title, body);
      n.SetSticky (false);
      NotificationManager.ShowNotification (id, n, fireDate);
    }

   
  }
  
  public void ScheduleNotificationForPiggyBankTimeout()
  {
    string title = "Slidey";
    string body = "1 hour left to buy piggy bank contents with a super discount!";
    // Fires one hour before the offer ends; with a 24-hour offer the delay is 23 * 3600 = 82800
    // seconds.
    int delay = (Constants.PiggyBankOfferActiveHours - 1)*3600;

    scheduleNotification(101,title,body, delay);

  }
  
  public void CancelNotificationForPiggyBankTimeout()
  {
    cancelNotification(101);
  }
  
}
