/*
 * Callback registered through IAsixEvo.SetNotificationReceiver that receives each NewAlarmState.
 */
namespace DashboardServerDataProvider
{
    public interface INotificationReceiver
    {
        void NewAlarm(NewAlarmState aNewAlarmState);
    }
}
