/* Stand-in for agModInst.dll, the PXI resource library of the PXI resource manager (mapped to libagModInst.so by a
 * dllmap). It serves every entry point ModInstDiscovery calls from a PXI topology file named by $IOCONFIG_PXI_TOPOLOGY
 * (see stubs/pxi-topology.txt): its chassis, modules and the trigger reservations and routes already in force. The
 * file is read again when its name or its modification time changes. Trigger state is kept per chassis, trigger line
 * (0..7) and bus segment (1..number of segments): reservation bits and the route driving each segment (its source
 * segment and bits), static (1) and dynamic (2) apart. Rules: a reserved segment and a segment in a route exclude
 * each other; a route joins two adjacent segments, may not reverse a route on the same bridge and may not drive a
 * segment another source already drives; removing a route frees the bridge in either direction. Could-set answers
 * by these rules; transactions work on a copy of one chassis's table and apply it on commit.
 * Status: 0 = success for routing/reservation calls, > 0 = success for the info calls. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define LINES 8
#define MAX_BUS 8
#define MAX_CHASSIS 16
#define MAX_MODULES 128
#define MAX_TXN 16
#define ST_OK 0
#define ST_BAD_ARG -1
#define ST_CONFLICT -2

/* Same layout as the C# structs ModInstDeviceInfoStruct, ModInstChassisInfoStruct, ModInstTrigInfoStruct. */
typedef struct {
	int structSize, intfNumber, busNumber, devNumber, funcNumber, chassisNumber, slotNumber, manufId, modelCode;
	int isAgilentDev, isManualConfig, driverInstalled, isSimulated;
	char manufName[128], modelName[128];
} DevInfo;
typedef struct {
	int structSize, intfNumber, chassisNumber;
	char slotList[256], triggerBusList[64], triggerSlotList[256];
} ChassisInfo;
typedef struct { int structSize, intfNumber, chassisNumber; } TrigInfo;

typedef struct {
	int reserve[LINES][MAX_BUS + 1];	/* reservation bits of each segment */
	int route[LINES][MAX_BUS + 1];		/* bits of the route driving each segment */
	int source[LINES][MAX_BUS + 1];		/* source segment of that route */
} TrigTable;
typedef struct { ChassisInfo info; int buses; TrigTable trig; } Chassis;
typedef struct { int chassisNumber; TrigTable trig; } Txn;

static Chassis g_chassis[MAX_CHASSIS];
static DevInfo g_dev[MAX_MODULES];
static int g_nchassis, g_ndev, g_show = 1, g_loaded, g_gen, g_seen;
static char g_path[1024];
static struct timespec g_mtime;
static Txn *g_txn[MAX_TXN];

/* Value of key=value (quotes allowed) in a line, or NULL. */
static const char *field(const char *line, const char *key, char *out, size_t max)
{
	size_t kl = strlen(key);
	for (const char *p = line; (p = strstr(p, key)) != NULL; p += kl) {
		if ((p != line && p[-1] != ' ' && p[-1] != '\t') || p[kl] != '=') continue;
		p += kl + 1;
		char end = ' ';
		if (*p == '"') { end = '"'; p++; }
		size_t n = 0;
		while (*p && *p != end && *p != '\n' && *p != '\r' && (end == '"' || *p != '\t') && n + 1 < max) out[n++] = *p++;
		out[n] = 0;
		return out;
	}
	return NULL;
}

static int ifield(const char *line, const char *key, int def)
{
	char v[64];
	return field(line, key, v, sizeof v) ? (int)strtol(v, NULL, 0) : def;
}

static Chassis *find_chassis(int number)
{
	for (int i = 0; i < g_nchassis; i++)
		if (g_chassis[i].info.chassisNumber == number) return &g_chassis[i];
	return NULL;
}

