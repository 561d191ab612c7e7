/* Stand-in for the Windows API functions that WebComDev (NativeMethods) and NAudio call, for Mono on Linux:
 * kernel32 SetConsoleCtrlHandler, GetConsoleWindow; user32 ShowWindow, SetForegroundWindow, GetWindowPlacement;
 * winmm waveOutClose, waveOutReset. A fake console handle, the last ShowWindow code kept and returned as
 * showCmd, success everywhere. Built twice, as libuser32.so and libwinmm.so, and both preloaded (LD_PRELOAD);
 * Mono maps kernel32.dll to the preloaded symbols.
 * It also lets a pty stand in for a serial line: Mono's SerialPort sets DTR/RTS with TIOCM* ioctls, which a
 * pty refuses with ENOTTY; those alone are made to succeed. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

typedef struct { int x, y; } POINT;
typedef struct { int length, flags, showCmd; POINT ptMinPosition, ptMaxPosition; int rcNormalPosition[4]; } WINDOWPLACEMENT;

static int shown = 1; /* SW_SHOWNORMAL */

int SetConsoleCtrlHandler(void *handler, int add) { return 1; }
void *GetConsoleWindow(void) { return (void *)1; }
int ShowWindow(void *window, int command) { int was_visible = shown != 0; shown = command; return was_visible; }
int SetForegroundWindow(void *window) { return 1; }
int GetWindowPlacement(void *window, WINDOWPLACEMENT *placement) { placement->showCmd = shown; return 1; }
unsigned waveOutClose(void *device) { return 0; }
unsigned waveOutReset(void *device) { return 0; }

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return result;
}
