/*
 * Stand-in for Windows' User32.dll, so that MSMTray's own code runs on Linux under Mono. It is
 * not Windows' code: it exports only the functions, names and argument forms that MSMTray's
 * P/Invokes use (MouseSpeed, RawInputPointerDeviceManager, TrayIconFactory).
 *
 * - Mouse speed: SPI_SETMOUSESPEED keeps the speed it is given (1..20), SPI_GETMOUSESPEED writes
 *   it back. It starts at 10.
 * - Raw input: the mice are named by the environment variable USER32_STUB_MICE, one device
 *   interface name per mouse, separated by ';'. Mouse i (counted from 0) has the handle i + 1.
 *   GetRawInputData takes the HRAWINPUT of a WM_INPUT to be the handle of the mouse that moved.
 * - DestroyIcon: under Mono an icon handle is a libgdiplus image that Mono copies when it makes the
 *   Icon, so there is nothing of Windows' to free. It fails only for a null handle.
 *
 * Built by the README's command as libUser32.so, which Mono finds for DllImport("User32.dll").
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint32_t UINT;
typedef uint32_t DWORD;
typedef int BOOL;
typedef void *HANDLE;
typedef uintptr_t WPARAM;

#define SPI_GETMOUSESPEED 0x0070
#define SPI_SETMOUSESPEED 0x0071
#define RIM_TYPEMOUSE 0
#define RID_INPUT 0x10000003
#define RIDI_DEVICENAME 0x20000007
#define RIDEV_INPUTSINK 0x00000100

/* Win32 error codes, handed on through errno (Marshal.GetLastWin32Error under Mono). */
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

typedef struct
{
    uint16_t usUsagePage;
    uint16_t usUsage;
    DWORD dwFlags;
    HANDLE hwndTarget;
} RAWINPUTDEVICE;

typedef struct
{
    HANDLE hDevice;
    DWORD dwType;
} RAWINPUTDEVICELIST;

typedef struct
{
    DWORD dwType;
    DWORD dwSize;
    HANDLE hDevice;
    WPARAM wParam;
} RAWINPUTHEADER;

typedef struct
{
    uint16_t usFlags;
    uint16_t usButtonFlags __attribute__((aligned(4)));
    uint16_t usButtonData;
    uint32_t ulRawButtons;
    int32_t lLastX;
    int32_t lLastY;
    uint32_t ulExtraInformation;
} RAWMOUSE;

typedef struct
{
    RAWINPUTHEADER header;
    RAWMOUSE mouse;
} RAWINPUT;

static UINT mouseSpeed = 10;
static HANDLE registeredWindow = NULL;

/* The name of the mouse with this handle, and its length; NULL when no mouse has it. */
static const char *mouseName(HANDLE device, size_t *length)
{
    const char *mice = getenv("USER32_STUB_MICE");
    uintptr_t index = 0;

    while (mice != NULL && *mice != '\0')
    {
        size_t n = strcspn(mice, ";");
        if (n > 0 && ++index == (uintptr_t)device)
        {
            *length = n;
            return mice;
        }
        mice += n;
        if (*mice == ';')
        {
            mice++;
        }
    }
    return NULL;
}

static UINT mouseCount(void)
{
    size_t length;
    UINT count = 0;
    while (mouseName((HANDLE)(uintptr_t)(count + 1), &length) != NULL)
    {
        count++;
    }
    return count;
}

static UINT fail(int error)
{
    errno = error;
    return (UINT)-1;
}

BOOL SystemParametersInfo(UINT uiAction, UINT uiParam, UINT pvParam, UINT fWinIni)
{
    uintptr_t local = 0;

    if (uiAction == SPI_SETMOUSESPEED && pvParam >= 1 && pvParam <= 20)
    {
        mouseSpeed = pvParam;
        return 1;
    }
    if (uiAction == SPI_GETMOUSESPEED)
    {
        /* The 32-bit program hands its variable's address as a UINT. In a 64-bit process the
           upper half is taken from this stack, where the caller's variable lies too. */
        uintptr_t address = ((uintptr_t)&local & ~(uintptr_t)0xFFFFFFFFu) | pvParam;
        *(UINT *)address = mouseSpeed;
        return 1;
    }
    errno = ERROR_INVALID_PARAMETER;
    return 0;
}

