/*
 * Contracts for alarms. IAlarmDef covers attribute names, domains, groups, paged search and
 * definitions. IAlarms reads current, full, active and historical states and acknowledges alarms.
 * Both are keyed by AlarmId or domain and name, plus a locale id.
 */
using System.Collections.Generic;

namespace DashboardServerDataProvider
{
    public interface IAlarmDef
    {
        string[] ReadAlarmAttributeNames();

        ReadStringListResult ReadAlarmDomainNames(int aLcid);

        ReadStringListResult ReadAlarmGroupNames(int aLcid, string aDomainName);

        /// <summary>
        /// Paging mirrors IVarDef.SearchForVariables: offset and limit go in, and the total count
        /// comes out.
        /// </summary>
        AlarmDefinition[] SearchForAlarms(
            int aLcid,
            string aQueryString,
            int aOffset,
            int aLimit,
            out int aTotal
            );

        string[] ReadAlarmAttributeList(
            int aLcid,
            string aDomainName,
            string aAlarmName,
            string[] aAttributeNames
            );

        AlarmDefinition[] ReadAlarmDefinitions(int aLcid, AlarmId[] aAlarmIdArray);
    }

    public interface IAlarms
    {
        AlarmState[] ReadAlarmStates(int aLcid, AlarmId[] aAlarmIdArray);
        AlarmFullState ReadAlarmFullState(int aLcid, AlarmId aAlarmId);

        List<ActiveAlarmState> ReadActiveAlarmStates(int aLcid, List<MonitoredAlarm> aMonitoredAlarmList);

        /// <summary>
        /// Failure text comes back through aErrorString alongside the bool result.
        /// </summary>
        bool AcknowledgeAlarm(int aLcid, string aUserName, string aDeviceName, AlarmId aAlarmD, string aNote, out string aErrorString);

        HistoricalAlarmStateReadResult ReadHistoricalAlarmStates(int aLcid, HistoricalAlarmsQuery aHistoricalAlarmsQuery);
    }
}
