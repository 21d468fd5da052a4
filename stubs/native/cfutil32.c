/* Stand-in for intfcfg\cfutil32.dll, the SICL/VISA IO configuration utility library (mapped to libcfutil32.so
 * by a dllmap). Registry-backed entry points work on the same files as IoRegistry (stubs/IoConfigStore/StoreKey.cs):
 * one directory per key under $IOCONFIG_STORE (default ~/.ioconfig/store), values in its ".values" file as
 * "name=kind:data" lines (kind sz, dword or hex). Name/LU/IRQ/board reservations are in-memory tables; the
 * events (config change, LAN server startup/shutdown, IO Control running, hardware changed) are marker files
 * in $IOCONFIG_STATE (default ~/.ioconfig/state), so several processes agree. Logging goes to
 * $IOCONFIG_STATE/cfutil32.log. */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <ftw.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define PATHN 4096
#define LINEN 8192

/* ---- store paths ---- */
static void home_path(char *out, const char *var, const char *leaf)
{
	const char *v = getenv(var);
	if (v && *v) { snprintf(out, PATHN, "%s", v); return; }
	const char *h = getenv("HOME");
	snprintf(out, PATHN, "%s/.ioconfig/%s", h ? h : ".", leaf);
}

static void mkdirs(const char *path)
{
	char tmp[PATHN];
	snprintf(tmp, sizeof tmp, "%s", path);
	for (char *p = tmp + 1; *p; p++)
		if (*p == '/') { *p = 0; mkdir(tmp, 0777); *p = '/'; }
	mkdir(tmp, 0777);
}

static void decode_name(const char *in, char *out)
{
	while (*in) {
		if (!strncmp(in, "%2F", 3)) { *out++ = '/'; in += 3; }
		else if (!strncmp(in, "%2E", 3)) { *out++ = '.'; in += 3; }
		else if (!strncmp(in, "%25", 3)) { *out++ = '%'; in += 3; }
		else *out++ = *in++;
	}
	*out = 0;
}

static void encode_name(const char *in, char *out)
{
	if (*in == '.') { strcpy(out, "%2E"); out += 3; in++; }
	for (; *in; in++) {
		if (*in == '%') { strcpy(out, "%25"); out += 3; }
		else if (*in == '/') { strcpy(out, "%2F"); out += 3; }
		else *out++ = *in;
	}
	*out = 0;
}

/* Finds the subdirectory of dir named name (case-insensitive); 1 when found. */
static int find_child(const char *dir, const char *name, char *out)
{
	DIR *d = opendir(dir);
	struct dirent *e;
	char dec[PATHN];
	int found = 0;
	if (!d) return 0;
	while (!found && (e = readdir(d)) != NULL) {
		if (e->d_name[0] == '.') continue;
		decode_name(e->d_name, dec);
		if (!strcasecmp(dec, name)) {
			struct stat st;
			snprintf(out, PATHN, "%s/%s", dir, e->d_name);
			found = stat(out, &st) == 0 && S_ISDIR(st.st_mode);
		}
	}
	closedir(d);
	return found;
}

/* Resolves a key path "A\B" below the root; creates missing keys when create is set. 1 when the key exists. */
static int key_path(const char *rel, int create, char *out)
{
	char dir[PATHN], part[PATHN], enc[PATHN * 3];
	home_path(dir, "IOCONFIG_STORE", "store");
	if (create) mkdirs(dir);
	while (rel && *rel) {
		size_t n = strcspn(rel, "\\");
		if (n > 0) {
			snprintf(part, sizeof part, "%.*s", (int)n, rel);
			if (!find_child(dir, part, out)) {
				if (!create) return 0;
				encode_name(part, enc);
				snprintf(out, PATHN, "%s/%s", dir, enc);
				if (mkdir(out, 0777) != 0 && errno != EEXIST) return 0;
			}
			strcpy(dir, out);
		}
		rel += n;
		if (*rel) rel++;
	}
	strcpy(out, dir);
	return 1;
}

/* ---- value files ---- */
static void unescape(const char *in, size_t len, char *out)
{
	for (size_t i = 0; i < len; i++) {
		if (in[i] == '\\' && i + 1 < len) {
			char c = in[++i];
			*out++ = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c;
		} else *out++ = in[i];
	}
	*out = 0;
}

