/*
 * Example of the data types as the dashboard's REST server uses them: it fills an ItemState for a
 * variable it read and a ReadRawResult with three raw samples, then prints the JSON of the
 * ItemState and the SamplesBase64 of the ReadRawBase64Result built from the raw result.
 */
using System;
using Newtonsoft.Json;
using DashboardServerDataProvider;

namespace DataProviderExample
{
    internal static class Program
    {
        private static void Main()
        {
            DateTime now = DateTime.UtcNow;

            ItemState state = new ItemState
            {
                itemId = "Boiler.Temperature",
                readSucceeded = true,
                timeStampUtc = now,
                itemValue = 71.5,
                quality = 0xC0,
                qualityGood = true,
                limitHi = true,
                limitHiValue = 70.0
            };
            Console.WriteLine("ItemState JSON: " + JsonConvert.SerializeObject(state));

            ReadRawResult raw = new ReadRawResult
            {
                ReadSucceeded = true,
                ItemId = state.itemId,
                PeriodStartTime = now.AddMinutes(-3),
                PeriodEndTime = now,
                Samples = new RawSample[]
                {
                    new RawSample { TimeStamp = now.AddMinutes(-3), Quality = 0xC0, Value = 69.0 },
                    new RawSample { TimeStamp = now.AddMinutes(-2), Quality = 0x40, Value = 70.5 },
                    new RawSample { TimeStamp = now.AddMinutes(-1), Quality = 0x00, Value = 71.5 }
                }
            };
            ReadRawBase64Result packed = new ReadRawBase64Result(raw, true);
            Console.WriteLine("SamplesBase64 ({0} samples): {1}", raw.Samples.Length, packed.SamplesBase64);
        }
    }
}
