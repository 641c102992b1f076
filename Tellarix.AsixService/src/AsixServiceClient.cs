/*
 * Queries a local licence service through a named pipe, one fixed-size request per connection.
 * Each public getter fills a 116-byte TRANSFERDATA with a command code and a preset answer, then
 * hands it to Execute. Afterwards the getter copies out the union field that its command answers.
 * On the first call Execute runs CheckTs, so that in a remote desktop session every request
 * carries a flag bit and the session number. Execute then connects, writes the struct, reads the
 * reply back into the same buffer and maps the service code to ResultCode, polling while the
 * service says the licence is not yet known if the caller asked to wait.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Tellarix.AsixService
{
    /// <summary>
    /// All members are static; the only shared state is the remote-session data cached on the first
    /// call to Execute.
    /// </summary>
    public class AsixServiceClient
    {
        //Transfer this structure between client and server
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Size = 58 * 2)]
        internal unsafe struct TRANSFERDATA
        {
            //Data layout:
            //  request code (2 bytes)
            [FieldOffset(0)] internal ushort requestCode;
            //  result code  (2 bytes)
            [FieldOffset(2)] internal ushort resultCode;

            /// <summary>
            /// Every field from offset 4 on shares the same 112 bytes, so the struct is 4 + 112 =
            /// 116 bytes, matching Size = 58 * 2. Only the field that the sent command fills is
            /// meaningful in a reply, and writing one field overwrites the start of all the others.
            /// </summary>
            [FieldOffset(4)]
            internal fixed byte loginId[112]; //Size = 112

            [FieldOffset(4)] internal UInt16 wordIndex;

            [FieldOffset(4)] internal ulong processID;

            [FieldOffset(4)] internal ushort version;

            [FieldOffset(4)] internal short wwwCount;

            [FieldOffset(4)] internal ushort answer;

            [FieldOffset(4)] internal UInt32 keyID;

            [FieldOffset(4)] internal short daysLeft;

            [FieldOffset(4)] internal int systemType;

            [FieldOffset(4)] internal int varLimit;

            [FieldOffset(4)] internal int keyState;

            [FieldOffset(4)] internal ushort asloggerDrivers;

            [FieldOffset(4)]
            internal fixed UInt16 memory[56]; //Size = 112
        }

        /// <summary>
        /// Codes as the service sends them in resultCode; the numbering has gaps, and any code not
        /// listed here is reported as ERROR_LICENCE_UNEXPECTED by ServiceResultToResultCode.
        /// </summary>
        private enum ServiceResult
        {
            RC_OK = 0,
            RC_NO_WWW_LICENCES = 3,
            RC_WWW_LICENCES_ALL_USED = 4,
            RC_NO_VALID_LICENCE = 5,
            RC_LICENCE_UNKNOWN = 6,
            RC_NO_TS_LICENCES = 7,
            RC_TS_LICENCES_ALL_USED = 8,
            RC_BAD_PARAMETER = 9,
            RC_NO_MOBILE_LICENCES = 10,
            RC_MOBILE_LICENCES_ALL_USED = 11,
            RC_UNKNOWN_REQUEST = 21,
            RC_BAD_QUESTION_SIZE = 22
        }

        /// <summary>
        /// Caller-facing codes fall in ranges: licence problems 1 to 39, protocol problems 50 to 59
        /// and pipe failures 100 to 199, so a code can be classified by comparing it with the
        /// _FIRST and _LAST members. Implicit members count up from their anchor, e.g.
        /// ERROR_MOBILE_LICENCES_ALL_USED is 9 and ERROR_IOERROR is 102.
        /// </summary>
        public enum ResultCode
        {
            OK = 0,
            ERROR_LICENCE_FIRST = 1,
            ERROR_NO_WWW_LICENCES = ERROR_LICENCE_FIRST,
            ERROR_WWW_LICENCES_ALL_USED,
            ERROR_NO_VALID_LICENCE,
            ERROR_LICENCE_UNKNOWN,
            ERROR_NO_TS_LICENCES,
            ERROR_TS_LICENCES_ALL_USED,
            ERROR_BAD_PARAMETER,
            ERROR_NO_MOBILE_LICENCES,
            ERROR_MOBILE_LICENCES_ALL_USED,
            ERROR_LICENCE_UNEXPECTED = 39,
            ERROR_LICENCE_LAST = ERROR_LICENCE_UNEXPECTED,
            ERROR_PROTOCOL_FIRST = 50,
            ERROR_UNKNOWN_REQUEST = ERROR_PROTOCOL_FIRST,
            ERROR_BAD_QUESTION_SIZE,
            ERROR_PROTOCOL_LAST = 59,
            ERROR_COMMUNICATION_FIRST = 100,
            ERROR_NOSERVER = ERROR_COMMUNICATION_FIRST,
            ERROR_SERVERBUSY,
            ERROR_IOERROR,
            ERROR_COMMUNICATION_UNEXPECTED = 199,
            ERROR_COMMUNICATION_LAST = ERROR_COMMUNICATION_UNEXPECTED
        }

        //All Allowed request codes
        private enum ServiceCommand
        {
            /// <summary>
            /// Of these, this class sends only the version, functional version, system type,
            /// extended system type, current state, connect allowed and key id requests; Execute
            /// may add bit 0x8000 to the value before sending.
            /// </summary>
            QC_GET_LICSERVER_VERSION = 1,
            QC_LOGIN_WWW_CLIENT = 2,
            QC_LOGOUT_WWW_CLIENT = 3,
            QC_GET_CURRENT_STATE = 4,
            QC_READ_WORD = 5,
            QC_GET_DAYS_LEFT = 6,
            QC_GET_KEYID = 7,
            QC_READ_MEMORY = 8,
            QC_GET_VERSION = 9,
            QC_GET_WWW_USERS = 10,
            QC_IS_CONNECT_ALLOWED = 11,
            QC_GET_SYSTEM_TYPE = 12,
            QC_GET_OEM_TYPE = 13,
            QC_IS_ASLOGGER_ALLOWED = 14,
            QC_GET_ASLOGGER_DRIVERS = 15,
            QC_ASAUDIT_ALLOWED = 16,
            QC_IS_ACADEMIC = 17,
            QC_IS_TIMEOUTED = 18,
            QC_IS_EMBEDDED = 19,
            QC_REGISTER = 20,
            QC_UNREGISTER = 21,
            QC_IS_ASALARM_ALLOWED = 22,
            QC_DISABLE_SYSTEM = 31,
            QC_ENABLE_SYSTEM = 32,
            QC_LOGIN_ASALARM_WWW_CLIENT = 33,
            QC_LOGOUT_ASALARM_WWW_CLIENT = 34,
            QC_GET_ASALARM_WWW_USERS = 35,
            QC_ASIXKEY_SET = 36,
            QC_ASIXKEY_DELETE = 37,
            QC_GET_VAR_LIMIT = 38,
            QC_GET_ASTREND_MODE = 39,
            QC_GET_ASTREND_DRIVERS = 40,
            QC_GET_ASALERT_MODE = 41,
            QC_GET_ASBASE_MODE = 42,
            QC_CHECK_DRIVER = 43,
            QC_IS_LIMITED_LIC = 44,
            QC_GET_DATA_ARCH_DAYS = 45,
            QC_GET_ALARM_ARCH_DAYS = 46,
            QC_GET_MARKET = 47,
            QC_GET_FEATURES = 48,
            QC_GET_FUNVERSION = 49,
            QC_GET_WWW_USERS_LEFT = 50,
            QC_GET_SYSTEM_TYPE_EX = 51,
            QC_ASAUDITWWW_ALLOWED = 52,
            QC_SYSTEM_OP = 53,
            QC_ASIX4WAGO_ALLOWED = 54,
            QC_GET_WWWLITE_USERS_LEFT = 55,
            QC_GET_WWWLITE_USERS = 56,
            QC_GET_MOBILE_USERS_LEFT = 58,
            QC_GET_MOBILE_USERS = 59
        }

        /// <summary>
        /// NamedPipeClientStream built with only a pipe name connects to a pipe on the local
        /// machine.
        /// </summary>
        private const string cPipeName = "tellarixLP";

        /// <summary>
        /// Values read from keyState by GetCurrentState, numbered 0 to 4 in declaration order;
        /// UNKNOWN is also the preset left in place when the exchange fails.
        /// </summary>
        public enum HaspState
        {
            HASP_STATE_UNKNOWN = 0,
            HASP_STATE_WARNING,
            HASP_STATE_NOKEY,
            HASP_STATE_OK,
            HASP_STATE_FAILED
        }

		/// <summary>
		/// Implicit members count up, so the ASIX group is 1 to 6 (HASP_SYSTYPE_ASIX_LAST_ equals
		/// OPERATORTERMINAL), and CONNECT to ASTREND follow as 7 to 11.
		/// </summary>
		public enum SystemType
        {
            HASP_SYSTYPE_INVALID = 0,
            HASP_SYSTYPE_ASIX_FIRST = 1,
            HASP_SYSTYPE_LOCALDESIGNER = HASP_SYSTYPE_ASIX_FIRST,
            HASP_SYSTYPE_NETWORKDESIGNER,
            HASP_SYSTYPE_WORKSTATION,
            HASP_SYSTYPE_SERVER,
            HASP_SYSTYPE_TERMINAL,
            HASP_SYSTYPE_OPERATORTERMINAL,
            HASP_SYSTYPE_ASIX_LAST_ = HASP_SYSTYPE_OPERATORTERMINAL,
            HASP_SYSTYPE_CONNECT,
            HASP_SYSTYPE_ASLOGGER,
            HASP_SYSTYPE_ASALERT,
            HASP_SYSTYPE_ASALARM,
            HASP_SYSTYPE_ASTREND
        }

        /// <summary>
        /// These bits make up the low six bits of the SystemTypeEx values.
        /// </summary>
        [Flags]
        public enum SystemFeature
        {
            HASP_FEATURE_NETWORKSERVER = 1,
            HASP_FEATURE_NETWORKCLIENT = 1 << 1,
            HASP_FEATURE_LOCALSERVER = 1 << 2,
            HASP_FEATURE_LOCALDATA = 1 << 3,
            HASP_FEATURE_OPERATOR = 1 << 4,
            HASP_FEATURE_DESIGNER = 1 << 5
        }

        /// <summary>
        /// Each value is a family base in steps of 0x1000, plus an optional variant in bits 8 to
        /// 11, plus SystemFeature bits in the low byte. For example HASP_SYSTYPE_EX_WORKSTATION =
        /// 0x2000 + 4 + 8 + 16 + 2 = 0x201E, and masking it with 0x3F gives NETWORKCLIENT,
        /// LOCALSERVER, LOCALDATA and OPERATOR. HASP_SYSTYPE_EX_SERVERDESIGNER = 0x1200 + 63 =
        /// 0x123F carries all six features.
        /// </summary>
        [Flags]
        public enum SystemTypeEx
        {
            HASP_SYSTYPE_EX_INVALID = 0,
            HASP_SYSTYPE_EX_ASIX_FIRST = 0x01,
            HASP_SYSTYPE_EX_ASIX_DESIGNER_FIRST = 0x1000,
            HASP_SYSTYPE_EX_LOCALDESIGNER = HASP_SYSTYPE_EX_ASIX_DESIGNER_FIRST + (int)SystemFeature.HASP_FEATURE_LOCALSERVER + (int)SystemFeature.HASP_FEATURE_LOCALDATA + (int)SystemFeature.HASP_FEATURE_OPERATOR + (int)SystemFeature.HASP_FEATURE_DESIGNER,
            HASP_SYSTYPE_EX_NETWORKDESIGNER = HASP_SYSTYPE_EX_ASIX_DESIGNER_FIRST + 0x100 + (int)SystemFeature.HASP_FEATURE_NETWORKCLIENT + (int)SystemFeature.HASP_FEATURE_LOCALSERVER + (int)SystemFeature.HASP_FEATURE_LOCALDATA + (int)SystemFeature.HASP_FEATURE_OPERATOR + (int)SystemFeature.HASP_FEATURE_DESIGNER,
            HASP_SYSTYPE_EX_SERVERDESIGNER = HASP_SYSTYPE_EX_ASIX_DESIGNER_FIRST + 0x200 + (int)SystemFeature.HASP_FEATURE_NETWORKSERVER + (int)SystemFeature.HASP_FEATURE_LOCALSERVER + (int)SystemFeature.HASP_FEATURE_LOCALDATA + (int)SystemFeature.HASP_FEATURE_OPERATOR + (int)SystemFeature.HASP_FEATURE_DESIGNER + (int)SystemFeature.HASP_FEATURE_NETWORKCLIENT,
            HASP_SYSTYPE_EX_ASIX_DESIGNER_LAST = 0x1FFF,
            HASP_SYSTYPE_EX_WORKSTATION_FIRST = 0x2000,
            HASP_SYSTYPE_EX_WORKSTATION = HASP_SYSTYPE_EX_WORKSTATION_FIRST + (int)SystemFeature.HASP_FEATURE_LOCALSERVER + (int)SystemFeature.HASP_FEATURE_LOCALDATA + (int)SystemFeature.HASP_FEATURE_OPERATOR + (int)SystemFeature.HASP_FEATURE_NETWORKCLIENT,
            HASP_SYSTYPE_EX_WORKSTATION_LAST = 0x2FFF,
            HASP_SYSTYPE_EX_SERVER_FIRST = 0x3000,
            HASP_SYSTYPE_EX_SERVER = HASP_SYSTYPE_EX_SERVER_FIRST + (int)SystemFeature.HASP_FEATURE_NETWORKSERVER + (int)SystemFeature.HASP_FEATURE_LOCALSERVER + (int)SystemFeature.HASP_FEATURE_LOCALDATA + (int)SystemFeature.HASP_FEATURE_OPERATOR + (int)SystemFeature.HASP_FEATURE_NETWORKCLIENT,
            HASP_SYSTYPE_EX_SERVER_LAST = 0x3FFF,
            HASP_SYSTYPE_EX_ASIX_TERMINAL_FIRST = 0x4000,
            HASP_SYSTYPE_EX_TERMINAL = HASP_SYSTYPE_EX_ASIX_TERMINAL_FIRST + (int)SystemFeature.HASP_FEATURE_NETWORKCLIENT,
            HASP_SYSTYPE_EX_OPERATORTERMINAL = HASP_SYSTYPE_EX_ASIX_TERMINAL_FIRST + 0x100 + (int)SystemFeature.HASP_FEATURE_NETWORKCLIENT + (int)SystemFeature.HASP_FEATURE_OPERATOR,
            HASP_SYSTYPE_EX_ASIX_TERMINAL_LAST = 0x4FFF,
            HASP_SYSTYPE_EX_ASIX_LAST = 0x6FFF,
            HASP_SYSTYPE_EX_CONNECT = 0x7000,
            HASP_SYSTYPE_EX_ASLOGGER = 0x8000,
            HASP_SYSTYPE_EX_ASALERT = 0x9000,
            HASP_SYSTYPE_EX_ASALARM = 0xA000,
            HASP_SYSTYPE_EX_ASTREND = 0xB000
        }

        /// <summary>
        /// Used by CheckTs to find the Terminal Services session of this process.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool ProcessIdToSessionId(UInt32 dwProcessId, out UInt32 pSessionId);

        [DllImport("kernel32.dll")]
        private static extern UInt32 GetCurrentProcessId();

        /// <summary>
        /// GetSystemMetrics index that returns nonzero when the current session is a remote desktop
        /// session.
        /// </summary>
        public const int SM_REMOTESESSION = 0x1000;

        [DllImport("user32")]
        private static extern int GetSystemMetrics(int smIndex);

        /// <summary>
        /// Translates the service's numbering to ResultCode, whose values differ even where the
        /// names match: RC_NO_WWW_LICENCES 3 becomes 1 and RC_UNKNOWN_REQUEST 21 becomes 50. An
        /// unlisted code such as 1 falls to the default branch and becomes 39.
        /// </summary>
        static unsafe private ResultCode ServiceResultToResultCode(ServiceResult aError)
        {
            switch (aError)
            {
                case ServiceResult.RC_OK:
                    return ResultCode.OK;
                case ServiceResult.RC_NO_WWW_LICENCES:
                    return ResultCode.ERROR_NO_WWW_LICENCES;
                case ServiceResult.RC_WWW_LICENCES_ALL_USED:
                    return ResultCode.ERROR_WWW_LICENCES_ALL_USED;
                case ServiceResult.RC_NO_VALID_LICENCE:
                    return ResultCode.ERROR_NO_VALID_LICENCE;
                case ServiceResult.RC_LICENCE_UNKNOWN:
                    return ResultCode.ERROR_LICENCE_UNKNOWN;
                case ServiceResult.RC_NO_TS_LICENCES:
                    return ResultCode.ERROR_NO_TS_LICENCES;
                case ServiceResult.RC_TS_LICENCES_ALL_USED:
                    return ResultCode.ERROR_TS_LICENCES_ALL_USED;
                case ServiceResult.RC_BAD_PARAMETER:
                    return ResultCode.ERROR_BAD_PARAMETER;
                case ServiceResult.RC_NO_MOBILE_LICENCES:
                    return ResultCode.ERROR_NO_MOBILE_LICENCES;
                case ServiceResult.RC_MOBILE_LICENCES_ALL_USED:
                    return ResultCode.ERROR_MOBILE_LICENCES_ALL_USED;
                case ServiceResult.RC_UNKNOWN_REQUEST:
                    return ResultCode.ERROR_UNKNOWN_REQUEST;
                case ServiceResult.RC_BAD_QUESTION_SIZE:
                    return ResultCode.ERROR_BAD_QUESTION_SIZE;
                default:
                    return ResultCode.ERROR_LICENCE_UNEXPECTED;
            }
        }

        /// <summary>
        /// Copies the struct into unmanaged memory and from there into a managed array, which
        /// yields exactly Marshal.SizeOf bytes (116) in the explicit layout that is written to the
        /// pipe.
        /// </summary>
        static private unsafe byte[] TransferDataToBytes(TRANSFERDATA str)
        {
            int size = Marshal.SizeOf(str);
            byte[] arr = new byte[size];

            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(str, ptr, true);
            Marshal.Copy(ptr, arr, 0, size);
            Marshal.FreeHGlobal(ptr);
            return arr;
        }

        /// <summary>
        /// Reverse of TransferDataToBytes. arr must hold at least 116 bytes or Marshal.Copy throws,
        /// which Execute's catch-all turns into ERROR_IOERROR.
        /// </summary>
        static private unsafe TRANSFERDATA BytesToTransferData(byte[] arr)
        {
            TRANSFERDATA str = new TRANSFERDATA();

            int size = Marshal.SizeOf(str);
            IntPtr ptr = Marshal.AllocHGlobal(size);

            Marshal.Copy(arr, 0, ptr, size);

            str = (TRANSFERDATA)Marshal.PtrToStructure(ptr, str.GetType());
            Marshal.FreeHGlobal(ptr);
            return str;
        }

        /// <summary>
        /// Combined into every request code by Execute; stays 0 outside a remote session.
        /// </summary>
        private static ushort mCommandFlags = 0;
        /// <summary>
        /// Session number sent in the resultCode of each request; CheckTs narrows the 32-bit
        /// session id to 16 bits.
        /// </summary>
        private static ushort mTsSession = 0;
        /// <summary>
        /// Lets Execute run CheckTs only once per process; later calls reuse the cached values.
        /// </summary>
        private static bool mInitDone = false;

        /// <summary>
        /// Outside a remote session it changes nothing, so requests go out with no flag and session
        /// 0.
        /// </summary>
        static private void CheckTs()
        {
            if (GetSystemMetrics(SM_REMOTESESSION) != 0)
            {
                UInt32 sessionId;
                ProcessIdToSessionId(GetCurrentProcessId(), out sessionId);
                mTsSession = (ushort)sessionId;
                mCommandFlags = 0x8000;
            }
        }

        /// <summary>
        /// Returns after one exchange unless aWait is set and the reply is RC_LICENCE_UNKNOWN; in
        /// that case it sleeps 100 ms, reconnects and asks again until another code comes back.
        /// aData is replaced only after a full reply is parsed, so after an exception callers read
        /// back the answer field they preset.
        /// </summary>
        static private ResultCode Execute(ref TRANSFERDATA aData, bool aWait)
        {
            if (!mInitDone)
            {
                CheckTs();
                mInitDone = true;
            }
            while (true)
            {
                // Set on each attempt, since a retry sends the reply read into aData, so that the
                // flag and the session go out with every request; on the way out resultCode is a
                // request field and carries the session.
                aData.requestCode |= mCommandFlags;
                aData.resultCode = mTsSession;

                // A new connection is made for each attempt; continue leaves the using block, so
                // the previous pipe is disposed before the next one opens.
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(cPipeName))
                {
                    try
                    {
                        // Waits at most 1000 ms for the server; a timeout ends in the first catch.
                        pipe.Connect(1000);
                        byte[] arr = TransferDataToBytes(aData);
                        pipe.Write(arr, 0, arr.Length);
                        // The reply is read into the same 116-byte array that was sent.
                        pipe.Read(arr, 0, arr.Length);
                        aData = BytesToTransferData(arr);
                        if (aWait && aData.resultCode == (ushort)ServiceResult.RC_LICENCE_UNKNOWN)
                        {
                            Thread.Sleep(100);
                            continue;
                        }
                        return ServiceResultToResultCode((ServiceResult)aData.resultCode);
                    }
                    catch (TimeoutException)
                    {
                        // ERROR_COMMUNICATION_FIRST has the value 100, the same as ERROR_NOSERVER.
                        return ResultCode.ERROR_COMMUNICATION_FIRST;
                    }
                    catch (IOException)
                    {
                        // An IOException from connect, write or read is reported as
                        // ERROR_SERVERBUSY, 101.
                        return ResultCode.ERROR_SERVERBUSY;
                    }
                    catch
                    {
                        return ResultCode.ERROR_IOERROR;
                    }
                }
            }
        }

		/// <summary>
		/// version is a ushort at offset 4, widened to int. aVersion is assigned whatever res is,
		/// and after a communication error it holds the preset 0.
		/// </summary>
		static public unsafe ResultCode GetVersion(out int aVersion)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_GET_VERSION;
            strct.version = 0;
            ResultCode res = Execute(ref strct, true);
            aVersion = strct.version;
            return res;
        }

        /// <summary>
        /// Same exchange as GetVersion, sending QC_GET_FUNVERSION and reading the same version
        /// field.
        /// </summary>
        static public unsafe ResultCode GetFunctionalVersion(out int aVersion)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_GET_FUNVERSION;
            strct.version = 0;
            ResultCode res = Execute(ref strct, true);
            aVersion = strct.version;
            return res;
        }

		/// <summary>
		/// systemType is an int at offset 4; a failed exchange leaves the preset
		/// HASP_SYSTYPE_INVALID (0).
		/// </summary>
		static public unsafe ResultCode GetSystemType(out SystemType aSystemType)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_GET_SYSTEM_TYPE;
            strct.systemType = (int)SystemType.HASP_SYSTYPE_INVALID;

            ResultCode res = Execute(ref strct, true);
            aSystemType = (SystemType)strct.systemType;
            return res;
        }

        /// <summary>
        /// Reuses systemType with SystemType's INVALID as the preset; its value 0 equals
        /// HASP_SYSTYPE_EX_INVALID. The reply is cast to the flag enum, e.g. 0x4112 for an operator
        /// terminal.
        /// </summary>
        static public unsafe ResultCode GetSystemTypeEx(out SystemTypeEx aSystemType)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_GET_SYSTEM_TYPE_EX;
            strct.systemType = (int)SystemType.HASP_SYSTYPE_INVALID;

            ResultCode res = Execute(ref strct, true);
            aSystemType = (SystemTypeEx)strct.systemType;
            return res;
        }

        /// <summary>
        /// The only getter that passes aWait false, so an RC_LICENCE_UNKNOWN reply returns at once
        /// as ERROR_LICENCE_UNKNOWN (4) instead of polling.
        /// </summary>
        static public unsafe ResultCode GetCurrentState(out HaspState aState)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_GET_CURRENT_STATE;
            strct.keyState = (int)HaspState.HASP_STATE_UNKNOWN;

            ResultCode res = Execute(ref strct, false);
            aState = (HaspState)strct.keyState;
            return res;
        }

        /// <summary>
        /// Any nonzero 16-bit answer counts as allowed; a failed exchange leaves the preset 0, i.e.
        /// false.
        /// </summary>
        static public unsafe ResultCode GetConnectAllowed(out bool aAllowed)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_IS_CONNECT_ALLOWED;
            strct.answer = 0;

            ResultCode res = Execute(ref strct, true);
            aAllowed = strct.answer != 0;
            return res;
        }

        /// <summary>
        /// keyID reads four bytes at offset 4; after a communication failure it keeps the preset 0.
        /// </summary>
        static public unsafe ResultCode GetKeyId(out UInt32 aId)
        {
            TRANSFERDATA strct = new TRANSFERDATA();
            strct.requestCode = (ushort)ServiceCommand.QC_GET_KEYID;
            strct.keyID = 0;


            ResultCode res = Execute(ref strct, true);
            aId = strct.keyID;
            return res;
        }
	}
}
