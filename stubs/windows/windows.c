/*
 * Stand-in for the parts of the Windows API that HyperLyrics calls through "user32" and
 * "kernel32", built to libuser32.so (libkernel32.so is a link to the same library, so both share
 * one state). Behind the API it stands in for Winamp, its MilkDrop plugin and Internet Explorer:
 * they "play" what the file named by the environment variable NOW_PLAYING says (key=value lines:
 * player = winamp, wmp, youtube or none; artist, title, file, state = playing, paused or stopped;
 * position in seconds when the file was written, advancing with the clock while playing; length
 * in seconds). Winamp's memory, which the IPC answers point into, is a block of this process
 * below 2^31. The INI functions read and write a real file.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define HWND_WINAMP ((void *)1)
#define HWND_IE ((void *)2)
#define HWND_MILKDROP ((void *)3)
#define PROCESS_HANDLE ((void *)4)

#define WM_CLOSE 0x0010
#define WM_COPYDATA 0x004A
#define WM_COMMAND 0x0111
#define WM_USER 1024
#define IPC_ISPLAYING 104
#define IPC_GETOUTPUTTIME 105
#define IPC_GETLISTPOS 125
#define IPC_EXECPLUG 202
#define IPC_GETPLAYLISTFILE 211
#define IPC_GETPLAYLISTTITLE 212
#define WA_PLAY 40045
#define WA_PAUSE 40046
#define WA_STOP 40047

/* Winamp's memory: the title and file name buffers, then slots for VirtualAllocEx. */
#define MEMORY_SIZE 65536
#define STRING_SIZE 512
#define SLOT_SIZE 512
#define SLOT_COUNT (MEMORY_SIZE / SLOT_SIZE - 2)
static char *memory;
static char slot_used[SLOT_COUNT];
static int milkdrop_open;

typedef struct {
	char player[32], artist[200], title[200], file[512], state[32];
	double position, length;
	time_t written;
} now_playing;

static void copy_string(char *dst, size_t size, const char *src)
{
	snprintf(dst, size, "%s", src);
}

static void read_now_playing(now_playing *np)
{
	char line[1024];
	const char *path = getenv("NOW_PLAYING");
	FILE *f;
	struct stat st;

	memset(np, 0, sizeof *np);
	if (!path || !(f = fopen(path, "r")))
		return;
	if (fstat(fileno(f), &st) == 0)
		np->written = st.st_mtime;
	while (fgets(line, sizeof line, f)) {
		char *value = strchr(line, '=');
		if (!value)
			continue;
		*value++ = 0;
		value[strcspn(value, "\r\n")] = 0;
		if (!strcmp(line, "player")) copy_string(np->player, sizeof np->player, value);
		else if (!strcmp(line, "artist")) copy_string(np->artist, sizeof np->artist, value);
		else if (!strcmp(line, "title")) copy_string(np->title, sizeof np->title, value);
		else if (!strcmp(line, "file")) copy_string(np->file, sizeof np->file, value);
		else if (!strcmp(line, "state")) copy_string(np->state, sizeof np->state, value);
		else if (!strcmp(line, "position")) np->position = atof(value);
		else if (!strcmp(line, "length")) np->length = atof(value);
	}
	fclose(f);
	if (!strcmp(np->state, "playing"))
		np->position += difftime(time(NULL), np->written);
	if (np->length > 0 && np->position > np->length)
		np->position = np->length;
}

/* WM_COMMAND play, pause and stop: the new state is written back, position from now on. */
static void write_now_playing(const now_playing *np, const char *state)
{
	const char *path = getenv("NOW_PLAYING");
	FILE *f;
	if (!path || !(f = fopen(path, "w")))
		return;
	fprintf(f, "player=%s\nartist=%s\ntitle=%s\nfile=%s\nstate=%s\nposition=%g\nlength=%g\n",
		np->player, np->artist, np->title, np->file, state,
		strcmp(state, "stopped") ? np->position : 0, np->length);
	fclose(f);
}