static void escape(const char *in, int is_name, char *out)
{
	for (; *in; in++) {
		if (*in == '\\') { *out++ = '\\'; *out++ = '\\'; }
		else if (*in == '\n') { *out++ = '\\'; *out++ = 'n'; }
		else if (*in == '\r') { *out++ = '\\'; *out++ = 'r'; }
		else if (*in == '=' && is_name) { *out++ = '\\'; *out++ = 'e'; }
		else *out++ = *in;
	}
	*out = 0;
}

/* Splits a value line into name, kind and data; 1 on success. */
static int parse_line(char *line, char *name, char *kind, char *data)
{
	line[strcspn(line, "\n")] = 0;
	char *eq = strchr(line, '=');
	char *colon = eq ? strchr(eq, ':') : NULL;
	if (!colon) return 0;
	unescape(line, eq - line, name);
	snprintf(kind, 16, "%.*s", (int)(colon - eq - 1), eq + 1);
	unescape(colon + 1, strlen(colon + 1), data);
	return 1;
}

/* Reads value number index (or the value named name when name_in is set); 1 when found. */
static int read_value(const char *key, const char *name_in, int index, char *name, char *kind, char *data)
{
	char file[PATHN + 16], line[LINEN];
	snprintf(file, sizeof file, "%s/.values", key);
	FILE *f = fopen(file, "r");
	int found = 0, i = 0;
	if (!f) return 0;
	while (!found && fgets(line, sizeof line, f))
		if (parse_line(line, name, kind, data))
			found = name_in ? !strcasecmp(name, name_in) : i++ == index;
	fclose(f);
	return found;
}

/* Replaces (kind != NULL) or deletes (kind == NULL) a value; returns 1 when the file was changed. */
static int write_value(const char *key, const char *name_in, const char *kind_in, const char *data_in)
{
	char file[PATHN + 16], tmp[PATHN + 16], line[LINEN], name[LINEN], kind[16], data[LINEN], en[LINEN * 2], ed[LINEN * 2];
	int done = 0;
	snprintf(file, sizeof file, "%s/.values", key);
	snprintf(tmp, sizeof tmp, "%s/.values.ntmp", key);
	FILE *in = fopen(file, "r"), *out = fopen(tmp, "w");
	if (!out) { if (in) fclose(in); return 0; }
	while (in && fgets(line, sizeof line, in)) {
		if (!parse_line(line, name, kind, data)) continue;
		if (!strcasecmp(name, name_in)) {
			done = 1;
			if (!kind_in) continue;
			snprintf(kind, sizeof kind, "%s", kind_in);
			snprintf(data, sizeof data, "%s", data_in);
		}
		escape(name, 1, en); escape(data, 0, ed);
		fprintf(out, "%s=%s:%s\n", en, kind, ed);
	}
	if (!done && kind_in) {
		escape(name_in, 1, en); escape(data_in, 0, ed);
		fprintf(out, "%s=%s:%s\n", en, kind_in, ed);
		done = 1;
	}
	if (in) fclose(in);
	fclose(out);
	rename(tmp, file);
	return done;
}

static int rm_entry(const char *p, const struct stat *s, int flag, struct FTW *f)
{
	(void)s; (void)flag; (void)f;
	return remove(p);
}

/* ---- state files and log ---- */
static void state_file(char *out, const char *leaf)
{
	char dir[PATHN];
	home_path(dir, "IOCONFIG_STATE", "state");
	mkdirs(dir);
	snprintf(out, PATHN, "%s/%s", dir, leaf);
}

static void set_state(const char *leaf, int on)
{
	char p[PATHN];
	state_file(p, leaf);
	if (on) { FILE *f = fopen(p, "w"); if (f) fclose(f); }
	else unlink(p);
}

static int state_is_set(const char *leaf)
{
	char p[PATHN];
	state_file(p, leaf);
	return access(p, F_OK) == 0;
}

/* Waits up to ms for a state file; 1 when set. */
static int wait_state(const char *leaf, int ms)
{
	for (;;) {
		if (state_is_set(leaf)) return 1;
		if (ms <= 0) return 0;
		usleep(10000);
		ms -= 10;
	}
}

