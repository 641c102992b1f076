/*
 * Tests of the data provider's data types: their JSON shape, alarm identity and matching, the
 * historical alarm detect time, sample quality and Base64 packing, shift options and the keys and
 * version strings they build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using DashboardServerDataProvider;

namespace Tests
{
    /// <summary>
    /// Each test builds the data objects directly and checks them, with no shared state between
    /// tests. JSON shape is checked with Newtonsoft, either as an exact string or by parsing into a
    /// JObject and reading single keys. Cloning, equality and matching are checked by changing or
    /// comparing separate instances. Theories run one body over tables of edge values for quality
    /// bytes, shift options and the UTC/local packing choice.
    /// </summary>
    public class DataProviderTests
    {
        /// <summary>
        /// The job: an ItemState the server filled reaches the client as JSON with short keys.
        /// </summary>
        [Fact]
        public void ItemStateIsWrittenWithShortKeys()
        {
            // formatEvoNet is set, yet the expected JSON has no key for it. quality and
            // readStatusString, left unset here, are absent too. The exact string also fixes the
            // key order and writes the UTC time with a trailing Z.
            ItemState state = new ItemState
            {
                itemId = "T1",
                formatEvoNet = "0.0",
                readSucceeded = true,
                timeStampUtc = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc),
                itemValue = 1.5,
                qualityGood = true,
                limitHi = true,
                limitHiValue = 1.0
            };

            Assert.Equal(
                "{\"id\":\"T1\",\"readOk\":true,\"time\":\"2026-01-02T03:04:05Z\",\"value\":1.5,\"qOk\":true,\"lHi\":true,\"lHiVal\":1.0}",
                JsonConvert.SerializeObject(state));

            // Once set, these two appear under the keys quality and readStatus. They are read from
            // a parsed JObject so that the check doesn't depend on where they fall in the string.
            state.quality = 0x40;
            state.readStatusString = "stale";
            JObject json = JObject.Parse(JsonConvert.SerializeObject(state));
            Assert.Equal(0x40, (int)json["quality"]);
            Assert.Equal("stale", (string)json["readStatus"]);
        }

        [Fact]
        public void EnumsAreWrittenByNameAndIgnoredFieldsNever()
        {
            // The enum is written as its member name, not its number.
            JObject attributes = JObject.FromObject(new VariableAttributes { variableType = VariableType.Binary });
            Assert.Equal("Binary", (string)attributes["variableType"]);

            JObject active = JObject.FromObject(new ActiveAlarmState { mAlarmPriority = AlarmPriority.Warning });
            Assert.Equal("Warning", (string)active["mAlarmPriority"]);

            // stateDescription is kept out of the JSON even when set. readStatus is absent when
            // nothing was assigned, and readSucceeded is written as readOk.
            JObject alarm = JObject.FromObject(new AlarmState { stateDescription = "hot", readSucceeded = true });
            Assert.Null(alarm["stateDescription"]);
            Assert.Null(alarm["readStatus"]);
            Assert.True((bool)alarm["readOk"]);
        }

        [Fact]
        public void AlarmIdEqualsOnBothNamesAndPrintsWhatItHas()
        {
            // Equality compares both names case-sensitively, so "boiler" differs. A null name
            // matches only a null name. An object of another type never matches, even the string
            // the id prints as.
            AlarmId id = new AlarmId("Boiler", "Overheat");
            Assert.True(id.Equals(new AlarmId("Boiler", "Overheat")));
            Assert.False(id.Equals(new AlarmId("boiler", "Overheat")));
            Assert.False(id.Equals(new AlarmId("Boiler", null)));
            Assert.False(id.Equals("Boiler/Overheat"));
            Assert.False(id.Equals(null));
            Assert.True(new AlarmId(null, null).Equals(new AlarmId(null, null)));
            // The lookup uses a separate but equal instance, so it passes only if the hash code
            // agrees with Equals.
            Assert.Contains(new AlarmId("Boiler", "Overheat"), new HashSet<AlarmId> { id });

            // The "/" separator appears only when both names are present. Two nulls print as an
            // empty string.
            Assert.Equal("Boiler/Overheat", id.ToString());
            Assert.Equal("Boiler", new AlarmId("Boiler", null).ToString());
            Assert.Equal("Overheat", new AlarmId(null, "Overheat").ToString());
            Assert.Equal("", new AlarmId(null, null).ToString());
        }

        [Fact]
        public void MonitoredAlarmMatchesNotificationsWhateverTheCase()
        {
            MonitoredAlarm monitored = new MonitoredAlarm { mDomainName = "Boiler", mAlarmName = "Overheat" };

            // Unlike AlarmId.Equals, Monitors ignores case in both the domain name and the alarm
            // name.
            Assert.True(monitored.Monitors(new NewAlarmState { mDomainName = "boiler", mAlarmName = "OVERHEAT" }));
            Assert.False(monitored.Monitors(new NewAlarmState { mDomainName = "Boiler", mAlarmName = "Overflow" }));
        }

        [Fact]
        public void ClonesStayIndependentOfTheirOriginal()
        {
            MonitoredAlarm monitored = new MonitoredAlarm { mDomainName = "Boiler", mAlarmName = "Overheat" };
            // Renaming the copy must leave the original untouched. AsLowerString lowercases both
            // parts and joins them with "/".
            MonitoredAlarm monitoredCopy = monitored.Clone();
            monitoredCopy.mAlarmName = "Overflow";
            Assert.Equal("boiler/overheat", monitored.AsLowerString());
            Assert.Equal("boiler/overflow", monitoredCopy.AsLowerString());

            HistoricalAlarmsFilter filter = new HistoricalAlarmsFilter
            {
                GroupNameList = new List<string> { "G1" },
                AlarmPriorityCriterionFlags = AlarmPriorityCriterionFlags.Critical | AlarmPriorityCriterionFlags.Warning,
                AlarmTypeCriterionFlags = AlarmTypeCriterionFlags.Begins,
                AlarmNameFilter = "Over*",
                FilterByAlarmDescription = true
            };
            // The group list must be copied, not shared: adding G2 to the copy leaves the original
            // with only G1. The flags and scalar fields must carry over unchanged.
            HistoricalAlarmsFilter filterCopy = filter.Clone();
            filterCopy.GroupNameList.Add("G2");
            Assert.Equal(new[] { "G1" }, filter.GroupNameList);
            Assert.Equal(new[] { "G1", "G2" }, filterCopy.GroupNameList);
            Assert.Equal(filter.AlarmPriorityCriterionFlags, filterCopy.AlarmPriorityCriterionFlags);
            Assert.Equal(filter.AlarmTypeCriterionFlags, filterCopy.AlarmTypeCriterionFlags);
            Assert.Equal("Over*", filterCopy.AlarmNameFilter);
            Assert.True(filterCopy.FilterByAlarmDescription);
        }

        [Fact]
        public void EventDetectTimeFollowsTheEventsProgress()
        {
            DateTime start = new DateTime(2026, 1, 1, 6, 0, 0, DateTimeKind.Utc);
            DateTime end = start.AddHours(1);

            // StartOnly wins: the start time is given even though the event is finished.
            Assert.Equal(start, new HistoricalAlarmState { StartOnly = true, EventFnished = true, StartDetectTimeUtc = start, EndDetectTimeUtc = end }.EventDetectTimeUtc());
            Assert.Equal(start, new HistoricalAlarmState { EventFnished = false, StartDetectTimeUtc = start, EndDetectTimeUtc = end }.EventDetectTimeUtc());
            Assert.Equal(end, new HistoricalAlarmState { EventFnished = true, StartDetectTimeUtc = start, EndDetectTimeUtc = end }.EventDetectTimeUtc());
            // A finished event whose EndDetectTimeUtc was never set gives 1900-01-01, not the
            // default DateTime.
            Assert.Equal(new DateTime(1900, 1, 1), new HistoricalAlarmState { EventFnished = true, StartDetectTimeUtc = start }.EventDetectTimeUtc());
        }

        [Theory]
        [InlineData(0xC0u, true)]
        [InlineData(0xD8u, true)]
        [InlineData(0x44u, true)]
        [InlineData(0x18u, false)]
        [InlineData(0x80u, false)]
        public void SamplesGiveTheirValueOnlyUnderGoodOrUncertainQuality(uint aQuality, bool aAvailable)
        {
            // The cases agree with a check on the top two quality bits. 0xC0 and 0xD8 (11) and
            // 0x44 (01) give the value; 0x18 (00) and 0x80 (10) don't. ValueAsCell returns the
            // double when the value is available and an empty string otherwise, for both sample
            // types.
            RawSample raw = new RawSample { Quality = aQuality, Value = 2.5 };
            ProcessedSample processed = new ProcessedSample { Quality = aQuality, Value = 2.5 };
            object expected = aAvailable ? 2.5 : "";

            Assert.Equal(aAvailable, raw.IsValueAvailable());
            Assert.Equal(expected, raw.ValueAsCell());
            Assert.Equal(aAvailable, processed.IsValueAvailable());
            Assert.Equal(expected, processed.ValueAsCell());
        }

        /// <summary>
        /// Each sample is packed as 20 bytes: file time, quality and value. The timestamp has no
        /// kind, so the UTC form keeps it as it is and the local form takes it as local time.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RawSamplesArePackedTwentyBytesEach(bool aUseUtcTime)
        {
            // Unspecified kind lets the same wall-clock time round-trip under both conversions.
            // Two samples of 8 + 4 + 8 bytes make the 40 bytes checked below.
            DateTime time = new DateTime(2026, 7, 1, 12, 0, 0, DateTimeKind.Unspecified);
            ReadRawResult raw = new ReadRawResult
            {
                ReadSucceeded = true,
                ItemId = "T1",
                Samples = new[]
                {
                    new RawSample { TimeStamp = time, Quality = 0xC0, Value = 1.25 },
                    new RawSample { TimeStamp = time.AddSeconds(1), Quality = 0x40, Value = -3 }
                }
            };

            ReadRawBase64Result packed = new ReadRawBase64Result(raw, aUseUtcTime);

            Assert.Equal("T1", packed.ItemId);
            byte[] bytes = Convert.FromBase64String(packed.SamplesBase64);
            Assert.Equal(40, bytes.Length);
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                foreach (RawSample sample in raw.Samples)
                {
                    long fileTime = reader.ReadInt64();
                    // Decoding must use the same form the packing used. Assert.Equal on DateTime
                    // compares ticks and ignores Kind.
                    DateTime decoded = aUseUtcTime ? DateTime.FromFileTimeUtc(fileTime) : DateTime.FromFileTime(fileTime);
                    Assert.Equal(sample.TimeStamp, decoded);
                    Assert.Equal(sample.Quality, reader.ReadUInt32());
                    Assert.Equal(sample.Value, reader.ReadDouble());
                }
            }
        }

        [Fact]
        public void FailedReadPacksNoSamples()
        {
            // With a failed read, the error and the flag carry over. SamplesBase64 becomes an
            // empty string rather than null.
            ReadRawResult raw = new ReadRawResult { ReadSucceeded = false, ErrorString = "no archive" };

            ReadRawBase64Result packed = new ReadRawBase64Result(raw, true);

            Assert.False(packed.ReadSucceeded);
            Assert.Equal("no archive", packed.ErrorString);
            Assert.Equal("", packed.SamplesBase64);
        }

        [Theory]
        [InlineData(22, 30, 12, true)]
        [InlineData(0, 0, 8, true)]
        [InlineData(22, 30, 10, false)]
        [InlineData(24, 0, 8, false)]
        [InlineData(-1, 0, 8, false)]
        [InlineData(6, 60, 8, false)]
        [InlineData(6, -1, 12, false)]
        public void ShiftOptionsKeepOnlyValidValues(int aHour, int aMinute, int aLength, bool aValid)
        {
            // The constructor doesn't throw on bad input; it falls back to 6:00 with an 8-hour
            // length. Valid input needs an hour of 0–23 and a minute of 0–59. Of the lengths
            // tried, 8 and 12 pass and 10 fails.
            ShiftOptions options = new ShiftOptions(aHour, aMinute, aLength);

            Assert.Equal(aValid, ShiftOptions.AreShiftOptionsCorrect(aHour, aMinute, aLength));
            Assert.Equal(aValid ? new[] { aHour, aMinute, aLength } : new[] { 6, 0, 8 },
                new[] { options.Shift1Hour, options.Shift1Minute, options.ShiftLength });
        }

        [Fact]
        public void AggregateRangeKeyAndVersionStrings()
        {
            // A whitespace-only RangeStart is treated as no start, so both start and end are left
            // out: ItemId, AggregateName, RangeLength, RefreshInterval. Once a start is set, start
            // and end take the length's place.
            AggregateRange range = new AggregateRange { ItemId = "T1", AggregateName = "Avg", RangeStart = " ", RangeEnd = "now", RangeLength = "1h", RefreshInterval = "1m" };
            Assert.Equal("T1,Avg,1h,1m", range.ToString());
            range.RangeStart = "today";
            Assert.Equal("T1,Avg,today,now,1m", range.ToString());

            // AsString writes major.minor, so even a zero minor is printed, as in 4.0.
            Assert.Equal("2.1", new Version2 { major = 2, minor = 1 }.AsString());
            Assert.Equal("4.0", IDataProviderVersion.Asix4Internet.AsString());
        }
    }
}
