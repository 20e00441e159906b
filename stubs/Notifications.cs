// Stand-in for the device's local-notification plugin: a table of scheduled notifications by id (nothing is shown); scheduling and cancelling are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Notification
{
    public string smallIcon, title, body;
    public bool sticky;

    public Notification(string smallIcon, string title, string body)
    {
        this.smallIcon = smallIcon;
        this.title = title;
        this.body = body;
    }

    public void SetSticky(bool sticky) { this.sticky = sticky; }
}

public static class NotificationManager
{
    static readonly Dictionary<int, (Notification notification, DateTime fireDate)> scheduled = new Dictionary<int, (Notification, DateTime)>();

    public static IReadOnlyDictionary<int, (Notification notification, DateTime fireDate)> Scheduled { get { return scheduled; } }

    public static void ShowNotification(int id, Notification n, DateTime fireDate)
    {
        scheduled[id] = (n, fireDate);
        Debug.Log("notification " + id + " scheduled for " + fireDate + ": " + n.title + " - " + n.body);
    }

    public static void Cancel(int id)
    {
        Debug.Log("notification " + id + (scheduled.Remove(id) ? " cancelled" : " cancelled (none scheduled)"));
    }
}
