/*
 * bluetooth.c - a stand-in for the native Bluetooth library of Windows CE
 * (AlmeLix.Bt.CE.dll, the CTXBT_* functions) and for CoreDll.Dll
 * (RegisterWindowMessage), for BluetoothSession running under Mono on Linux.
 *
 * The Bluetooth link becomes TCP on this machine. The readers in range are
 * the setting ALMELIX_BT_DEVICES, read when a search starts and when a
 * connection begins: entries split by ';', each
 *     name=AA:BB:CC:DD:EE:FF@host:port
 * An entry that can't be read that way makes a search fail.
 *
 * The same source is built under both file names; each exports everything.
 * Message numbers come from a table that starts with the eight strings of
 * BluetoothSession.Native, so both copies give those strings the same number.
 *
 * Every event reaches the managed side through the callback given to
 * CTXBT_SetPostMessageCallback, called from a thread of this library:
 *     cb(hwnd of the handle, message number, wParam, lParam = 0)
 * Discovered: wParam the device index. Search Completed: wParam RC_SUCCESS,
 * RC_SEARCH_FAILED or RC_SEARCH_CANCELLED. Established and Dropped: wParam 0.
 * Failed: wParam PORT_EV_CONNECT_ERR.
 *
 * Build: gcc -shared -fPIC -O2 -pthread -o AlmeLix.Bt.CE.dll bluetooth.c
 */
#define _GNU_SOURCE
#include <errno.h>
#include <netdb.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <poll.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

#define RC_SUCCESS                  0
#define RC_FAILED                  -1
#define RC_ALREADY_BONDED          -4
#define RC_HAS_BOND                -5
#define RC_NOT_BONDED              -6
#define RC_ALREADY_SEARCHING       -7
#define RC_SEARCH_CANCELLED        -8
#define RC_SEARCH_FAILED           -9
#define RC_ALREADY_CONNECTED      -10
#define RC_NOT_CONNECTED          -11
#define RC_BAD_ADDRESS            -12
#define RC_PARTIAL_SEND           -13
#define INVALID_BT_HANDLE         -16
#define RC_STACK_DOWN             -18
#define RC_CONNECTION_IN_PROGRESS -19
#define RC_CREATE_THREAD_FAILED   -20
#define PORT_EV_CONNECT_ERR     32768

#define ADDR_LEN      6
#define MAX_SESSIONS  8
#define MAX_DEVICES  32
#define MAX_BONDS    32
#define MAX_MESSAGES 64
#define MESSAGE_BASE 0xC000
#define SEARCH_STEP_MS 100
#define CONNECT_TIMEOUT_S 5

/* Indexes into the message table; the first eight match BluetoothSession. */
enum { MSG_CONNECTED, MSG_CONNECT_FAILED, MSG_DISCONNECTED,
       MSG_SEARCH_COMPLETED, MSG_DEVICE_DISCOVERED };

typedef void (*post_callback)(void *hwnd, int msg, intptr_t wparam, intptr_t lparam);

struct device {
	char name[256];
	unsigned char addr[ADDR_LEN];
	char host[128];
	char port[16];
};

struct session {
	int used;
	int gen;                /* bumped on release: threads of an old user stop */
	void *hwnd;
	struct device devs[MAX_DEVICES];
	int nfound;             /* devices read when the search started */
	int ndev;               /* devices discovered so far */
	int searching, cancel;
	unsigned char remote[ADDR_LEN];
	int has_remote;
	struct device target;   /* the reader being connected to */
	int target_known;
	int fd, connecting, connected, closing;
};

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static struct session sessions[MAX_SESSIONS];
static int handle_count, initialized, shut_down, shutting_down;
static post_callback callback;
static unsigned char bonds[MAX_BONDS][ADDR_LEN];
static int nbonds;

static const char *messages[MAX_MESSAGES] = {
	"Bluetooth Connection Established",
	"Bluetooth Connection Failed",
	"Bluetooth Connection Dropped",
	"Bluetooth Search Completed",
	"Bluetooth Device Discovered",
	"Bluetooth Stack Up",
	"Bluetooth Stack Down",
	"Bluetooth Data Received",
};
static int nmessages = 8;

static pthread_mutex_t log_mu = PTHREAD_MUTEX_INITIALIZER;
static FILE *log_file;
static long log_max;