static void log_line(const char *what, const char *a, const char *b)
{
	char p[PATHN];
	state_file(p, "cfutil32.log");
	FILE *f = fopen(p, "a");
	if (!f) return;
	fprintf(f, "%ld %s: %s%s%s\n", (long)time(NULL), what, a ? a : "", b ? " | " : "", b ? b : "");
	fclose(f);
}

#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102

/* ---- registry-backed entry points ---- */
int read_sicl_config(const char *section, const char *value, const char *def, char *buf, unsigned size)
{
	char key[PATHN], name[LINEN], kind[16], data[LINEN];
	int found = key_path(section, 0, key) && read_value(key, value, 0, name, kind, data);
	if (!found) { snprintf(buf, size, "%s", def ? def : ""); return 0; }
	snprintf(buf, size, "%s", data);
	return (int)strlen(buf) + 1;
}

int read_sicl_config_int(const char *section, const char *value, int def)
{
	char key[PATHN], name[LINEN], kind[16], data[LINEN];
	if (!key_path(section, 0, key) || !read_value(key, value, 0, name, kind, data)) return def;
	if (!strcmp(kind, "hex")) {
		unsigned v = 0;
		for (int i = (int)strlen(data) / 2 - 1; i >= 0 && i < 4; i--) {
			unsigned b;
			sscanf(data + 2 * i, "%2x", &b);
			v = (v << 8) | b;
		}
		return (int)v;
	}
	return (int)strtol(data, NULL, 0);
}

int update_sicl_config(const char *section, const char *value, const char *str)
{
	char key[PATHN];
	return key_path(section, 1, key) && write_value(key, value, "sz", str ? str : "");
}

int update_sicl_config2(const char *section, const char *value, int type, const unsigned char *bytes, int size)
{
	char key[PATHN], data[LINEN];
	if (!key_path(section, 1, key)) return 0;
	if (type == 4 && size >= 4) {
		snprintf(data, sizeof data, "%d", (int)(bytes[0] | bytes[1] << 8 | bytes[2] << 16 | (unsigned)bytes[3] << 24));
		return write_value(key, value, "dword", data);
	}
	if (type == 3) {
		for (int i = 0; i < size && i < LINEN / 2 - 1; i++) sprintf(data + 2 * i, "%02X", bytes[i]);
		data[2 * (size < 0 ? 0 : size)] = 0;
		return write_value(key, value, "hex", data);
	}
	snprintf(data, sizeof data, "%.*s", size, (const char *)bytes);
	return write_value(key, value, "sz", data);
}

int get_max_cfg_intfs(void) { return 100; }

int get_available_intf_section(char *buf)
{
	char key[PATHN], name[32];
	for (int n = 0; n < get_max_cfg_intfs(); n++) {
		snprintf(name, sizeof name, "INTF%d", n);
		if (!key_path(name, 0, key)) {
			key_path(name, 1, key);
			strcpy(buf, name);
			return 1;
		}
	}
	buf[0] = 0;
	return 0;
}

int generic_delete_interface_entry(const char *section)
{
	char key[PATHN];
	if (!section || !*section || !key_path(section, 0, key)) return 0;
	return nftw(key, rm_entry, 16, FTW_DEPTH | FTW_PHYS) == 0;
}

static int get_alias(const char *keyname, int index, char *alias, int *alen, char *target, int *tlen)
{
	char key[PATHN], name[LINEN], kind[16], data[LINEN];
	if (!key_path(keyname, 0, key) || !read_value(key, NULL, index, name, kind, data)) return 0;
	snprintf(alias, *alen, "%s", name);
	snprintf(target, *tlen, "%s", data);
	*alen = (int)strlen(alias);
	*tlen = (int)strlen(target);
	return 1;
}

int get_sicl_alias(int i, char *a, int *al, char *t, int *tl) { return get_alias("Devices", i, a, al, t, tl); }
int get_visa_alias(int i, char *a, int *al, char *t, int *tl) { return get_alias("VisaDevices", i, a, al, t, tl); }

static int unalias(const char *keyname, const char *alias, char *buf, int max)
{
	char key[PATHN], name[LINEN], kind[16], data[LINEN];
	if (!key_path(keyname, 0, key) || !read_value(key, alias, 0, name, kind, data)) return 0;
	snprintf(buf, max, "%s", data);
	return 1;
}

