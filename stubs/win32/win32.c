/* Stand-in for the Windows shell behind QuickPresent's user32.dll and wininet.dll imports, for
 * running it under Mono on Linux (src/App.config maps both DLLs here). It models a desktop: the
 * Program Manager window, its shell view and the desktop icon list; the taskbar, which minimises
 * all windows and toggles the speaker and microphone mutes; the wallpaper; the hotkey table; and
 * the network state. Each change of state prints one line to stderr. Unknown windows and messages
 * give 0. Build: gcc -shared -fPIC -o libwin32.so win32.c */
#include <ifaddrs.h>
#include <net/if.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define PROGMAN ((intptr_t)0x10010)
#define SHELLVIEW ((intptr_t)0x10020)
#define ICONLIST ((intptr_t)0x10030)
#define TASKBAR ((intptr_t)0x10040)
#define GW_CHILD 5
#define WS_VISIBLE 0x10000000u
#define WM_COMMAND 0x0111
#define WM_APPCOMMAND 0x0319
#define MAX_HOTKEYS 64

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct {
    uint32_t cbSize;
    RECT rcWindow, rcClient;
    uint32_t dwStyle, dwExStyle, dwWindowStatus, cxWindowBorders, cyWindowBorders;
    uint16_t atomWindowType, wCreatorVersion;
} WINDOWINFO;

static int icons_visible = 1, minimised, speakers_muted, mic_muted;
static char wallpaper[4096];
static struct { intptr_t hwnd; int id; unsigned mods, vk; } hotkeys[MAX_HOTKEYS];
static int hotkey_count;

static void say(const char *what) { fprintf(stderr, "win32 stand-in: %s\n", what); }

intptr_t FindWindow(const char *class_name, const char *window_name)
{
    if (class_name && strcmp(class_name, "Progman") == 0 && window_name && strcmp(window_name, "Program Manager") == 0)
        return PROGMAN;
    if (class_name && strcmp(class_name, "Shell_TrayWnd") == 0 && !window_name)
        return TASKBAR;
    return 0;
}

intptr_t GetWindow(intptr_t hwnd, unsigned cmd)
{
    if (cmd != GW_CHILD) return 0;
    if (hwnd == PROGMAN) return SHELLVIEW;
    if (hwnd == SHELLVIEW) return ICONLIST;
    return 0;
}

int GetWindowInfo(intptr_t hwnd, WINDOWINFO *info)
{
    if (hwnd != ICONLIST) return 0;
    memset(&info->rcWindow, 0, sizeof *info - sizeof info->cbSize);
    info->dwStyle = icons_visible ? WS_VISIBLE : 0;
    return 1;
}

intptr_t SendMessage(intptr_t hwnd, unsigned msg, intptr_t wparam, intptr_t lparam)
{
    if (hwnd == SHELLVIEW && msg == WM_COMMAND && wparam == 0x7402) {
        icons_visible = !icons_visible;
        say(icons_visible ? "desktop icons shown" : "desktop icons hidden");
    } else if (hwnd == TASKBAR && msg == WM_COMMAND && (wparam == 419 || wparam == 416)) {
        minimised = wparam == 419;
        say(minimised ? "all windows minimised" : "minimised windows restored");
    } else if (hwnd == TASKBAR && msg == WM_APPCOMMAND && lparam == 0x80000) {
        speakers_muted = !speakers_muted;
        say(speakers_muted ? "speakers muted" : "speakers unmuted");
    } else if (hwnd == TASKBAR && msg == WM_APPCOMMAND && lparam == 0x180000) {
        mic_muted = !mic_muted;
        say(mic_muted ? "microphone muted" : "microphone unmuted");
    }
    return 0;
}

int SystemParametersInfo(unsigned action, unsigned uparam, const char *vparam, unsigned winini)
{
    if (action != 20) return 0;
    snprintf(wallpaper, sizeof wallpaper, "%s", vparam ? vparam : "");
    fprintf(stderr, "win32 stand-in: wallpaper set to \"%s\"%s\n", wallpaper, *wallpaper ? "" : " (plain desktop)");
    return 1;
}

int RegisterHotKey(intptr_t hwnd, int id, unsigned mods, unsigned vk)
{
    int i, slot = hotkey_count;
    for (i = 0; i < hotkey_count; i++) {
        if (hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) slot = i;
        else if (hotkeys[i].mods == mods && hotkeys[i].vk == vk) {
            fprintf(stderr, "win32 stand-in: hotkey %u+%u refused, already registered\n", mods, vk);
            return 0;
        }
    }
    if (slot == MAX_HOTKEYS) return 0;
    if (slot == hotkey_count) hotkey_count++;
    hotkeys[slot].hwnd = hwnd;
    hotkeys[slot].id = id;
    hotkeys[slot].mods = mods;
    hotkeys[slot].vk = vk;
    fprintf(stderr, "win32 stand-in: hotkey %d registered (modifiers %u, key %u)\n", id, mods, vk);
    return 1;
}

int UnregisterHotKey(intptr_t hwnd, int id)
{
    int i;
    for (i = 0; i < hotkey_count; i++) {
        if (hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            hotkeys[i] = hotkeys[--hotkey_count];
            fprintf(stderr, "win32 stand-in: hotkey %d unregistered\n", id);
            return 1;
        }
    }
    return 0;
}

int InternetGetConnectedState(int *description, int reserved)
{
    struct ifaddrs *list, *a;
    int connected = 0;
    if (getifaddrs(&list) == 0) {
        for (a = list; a; a = a->ifa_next)
            if ((a->ifa_flags & IFF_UP) && !(a->ifa_flags & IFF_LOOPBACK)) connected = 1;
        freeifaddrs(list);
    }
    *description = connected ? 0x02 : 0; /* INTERNET_CONNECTION_LAN */
    return connected;
}
