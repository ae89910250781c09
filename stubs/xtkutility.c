/* Stand-in for xtkutility.dll, the touch-panel device library that SimulaForm switches on
 * while a feedback dialog is open. It holds one device and keeps its on/off state. */
#include <stdio.h>
#include <string.h>

typedef int (*EnumerateTouchscreenCallback)(void *pContext, const char *szSymbolicName, int nType);

static const char device_name[] = "\\\\?\\HID#STANDIN_TOUCH#1";
static struct { int open; int enabled; } device;

int EnumerateTouchInstance(void *hWnd, void *pContext, EnumerateTouchscreenCallback pCallbackFunc)
{
    fprintf(stderr, "xtkutility: EnumerateTouchInstance\n");
    pCallbackFunc(pContext, device_name, 0);
    return 1;
}

void *CreateDevice(const char *szSymbolicName)
{
    fprintf(stderr, "xtkutility: CreateDevice %s\n", szSymbolicName);
    if (szSymbolicName == NULL || strcmp(szSymbolicName, device_name) != 0)
        return NULL;
    device.open = 1;
    return &device;
}

void EnableTouch(void *hDevice, int bEnable)
{
    fprintf(stderr, "xtkutility: EnableTouch %d\n", bEnable);
    if (hDevice == &device)
        device.enabled = bEnable;
}

int CloseDevice(void *hDevice)
{
    fprintf(stderr, "xtkutility: CloseDevice\n");
    if (hDevice != &device)
        return 0;
    device.open = 0;
    device.enabled = 0;
    return 1;
}