int unalias_sicl_name(const char *alias, char *buf, int max) { return unalias("Devices", alias, buf, max); }
int unalias_visa_name(const char *alias, char *buf, int max) { return unalias("VisaDevices", alias, buf, max); }

int update_alias_name(const char *alias, const char *sicl, const char *visa)
{
	char key[PATHN];
	if (!alias || !*alias) return 0;
	key_path("Devices", 1, key);
	write_value(key, alias, sicl && *sicl ? "sz" : NULL, sicl ? sicl : "");
	key_path("VisaDevices", 1, key);
	write_value(key, alias, visa && *visa ? "sz" : NULL, visa ? visa : "");
	return 1;
}

int get_version(void) { return read_sicl_config_int("", "Version", 0); }

/* ---- reservation tables ---- */
#define TABN 256
static char *s_sicl[TABN], *s_visa[TABN];
static int s_lu[TABN], s_irq[TABN], s_board[TABN], n_lu, n_irq, n_board;

static int name_index(char **tab, const char *name)
{
	for (int i = 0; i < TABN; i++) if (tab[i] && !strcasecmp(tab[i], name)) return i;
	return -1;
}
static int name_assign(char **tab, const char *name)
{
	if (!name || !*name || name_index(tab, name) >= 0) return 0;
	for (int i = 0; i < TABN; i++) if (!tab[i]) { tab[i] = strdup(name); return 1; }
	return 0;
}
static int name_unassign(char **tab, const char *name)
{
	int i = name_index(tab, name);
	if (i < 0) return 0;
	free(tab[i]); tab[i] = NULL;
	return 1;
}
static int num_index(const int *tab, int n, int v)
{
	for (int i = 0; i < n; i++) if (tab[i] == v) return i;
	return -1;
}
static int num_assign(int *tab, int *n, int v)
{
	if (num_index(tab, *n, v) >= 0 || *n >= TABN) return 0;
	tab[(*n)++] = v;
	return 1;
}
static int num_unassign(int *tab, int *n, int v)
{
	int i = num_index(tab, *n, v);
	if (i < 0) return 0;
	tab[i] = tab[--*n];
	return 1;
}
static void clear_tables(void)
{
	for (int i = 0; i < TABN; i++) { free(s_sicl[i]); free(s_visa[i]); s_sicl[i] = s_visa[i] = NULL; }
	n_lu = n_irq = n_board = 0;
}

int valid_sicl_name(const char *name)
{
	size_t n = name ? strlen(name) : 0;
	if (n == 0 || n > 32 || !strncasecmp(name, "cfgu_", 5)) return 0;
	if (!((name[0] >= 'a' && name[0] <= 'z') || (name[0] >= 'A' && name[0] <= 'Z'))) return 0;
	for (size_t i = 0; i < n; i++)
		if (!(name[i] == '_' || (name[i] >= '0' && name[i] <= '9') || (name[i] >= 'a' && name[i] <= 'z') || (name[i] >= 'A' && name[i] <= 'Z'))) return 0;
	return 1;
}
int interface_name_available(const char *n) { return valid_sicl_name(n) && name_index(s_sicl, n) < 0; }
int assign_interface_name(const char *n) { return name_assign(s_sicl, n); }
int unassign_interface_name(const char *n) { return name_unassign(s_sicl, n); }
int visa_interface_name_available(const char *n) { return n && *n && name_index(s_visa, n) < 0; }
int assign_visa_interface_name(const char *n) { return name_assign(s_visa, n); }
int unassign_visa_interface_name(const char *n) { return name_unassign(s_visa, n); }
int lu_available(int lu) { return lu >= 0 && num_index(s_lu, n_lu, lu) < 0; }
int assign_lu(int lu) { return lu >= 0 && num_assign(s_lu, &n_lu, lu); }
int unassign_lu(int lu) { return num_unassign(s_lu, &n_lu, lu); }
int irq_available(int irq) { return irq == 0 || num_index(s_irq, n_irq, irq) < 0; }
int assign_irq(int irq) { return irq == 0 || num_assign(s_irq, &n_irq, irq); }
void unassign_irq(int irq) { num_unassign(s_irq, &n_irq, irq); }
int boardNumber_available(int b) { return b >= 0 && num_index(s_board, n_board, b) < 0; }
int assign_boardNumber(int b) { return b >= 0 && num_assign(s_board, &n_board, b); }
int unassign_boardNumber(int b) { return num_unassign(s_board, &n_board, b); }

