/*
 * Defines the data types the interfaces exchange: server and version info, alarm definitions,
 * states and history queries, operator notes, user rights, variable attributes and current values,
 * and raw and processed archive samples. Newtonsoft.Json attributes rename many fields to short
 * keys, drop nulls or defaults, and write some enums as names. A few types carry logic. AlarmId
 * and the case-insensitive key shared by MonitoredAlarm and NewAlarmState decide alarm identity
 * and matching. Filters clone themselves, samples are tested by a quality mask, and raw samples
 * are packed into one Base64 block. Shift options are validated, and AggregateRange builds a
 * comma-separated key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO;

namespace DashboardServerDataProvider
{
    /// <summary>
    /// AsString joins the parts with a dot, so major 2 and minor 1 give "2.1".
    /// </summary>
    public class Version2
    {
        public int major;
        public int minor;

        public string AsString()
        {
            return String.Format("{0}.{1}", major, minor);
        }
    }

    public class RestServerInfo
    {
        public string asixEvoVersion;
        public string programVersion;
        public Version2 apiVersion;
        public bool supportsAnonymousLogin;
    }

    /// <summary>
    /// Returned by the alarm domain and group name reads in IAlarmDef, pairing a success flag and
    /// error text with the list.
    /// </summary>
    public class ReadStringListResult
    {
        public bool ReadSucceeded;
        public string ErrorString;
        public string[] StringList;
    }

    public class AlarmDefinition
    {
        [JsonProperty(PropertyName="dom")]
        public string domain;
        [JsonProperty(PropertyName = "n")]
        public string name;
        [JsonProperty(PropertyName = "d")]
        public string description;
    }

    /// <summary>
    /// readStatus is left out of the JSON when null and stateDescription is never serialized, while
    /// readOk, a, ackAvail and ack are always written.
    /// </summary>
    public class AlarmState
    {
        [JsonProperty(PropertyName = "dom")]
        public string domainName;
        [JsonProperty(PropertyName = "name")]
        public string alarmName;
        [JsonProperty(PropertyName = "readOk")]
        public bool readSucceeded;
        [JsonProperty(PropertyName = "readStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string readStatusString;
        [JsonProperty(PropertyName = "a")]
        public bool active;
        [JsonIgnore]
        public string stateDescription;
        [JsonProperty(PropertyName = "ackAvail")]
        public bool acknowledgedStatusAvailabe;
        [JsonProperty(PropertyName = "ack")]
        public bool acknowledged;
    }

    /// <summary>
    /// Fields without JsonProperty use their C# names as JSON keys. The nullable times lose their
    /// Utc suffix in the JSON and are written as null when unset.
    /// </summary>
    public class AlarmFullState
    {
        public string domainName;
        public string alarmName;
        public bool readSucceeded;
        public string errorString;
        public string warningString;
        public bool active;
        public string stateDescription;

        public bool acknowledged;
        public string acknowledgeUser;
        public string acknowledgeMachine;
        [JsonProperty(PropertyName = "acknowledgeTime")]
        public DateTime? acknowledgeTimeUtc;
        public string acknowledgeNote;

        [JsonProperty(PropertyName = "lastActiveStateBegin")]
        public DateTime? lastActiveStateBeginUtc;
        [JsonProperty(PropertyName = "lastActiveStateEnd")]
        public DateTime? lastActiveStateEndUtc;

        [JsonProperty(PropertyName = "lastActiveStateDetectionBegin")]
        public DateTime? lastActiveStateDetectionBeginUtc;
        [JsonProperty(PropertyName = "lastActiveStateDetectionEnd")]
        public DateTime? lastActiveStateDetectionEndUtc;
    }

    public class AlarmId
    {
        public string domainName;
        public string alarmName;

        public AlarmId(string aDomainName, string aAlarmName)
        {
            domainName = aDomainName;
            alarmName = aAlarmName;
        }

        /// <summary>
        /// Both domain and alarm names must match by ordinal, case-sensitive comparison, and a null
        /// name equals only a null name; any object that is not an AlarmId is unequal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            AlarmId aid = obj as AlarmId;
            if (aid == null)
                return false;

            return (domainName == aid.domainName) && (alarmName == aid.alarmName);
        }
        public override int GetHashCode()
        {
            return HashCode.Combine(domainName, alarmName);
        }

        /// <summary>
        /// For example ("Boiler", "Overheat") gives "Boiler/Overheat", (null, "Overheat") gives
        /// "Overheat", and two nulls give an empty string.
        /// </summary>
        public override string ToString()
        {
            if ((domainName != null) && (alarmName != null))
                return domainName + "/" + alarmName;
            else if (domainName != null)
                return domainName;
            else if (alarmName != null)
                return alarmName;
            else
                return "";
        }
    }

    public class MonitoredAlarm
    {
        [JsonProperty(PropertyName = "domainName")]
        public string mDomainName;
        [JsonProperty(PropertyName = "alarmName")]
        public string mAlarmName;

        /// <summary>
        /// Compares lowered keys, so domain "Boiler" and alarm "Overheat" match a notification for
        /// "boiler"/"OVERHEAT"; a null name on either side makes ToLower throw.
        /// </summary>
        public bool Monitors(NewAlarmState aAlarmState)
        {
            return (AsLowerString() == aAlarmState.IdAsLowerString());
        }

        /// <summary>
        /// Strings are immutable, so later edits to either copy's fields leave the other unchanged.
        /// </summary>
        public MonitoredAlarm Clone()
        {
            return new MonitoredAlarm
            {
                mDomainName = mDomainName,
                mAlarmName = mAlarmName 
            };
        }

        /// <summary>
        /// Must keep the same format as NewAlarmState.IdAsLowerString, since Monitors compares the
        /// two strings; ToLower uses the current culture.
        /// </summary>
        public string AsLowerString()
        {
            return mDomainName.ToLower() + "/" + mAlarmName.ToLower();
        }
    }

    /// <summary>
    /// Returned by ReadActiveAlarmStates; the priority is written as its name, for example
    /// "Warning" rather than 3.
    /// </summary>
    public class ActiveAlarmState
    {
        public string mDomainName;
        public string mAlarmName;
        public string mDescription;

        [JsonConverter(typeof(StringEnumConverter))]
        public AlarmPriority mAlarmPriority;

        public DateTime mActiveStateBeginUtc;
    }

    /// <summary>
    /// Each bit sits at the position given by the AlarmPriority value: Critical 0 maps to 0x01 and
    /// Message 4 to 0x10. Critical together with Warning is therefore 0x09.
    /// </summary>
    [Flags]
    public enum AlarmPriorityCriterionFlags
    {
        None = 0x00,
        Critical = 0x01,
        Urgent = 0x02,
        Alert = 0x04,
        Warning = 0x08,
        Message = 0x10
    };

    [Flags]
    public enum AlarmTypeCriterionFlags
    {
        None = 0x00,
        Common = 0x01,
        Notification = 0x02,
        Begins = 0x04,
        Ends = 0x08,
        Acknowledged = 0x10,
        Unacknowledged = 0x20
    };

    public class HistoricalAlarmsFilter
    {
        public List<string> GroupNameList = new List<string>();            // filtering alarms based on OR relation
        public AlarmPriorityCriterionFlags AlarmPriorityCriterionFlags;     // filtering alarms based on OR relation
        public AlarmTypeCriterionFlags AlarmTypeCriterionFlags;             // filtering alarms based on OR relation
        public string AlarmNameFilter = string.Empty;                       // filtering alarm names
        public bool FilterByAlarmDescription;

        /// <summary>
        /// GroupNameList is copied into a new list, so the clone and the original can add or remove
        /// groups independently; it must not be null, or ToArray throws.
        /// </summary>
        public HistoricalAlarmsFilter Clone()
        {
            return new HistoricalAlarmsFilter
            {
                GroupNameList = new List<string>(GroupNameList.ToArray()),
                AlarmPriorityCriterionFlags = AlarmPriorityCriterionFlags,
                AlarmTypeCriterionFlags = AlarmTypeCriterionFlags,
                AlarmNameFilter = AlarmNameFilter,
                FilterByAlarmDescription = FilterByAlarmDescription
            };
        }

    };

    /// <summary>
    /// Zero, SequenceTime, is what a new HistoricalAlarmsQuery uses unless it is set.
    /// </summary>
    public enum AlarmsArrangement
    {
        SequenceTime = 0,
        EventTime = 1,
        SequenceDetecionTime = 2,
        EventDetectionTime = 3
    };

    /// <summary>
    /// Defaults are an empty domain and a period of eight hours. The period starts at local
    /// midnight of the day the object is created. The filter is a new default filter, Offset is 0
    /// and Limit is 10000.
    /// </summary>
    public class HistoricalAlarmsQuery
    {
        public string DomainName = string.Empty;
        /// <summary>
        /// DateTime.Today is read at construction and has Kind Local, unlike the Utc-suffixed
        /// fields elsewhere.
        /// </summary>
        public DateTime PeriodStart = DateTime.Today;
        public TimeSpan PeriodLength = TimeSpan.FromHours(8);
        public HistoricalAlarmsFilter Filter = new HistoricalAlarmsFilter();
        public AlarmsArrangement AlarmsArrangement;
        public int Limit = 10000;
        public int Offset;
    }

    public class HistoricalAlarmState
    {
        public string Name;
        public string Description;
        public AlarmPriority Priority;
        public bool StartOnly;
        public DateTime StartTimeUtc;
        public DateTime StartDetectTimeUtc;
        public DateTime? EndTimeUtc;
        public DateTime? EndDetectTimeUtc;
        public bool EventFnished;
        public DateTime EventTime;

        public DateTime? AcceptTimeUtc;
        public string AcceptUser;
        public string AcceptStation;
        public string AcceptNote;

        /// <summary>
        /// Returns StartDetectTimeUtc for a start-only entry or an unfinished event, and otherwise
        /// EndDetectTimeUtc. A fixed early DateTime is the fallback when that is null. For example
        /// StartOnly false, EventFnished true and EndDetectTimeUtc null give the fallback.
        /// </summary>
        public DateTime EventDetectTimeUtc()
        {
            if ((StartOnly) || !EventFnished)
                return StartDetectTimeUtc;
            else
                return EndDetectTimeUtc ?? new DateTime(1900, 1, 1);
        }
    }

    public class HistoricalAlarmStateReadResult
    {
        public bool ReadSucceeded;
        public string ErrorString;
        public bool MoreAlarmsAvailable;
        public List<HistoricalAlarmState> StateList;
    }

    public class AppLanguage
    {
        [JsonProperty(PropertyName="name")]
        public string name;
        [JsonProperty(PropertyName = "isoLangId")]
        public string isoLangId;
        [JsonProperty(PropertyName = "lcid")]
        public int lcid;
    }

    /// <summary>
    /// Passed to INotificationReceiver.NewAlarm; mActiveStateEndUtc is null unless an end time is
    /// set.
    /// </summary>
    public class NewAlarmState
    {
        public string mDomainName;
        public string mAlarmName;
        public bool mActive;
        public bool mAcknowledged;
        public AlarmPriority mAlarmPriority;

        public DateTime mActiveStateBeginUtc;
        public DateTime? mActiveStateEndUtc;

        // Lcid,Description
        public List<Tuple<int, string>> mDescriptionList = new List<Tuple<int, string>>();

        /// <summary>
        /// Same lowercase domain/alarm format as MonitoredAlarm.AsLowerString, which Monitors
        /// compares against; both names must be non-null.
        /// </summary>
        public string IdAsLowerString()
        {
            return mDomainName.ToLower() + "/" + mAlarmName.ToLower();
        }
    }

    public class OperatorNote
    {
        [JsonProperty(PropertyName="author")]
        public string author;
        [JsonProperty(PropertyName = "user")]
        public string user;
        [JsonProperty(PropertyName = "time")]
        public DateTime time;
        [JsonProperty(PropertyName = "segment")]
        public string segment;
        [JsonProperty(PropertyName = "text")]
        public string text;
        [JsonProperty(PropertyName = "active")]
        public bool active;
    }

    public class OperatorNoteSegment
    {
        [JsonProperty(PropertyName = "name")]
        public string name;
        [JsonProperty(PropertyName = "description")]
        public string description;
    }

    /// <summary>
    /// Returned by IUsers.GetUserRigths; fields serialize under their C# names.
    /// </summary>
    public class UserRigths
    {
        public string userName;                                  // user for which the rigths were read
        public bool canEditDiagramsAndOptions;  
        public bool canControlVariable;
        public bool canAcknowledgeAlarm;
        public bool canCreateUserDiagrams;
    };

    /// <summary>
    /// The nullable range and decimal-place fields default to null, and variableType is written by
    /// name, for example "Binary".
    /// </summary>
    public class VariableAttributes
    {
        public string name;
        public string description;
        public string unit;

        [JsonConverter(typeof(StringEnumConverter))]
        public VariableType variableType;

        public double? displayRangeFrom = null;
        public double? displayRangeTo = null;
        public int? decimalPlaces = null;
        public int integerValueSizeBytes;
        public string state0Label;
        public string state1Label;
    };

    /// <summary>
    /// Entry of IVarDef.SearchForVariables results, with short JSON keys n and d.
    /// </summary>
    public class VariableDefinition
    {
        [JsonProperty(PropertyName = "n")]
        public string name;
        [JsonProperty(PropertyName = "d")]
        public string description;
    }

    /// <summary>
    /// In the JSON, quality is omitted when 0, and readStatus and every limit field are omitted
    /// when null. formatEvoNet is never written. readOk, time, value and qOk are always present.
    /// </summary>
    public class ItemState
    {
        [JsonProperty(PropertyName="id")]
        public string itemId;
        [JsonIgnore]
        public string formatEvoNet;
        [JsonProperty(PropertyName = "readOk")]
        public bool readSucceeded;
        [JsonProperty(PropertyName = "readStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string readStatusString; // if read failed
        [JsonProperty(PropertyName = "time")]
        public DateTime timeStampUtc; // if read OK
        [JsonProperty(PropertyName = "value")]
        public object itemValue; // if read OK - A number or a string
        /// <summary>
        /// With DefaultValueHandling.Ignore, a quality of 0 reaches the client the same as no
        /// quality at all.
        /// </summary>
        [JsonProperty(PropertyName = "quality", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int quality;
        [JsonProperty(PropertyName = "qOk")]
        public bool qualityGood;

        // limits states 
        [JsonProperty(PropertyName = "lLoLo", NullValueHandling = NullValueHandling.Ignore)]
        public bool? limitLoLo;
        [JsonProperty(PropertyName = "lLo", NullValueHandling = NullValueHandling.Ignore)]
        public bool? limitLo;
        [JsonProperty(PropertyName = "lHi", NullValueHandling = NullValueHandling.Ignore)]
        public bool? limitHi;
        [JsonProperty(PropertyName = "lHiHi", NullValueHandling = NullValueHandling.Ignore)]
        public bool? limitHiHi;

        // We include limits values
        [JsonProperty(PropertyName = "lLoLoVal", NullValueHandling = NullValueHandling.Ignore)]
        public double? limitLoLoValue;
        [JsonProperty(PropertyName = "lLoVal", NullValueHandling = NullValueHandling.Ignore)]
        public double? limitLoValue;
        [JsonProperty(PropertyName = "lHiVal", NullValueHandling = NullValueHandling.Ignore)]
        public double? limitHiValue;
        [JsonProperty(PropertyName = "lHiHiVal", NullValueHandling = NullValueHandling.Ignore)]
        public double? limitHiHiValue;
    };

    /// <summary>
    /// Quality AND Mask keeps bits 6 and 7: the result 0xC0 means good, 0x40 uncertain and 0x00
    /// bad. Good and Mask share the value 0xC0.
    /// </summary>
    internal enum OpcQuality : UInt32
    {
        Bad = 0x00,
        Uncertain = 0x40,
        Good = 0xC0,
        Mask = 0xC0
    };

    public class ItemSample
    {
        [JsonProperty(PropertyName="t")]
        public DateTime time;
        [JsonProperty(PropertyName = "v")]
        public double? value; // null - for bad quality
    }

    public class ItemArchiveData
    {
        public string itemId;
        public string itemAggregate;
        public DateTime periodStartTime;
        public DateTime periodEndTime;
        public bool readSucceeded;
        public string readStatusString;
        public ItemSample[] samples;
    };

    public class VariableState
    {
        public string ItemId;
        public bool ReadSucceeded;
        public string ErrorString; // if !ReadSucceeded

        public DateTime TimeStampUtc; // if ReadSucceeded
        public uint Quality; // if ReadSucceeded
        public object Value; // if ReadSucceeded // number or string
     }

    public struct RawSample
    {
        [JsonProperty(PropertyName = "t")]
        public DateTime TimeStamp;
        [JsonProperty(PropertyName = "q")]
        public uint Quality;
        [JsonProperty(PropertyName = "v")]
        public double Value;

        /// <summary>
        /// Masks the quality with 0xC0 and accepts good or uncertain. For example 0xD8 masks to
        /// 0xC0 and 0x44 to 0x40, and both pass. 0x18 masks to 0x00 and 0x80 stays 0x80, and both
        /// fail.
        /// </summary>
        public bool IsValueAvailable()
        {
            uint Flags = Quality & (uint)OpcQuality.Mask;
            return ((Flags == (uint)OpcQuality.Good) || (Flags == (uint)OpcQuality.Uncertain));
        }

        /// <summary>
        /// Gives the boxed double when the value is usable and an empty string otherwise, so each
        /// cell holds a number or a blank.
        /// </summary>
        public object ValueAsCell()
        {
            if (IsValueAvailable())
                return Value;
            else
                return "";
        }
    }

    public class ReadRawResult
    {
        public bool ReadSucceeded;
        public string ErrorString;

        public bool MoreDataAvailable;
        public string ItemId;
        public DateTime PeriodStartTime;
        public DateTime PeriodEndTime;

        public RawSample[] Samples;
    }

    /// <summary>
    /// Copies every header field of a ReadRawResult. When the read succeeded it packs all samples
    /// into SamplesBase64, and on failure SamplesBase64 stays empty.
    /// </summary>
    public class ReadRawBase64Result
    {
        public bool ReadSucceeded;
        public string ErrorString;

        public bool MoreDataAvailable;
        public string ItemId;
        public DateTime PeriodStartTime;
        public DateTime PeriodEndTime;

        public string SamplesBase64 = "";

        /// <summary>
        /// ToFileTimeUtc takes an Unspecified timestamp as already UTC. ToFileTime takes it as
        /// local time and converts it to UTC first.
        /// </summary>
        public ReadRawBase64Result(ReadRawResult aReadRawResult, bool aUseUtcTime)
        {
            ReadSucceeded = aReadRawResult.ReadSucceeded;
            ErrorString = aReadRawResult.ErrorString;
            MoreDataAvailable = aReadRawResult.MoreDataAvailable;
            ItemId = aReadRawResult.ItemId;
            PeriodStartTime = aReadRawResult.PeriodStartTime;
            PeriodEndTime = aReadRawResult.PeriodEndTime;

            // Samples must be non-null whenever ReadSucceeded is true.
            if (ReadSucceeded)
            {
                using (MemoryStream anOutputStream = new MemoryStream())
                {
                    using (BinaryWriter aBinaryWriter = new BinaryWriter(anOutputStream))
                    {
                        // Each sample takes 20 little-endian bytes: an 8-byte file time, the
                        // 4-byte quality and the 8-byte double. Three samples make 60 bytes, which
                        // Base64 turns into 80 characters.
                        for (int i = 0; i < aReadRawResult.Samples.Length; i++)
                        {
                            RawSample aSample = aReadRawResult.Samples[i];

                            if (aUseUtcTime)
                            {
                                aBinaryWriter.Write(aSample.TimeStamp.ToFileTimeUtc());
                            }
                            else
                            {
                                aBinaryWriter.Write(aSample.TimeStamp.ToFileTime());
                            }
                            aBinaryWriter.Write(aSample.Quality);
                            aBinaryWriter.Write(aSample.Value);
                        }
                    // The whole buffer is encoded once after the loop; with zero samples the
                    // result is an empty string.
                    SamplesBase64 = Convert.ToBase64String(anOutputStream.ToArray());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flags combine, and AbsoluteTimeIsUtc has the same value, 256, as in ReadProcessedFlags.
    /// </summary>
    [Flags]
    public enum ReadRawFlags
    {
        None = 0,
        LeftBound = 1,
        RightBound = 2,
        AbsoluteTimeIsUtc = 256
    };

    /// <summary>
    /// 128 and 256 can be set together, giving 384.
    /// </summary>
    [Flags]
    public enum ReadProcessedFlags
    {
        None = 0,
        PeriodStart_NearestProductionDay = 128,
        AbsoluteTimeIsUtc = 256
    };

    /// <summary>
    /// Defaults to a first shift at 6:00 lasting 8 hours.
    /// </summary>
    public class ShiftOptions
    {
        public int Shift1Hour = 6;
        public int Shift1Minute = 0;
        public int ShiftLength = 8;

        public ShiftOptions()
        {
        }

        /// <summary>
        /// Takes the three values only when AreShiftOptionsCorrect accepts them together. Otherwise
        /// it returns with the 6:00, 8-hour defaults untouched and throws nothing. For example (22,
        /// 30, 12) is kept, while (22, 30, 10) leaves all three defaults.
        /// </summary>
        public ShiftOptions(int aShift1Hour, int aShift1Minute, int aShiftLength)
        {
            if (!ShiftOptions.AreShiftOptionsCorrect(aShift1Hour, aShift1Minute, aShiftLength))
            {
                return;
            }
            Shift1Hour = aShift1Hour;
            Shift1Minute = aShift1Minute;
            ShiftLength = aShiftLength;
        }

        /// <summary>
        /// Accepts hours 0 to 23 and minutes 0 to 59. The length must be exactly 8 or 12, so 6 or
        /// 24 fail.
        /// </summary>
        public static bool AreShiftOptionsCorrect(int aShift1Hour, int aShift1Minute, int aShiftLength )
        {
            if (aShift1Hour < 0 || aShift1Hour > 23)
                return false;
            if (aShift1Minute < 0 || aShift1Minute > 59)
                return false;

            switch (aShiftLength)
            {
                case (8):
                case (12): return true;
                default: return false;
            }
        }
    }

    /// <summary>
    /// Covers the interval from StartTimeStamp to EndTimeStamp and uses the same 0xC0 quality mask
    /// rule as RawSample.
    /// </summary>
    public struct ProcessedSample
    {
        [JsonProperty(PropertyName = "t")]
        public DateTime StartTimeStamp;        
        [JsonProperty(PropertyName = "e")]
        public DateTime EndTimeStamp;        
        [JsonProperty(PropertyName = "q")]
        public uint Quality;
        [JsonProperty(PropertyName = "v")]
        public double Value;

        public bool IsValueAvailable()
        {
            uint Flags = Quality & (uint)OpcQuality.Mask;
            return ((Flags == (uint)OpcQuality.Good) || (Flags == (uint)OpcQuality.Uncertain));
        }

        public object ValueAsCell()
        {
            if (IsValueAvailable())
                return Value;
            else
                return "";
        }
    }

    public class ReadProcessedResult
    {
        public bool ReadSucceeded;
        public string ErrorString;

        public string ItemId;
        public string AggregateName;
        public DateTime PeriodStartTime;
        public DateTime PeriodEndTime;

        public ProcessedSample[] Samples;
    }

    /// <summary>
    /// ToString treats the range as given either by RangeStart and RangeEnd or by RangeLength.
    /// </summary>
    public class AggregateRange
    {
        public string ItemId;
        public string AggregateName;
        public string RangeStart;
        public string RangeEnd;
        public string RangeLength;
        public string RefreshInterval;

        /// <summary>
        /// With a non-blank RangeStart the key lists item, aggregate, start, end and refresh, and
        /// omits RangeLength. Otherwise it lists item, aggregate, length and refresh, and ignores
        /// RangeEnd. For example "T1", "Avg", a blank start, "1h" and "1m" give "T1,Avg,1h,1m".
        /// Null fields format as empty text.
        /// </summary>
        public override string ToString()
        {
            if (!String.IsNullOrWhiteSpace(RangeStart))
            {
                return string.Format("{0},{1},{2},{3},{4}",
                    ItemId,
                    AggregateName,
                    RangeStart,
                    RangeEnd,
                    RefreshInterval);
            }
            else
            {
                return string.Format("{0},{1},{2},{3}",
                    ItemId,
                    AggregateName,
                    RangeLength,
                    RefreshInterval);
            }
        }
    }

    public class AggregateDesc
    {
        public string Name;
        public string Description;
    }

    /// <summary>
    /// These are const, so their values are copied into callers at compile time and callers must be
    /// rebuilt to see a change.
    /// </summary>
    public static class IDataProviderVersion
    {
        public static class Asix4Internet
        {
            public const int Major = 4;
            public const int Minor = 0;

            /// <summary>
            /// Yields "4.0" from the two constants.
            /// </summary>
            public static string AsString()
            {
                return String.Format("{0}.{1}", Major, Minor);
            }
        }

        public static class AsixMobile
        {
            public const int Major = 3;
            public const int Minor = 2;
        }

    }


}