/* Writes one line to the log file, if logging is enabled. */
static void note(const char *fmt, ...)
{
	struct timeval tv;
	va_list ap;

	pthread_mutex_lock(&log_mu);
	if (log_file && (log_max <= 0 || ftell(log_file) < log_max)) {
		gettimeofday(&tv, NULL);
		fprintf(log_file, "%ld.%03ld ", (long)tv.tv_sec, (long)tv.tv_usec / 1000);
		va_start(ap, fmt);
		vfprintf(log_file, fmt, ap);
		va_end(ap);
		fputc('\n', log_file);
		fflush(log_file);
	}
	pthread_mutex_unlock(&log_mu);
}

static void sleep_ms(int ms)
{
	struct timespec ts = { ms / 1000, (ms % 1000) * 1000000L };

	while (nanosleep(&ts, &ts) != 0 && errno == EINTR)
		;
}

/* Copies UTF-8 text into a UTF-16 buffer of max units, 0 ended. */
static int put_text(uint16_t *dst, int max, const char *src)
{
	const unsigned char *p = (const unsigned char *)src;
	int n = 0;

	if (!dst || max <= 0)
		return RC_FAILED;
	while (*p && n < max - 1) {
		if (*p < 0x80) {
			dst[n++] = *p++;
		} else if (*p >= 0xC0 && *p < 0xE0 && p[1]) {
			dst[n++] = (uint16_t)((p[0] & 0x1F) << 6 | (p[1] & 0x3F));
			p += 2;
		} else if (*p >= 0xE0 && *p < 0xF0 && p[1] && p[2]) {
			dst[n++] = (uint16_t)((p[0] & 0x0F) << 12 | (p[1] & 0x3F) << 6 | (p[2] & 0x3F));
			p += 3;
		} else {
			dst[n++] = '?';
			for (p++; (*p & 0xC0) == 0x80; p++)
				;
		}
	}
	dst[n] = 0;
	return RC_SUCCESS;
}

/* Copies len UTF-16 units into a UTF-8 buffer of max bytes, 0 ended. */
static void get_text(char *dst, int max, const uint16_t *src, int len)
{
	int i, n = 0;

	for (i = 0; i < len && src[i] && n < max - 4; i++) {
		unsigned c = src[i];
		if (c < 0x80) {
			dst[n++] = (char)c;
		} else if (c < 0x800) {
			dst[n++] = (char)(0xC0 | c >> 6);
			dst[n++] = (char)(0x80 | (c & 0x3F));
		} else {
			dst[n++] = (char)(0xE0 | c >> 12);
			dst[n++] = (char)(0x80 | (c >> 6 & 0x3F));
			dst[n++] = (char)(0x80 | (c & 0x3F));
		}
	}
	dst[n] = 0;
}

/* Reads ALMELIX_BT_DEVICES into d; returns the number of entries, or -1 for one
 * that can't be read. */
static int read_devices(struct device *d, int max)
{
	const char *env = getenv("ALMELIX_BT_DEVICES");
	char *copy, *entry, *save, *eq, *at, *colon;
	int n = 0, used;

	if (!env || !(copy = strdup(env)))
		return 0;
	for (entry = strtok_r(copy, ";", &save); entry && n < max; entry = strtok_r(NULL, ";", &save)) {
		eq = strrchr(entry, '=');
		at = eq ? strchr(eq, '@') : NULL;
		colon = at ? strrchr(at, ':') : NULL;
		if (colon)
			*at = 0;
		if (!colon
		    || sscanf(eq + 1, "%hhx:%hhx:%hhx:%hhx:%hhx:%hhx%n", &d[n].addr[0], &d[n].addr[1],
		              &d[n].addr[2], &d[n].addr[3], &d[n].addr[4], &d[n].addr[5], &used) != 6
		    || eq[1 + used] != 0) {
			n = -1;
			break;
		}
		*eq = 0;
		*colon = 0;
		snprintf(d[n].name, sizeof d[n].name, "%s", entry);
		snprintf(d[n].host, sizeof d[n].host, "%s", at + 1);
		snprintf(d[n].port, sizeof d[n].port, "%s", colon + 1);
		n++;
	}
	free(copy);
	return n;
}

/* The session of a handle, or NULL. Called with mu held. */
static struct session *get(int handle)
{
	if (handle < 1 || handle > MAX_SESSIONS || !sessions[handle - 1].used)
		return NULL;
	return &sessions[handle - 1];
}