int initialize_dll(void) { clear_tables(); return 1; }
void uninitialize_dll(void) { clear_tables(); }
void get_reg_rsrc_info(void) { }
void initialize_resource_info(void) { }
void uninitialize_resource_info(void) { clear_tables(); }
/* The VISA interface needs no extra set-up here (no wrapper libraries to prepare). */
void setup_visa_intf(int hwnd, const char *section) { (void)hwnd; (void)section; }

struct status_entry { char section[64]; char driver[64]; int valid; struct status_entry *next; };
static struct status_entry *s_status;
void *add_config_status_entry(const char *section, const char *driver, int valid)
{
	for (struct status_entry *e = s_status; e; e = e->next)
		if (!strcasecmp(e->section, section)) return e;
	struct status_entry *e = calloc(1, sizeof *e);
	snprintf(e->section, sizeof e->section, "%s", section);
	snprintf(e->driver, sizeof e->driver, "%s", driver);
	e->valid = valid;
	e->next = s_status;
	s_status = e;
	return e;
}

/* ---- locks, events, state ---- */
static int s_io_lock, s_ace_lock;
static int take_lock(int *lock, int value, int ms)
{
	for (;;) {
		if (!value) { *lock = 0; return 1; }
		if (!*lock) { *lock = 1; return 1; }
		if (ms <= 0) return 0;
		usleep(10000);
		ms -= 10;
	}
}
int io_config_lock(int v) { return take_lock(&s_io_lock, v, 0); }
int io_config_lock_wait(int v, int ms) { return take_lock(&s_io_lock, v, ms); }
int ace_lock(int v) { return take_lock(&s_ace_lock, v, 0); }
int ace_lock_wait(int v, int ms) { return take_lock(&s_ace_lock, v, ms); }
int is_ace_locked(void) { return s_ace_lock; }

int hw_resource_changed(void) { return state_is_set("hwchanged"); }
void mark_hw_resource_changed(void) { set_state("hwchanged", 1); }
void setConfigChangeEvent(void) { set_state("configchange", 1); }
void resetConfigChangeEvent(void) { set_state("configchange", 0); }
int synch_config(void)
{
	set_state("hwchanged", 0);
	setConfigChangeEvent();
	resetConfigChangeEvent();
	return 1;
}
int configChangeWait(int ms) { return wait_state("configchange", ms) ? WAIT_OBJECT_0 : WAIT_TIMEOUT; }
void setLanServerStartupEvent(void) { set_state("lanserver_startup", 1); set_state("lanserver_shutdown", 0); }
void resetLanServerStartupEvent(void) { set_state("lanserver_startup", 0); }
void setLanServerShutdownEvent(void) { set_state("lanserver_shutdown", 1); set_state("lanserver_startup", 0); }
void resetLanServerShutdownEvent(void) { set_state("lanserver_shutdown", 0); }
int lanServerStartupWait(int ms) { return wait_state("lanserver_startup", ms) ? WAIT_OBJECT_0 : WAIT_TIMEOUT; }
int lanServerShutdownWait(int ms) { return wait_state("lanserver_shutdown", ms) ? WAIT_OBJECT_0 : WAIT_TIMEOUT; }
int lanServerRunningWait(int ms) { return wait_state("lanserver_startup", ms) ? 1 : WAIT_TIMEOUT; }
int ioControlRunningWait(int ms) { return wait_state("iocontrol_running", ms) ? 1 : WAIT_TIMEOUT; }
int lanServerStartupShutdownWait(int ms)
{
	for (;;) {
		if (state_is_set("lanserver_startup") || state_is_set("lanserver_shutdown")) return WAIT_OBJECT_0;
		if (ms <= 0) return WAIT_TIMEOUT;
		usleep(10000);
		ms -= 10;
	}
}
void do_visa_start_stuff(const char *cmd) { log_line("do_visa_start_stuff", cmd, NULL); }
void do_visa_end_stuff(void *hwnd) { (void)hwnd; synch_config(); }

