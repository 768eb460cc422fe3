/* Stand-in for the device's coredll.dll (not the real device): the screen calls do nothing, as
 * there is no device screen here, and the model name comes from DEVICE_MODEL. */
#include "device.h"

#define SPI_GETOEMINFO 258

void *GetDC(void *hwnd) { return (void *)1; }

int ReleaseDC(void *hwnd, void *hdc) { return 1; }

/* No device screen: the destination keeps what it had. */
int BitBlt(void *dst, int x, int y, int width, int height, void *src, int srcX, int srcY, uint32_t rop) { return 1; }

/* Mono hands the StringBuilder over as a UTF-8 buffer of size chars. */
int SystemParametersInfo(int action, int size, char *value, int winIni)
{
    const char *model = device_setting("DEVICE_MODEL");
    if (action != SPI_GETOEMINFO || !model || size <= 0)
        return 0;
    strncpy(value, model, size - 1);
    value[size - 1] = 0;
    return 1;
}

typedef struct {
    uint32_t cbSize, fMask;
    void *hwnd;
    const uint16_t *lpVerb, *lpFile, *lpParameters, *lpDirectory;
    int nShow;
    void *hInstApp, *lpIDList, *lpClass, *hkeyClass;
    uint32_t dwHotKey;
    void *hIcon, *hProcess;
} SHELLEXECUTEINFO;

int ShellExecuteEx(SHELLEXECUTEINFO *info)
{
    fputs("coredll: ShellExecuteEx verb=", stderr);
    print_utf16(info->lpVerb);
    fputs(" file=", stderr);
    print_utf16(info->lpFile);
    fputc('\n', stderr);
    return 1;
}
