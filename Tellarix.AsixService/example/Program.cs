/*
 * Example of AsixServiceClient: calls each of its seven getters and prints the getter's name, the
 * ResultCode and the value read. With no licence service on the pipe each getter gives
 * ERROR_NOSERVER after Connect's 1 s timeout.
 */
using System;
using Tellarix.AsixService;

namespace AsixServiceExample
{
    internal static class Program
    {
        /// <summary>
        /// ResultCode gives some values two names, e.g. 100 is ERROR_COMMUNICATION_FIRST and
        /// ERROR_NOSERVER, so every name of the code is printed, then its number and the value.
        /// </summary>
        private static void Print(string aGetter, AsixServiceClient.ResultCode aResult, object aValue)
        {
            string[] names = Array.FindAll(Enum.GetNames<AsixServiceClient.ResultCode>(),
                aName => Enum.Parse<AsixServiceClient.ResultCode>(aName) == aResult);
            Console.WriteLine("{0}: {1} ({2}), {3}", aGetter, string.Join(" = ", names), (int)aResult, aValue);
        }

        private static void Main()
        {
            AsixServiceClient.ResultCode result;

            result = AsixServiceClient.GetVersion(out int version);
            Print("GetVersion", result, version);

            result = AsixServiceClient.GetFunctionalVersion(out int functionalVersion);
            Print("GetFunctionalVersion", result, functionalVersion);

            result = AsixServiceClient.GetSystemType(out AsixServiceClient.SystemType systemType);
            Print("GetSystemType", result, systemType);

            result = AsixServiceClient.GetSystemTypeEx(out AsixServiceClient.SystemTypeEx systemTypeEx);
            Print("GetSystemTypeEx", result, systemTypeEx);

            result = AsixServiceClient.GetCurrentState(out AsixServiceClient.HaspState state);
            Print("GetCurrentState", result, state);

            result = AsixServiceClient.GetConnectAllowed(out bool allowed);
            Print("GetConnectAllowed", result, allowed);

            result = AsixServiceClient.GetKeyId(out uint keyId);
            Print("GetKeyId", result, keyId);
        }
    }
}
