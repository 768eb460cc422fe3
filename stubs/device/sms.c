/* Stand-in for the device's sms.dll (not the real device): the device's number comes from
 * DEVICE_NUMBER; without it the call fails, as on a device that has none. */
#include "device.h"

#define E_FAIL 0x80004005L
#define ADDRESS_NATIONAL 2
#define MAX_ADDRESS 256

/* Fills a 4-byte address type, then the number in UTF-16 with its terminating zero. */
intptr_t SmsGetPhoneNumber(uint8_t *address)
{
    const char *number = device_setting("DEVICE_NUMBER");
    if (!number)
        return E_FAIL;
    int32_t type = ADDRESS_NATIONAL;
    memcpy(address, &type, sizeof type);
    uint16_t *text = (uint16_t *)(address + sizeof type);
    size_t i = 0;
    for (; number[i] && i < MAX_ADDRESS - 1; i++)
        text[i] = (unsigned char)number[i];
    text[i] = 0;
    return 0;
}
