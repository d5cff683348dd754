/* Stand-in for the Windows kernel32 calls that Ini.IniFile imports, GetPrivateProfileString and
 * WritePrivateProfileString, built to libkernel32.so for Mono on Linux. Sections and keys match
 * case-insensitively; a backslash in the path is taken as '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

/* The whole file, NUL-terminated, or NULL when it cannot be read. */
static char *load(const char *path)
{
    char *p = unix_path(path);
    FILE *f = fopen(p, "rb");
    free(p);
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    rewind(f);
    char *buf = malloc(n + 1);
    n = fread(buf, 1, n, f);
    buf[n] = 0;
    fclose(f);
    return buf;
}

static void trim(const char **b, const char **e)
{
    while (*b < *e && isspace((unsigned char)**b)) (*b)++;
    while (*e > *b && isspace((unsigned char)(*e)[-1])) (*e)--;
}

static int same(const char *b, const char *e, const char *s)
{
    return strlen(s) == (size_t)(e - b) && strncasecmp(b, s, e - b) == 0;
}

/* Where the key's line and value lie in buf, and where the section's last line ends. */
struct place { const char *line, *line_end, *value, *value_end, *section_end; };

static void find(const char *buf, const char *section, const char *key, struct place *at)
{
    const char *p = buf;
    int in_section = 0;
    memset(at, 0, sizeof *at);
    while (*p) {
        const char *e = p + strcspn(p, "\n"), *b = p, *t = e, *c;
        trim(&b, &t);
        if (b < t && *b == '[') {
            if (in_section) return;
            if ((c = memchr(b, ']', t - b)) != NULL) {
                const char *nb = b + 1, *ne = c;
                trim(&nb, &ne);
                if ((in_section = same(nb, ne, section))) at->section_end = e;
            }
        } else if (in_section && b < t) {
            at->section_end = e;
            if ((c = memchr(b, '=', t - b)) != NULL) {
                const char *kb = b, *ke = c;
                trim(&kb, &ke);
                if (same(kb, ke, key)) {
                    at->line = p;
                    at->line_end = (e > p && e[-1] == '\r') ? e - 1 : e;
                    at->value = c + 1;
                    at->value_end = t;
                    trim(&at->value, &at->value_end);
                    return;
                }
            }
        }
        p = *e ? e + 1 : e;
    }
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    char *buf = load(path);
    struct place at = { 0 };
    const char *v = def ? def : "", *ve = v + strlen(v);
    if (buf) find(buf, section, key, &at);
    if (at.line) {
        v = at.value;
        ve = at.value_end;
    }
    int n = 0;
    if (size > 0) {
        n = ve - v < size - 1 ? (int)(ve - v) : size - 1;
        memcpy(ret, v, n);
        ret[n] = 0;
    }
    free(buf);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    char *buf = load(path), *p = unix_path(path);
    struct place at;
    if (!buf) buf = strdup("");
    FILE *f = fopen(p, "wb");
    free(p);
    if (!f) {
        free(buf);
        return 0;
    }
    find(buf, section, key, &at);
    if (at.line) {
        fwrite(buf, 1, at.line - buf, f);
        fprintf(f, "%s=%s%s", key, value, at.line_end);
    } else if (at.section_end) {
        fwrite(buf, 1, at.section_end - buf, f);
        fprintf(f, "\n%s=%s%s", key, value, at.section_end);
    } else {
        size_t n = strlen(buf);
        fprintf(f, "%s%s[%s]\n%s=%s\n", buf, n && buf[n - 1] != '\n' ? "\n" : "", section, key, value);
    }
    fclose(f);
    free(buf);
    return 1;
}