static void load(const char *path)
{
	g_nchassis = g_ndev = 0;
	g_show = 1;
	memset(g_chassis, 0, sizeof g_chassis);
	FILE *f = path[0] ? fopen(path, "r") : NULL;
	char line[1024], v[256];
	while (f && fgets(line, sizeof line, f)) {
		if (!strncmp(line, "chassis", 7) && g_nchassis < MAX_CHASSIS) {
			Chassis *c = &g_chassis[g_nchassis++];
			c->info.structSize = sizeof(ChassisInfo);
			c->info.intfNumber = ifield(line, "intf", 0);
			c->info.chassisNumber = ifield(line, "number", 1);
			if (field(line, "slots", v, sizeof v)) snprintf(c->info.slotList, sizeof c->info.slotList, "%s", v);
			if (field(line, "buses", v, sizeof v)) snprintf(c->info.triggerBusList, sizeof c->info.triggerBusList, "%s", v);
			if (field(line, "trigslots", v, sizeof v)) snprintf(c->info.triggerSlotList, sizeof c->info.triggerSlotList, "%s", v);
			c->buses = 1;
			for (const char *p = c->info.triggerBusList; *p; p++) c->buses += (*p == ',');
			if (c->buses > MAX_BUS) c->buses = MAX_BUS;
		} else if (!strncmp(line, "module", 6) && g_ndev < MAX_MODULES) {
			DevInfo *d = &g_dev[g_ndev++];
			memset(d, 0, sizeof *d);
			d->structSize = sizeof(DevInfo);
			d->intfNumber = ifield(line, "intf", 0);
			d->busNumber = ifield(line, "bus", 0);
			d->devNumber = ifield(line, "dev", 0);
			d->funcNumber = ifield(line, "func", 0);
			d->chassisNumber = ifield(line, "chassis", 1);
			d->slotNumber = ifield(line, "slot", -1);
			d->manufId = ifield(line, "manufId", 0);
			d->modelCode = ifield(line, "modelCode", 0);
			d->isAgilentDev = ifield(line, "agilent", 0);
			d->isManualConfig = ifield(line, "manual", 0);
			d->driverInstalled = ifield(line, "driver", 0);
			d->isSimulated = ifield(line, "simulated", 0);
			if (field(line, "manuf", v, sizeof v)) snprintf(d->manufName, sizeof d->manufName, "%s", v);
			if (field(line, "model", v, sizeof v)) snprintf(d->modelName, sizeof d->modelName, "%s", v);
		} else if (!strncmp(line, "reserve", 7) || !strncmp(line, "route", 5)) {
			Chassis *c = find_chassis(ifield(line, "chassis", 1));
			int l = ifield(line, "line", -1), b = ifield(line, "bus", 0), s = ifield(line, "source", 0);
			int bit = (field(line, "kind", v, sizeof v) && !strcmp(v, "dynamic")) ? 2 : 1;
			if (!c || l < 0 || l >= LINES || b < 1 || b > c->buses) continue;
			if (line[2] == 's') c->trig.reserve[l][b] |= bit;
			else if (s >= 1 && s <= c->buses) { c->trig.route[l][b] |= bit; c->trig.source[l][b] = s; }
		} else if (!strncmp(line, "backplane", 9)) {
			g_show = ifield(line, "show", 1);
		}
	}
	if (f) fclose(f);
}

/* (Re)reads the topology when its name or modification time changed. */
static void ensure_loaded(void)
{
	const char *path = getenv("IOCONFIG_PXI_TOPOLOGY");
	struct stat st;
	struct timespec mt = {0, 0};
	if (!path) path = "";
	if (path[0] && stat(path, &st) == 0) mt = st.st_mtim;
	if (g_loaded && !strcmp(path, g_path) && mt.tv_sec == g_mtime.tv_sec && mt.tv_nsec == g_mtime.tv_nsec) return;
	snprintf(g_path, sizeof g_path, "%s", path);
	g_mtime = mt;
	load(path);
	g_loaded = 1;
	g_gen++;
}

/* Chassis, line and bus check; the table and bus count of the chassis. */
static TrigTable *table(int chassis, int line, int bus, int *buses)
{
	ensure_loaded();
	Chassis *c = find_chassis(chassis);
	if (!c || line < 0 || line >= LINES || bus < 1 || bus > c->buses) return NULL;
	*buses = c->buses;
	return &c->trig;
}

static int in_route(TrigTable *t, int n, int l, int b)
{
	return t->route[l][b] || (b > 1 && t->route[l][b - 1] && t->source[l][b - 1] == b)
		|| (b < n && t->route[l][b + 1] && t->source[l][b + 1] == b);
}

