/*
 * Stand-in for the three Windows calls that AsixServiceClient makes in CheckTs, which these
 * machines lack. WinApi.targets compiles it into the output folder as libuser32.so and
 * kernel32.dll.so, the names that .NET's DllImport probing finds on Linux for "user32" and
 * "kernel32.dll". A login over SSH, marked by SSH_CONNECTION, stands for a remote desktop session,
 * and the process's Unix session id for its Terminal Services session.
 */
#include <stdint.h>
#include <stdlib.h>
#include <unistd.h>

#define SM_REMOTESESSION 0x1000

// Nonzero for SM_REMOTESESSION when the environment has SSH_CONNECTION; 0 for anything else.
int GetSystemMetrics(int aIndex)
{
    return aIndex == SM_REMOTESESSION && getenv("SSH_CONNECTION") != NULL;
}

uint32_t GetCurrentProcessId(void)
{
    return (uint32_t)getpid();
}

// Stores the session id of aProcessId and returns nonzero, as the Windows call does on success.
int ProcessIdToSessionId(uint32_t aProcessId, uint32_t *aSessionId)
{
    *aSessionId = (uint32_t)getsid((pid_t)aProcessId);
    return 1;
}
