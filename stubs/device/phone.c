/* Stand-in for the device's phone.dll (not the real device): reports the call it was asked to
 * make. */
#include "device.h"

#define PMCF_PROMPTBEFORECALLING 0x00000002

typedef struct {
    intptr_t cbSize, dwFlags;
    const uint16_t *pszDestAddress, *pszAppName, *pszCalledParty, *pszComment;
} PHONEMAKECALLINFO;

intptr_t PhoneMakeCall(PHONEMAKECALLINFO *info)
{
    fputs("phone: PhoneMakeCall number=", stderr);
    print_utf16(info->pszDestAddress);
    fprintf(stderr, " prompt=%s\n", (info->dwFlags & PMCF_PROMPTBEFORECALLING) ? "yes" : "no");
    return 0;
}
