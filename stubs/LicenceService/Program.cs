/*
 * Stand-in for the licence service, which these machines lack. It serves the pipe tellarixLP one
 * request per connection, as AsixServiceClient expects: it reads the 116-byte request, prints the
 * command code, whether the remote-session bit 0x8000 is set and the session carried in the
 * resultCode field, and answers in the same 116 bytes with RC_NO_VALID_LICENCE, the rest as sent.
 * It always refuses.
 */
using System;
using System.IO.Pipes;

namespace LicenceService
{
    internal static class Program
    {
        private const string cPipeName = "tellarixLP";

        /// <summary>
        /// Size of the client's TRANSFERDATA: request code, result code and 112 bytes of answer.
        /// </summary>
        private const int cTransferSize = 116;

        private const ushort cRemoteSessionFlag = 0x8000;

        private const ushort cNoValidLicence = 5;

        private static NamedPipeServerStream NewInstance()
        {
            return new NamedPipeServerStream(cPipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        }

        private static void Main()
        {
            Console.WriteLine("Serving the pipe {0}; every request is refused.", cPipeName);
            NamedPipeServerStream next = NewInstance();
            while (true)
            {
                // The next instance is opened before this one closes, so that a client that comes
                // meanwhile finds the pipe open instead of being reset.
                next.WaitForConnection();
                using (NamedPipeServerStream pipe = next)
                {
                    next = NewInstance();
                    byte[] data = new byte[cTransferSize];
                    pipe.ReadExactly(data);

                    ushort requestCode = BitConverter.ToUInt16(data, 0);
                    Console.WriteLine("command {0}, remote session flag {1}, session {2}",
                        requestCode & ~cRemoteSessionFlag,
                        (requestCode & cRemoteSessionFlag) != 0,
                        BitConverter.ToUInt16(data, 2));

                    BitConverter.TryWriteBytes(data.AsSpan(2), cNoValidLicence);
                    pipe.Write(data);
                }
            }
        }
    }
}
