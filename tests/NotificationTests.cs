/*
 * Checks GameCenter's local-notification scheduling in LevelCommonScene, which the constructor
 * loads before every test. Results are read from NotificationManager.Scheduled, keyed by id; the
 * piggy bank reminder uses id 101.
 */
using System;
using Xunit;

public class NotificationTests : GameTest
{
    public NotificationTests() { Load("LevelCommonScene"); }

    [Fact]
    public void ScheduleClearsDefaultsButKeepsPiggyReminder()
    {
        // Ids 1 to 9 are filled with old entries. ScheduleNotifications must then clear them all
        // while keeping reminder 101, which was scheduled just before.
        for (int id = 1; id <= 9; id++)
            NotificationManager.ShowNotification(id, new Notification("icon", "Slidey", "old"), DateTime.Now.AddHours(id));
        Send("GameCenter", "ScheduleNotificationForPiggyBankTimeout");
        Send("GameCenter", "ScheduleNotifications");
        Assert.Equal(new[] { 101 }, NotificationManager.Scheduled.Keys);
    }

    [Fact]
    public void PiggyReminderFiresAnHourBeforeTheOfferEnds()
    {
        // The offer end is taken before the send, so the reminder's fire date should be 60 minutes
        // earlier, within 0.1 minutes.
        DateTime offerEnd = DateTime.Now.AddHours(Constants.PiggyBankOfferActiveHours);
        Send("GameCenter", "ScheduleNotificationForPiggyBankTimeout");
        Assert.InRange((offerEnd - NotificationManager.Scheduled[101].fireDate).TotalMinutes, 59.9, 60.1);
    }

    [Fact]
    public void PiggyReminderIsCancelled()
    {
        Send("GameCenter", "ScheduleNotificationForPiggyBankTimeout");
        Send("GameCenter", "CancelNotificationForPiggyBankTimeout");
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void SdkLevelIsReadFromTheDevice()
    {
        Assert.Equal(28, Find<NotificationHandle>("GameCenter").GetSDKLevel());
    }
}