BOOL RegisterRawInputDevices(RAWINPUTDEVICE *pRawInputDevices, UINT uiNumDevices, UINT cbSize)
{
    UINT i;

    if (pRawInputDevices == NULL || cbSize != sizeof(RAWINPUTDEVICE))
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    for (i = 0; i < uiNumDevices; i++)
    {
        /* An input sink needs the window that it sends to. */
        if ((pRawInputDevices[i].dwFlags & RIDEV_INPUTSINK) && pRawInputDevices[i].hwndTarget == NULL)
        {
            errno = ERROR_INVALID_PARAMETER;
            return 0;
        }
        registeredWindow = pRawInputDevices[i].hwndTarget;
    }
    return 1;
}

UINT GetRawInputDeviceList(RAWINPUTDEVICELIST *pRawInputDeviceList, UINT *puiNumDevices, UINT cbSize)
{
    UINT count = mouseCount();
    UINT i;

    if (puiNumDevices == NULL || cbSize != sizeof(RAWINPUTDEVICELIST))
    {
        return fail(ERROR_INVALID_PARAMETER);
    }
    if (pRawInputDeviceList == NULL)
    {
        *puiNumDevices = count;
        return 0;
    }
    if (*puiNumDevices < count)
    {
        *puiNumDevices = count;
        return fail(ERROR_INSUFFICIENT_BUFFER);
    }
    for (i = 0; i < count; i++)
    {
        pRawInputDeviceList[i].hDevice = (HANDLE)(uintptr_t)(i + 1);
        pRawInputDeviceList[i].dwType = RIM_TYPEMOUSE;
    }
    return count;
}

UINT GetRawInputDeviceInfoA(HANDLE hDevice, UINT uiCommand, void *pData, UINT *pcbSize)
{
    size_t length;
    const char *name = mouseName(hDevice, &length);

    if (name == NULL)
    {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (uiCommand != RIDI_DEVICENAME || pcbSize == NULL)
    {
        return fail(ERROR_INVALID_PARAMETER);
    }
    if (pData == NULL)
    {
        *pcbSize = (UINT)length + 1;
        return 0;
    }
    if (*pcbSize < length + 1)
    {
        *pcbSize = (UINT)length + 1;
        return fail(ERROR_INSUFFICIENT_BUFFER);
    }
    memcpy(pData, name, length);
    ((char *)pData)[length] = '\0';
    return (UINT)length + 1;
}

UINT GetRawInputData(HANDLE hRawInput, UINT uiCommand, void *pData, UINT *pcbSize, UINT cbSizeHeader)
{
    size_t length;
    RAWINPUT input;

    if (mouseName(hRawInput, &length) == NULL || registeredWindow == NULL)
    {
        return fail(ERROR_INVALID_HANDLE);
    }
    if (uiCommand != RID_INPUT || pcbSize == NULL || cbSizeHeader != sizeof(RAWINPUTHEADER))
    {
        return fail(ERROR_INVALID_PARAMETER);
    }
    if (pData == NULL)
    {
        *pcbSize = sizeof(RAWINPUT);
        return 0;
    }
    if (*pcbSize < sizeof(RAWINPUT))
    {
        return fail(ERROR_INSUFFICIENT_BUFFER);
    }
    memset(&input, 0, sizeof(input));
    input.header.dwType = RIM_TYPEMOUSE;
    input.header.dwSize = sizeof(RAWINPUT);
    input.header.hDevice = hRawInput;
    memcpy(pData, &input, sizeof(input));
    return sizeof(RAWINPUT);
}

BOOL DestroyIcon(HANDLE hIcon)
{
    if (hIcon == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return 1;
}
