/* Stand-in for User32.dll / user32.dll as far as Config.SendMessage2Host uses it: the host
 * driver's window is always there, and a message sent to it is written on stderr.
 * Built once and shipped under both names, libUser32.so and libuser32.so. */
#include <stdio.h>

static int host_window;

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    fprintf(stderr, "user32: FindWindow %s\n", lpWindowName ? lpWindowName : "(null)");
    return &host_window;
}

int SendMessage(void *hwnd, int wMsg, int wParam, int lParam)
{
    fprintf(stderr, "user32: SendMessage %d %d %d\n", wMsg, wParam, lParam);
    return 0;
}
