/* Stand-in for the device's cellcore.dll (not the real device): the SIM's service-provider record
 * holds DEVICE_PROVIDER; without it the record can't be read. */
#include "device.h"

#define E_FAIL 0x80004005L
#define SERVICE_PROVIDER 28486
#define RECORD_TRANSPARENT 1

typedef struct {
    intptr_t cbSize, dwParams, dwRecordType, dwItemCount, dwSize;
} SIMRECORDINFO;

intptr_t SimInitialize(intptr_t flags, void *callback, intptr_t param, void **sim)
{
    *sim = (void *)1;
    return 0;
}

/* The record is a display-condition byte followed by the provider's name. */
intptr_t SimGetRecordInfo(void *sim, intptr_t address, SIMRECORDINFO *info)
{
    const char *provider = device_setting("DEVICE_PROVIDER");
    if (address != SERVICE_PROVIDER || !provider)
        return E_FAIL;
    info->dwRecordType = RECORD_TRANSPARENT;
    info->dwItemCount = 1;
    info->dwSize = 1 + strlen(provider);
    return 0;
}

intptr_t SimReadRecord(void *sim, intptr_t address, intptr_t type, intptr_t index, uint8_t *data, intptr_t size, intptr_t *read)
{
    const char *provider = device_setting("DEVICE_PROVIDER");
    intptr_t length = provider ? 1 + (intptr_t)strlen(provider) : 0;
    if (address != SERVICE_PROVIDER || !provider || size < length)
        return E_FAIL;
    data[0] = 0;
    memcpy(data + 1, provider, length - 1);
    *read = length;
    return 0;
}

intptr_t SimDeinitialize(void *sim) { return 0; }