static int reserve_rule(TrigTable *t, int n, int l, int b, int bit, int reserve, int apply)
{
	int ok = reserve ? !(t->reserve[l][b] & bit) && !in_route(t, n, l, b) : (t->reserve[l][b] & bit) != 0;
	if (!ok) return ST_CONFLICT;
	if (apply) { if (reserve) t->reserve[l][b] |= bit; else t->reserve[l][b] &= ~bit; }
	return ST_OK;
}

static int route_rule(TrigTable *t, int n, int l, int dest, int src, int bit, int routed, int apply)
{
	if (src < 1 || src > n || (src - dest != 1 && dest - src != 1)) return ST_BAD_ARG;
	if (routed) {
		int ok = !(t->route[l][dest] & bit) && (!t->route[l][dest] || t->source[l][dest] == src)
			&& !(t->route[l][src] && t->source[l][src] == dest) && !t->reserve[l][dest] && !t->reserve[l][src];
		if (!ok) return ST_CONFLICT;
		if (apply) { t->route[l][dest] |= bit; t->source[l][dest] = src; }
		return ST_OK;
	}
	/* Removing frees the bridge between the two segments, whichever way it routes. */
	int d = ((t->route[l][dest] & bit) && t->source[l][dest] == src) ? dest
		: ((t->route[l][src] & bit) && t->source[l][src] == dest) ? src : 0;
	if (!d) return ST_CONFLICT;
	if (apply) { t->route[l][d] &= ~bit; if (!t->route[l][d]) t->source[l][d] = 0; }
	return ST_OK;
}

static int reserve_call(int chassis, int line, int bus, int bit, int reserve, int apply)
{
	int n;
	TrigTable *t = table(chassis, line, bus, &n);
	return t ? reserve_rule(t, n, line, bus, bit, reserve, apply) : ST_BAD_ARG;
}

static int route_call(int chassis, int line, int bus, int source, int bit, int routed, int apply)
{
	int n;
	TrigTable *t = table(chassis, line, bus, &n);
	return t ? route_rule(t, n, line, bus, source, bit, routed, apply) : ST_BAD_ARG;
}

int WaitForIOReady(void) { ensure_loaded(); return g_path[0] && g_mtime.tv_sec ? 1 : 0; }
int ShowPxiBackplaneResources(void) { ensure_loaded(); return g_show; }
int PxiUpdateNeeded(void) { ensure_loaded(); int changed = g_gen != g_seen; g_seen = g_gen; return changed; }
unsigned PxiResourceCount(void) { ensure_loaded(); g_seen = g_gen; return (unsigned)g_ndev; }
unsigned PxiChassisCount(void) { ensure_loaded(); return (unsigned)g_nchassis; }
unsigned PxiTrigInfoCount(void) { ensure_loaded(); return (unsigned)g_nchassis; }

int PxiResourceInfo(unsigned i, DevInfo *out)
{
	ensure_loaded();
	if (i >= (unsigned)g_ndev || !out) return 0;
	*out = g_dev[i];
	return 1;
}

int PxiChassisInfoFromIndex(unsigned i, ChassisInfo *out)
{
	ensure_loaded();
	if (i >= (unsigned)g_nchassis || !out) return 0;
	*out = g_chassis[i].info;
	return 1;
}

int PxiTrigInfoFromIndex(unsigned i, TrigInfo *out)
{
	ensure_loaded();
	if (i >= (unsigned)g_nchassis || !out) return 0;
	out->structSize = sizeof(TrigInfo);
	out->intfNumber = g_chassis[i].info.intfNumber;
	out->chassisNumber = g_chassis[i].info.chassisNumber;
	return 1;
}

int PxiSetTrigRoutingStatic(int c, int l, int b, int s, int r) { return route_call(c, l, b, s, 1, r, 1); }
int PxiCouldSetTrigRoutingStatic(int c, int l, int b, int s, int r) { return route_call(c, l, b, s, 1, r, 0); }
int PxiSetTrigRoutingDynamic(int c, int l, int b, int s, int r) { return route_call(c, l, b, s, 2, r, 1); }
int PxiCouldSetTrigRoutingDynamic(int c, int l, int b, int s, int r) { return route_call(c, l, b, s, 2, r, 0); }
int PxiSetTrigReserveStatic(int c, int l, int b, int r) { return reserve_call(c, l, b, 1, r, 1); }
int PxiCouldSetTrigReserveStatic(int c, int l, int b, int r) { return reserve_call(c, l, b, 1, r, 0); }
int PxiSetTrigReserveDynamic(int c, int l, int b, int r) { return reserve_call(c, l, b, 2, r, 1); }
int PxiCouldSetTrigReserveDynamic(int c, int l, int b, int r) { return reserve_call(c, l, b, 2, r, 0); }