/* The session a thread works for, or NULL once its handle was released. */
static struct session *live(intptr_t ticket)
{
	struct session *s = get((int)(ticket >> 16));

	return s && s->gen == (int)(ticket & 0xFFFF) ? s : NULL;
}

/* Calls the managed callback. Called without mu held: it may call back in. */
static void post(void *hwnd, int msg, intptr_t wparam)
{
	post_callback cb;

	pthread_mutex_lock(&mu);
	cb = callback;
	pthread_mutex_unlock(&mu);
	note("post \"%s\" wParam %ld", messages[msg], (long)wparam);
	if (cb)
		cb(hwnd, MESSAGE_BASE + msg, wparam, 0);
}

/* Starts a detached thread for handle's current user. Called with mu held. */
static int spawn(void *(*fn)(void *), int handle)
{
	intptr_t ticket = (intptr_t)handle << 16 | sessions[handle - 1].gen;
	pthread_t t;

	if (pthread_create(&t, NULL, fn, (void *)ticket) != 0)
		return RC_CREATE_THREAD_FAILED;
	pthread_detach(t);
	return RC_SUCCESS;
}

static int find_bond(const unsigned char *addr)
{
	int i;

	for (i = 0; i < nbonds; i++)
		if (memcmp(bonds[i], addr, ADDR_LEN) == 0)
			return i;
	return -1;
}

/* ---- CoreDll.Dll ---- */

uint32_t RegisterWindowMessage(const char *name)
{
	int i;

	if (!name || !*name)
		return 0;
	pthread_mutex_lock(&mu);
	for (i = 0; i < nmessages && strcasecmp(messages[i], name) != 0; i++)
		;
	if (i == nmessages) {
		if (i < MAX_MESSAGES && (messages[i] = strdup(name)))
			nmessages++;
		else
			i = -1;
	}
	pthread_mutex_unlock(&mu);
	return i < 0 ? 0 : MESSAGE_BASE + (uint32_t)i;
}

/* ---- Library and handles ---- */

void CTXBT_SetPostMessageCallback(post_callback cb)
{
	pthread_mutex_lock(&mu);
	callback = cb;
	pthread_mutex_unlock(&mu);
}

int CTXBT_InitializeLibrary(void)
{
	pthread_mutex_lock(&mu);
	initialized = 1;
	shut_down = 0;
	pthread_mutex_unlock(&mu);
	note("library initialized");
	return RC_SUCCESS;
}

static void release(struct session *s)
{
	if (s->connected)
		shutdown(s->fd, SHUT_RDWR);   /* the connection thread closes it */
	s->used = 0;
	s->gen = (s->gen + 1) & 0xFFFF;
	handle_count--;
}

int CTXBT_CleanupLibrary(void)
{
	int i;

	pthread_mutex_lock(&mu);
	if (!initialized) {
		pthread_mutex_unlock(&mu);
		return RC_FAILED;
	}
	shutting_down = 1;
	for (i = 0; i < MAX_SESSIONS; i++)
		if (sessions[i].used)
			release(&sessions[i]);
	initialized = 0;
	shut_down = 1;
	shutting_down = 0;
	pthread_mutex_unlock(&mu);
	note("library cleaned up");
	return RC_SUCCESS;
}

int CTXBT_RequestHandle(void *hwnd)
{
	struct session *s;
	int i, gen;

	pthread_mutex_lock(&mu);
	for (i = 0; i < MAX_SESSIONS && sessions[i].used; i++)
		;
	if (!initialized || i == MAX_SESSIONS) {
		pthread_mutex_unlock(&mu);
		return INVALID_BT_HANDLE;
	}
	s = &sessions[i];
	gen = s->gen;
	memset(s, 0, sizeof *s);
	s->gen = gen;
	s->used = 1;
	s->hwnd = hwnd;
	s->fd = -1;
	handle_count++;
	pthread_mutex_unlock(&mu);
	note("handle %d requested", i + 1);
	return i + 1;
}

int CTXBT_ReleaseHandle(int handle)
{
	struct session *s;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)))
		release(s);
	pthread_mutex_unlock(&mu);
	if (!s)
		return RC_FAILED;
	note("handle %d released", handle);
	return RC_SUCCESS;
}

/* Reads one of the counters above under the lock. */
static int locked(const int *value)
{
	int v;

	pthread_mutex_lock(&mu);
	v = *value;
	pthread_mutex_unlock(&mu);
	return v;
}

