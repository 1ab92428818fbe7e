/*
 * Stand-in for ExitWindowsEx of Windows' user32.dll, so that ShutdownLibWrap.DoExitWindows runs
 * under Mono on Linux (Mono loads it as libuser32.so). It shuts nothing down: it prints the action
 * asked and answers as ExitWindowsEx does, nonzero for the flags it takes and zero for any other.
 */
#include <stdio.h>

#define EWX_SHUTDOWN    0x00000001
#define EWX_REBOOT      0x00000002
#define EWX_FORCE       0x00000004
#define EWX_POWEROFF    0x00000008
#define EWX_FORCEIFHUNG 0x00000010

int ExitWindowsEx(int flag, int reserved)
{
    const char *action = "log off";

    if (flag & ~0x1F) {
        return 0;
    }
    if (flag & EWX_POWEROFF) {
        action = "power off";
    } else if (flag & EWX_REBOOT) {
        action = "reboot";
    } else if (flag & EWX_SHUTDOWN) {
        action = "shut down";
    }
    printf("ExitWindowsEx stand-in: %s%s%s\n", action, (flag & EWX_FORCE) ? ", force" : "",
           (flag & EWX_FORCEIFHUNG) ? ", force if hung" : "");
    fflush(stdout);
    return 1;
}