/* The route driving a segment: its source segment and bits (0 = none). */
int PxiGetTrigRoutingState(int c, int l, int b, int *source, int *state)
{
	int n;
	TrigTable *t = table(c, l, b, &n);
	if (!t || !source || !state) return ST_BAD_ARG;
	*state = t->route[l][b];
	*source = t->source[l][b];
	return ST_OK;
}

int PxiGetTrigReserveState(int c, int l, int b, int *state)
{
	int n;
	TrigTable *t = table(c, l, b, &n);
	if (!t || !state) return ST_BAD_ARG;
	*state = t->reserve[l][b];
	return ST_OK;
}

int PxiTransactedTrigInfoStart(int c, void **handle)
{
	ensure_loaded();
	Chassis *ch = find_chassis(c);
	if (!ch || !handle) return ST_BAD_ARG;
	for (int i = 0; i < MAX_TXN; i++) {
		if (g_txn[i]) continue;
		g_txn[i] = malloc(sizeof(Txn));
		g_txn[i]->chassisNumber = c;
		g_txn[i]->trig = ch->trig;
		*handle = g_txn[i];
		return ST_OK;
	}
	return ST_CONFLICT;
}

/* An open transaction's table and bus count, after checking the handle, line and bus. */
static TrigTable *txn_table(void *h, int l, int b, int *buses)
{
	ensure_loaded();
	for (int i = 0; h && i < MAX_TXN; i++) {
		if (g_txn[i] != h) continue;
		Chassis *ch = find_chassis(g_txn[i]->chassisNumber);
		if (!ch || l < 0 || l >= LINES || b < 1 || b > ch->buses) return NULL;
		*buses = ch->buses;
		return &g_txn[i]->trig;
	}
	return NULL;
}

int PxiTransactedTrigInfoEnd(void *h, int commit)
{
	for (int i = 0; h && i < MAX_TXN; i++) {
		if (g_txn[i] != h) continue;
		Chassis *ch = find_chassis(g_txn[i]->chassisNumber);
		if (commit && ch) ch->trig = g_txn[i]->trig;
		free(g_txn[i]);
		g_txn[i] = NULL;
		return (commit && !ch) ? ST_BAD_ARG : ST_OK;
	}
	return ST_BAD_ARG;
}

int PxiTransactedGetRoutingState(void *h, int l, int b, int *source, int *state)
{
	int n;
	TrigTable *t = txn_table(h, l, b, &n);
	if (!t || !source || !state) return ST_BAD_ARG;
	*state = t->route[l][b];
	*source = t->source[l][b];
	return ST_OK;
}

int PxiTransactedCouldSetRoutingStatic(void *h, int l, int b, int s, int r)
{
	int n;
	TrigTable *t = txn_table(h, l, b, &n);
	return t ? route_rule(t, n, l, b, s, 1, r, 0) : ST_BAD_ARG;
}

int PxiTransactedSetRoutingStatic(void *h, int l, int b, int s, int r)
{
	int n;
	TrigTable *t = txn_table(h, l, b, &n);
	return t ? route_rule(t, n, l, b, s, 1, r, 1) : ST_BAD_ARG;
}

int PxiTransactedGetReserveState(void *h, int l, int b, int *state)
{
	int n;
	TrigTable *t = txn_table(h, l, b, &n);
	if (!t || !state) return ST_BAD_ARG;
	*state = t->reserve[l][b];
	return ST_OK;
}

int PxiTransactedCouldSetReserveStatic(void *h, int l, int b, int r)
{
	int n;
	TrigTable *t = txn_table(h, l, b, &n);
	return t ? reserve_rule(t, n, l, b, 1, r, 0) : ST_BAD_ARG;
}

int PxiTransactedSetReserveStatic(void *h, int l, int b, int r)
{
	int n;
	TrigTable *t = txn_table(h, l, b, &n);
	return t ? reserve_rule(t, n, l, b, 1, r, 1) : ST_BAD_ARG;
}
