/*
 * Tests of AsixServiceClient as it joins the pipe tellarixLP, against a scripted peer that serves
 * the pipe inside the tests. The peer answers licence questions only with refusals or errors. The
 * tests don't depend on whether the run is a remote session: they mask out bit 0x8000 and compare
 * the sessions that requests carry with each other. They share the pipe, so they stay in this one
 * class, whose tests xunit runs one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading.Tasks;
using Xunit;
using Tellarix.AsixService;
using ResultCode = Tellarix.AsixService.AsixServiceClient.ResultCode;

namespace Tests
{
    public class AsixServiceClientTests
    {
        /// <summary>
        /// Serves tellarixLP for one connection an answer: it reads the 116-byte request, keeps a
        /// copy, lets the answer fill in the reply in place and writes it back.
        /// </summary>
        private sealed class ScriptedPeer
        {
            private readonly List<byte[]> mRequests = new List<byte[]>();
            private readonly Task mServing;

            public ScriptedPeer(params Action<byte[]>[] aAnswers)
            {
                // The first instance is open before the client is called; each next one before
                // the previous closes, as a service keeps the pipe open.
                NamedPipeServerStream next = NewInstance();
                mServing = Task.Run(() =>
                {
                    for (int i = 0; i < aAnswers.Length; i++)
                    {
                        next.WaitForConnection();
                        using (NamedPipeServerStream pipe = next)
                        {
                            next = i + 1 < aAnswers.Length ? NewInstance() : null;
                            byte[] data = new byte[116];
                            pipe.ReadExactly(data);
                            mRequests.Add((byte[])data.Clone());
                            aAnswers[i](data);
                            pipe.Write(data);
                        }
                    }
                });
            }

            private static NamedPipeServerStream NewInstance()
            {
                return new NamedPipeServerStream("tellarixLP", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
            }

            /// <summary>
            /// Waits until every answer was given and returns the requests in order.
            /// </summary>
            public List<byte[]> Finish()
            {
                Assert.True(mServing.Wait(TimeSpan.FromSeconds(10)), "the client did not use every answer");
                return mRequests;
            }
        }

        /// <summary>
        /// An answer that puts aCode in resultCode and aValue as an int at offset 4.
        /// </summary>
        private static Action<byte[]> Reply(ushort aCode, int aValue = 0)
        {
            return aData =>
            {
                BitConverter.TryWriteBytes(aData.AsSpan(2), aCode);
                BitConverter.TryWriteBytes(aData.AsSpan(4), aValue);
            };
        }

        private static int Command(byte[] aRequest)
        {
            return BitConverter.ToUInt16(aRequest, 0) & 0x7FFF;
        }

        private static ushort Session(byte[] aRequest)
        {
            return BitConverter.ToUInt16(aRequest, 2);
        }

        /// <summary>
        /// Calls a getter by name and gives its result with the value it read, as a number.
        /// </summary>
        private static (ResultCode, long) Call(string aGetter)
        {
            switch (aGetter)
            {
                case "GetVersion":
                    return (AsixServiceClient.GetVersion(out int version), version);
                case "GetFunctionalVersion":
                    return (AsixServiceClient.GetFunctionalVersion(out int functionalVersion), functionalVersion);
                case "GetSystemType":
                    return (AsixServiceClient.GetSystemType(out AsixServiceClient.SystemType systemType), (long)systemType);
                case "GetSystemTypeEx":
                    return (AsixServiceClient.GetSystemTypeEx(out AsixServiceClient.SystemTypeEx systemTypeEx), (long)systemTypeEx);
                case "GetCurrentState":
                    return (AsixServiceClient.GetCurrentState(out AsixServiceClient.HaspState state), (long)state);
                case "GetConnectAllowed":
                    return (AsixServiceClient.GetConnectAllowed(out bool allowed), allowed ? 1 : 0);
                default:
                    return (AsixServiceClient.GetKeyId(out uint keyId), keyId);
            }
        }

        /// <summary>
        /// The peer refuses with RC_NO_VALID_LICENCE and puts aSent at offset 4; the getter reads
        /// its own field of it (the version as 16 bits). The connection allowed answer stays 0.
        /// </summary>
        [Theory]
        [InlineData("GetVersion", 9, 0x00070203, 0x0203)]
        [InlineData("GetFunctionalVersion", 49, 0x00050102, 0x0102)]
        [InlineData("GetSystemType", 12, 5, (long)AsixServiceClient.SystemType.HASP_SYSTYPE_TERMINAL)]
        [InlineData("GetSystemTypeEx", 51, 0x4112, (long)AsixServiceClient.SystemTypeEx.HASP_SYSTYPE_EX_OPERATORTERMINAL)]
        [InlineData("GetCurrentState", 4, 2, (long)AsixServiceClient.HaspState.HASP_STATE_NOKEY)]
        [InlineData("GetConnectAllowed", 11, 0, 0)]
        [InlineData("GetKeyId", 7, 0x12345678, 0x12345678)]
        public void EachGetterSendsItsCommandAndReadsItsField(string aGetter, int aCommand, int aSent, long aRead)
        {
            ScriptedPeer peer = new ScriptedPeer(Reply(5, aSent));

            (ResultCode result, long value) = Call(aGetter);

            Assert.Equal(aCommand, Command(Assert.Single(peer.Finish())));
            Assert.Equal(ResultCode.ERROR_NO_VALID_LICENCE, result);
            Assert.Equal(aRead, value);
        }

        [Theory]
        [InlineData(3, ResultCode.ERROR_NO_WWW_LICENCES)]
        [InlineData(4, ResultCode.ERROR_WWW_LICENCES_ALL_USED)]
        [InlineData(5, ResultCode.ERROR_NO_VALID_LICENCE)]
        [InlineData(7, ResultCode.ERROR_NO_TS_LICENCES)]
        [InlineData(8, ResultCode.ERROR_TS_LICENCES_ALL_USED)]
        [InlineData(9, ResultCode.ERROR_BAD_PARAMETER)]
        [InlineData(10, ResultCode.ERROR_NO_MOBILE_LICENCES)]
        [InlineData(11, ResultCode.ERROR_MOBILE_LICENCES_ALL_USED)]
        [InlineData(21, ResultCode.ERROR_UNKNOWN_REQUEST)]
        [InlineData(22, ResultCode.ERROR_BAD_QUESTION_SIZE)]
        [InlineData(1, ResultCode.ERROR_LICENCE_UNEXPECTED)]
        public void ServiceCodesMapToResultCodes(ushort aServiceCode, ResultCode aExpected)
        {
            ScriptedPeer peer = new ScriptedPeer(Reply(aServiceCode));

            Assert.Equal(aExpected, AsixServiceClient.GetKeyId(out _));
            peer.Finish();
        }

        [Fact]
        public void WaitingGetterPollsPastUnknownLicenceWithItsSessionEachTime()
        {
            ScriptedPeer peer = new ScriptedPeer(Reply(6), Reply(5, 0x0304));

            Assert.Equal(ResultCode.ERROR_NO_VALID_LICENCE, AsixServiceClient.GetVersion(out int version));

            List<byte[]> requests = peer.Finish();
            Assert.Equal(0x0304, version);
            Assert.Equal(2, requests.Count);
            Assert.Equal(9, Command(requests[1]));
            Assert.Equal(Session(requests[0]), Session(requests[1]));
        }

        [Fact]
        public void CurrentStateDoesNotWaitForUnknownLicence()
        {
            ScriptedPeer peer = new ScriptedPeer(Reply(6, 4));

            Assert.Equal(ResultCode.ERROR_LICENCE_UNKNOWN, AsixServiceClient.GetCurrentState(out AsixServiceClient.HaspState state));

            Assert.Single(peer.Finish());
            Assert.Equal(AsixServiceClient.HaspState.HASP_STATE_FAILED, state);
        }

        [Fact]
        public void NoServiceGivesNoServerAndThePreset()
        {
            Assert.Equal(ResultCode.ERROR_NOSERVER, AsixServiceClient.GetSystemType(out AsixServiceClient.SystemType systemType));
            Assert.Equal(AsixServiceClient.SystemType.HASP_SYSTYPE_INVALID, systemType);
        }
    }
}
