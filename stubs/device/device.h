/* Stand-in for the Windows Mobile device's native libraries (not the real device): shared helpers
 * of the small C libraries that Mono loads for coredll, sms, cellcore, phone and MMSLite. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Reads a device setting from the environment; NULL when it is unset or empty. */
static inline const char *device_setting(const char *name)
{
    const char *value = getenv(name);
    return value && *value ? value : NULL;
}

/* Writes a UTF-16 string, as the code's pinned char[] buffers carry it, to standard error. */
static inline void print_utf16(const uint16_t *text)
{
    if (!text) { fputs("(null)", stderr); return; }
    for (; *text; text++) {
        if (*text < 0x80) fputc(*text, stderr);
        else if (*text < 0x800) { fputc(0xC0 | (*text >> 6), stderr); fputc(0x80 | (*text & 0x3F), stderr); }
        else { fputc(0xE0 | (*text >> 12), stderr); fputc(0x80 | ((*text >> 6) & 0x3F), stderr); fputc(0x80 | (*text & 0x3F), stderr); }
    }
}