/* ---- config event queue ---- */
struct msg { char *text; struct msg *next; };
static struct msg *q_head, *q_tail;
static int q_count;
static pthread_mutex_t q_mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t q_cv = PTHREAD_COND_INITIALIZER;

int ConfigEventQueue_initialize(void) { return 1; }
void ConfigEventQueue_flush(void)
{
	pthread_mutex_lock(&q_mu);
	while (q_head) { struct msg *m = q_head; q_head = m->next; free(m->text); free(m); }
	q_tail = NULL; q_count = 0;
	pthread_mutex_unlock(&q_mu);
}
void ConfigEventQueue_uninitialize(void) { ConfigEventQueue_flush(); }
int ConfigEventQueue_getCount(void) { return q_count; }
int ConfigEventQueue_writeMessage(const char *text)
{
	struct msg *m = calloc(1, sizeof *m);
	m->text = strdup(text ? text : "");
	pthread_mutex_lock(&q_mu);
	if (q_tail) q_tail->next = m; else q_head = m;
	q_tail = m; q_count++;
	pthread_cond_signal(&q_cv);
	pthread_mutex_unlock(&q_mu);
	return 1;
}
int ConfigEventQueue_readMessageBlock(char *buf, int n, int ms)
{
	struct timespec until;
	clock_gettime(CLOCK_REALTIME, &until);
	until.tv_sec += ms / 1000;
	until.tv_nsec += (long)(ms % 1000) * 1000000L;
	if (until.tv_nsec >= 1000000000L) { until.tv_sec++; until.tv_nsec -= 1000000000L; }
	pthread_mutex_lock(&q_mu);
	while (!q_head && ms > 0 && pthread_cond_timedwait(&q_cv, &q_mu, &until) == 0) { }
	struct msg *m = q_head;
	if (m) { q_head = m->next; if (!q_head) q_tail = NULL; q_count--; }
	pthread_mutex_unlock(&q_mu);
	if (n > 0) buf[0] = 0;
	if (!m) return 1;
	snprintf(buf, n, "%s", m->text);
	free(m->text); free(m);
	return 1;
}
int ConfigEventQueue_readMessage(char *buf, int n) { return ConfigEventQueue_readMessageBlock(buf, n, 0); }

/* ---- logging and the third-party GPIB library ---- */
void showBalloonTip(const char *message, const char *caption, int level)
{
	char lv[16];
	snprintf(lv, sizeof lv, "level %d", level);
	log_line(lv, caption, message);
}
void siclLog(const char *message) { log_line("siclLog", message, NULL); }
int installKernelDriver(const char *inf, const char *hwid) { log_line("installKernelDriver", inf, hwid); return 1; }

/* A third-party GPIB board is a hardware-file line "GPIB ... ThirdParty=1 BoardNumber=<n> Copyright=<text>". */
static int third_party_board(int board, char *copyright, size_t n)
{
	char path[PATHN], line[LINEN], want[32];
	home_path(path, "IOCONFIG_HARDWARE", "hardware.txt");
	FILE *f = fopen(path, "r");
	int found = 0;
	if (!f) return 0;
	snprintf(want, sizeof want, "BoardNumber=%d", board);
	while (!found && fgets(line, sizeof line, f)) {
		line[strcspn(line, "\r\n")] = 0;
		if (strncasecmp(line, "GPIB", 4) || !strstr(line, "ThirdParty=1")) continue;
		char *b = strstr(line, want);
		if (board >= 0 && !(b && (b[strlen(want)] == 0 || b[strlen(want)] == '\t' || b[strlen(want)] == ' '))) continue;
		found = 1;
		char *c = strstr(line, "Copyright=");
		if (copyright) snprintf(copyright, n, "%.*s", c ? (int)strcspn(c + 10, "\t") : 0, c ? c + 10 : "");
	}
	fclose(f);
	return found;
}
static int s_third_party_loaded;
int doesNonAgilent488BoardExist(int board) { return third_party_board(board, NULL, 0); }
void loadNonAgilent488Library(void) { s_third_party_loaded = third_party_board(-1, NULL, 0); }
void unloadNonAgilent488Library(void) { s_third_party_loaded = 0; }
char *getNonAgilent488LibraryCopyrightString(void)
{
	char text[LINEN] = "";
	if (s_third_party_loaded) third_party_board(-1, text, sizeof text);
	return strdup(text);
}
