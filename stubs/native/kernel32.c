/*
 * Stand-in for the one Windows kernel32.dll function the code calls, GetPrivateProfileStringA, built by
 * gcc into libkernel32.so (reached through the dllmap in ZALRIVO.WiringCheck.PcdFile.dll.config).
 * Reads an INI file: "[section]" lines, "key=value" lines, ';' or '#' comment lines; section and key
 * are compared case-insensitively, blanks around them and the value are cut, and one pair of quotes
 * around the value is dropped. A NULL key returns the section's keys, a NULL section the section
 * names (each 0-terminated, the list ended by a second 0). The default is returned (blanks cut) when
 * the file, the section or the key is missing. At most size-1 characters are copied; returns the count.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    size_t n = strlen(s);
    while (n && isspace((unsigned char)s[n - 1])) s[--n] = 0;
    return s;
}

static uint32_t copy_out(char *out, uint32_t size, const char *v)
{
    if (!out || !size) return 0;
    size_t n = strlen(v);
    if (n > size - 1) n = size - 1;
    memcpy(out, v, n);
    out[n] = 0;
    return (uint32_t)n;
}

/* Appends a 0-terminated name to a double-0 list; stops when full. */
static void add_name(char *out, uint32_t size, uint32_t *pos, const char *name)
{
    size_t n = strlen(name);
    if (size < 2 || *pos + n + 2 > size) return;
    memcpy(out + *pos, name, n + 1);
    *pos += (uint32_t)n + 1;
    out[*pos] = 0;
}

uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def,
                                  char *out, uint32_t size, const char *file)
{
    char defbuf[1024];
    snprintf(defbuf, sizeof defbuf, "%s", def ? def : "");
    const char *fallback = trim(defbuf);
    FILE *f = file ? fopen(file, "r") : NULL;
    uint32_t pos = 0;
    if (out && size) out[0] = 0;
    if (!section || !key) {
        if (out && size > 1) out[1] = 0;
        if (!f) return 0;
    } else if (!f) {
        return copy_out(out, size, fallback);
    }
    char line[4096];
    int in = 0;
    while (fgets(line, sizeof line, f)) {
        char *s = trim(line);
        if (*s == ';' || *s == '#' || !*s) continue;
        if (*s == '[') {
            char *e = strchr(s, ']');
            if (!e) continue;
            *e = 0;
            char *name = trim(s + 1);
            in = section && !strcasecmp(name, section);
            if (!section) add_name(out, size, &pos, name);
            continue;
        }
        if (!in) continue;
        char *eq = strchr(s, '=');
        if (eq) *eq = 0;
        char *k = trim(s);
        if (!key) { add_name(out, size, &pos, k); continue; }
        if (!eq || strcasecmp(k, key)) continue;
        char *v = trim(eq + 1);
        size_t n = strlen(v);
        if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v[n - 1] = 0; v++; }
        fclose(f);
        return copy_out(out, size, v);
    }
    fclose(f);
    if (!section || !key) return pos;
    return copy_out(out, size, fallback);
}
