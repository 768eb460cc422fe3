/* Stand-in for the device's MMSLite.dll (not the real device): reports the message it was asked to
 * compose and returns success. */
#include "device.h"

/* Mono hands the LPTStr fields over as UTF-8. */
typedef struct {
    uint32_t cbSize, dwFlags;
    const char *pszTo, *pszCc, *pszBcc, *pszSubject, *pszBody, *pszAttachments;
    uint32_t cAttachments;
    const char *pszAccount, *pszMsgClass;
} VZW_MAILCOMPOSEFIELDS;

static int report(const char *entry, const VZW_MAILCOMPOSEFIELDS *f)
{
#define S(s) ((s) ? (s) : "(null)")
    fprintf(stderr, "MMSLite: %s to=%s cc=%s bcc=%s subject=%s body=%s attachments=%s count=%u account=%s class=%s\n",
            entry, S(f->pszTo), S(f->pszCc), S(f->pszBcc), S(f->pszSubject), S(f->pszBody),
            S(f->pszAttachments), f->cAttachments, S(f->pszAccount), S(f->pszMsgClass));
    return 0;
}

int LaunchByCommand(VZW_MAILCOMPOSEFIELDS *fields) { return report("LaunchByCommand", fields); }

int LaunchByCommandVideo(VZW_MAILCOMPOSEFIELDS *fields) { return report("LaunchByCommandVideo", fields); }