int CTXBT_HandleCount(void)
{
	return locked(&handle_count);
}

int CTXBT_ShutDown_Get(void)
{
	return locked(&shut_down);
}

int CTXBT_ShuttingDown_Get(void)
{
	return locked(&shutting_down);
}

int CTXBT_IsStackUp(int handle)
{
	(void)handle;
	return locked(&initialized) ? RC_SUCCESS : RC_STACK_DOWN;
}

int CTXBT_GetStackVersion(int handle, uint16_t *sb, int max)
{
	(void)handle;
	return put_text(sb, max, "TCP stand-in for the Windows CE Bluetooth stack 1.0");
}

int CTXBT_GetSdkVersion(uint16_t *sb, int max)
{
	return put_text(sb, max, "AlmeLix.Bt.CE stand-in 1.0");
}

int CTXBT_EnableLogging(int level, const uint16_t *file, int len, int max_size)
{
	char path[1024];
	FILE *f;

	(void)level;
	if (!file || len <= 0)
		return RC_FAILED;
	get_text(path, sizeof path, file, len);
	if (!(f = fopen(path, "a")))
		return RC_FAILED;
	pthread_mutex_lock(&log_mu);
	if (log_file)
		fclose(log_file);
	log_file = f;
	log_max = max_size;
	pthread_mutex_unlock(&log_mu);
	note("logging enabled");
	return RC_SUCCESS;
}

int CTXBT_DisableLogging(void)
{
	note("logging disabled");
	pthread_mutex_lock(&log_mu);
	if (log_file)
		fclose(log_file);
	log_file = NULL;
	pthread_mutex_unlock(&log_mu);
	return RC_SUCCESS;
}

/* ---- Search ---- */

static void *search_thread(void *arg)
{
	intptr_t ticket = (intptr_t)arg;
	struct session *s;
	void *hwnd;
	int i, rc;

	for (i = 0;; i++) {
		sleep_ms(SEARCH_STEP_MS);
		pthread_mutex_lock(&mu);
		if (!(s = live(ticket))) {
			pthread_mutex_unlock(&mu);
			return NULL;
		}
		hwnd = s->hwnd;
		if (s->cancel || i >= s->nfound) {
			rc = s->cancel ? RC_SEARCH_CANCELLED : s->nfound < 0 ? RC_SEARCH_FAILED : RC_SUCCESS;
			s->searching = 0;
			pthread_mutex_unlock(&mu);
			post(hwnd, MSG_SEARCH_COMPLETED, rc);
			return NULL;
		}
		s->ndev = i + 1;
		pthread_mutex_unlock(&mu);
		post(hwnd, MSG_DEVICE_DISCOVERED, i);
	}
}

int CTXBT_StartSearch(int handle)
{
	struct session *s;
	int rc = RC_FAILED;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)) && s->searching) {
		rc = RC_ALREADY_SEARCHING;
	} else if (s) {
		s->nfound = read_devices(s->devs, MAX_DEVICES);
		s->ndev = 0;
		s->cancel = 0;
		rc = spawn(search_thread, handle);
		s->searching = rc == RC_SUCCESS;
		note("search started, %d readers in range", s->nfound);
	}
	pthread_mutex_unlock(&mu);
	return rc;
}

int CTXBT_StopSearch(int handle)
{
	struct session *s;
	int rc = RC_FAILED;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)) && s->searching) {
		s->cancel = 1;
		rc = RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	return rc;
}

int CTXBT_GetDeviceCount(int handle)
{
	struct session *s;
	int n;

	pthread_mutex_lock(&mu);
	n = (s = get(handle)) ? s->ndev : RC_FAILED;
	pthread_mutex_unlock(&mu);
	return n;
}

int CTXBT_GetDeviceInfo(int handle, unsigned index, uint16_t *name, int max,
                               unsigned char *addr, int addr_len)
{
	struct session *s;
	int rc = RC_FAILED;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)) && index < (unsigned)s->ndev && addr && addr_len >= ADDR_LEN) {
		rc = put_text(name, max, s->devs[index].name);
		memcpy(addr, s->devs[index].addr, ADDR_LEN);
	}
	pthread_mutex_unlock(&mu);
	return rc;
}

/* ---- Remote device and pairing ---- */

