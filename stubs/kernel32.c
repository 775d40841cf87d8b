/* Stand-in for Windows' kernel32.dll, which can't be had here: only CreateSymbolicLinkW, the one
 * call the tool makes, done with POSIX symlink(). Mono sends the DllImport here through
 * AspNetHost.exe.config. */
#include <stdlib.h>
#include <uchar.h>
#include <unistd.h>

/* Names arrive as UTF-16; the tool passes ASCII, so each unit is kept as one byte. */
static char *narrow(const char16_t *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    char *out = malloc(n + 1);
    for (size_t i = 0; i <= n; i++)
        out[i] = (char)s[i];
    return out;
}

/* The flags (1: a directory link) need nothing here; returns non-zero on success. */
int CreateSymbolicLinkW(const char16_t *link, const char16_t *target, int flags)
{
    char *l = narrow(link);
    char *t = narrow(target);
    int ok = symlink(t, l) == 0;
    free(l);
    free(t);
    return ok;
}
