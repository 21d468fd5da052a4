/* Stand-in for the two Kernel32.dll entry points IocUtility declares (mapped to libkernel32stub.so by a dllmap):
 * GetSystemWow64Directory (ANSI) gives the 32-bit system directory, $IOCONFIG_SYSWOW64 or "SysWOW64" (beside
 * the current directory, which Mono uses as the system directory); GetPrivateProfileStringW reads a value from
 * an INI file with UTF-16 strings, as Windows does. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wchar;

int GetSystemWow64Directory(char *buffer, unsigned size)
{
	const char *dir = getenv("IOCONFIG_SYSWOW64");
	if (!dir || !*dir) dir = "SysWOW64";
	size_t n = strlen(dir);
	if (!buffer || size <= n) return (int)n + 1;
	memcpy(buffer, dir, n + 1);
	return (int)n;
}

/* UTF-16 -> UTF-8 (BMP only, enough for paths and INI names). */
static void to_utf8(const wchar *in, char *out, size_t max)
{
	size_t o = 0;
	for (; in && *in && o + 4 < max; in++) {
		unsigned c = *in;
		if (c < 0x80) out[o++] = (char)c;
		else if (c < 0x800) { out[o++] = (char)(0xC0 | c >> 6); out[o++] = (char)(0x80 | (c & 0x3F)); }
		else { out[o++] = (char)(0xE0 | c >> 12); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
	}
	out[o] = 0;
}

/* UTF-8 -> UTF-16 into out (capacity n chars incl. terminator); returns chars written without terminator. */
static int to_utf16(const char *in, wchar *out, int n)
{
	int o = 0;
	const unsigned char *s = (const unsigned char *)in;
	while (*s && o < n - 1) {
		unsigned c = *s++;
		if (c >= 0xE0 && s[0] && s[1]) { c = (c & 0x0F) << 12 | (s[0] & 0x3F) << 6 | (s[1] & 0x3F); s += 2; }
		else if (c >= 0xC0 && s[0]) { c = (c & 0x1F) << 6 | (s[0] & 0x3F); s++; }
		out[o++] = (wchar)c;
	}
	out[o] = 0;
	return o;
}

static char *trim(char *s)
{
	while (*s == ' ' || *s == '\t') s++;
	char *e = s + strlen(s);
	while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
	return s;
}

int GetPrivateProfileStringW(const wchar *app, const wchar *key, const wchar *def, wchar *ret, int size, const wchar *file)
{
	char a[1024], k[1024], path[4096], line[4096];
	int in_section = 0;
	if (!ret || size <= 0) return 0;
	to_utf8(app, a, sizeof a);
	to_utf8(key, k, sizeof k);
	to_utf8(file, path, sizeof path);
	for (char *p = path; *p; p++) if (*p == '\\') *p = '/';
	FILE *f = fopen(path, "r");
	while (f && fgets(line, sizeof line, f)) {
		char *l = trim(line);
		if (*l == ';' || *l == '#' || !*l) continue;
		if (*l == '[') {
			char *e = strchr(l, ']');
			if (e) *e = 0;
			in_section = !strcasecmp(trim(l + 1), a);
			continue;
		}
		char *eq = strchr(l, '=');
		if (!in_section || !eq) continue;
		*eq = 0;
		if (!strcasecmp(trim(l), k)) {
			fclose(f);
			return to_utf16(trim(eq + 1), ret, size);
		}
	}
	if (f) fclose(f);
	char d[4096];
	to_utf8(def, d, sizeof d);
	return to_utf16(d, ret, size);
}