int CTXBT_SetRemoteDevice(int handle, const unsigned char *addr, int size)
{
	struct session *s;
	int rc = RC_FAILED;

	if (!addr || size != ADDR_LEN)
		return RC_BAD_ADDRESS;
	pthread_mutex_lock(&mu);
	if ((s = get(handle))) {
		memcpy(s->remote, addr, ADDR_LEN);
		s->has_remote = 1;
		rc = RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	return rc;
}

int CTXBT_Bond(int handle, const uint16_t *pin, int len)
{
	struct session *s;
	int rc = RC_FAILED;

	(void)pin;
	(void)len;
	pthread_mutex_lock(&mu);
	if (!(s = get(handle)))
		rc = RC_FAILED;
	else if (!s->has_remote)
		rc = RC_BAD_ADDRESS;
	else if (find_bond(s->remote) >= 0)
		rc = RC_ALREADY_BONDED;
	else if (nbonds < MAX_BONDS) {
		memcpy(bonds[nbonds++], s->remote, ADDR_LEN);
		rc = RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	note("bond: %d", rc);
	return rc;
}

int CTXBT_Unbond(int handle)
{
	struct session *s;
	int rc = RC_NOT_BONDED, i;

	pthread_mutex_lock(&mu);
	if (!(s = get(handle)) || !s->has_remote)
		rc = RC_FAILED;
	else if ((i = find_bond(s->remote)) >= 0) {
		memmove(bonds[i], bonds[i + 1], (size_t)(nbonds - i - 1) * ADDR_LEN);
		nbonds--;
		rc = RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	note("unbond: %d", rc);
	return rc;
}

int CTXBT_CheckBond(int handle)
{
	struct session *s;
	int rc;

	pthread_mutex_lock(&mu);
	s = get(handle);
	rc = s && s->has_remote && find_bond(s->remote) >= 0 ? RC_HAS_BOND : RC_NOT_BONDED;
	pthread_mutex_unlock(&mu);
	return rc;
}

/* ---- Connection ---- */

static int dial(const char *host, const char *port)
{
	struct addrinfo hints, *res, *a;
	struct timeval tv = { CONNECT_TIMEOUT_S, 0 };
	int fd = -1, one = 1;

	memset(&hints, 0, sizeof hints);
	hints.ai_socktype = SOCK_STREAM;
	if (getaddrinfo(host, port, &hints, &res) != 0)
		return -1;
	for (a = res; a; a = a->ai_next) {
		if ((fd = socket(a->ai_family, a->ai_socktype | SOCK_CLOEXEC, a->ai_protocol)) < 0)
			continue;
		setsockopt(fd, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof tv);
		setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof one);
		if (connect(fd, a->ai_addr, a->ai_addrlen) == 0)
			break;
		close(fd);
		fd = -1;
	}
	freeaddrinfo(res);
	return fd;
}

/* Connects, then watches the link until either side closes it. */
static void *connection_thread(void *arg)
{
	intptr_t ticket = (intptr_t)arg;
	struct pollfd pfd;
	struct session *s;
	struct device target;
	void *hwnd;
	int fd, known, closing, pending, tries;

	pthread_mutex_lock(&mu);
	if (!(s = live(ticket))) {
		pthread_mutex_unlock(&mu);
		return NULL;
	}
	target = s->target;
	known = s->target_known;
	pthread_mutex_unlock(&mu);

	if (known)
		note("connecting to %s:%s", target.host, target.port);
	else
		note("connecting to an address not in ALMELIX_BT_DEVICES");
	fd = known ? dial(target.host, target.port) : -1;

	pthread_mutex_lock(&mu);
	if (!(s = live(ticket))) {
		pthread_mutex_unlock(&mu);
		if (fd >= 0)
			close(fd);
		return NULL;
	}
	s->connecting = 0;
	s->connected = fd >= 0;
	s->closing = 0;
	s->fd = fd;
	hwnd = s->hwnd;
	pthread_mutex_unlock(&mu);

	if (fd < 0) {
		post(hwnd, MSG_CONNECT_FAILED, PORT_EV_CONNECT_ERR);
		return NULL;
	}
	post(hwnd, MSG_CONNECTED, 0);

	/* Data does not wake this poll: only the peer's close or our shutdown. */
	pfd.fd = fd;
	pfd.events = POLLRDHUP;
	while (poll(&pfd, 1, -1) < 0 && errno == EINTR)
		;

	/* When the reader closed it, give the last bytes time to be read. */
	for (tries = 0; tries < 100; tries++) {
		pthread_mutex_lock(&mu);
		s = live(ticket);
		closing = !s || s->closing;
		if (ioctl(fd, FIONREAD, &pending) != 0)
			pending = 0;
		pthread_mutex_unlock(&mu);
		if (closing || pending == 0)
			break;
		sleep_ms(10);
	}

	pthread_mutex_lock(&mu);
	if ((s = live(ticket))) {
		s->connected = 0;
		s->fd = -1;
		hwnd = s->hwnd;
	}
	pthread_mutex_unlock(&mu);
	close(fd);
	note("link closed");
	if (s)
		post(hwnd, MSG_DISCONNECTED, 0);
	return NULL;
}

int CTXBT_BeginConnection(int handle)
{
	struct device found[MAX_DEVICES];
	struct session *s;
	int rc, i, n;

	pthread_mutex_lock(&mu);
	if (!(s = get(handle)))
		rc = RC_FAILED;
	else if (!s->has_remote)
		rc = RC_BAD_ADDRESS;
	else if (s->connected)
		rc = RC_ALREADY_CONNECTED;
	else if (s->connecting)
		rc = RC_CONNECTION_IN_PROGRESS;
	else {
		n = read_devices(found, MAX_DEVICES);
		for (i = 0; i < n && memcmp(found[i].addr, s->remote, ADDR_LEN) != 0; i++)
			;
		s->target_known = i < n;
		if (i < n)
			s->target = found[i];
		rc = spawn(connection_thread, handle);
		s->connecting = rc == RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	return rc;
}

int CTXBT_BeginDisconnection(int handle)
{
	struct session *s;
	int rc = RC_NOT_CONNECTED;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)) && s->connected) {
		if (!s->closing)
			shutdown(s->fd, SHUT_RDWR);
		s->closing = 1;
		rc = RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	return rc;
}

int CTXBT_IsConnected(int handle)
{
	struct session *s;
	int rc;

	pthread_mutex_lock(&mu);
	rc = (s = get(handle)) && s->connected ? RC_ALREADY_CONNECTED : RC_NOT_CONNECTED;
	pthread_mutex_unlock(&mu);
	return rc;
}

int CTXBT_Send(int handle, const unsigned char *src, int len)
{
	struct session *s;
	ssize_t n = 0;
	int done = 0;

	pthread_mutex_lock(&mu);
	if (!(s = get(handle)) || !s->connected) {
		pthread_mutex_unlock(&mu);
		return RC_NOT_CONNECTED;
	}
	while (src && done < len && (n = send(s->fd, src + done, (size_t)(len - done), MSG_NOSIGNAL)) > 0)
		done += (int)n;
	pthread_mutex_unlock(&mu);
	note("sent %d of %d bytes", done, len);
	if (done == len)
		return len;
	return done > 0 ? RC_PARTIAL_SEND : RC_FAILED;
}

int CTXBT_Read(int handle, unsigned char *dest, int max)
{
	struct session *s;
	ssize_t n;

	if (!dest || max <= 0)
		return 0;
	pthread_mutex_lock(&mu);
	if (!(s = get(handle)) || !s->connected) {
		pthread_mutex_unlock(&mu);
		return RC_NOT_CONNECTED;
	}
	n = recv(s->fd, dest, (size_t)max, MSG_DONTWAIT);
	pthread_mutex_unlock(&mu);
	if (n > 0)
		note("read %d bytes", (int)n);
	return n > 0 ? (int)n : 0;
}

int CTXBT_BytesAvailable(int handle)
{
	struct session *s;
	int n = RC_NOT_CONNECTED;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)) && s->connected && ioctl(s->fd, FIONREAD, &n) != 0)
		n = RC_FAILED;
	pthread_mutex_unlock(&mu);
	return n;
}

int CTXBT_FlushBuffer(int handle)
{
	unsigned char buf[512];
	struct session *s;
	int rc = RC_NOT_CONNECTED;

	pthread_mutex_lock(&mu);
	if ((s = get(handle)) && s->connected) {
		while (recv(s->fd, buf, sizeof buf, MSG_DONTWAIT) > 0)
			;
		rc = RC_SUCCESS;
	}
	pthread_mutex_unlock(&mu);
	return rc;
}