static char *winamp_memory(void)
{
	if (!memory) {
#ifdef MAP_32BIT
		memory = mmap(NULL, MEMORY_SIZE, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
#else
		/* No MAP_32BIT (Arm): one address hint below 2^31 after another until one is free. */
		uintptr_t hint;
		memory = MAP_FAILED;
		for (hint = 0x10000000; memory == MAP_FAILED && hint < 0x80000000u; hint += 0x100000) {
			memory = mmap((void *)hint, MEMORY_SIZE, PROT_READ | PROT_WRITE,
				MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
			if (memory != MAP_FAILED && memory != (char *)hint) { /* a kernel that takes it as a hint only */
				munmap(memory, MEMORY_SIZE);
				memory = MAP_FAILED;
			}
		}
#endif
		if (memory == MAP_FAILED)
			memory = NULL;
	}
	return memory;
}

static void compose_title(const now_playing *np, char *dst, size_t size)
{
	if (np->artist[0])
		snprintf(dst, size, "%s - %s", np->artist, np->title);
	else
		copy_string(dst, size, np->title);
}

void *FindWindow(const char *class_name, const char *window_name)
{
	now_playing np;
	(void)window_name;
	if (!class_name)
		return NULL;
	if (!strcmp(class_name, "MilkDrop 2"))
		return milkdrop_open ? HWND_MILKDROP : NULL;
	read_now_playing(&np);
	if (!strcmp(class_name, "Winamp v1.x") && !strcmp(np.player, "winamp"))
		return HWND_WINAMP;
	if (!strcmp(class_name, "IEFrame") && !strcmp(np.player, "youtube"))
		return HWND_IE;
	return NULL;
}

int GetWindowText(void *hwnd, char *text, int max_count)
{
	now_playing np;
	char title[600];
	if (hwnd != HWND_IE || max_count <= 0)
		return 0;
	read_now_playing(&np);
	compose_title(&np, title, sizeof title);
	snprintf(text, max_count, "%s - YouTube - Windows Internet Explorer", title);
	return (int)strlen(text);
}

unsigned int GetWindowThreadProcessId(void *hwnd, unsigned int *process_id)
{
	if (process_id)
		*process_id = hwnd ? (unsigned int)getpid() : 0;
	return hwnd ? 1 : 0;
}

typedef struct {
	intptr_t dwData;
	int cbData;
	void *lpData;
} copy_data;

static intptr_t winamp_ipc(now_playing *np, int wparam, int ipc)
{
	char *mem = winamp_memory();
	switch (ipc) {
	case IPC_ISPLAYING:
		return !strcmp(np->state, "playing") ? 1 : !strcmp(np->state, "paused") ? 3 : 0;
	case IPC_GETOUTPUTTIME:
		return wparam == 0 ? (intptr_t)(np->position * 1000) : wparam == 1 ? (intptr_t)np->length : -1;
	case IPC_GETLISTPOS:
		return 0;
	case IPC_GETPLAYLISTTITLE:
		if (!mem) return 0;
		compose_title(np, mem, STRING_SIZE);
		return (intptr_t)mem;
	case IPC_GETPLAYLISTFILE:
		if (!mem) return 0;
		copy_string(mem + STRING_SIZE, STRING_SIZE, np->file);
		return (intptr_t)(mem + STRING_SIZE);
	case IPC_EXECPLUG: {
		const char *plugin = (const char *)(intptr_t)(unsigned int)wparam;
		const char *base;
		if (!mem || plugin < mem || plugin >= mem + MEMORY_SIZE)
			return 0;
		base = strrchr(plugin, '\\');
		if (!strcasecmp(base ? base + 1 : plugin, "vis_milk2.dll"))
			milkdrop_open = 1;
		return 0;
	}
	}
	return 0;
}

intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	now_playing np;
	if (hwnd == HWND_MILKDROP && milkdrop_open) {
		if (msg == WM_COPYDATA) {
			const copy_data *cds = (const copy_data *)lparam;
			printf("MilkDrop: %.*s\n", (int)strnlen(cds->lpData, cds->cbData), (const char *)cds->lpData);
			fflush(stdout);
			return 1;
		}
		if (msg == WM_CLOSE)
			milkdrop_open = 0;
		return 0;
	}
	if (hwnd != HWND_WINAMP)
		return 0;
	read_now_playing(&np);
	if (strcmp(np.player, "winamp"))
		return 0;
	if (msg == WM_USER)
		return winamp_ipc(&np, (int)wparam, (int)lparam);
	if (msg == WM_COMMAND) {
		switch ((int)wparam) {
		case WA_PLAY: write_now_playing(&np, "playing"); break;
		case WA_PAUSE: write_now_playing(&np, !strcmp(np.state, "paused") ? "playing" : "paused"); break;
		case WA_STOP: write_now_playing(&np, "stopped"); break;
		}
	}
	return 0;
}

/* kernel32: the stand-in Winamp's memory, reached through one process handle. */

void *OpenProcess(unsigned int access, int inherit, unsigned int process_id)
{
	(void)access; (void)inherit;
	return process_id == (unsigned int)getpid() && winamp_memory() ? PROCESS_HANDLE : NULL;
}

int CloseHandle(void *handle)
{
	return handle == PROCESS_HANDLE;
}

static int in_memory(const char *address, size_t size)
{
	return memory && address >= memory && address + size <= memory + MEMORY_SIZE;
}

int ReadProcessMemory(void *process, const char *address, void *buffer, unsigned int size, size_t *read)
{
	if (read) *read = 0;
	if (process != PROCESS_HANDLE || !in_memory(address, size))
		return 0;
	memcpy(buffer, address, size);
	if (read) *read = size;
	return 1;
}

int WriteProcessMemory(void *process, char *address, const void *buffer, unsigned int size, int *written)
{
	if (written) *written = 0;
	if (process != PROCESS_HANDLE || !in_memory(address, size))
		return 0;
	memcpy(address, buffer, size);
	if (written) *written = (int)size;
	return 1;
}

void *VirtualAllocEx(void *process, void *address, unsigned int size, unsigned int type, unsigned int protect)
{
	int i;
	(void)address; (void)type; (void)protect;
	if (process != PROCESS_HANDLE || size > SLOT_SIZE)
		return NULL;
	for (i = 0; i < SLOT_COUNT; i++) {
		if (!slot_used[i]) {
			slot_used[i] = 1;
			memset(memory + (i + 2) * SLOT_SIZE, 0, SLOT_SIZE);
			return memory + (i + 2) * SLOT_SIZE;
		}
	}
	return NULL;
}

int VirtualFreeEx(void *process, char *address, size_t size, unsigned int type)
{
	long slot;
	(void)size; (void)type;
	if (process != PROCESS_HANDLE || !in_memory(address, 1))
		return 0;
	slot = (address - memory) / SLOT_SIZE - 2;
	if (slot < 0 || (address - memory) % SLOT_SIZE || !slot_used[slot])
		return 0;
	slot_used[slot] = 0;
	return 1;
}

/* INI files: "[section]" lines and "key=value" lines; a backslash in the path is a '/'. */

static char *unix_path(const char *path)
{
	char *p, *copy = strdup(path);
	for (p = copy; *p; p++)
		if (*p == '\\') *p = '/';
	return copy;
}

static int is_section(const char *line, const char *section)
{
	size_t n = strlen(section);
	return line[0] == '[' && !strncasecmp(line + 1, section, n) && line[n + 1] == ']';
}

static int is_key(const char *line, const char *key)
{
	size_t n = strlen(key);
	return !strncasecmp(line, key, n) && line[n] == '=';
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *value, int size, const char *path)
{
	char line[1024], *file = unix_path(path);
	FILE *f = fopen(file, "r");
	int in_section = 0, found = 0;
	free(file);
	if (f) {
		while (!found && fgets(line, sizeof line, f)) {
			line[strcspn(line, "\r\n")] = 0;
			if (line[0] == '[')
				in_section = is_section(line, section);
			else if (in_section && is_key(line, key)) {
				snprintf(value, size, "%s", line + strlen(key) + 1);
				found = 1;
			}
		}
		fclose(f);
	}
	if (!found)
		snprintf(value, size, "%s", def ? def : "");
	return (int)strlen(value);
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
	char line[1024], *file = unix_path(path), *out = NULL;
	size_t out_size = 0;
	FILE *f = fopen(file, "r"), *o = open_memstream(&out, &out_size);
	int in_section = 0, seen_section = 0, written = 0;
	while (f && fgets(line, sizeof line, f)) {
		if (in_section && !written && line[0] == '[') {
			fprintf(o, "%s=%s\n", key, value);
			written = 1;
		}
		if (line[0] == '[')
			seen_section |= in_section = is_section(line, section);
		if (in_section && !written && is_key(line, key)) {
			fprintf(o, "%s=%s\n", key, value);
			written = 1;
			continue;
		}
		fputs(line, o);
	}
	if (f)
		fclose(f);
	if (!written && !seen_section)
		fprintf(o, "[%s]\n", section);
	if (!written)
		fprintf(o, "%s=%s\n", key, value);
	fclose(o);
	f = fopen(file, "w");
	free(file);
	if (f) {
		fputs(out, f);
		fclose(f);
	}
	free(out);
	return f != NULL;
}
