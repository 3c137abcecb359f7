/*
 * Stand-in for Windows' kernel32 under Mono: the two profile (INI file) functions that
 * clsIniFile calls through DllImport("kernel32"), GetPrivateProfileString and
 * WritePrivateProfileString. gcc builds it into libkernel32.so (stubs/kernel32.targets).
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

enum { OTHER, HEADER, ENTRY };

/* The whole file, NUL-ended; a file that cannot be read gives "". */
static char *read_all(const char *path, long *len)
{
    FILE *f = fopen(path, "rb");
    char *text;

    *len = 0;
    if (!f)
        return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(*len + 1);
    *len = (long)fread(text, 1, *len, f);
    text[*len] = 0;
    fclose(f);
    return text;
}

static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start))
        (*start)++;
    while (*end > *start && isspace((unsigned char)(*end)[-1]))
        (*end)--;
}

/* Whether [start, end) is name, ignoring case. */
static int same(const char *start, const char *end, const char *name)
{
    size_t n = (size_t)(end - start);

    return strlen(name) == n && strncasecmp(start, name, n) == 0;
}

/* Splits the line [line, end) into a [name] header or a name=value entry, both trimmed. */
static int parse(const char *line, const char *end, const char **name, const char **name_end,
                 const char **value, const char **value_end)
{
    const char *mark;

    trim(&line, &end);
    if (line == end || *line == ';')
        return OTHER;
    if (*line == '[') {
        if (!(mark = memchr(line, ']', end - line)))
            return OTHER;
        *name = line + 1;
        *name_end = mark;
        trim(name, name_end);
        return HEADER;
    }
    if (!(mark = memchr(line, '=', end - line)))
        return OTHER;
    *name = line;
    *name_end = mark;
    *value = mark + 1;
    *value_end = end;
    trim(name, name_end);
    trim(value, value_end);
    return ENTRY;
}

/* Where the line [line, end) ends, before its "\r\n" or "\n". */
static const char *line_end(const char *line, const char *end)
{
    return end > line && end[-1] == '\r' ? end - 1 : end;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf,
                            int size, const char *path)
{
    long len;
    char *text = read_all(path, &len);
    const char *found = def ? def : "", *found_end = found + strlen(found);
    const char *line, *end, *name, *name_end, *value, *value_end;
    int in_section = 0, hit = 0, n;

    for (line = text; !hit && line < text + len; line = end + 1) {
        if (!(end = memchr(line, '\n', text + len - line)))
            end = text + len;
        switch (parse(line, end, &name, &name_end, &value, &value_end)) {
        case HEADER:
            in_section = same(name, name_end, section);
            break;
        case ENTRY:
            if (in_section && same(name, name_end, key)) {
                found = value;
                found_end = value_end;
                hit = 1;
            }
            break;
        }
    }
    n = (int)(found_end - found);
    if (n > size - 1)
        n = size - 1;
    if (n < 0)
        n = 0;
    if (size > 0) {
        memcpy(buf, found, n);
        buf[n] = 0;
    }
    free(text);
    return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value,
                               const char *path)
{
    long len;
    char *text = read_all(path, &len);
    const char *line, *end, *name, *name_end, *v, *v_end;
    /* The new line goes between cut and resume: over the key's line, after the section's last
       entry, or at the end of the file. */
    const char *cut = text + len, *resume = text + len;
    int in_section = 0, found_section = 0, replaced = 0, ok;
    FILE *f = NULL;

    for (line = text; !replaced && line < text + len; line = end + 1) {
        if (!(end = memchr(line, '\n', text + len - line)))
            end = text + len;
        switch (parse(line, end, &name, &name_end, &v, &v_end)) {
        case HEADER:
            if ((in_section = same(name, name_end, section))) {
                found_section = 1;
                cut = resume = line_end(line, end);
            }
            break;
        case ENTRY:
            if (in_section) {
                replaced = same(name, name_end, key);
                resume = line_end(line, end);
                cut = replaced ? line : resume;
            }
            break;
        }
    }
    if (!(f = fopen(path, "wb"))) {
        free(text);
        return 0;
    }
    fwrite(text, 1, cut - text, f);
    if (replaced)
        fprintf(f, "%s=%s", key, value);
    else if (found_section)
        fprintf(f, "\r\n%s=%s", key, value);
    else
        fprintf(f, "%s[%s]\r\n%s=%s\r\n", len > 0 && text[len - 1] != '\n' ? "\r\n" : "", section,
                key, value);
    fwrite(resume, 1, text + len - resume, f);
    ok = fclose(f) == 0;
    free(text);
    return ok;
}
