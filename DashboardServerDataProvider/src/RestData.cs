/*
 * Declares the alarm priority, variable type and complex-action parameter enums, and IVariables,
 * the contract for reading and writing process variables and their archives. Every call takes a
 * locale id. Writes return a bool and pass failure text through an out string. Raw and processed
 * archive reads come in two forms. One takes string periods and returns ItemArchiveData. The other
 * adds archive type and flags, plus shift options for processed reads, and returns the richer
 * result types.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DashboardServerDataProvider
{
    public enum AlarmPriority
    {
        Critical = 0,
        Urgent = 1,
        Alert = 2,
        Warning = 3,
        Message = 4
    }

    /// <summary>
    /// Integer, Binary and Text take the implicit values 1, 2 and 3. VariableAttributes serializes
    /// this enum by name, so renaming a member changes the JSON.
    /// </summary>
    public enum VariableType
    {
        Float = 0,
        Integer,
        Binary,
        Text
    }

    public enum ComplexActionParamInfo
    {
        ZeroOrOneParam = 0,
        OneParam = 1
    }

    public interface IVariables
    {
        string[] ReadChannelNames();

        string[] ReadArchiveNames();

        AggregateDesc[] ReadAggregateList(int aLcid);

        ItemState[] Read(int aLcid, string[] aItemIds);

        bool Write(
            int aLcid,
            string aUserName,
            string aDeviceName,
            string aItemId,
            object aItemValue,
            out string aErrorString);

        /// <summary>
        /// Takes the same values as Write plus an optional quality and an optional UTC timestamp.
        /// </summary>
        bool WriteFromRest(
            int aLcid,
            string aRestUserName,
            string aDeviceName,
            string aItemId,
            object aItemValue,
            int? aQuality,
            DateTime? aTimeStampUtc,
            out string aErrorString);

        ItemArchiveData ReadRaw(
            int aLcid,
            string aId,
            string aPeriodStart,
            string aPeriodLength);

        ItemArchiveData ReadProcessed(
            int aLcid,
            string aId,
            string aAggregateName,
            string aPeriodStart,
            string aPeriodLength,
            string aResampleInterval);

        ReadRawResult ReadRaw2(
            int aLcid,
            string aId,
            string aArchiveType,
            string aPeriodStart,
            string aPeriodLength,
            ReadRawFlags aReadRawFlags,
            int aMaxNumberOfSamples
            );

        ReadProcessedResult ReadProcessed2(
           int aLcid,
           string aItemID,
           string aArchiveType,
           string aAggregateName,
           string aPeriodStart,
           string aPeriodLength,
           string aResampleInterval,
           ReadProcessedFlags aReadProcessedFlags,
           ShiftOptions aShiftOptions);

        /// <summary>
        /// Takes a list of AggregateRange requests, each naming an item, aggregate and range, and
        /// returns a list of ItemState; ReadAggregateRangeSynch has the same shape.
        /// </summary>
        List<ItemState> ReadAggregateRange(
            int aLcid,
            List<AggregateRange> aAggregateRangeList,
            ReadProcessedFlags aReadProcessedFlags,
            ShiftOptions aShiftOptions);

        ItemState[] ReadSynch(int aLcid, string[] aItemIds);

        List<ItemState> ReadAggregateRangeSynch(
            int aLcid,
            List<AggregateRange> aAggregateRangeList,
            ReadProcessedFlags aReadProcessedFlags,
            ShiftOptions aShiftOptions);
    }
}
