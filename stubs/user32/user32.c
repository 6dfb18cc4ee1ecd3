/*
 * Stand-in for Windows' user32.dll under Mono on X11 (Xvfb): the window functions that B_Win32
 * calls, over the X server's real windows. A window handle is the X window id; the top-level
 * windows are the children of the root window. Build: gcc -shared -fPIC -o libuser32.so user32.c
 * -lX11, and put its folder on LD_LIBRARY_PATH. Mono finds it for DllImport("user32.dll").
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdlib.h>
#include <string.h>

typedef int (*EnumProc)(unsigned long hwnd, long lParam);
typedef struct { int left, top, right, bottom; } RECT;

static Display *dpy;
static int (*prevHandler)(Display *, XErrorEvent *);
static int xError;

static int IgnoreError(Display *d, XErrorEvent *e) { xError = 1; return 0; }

/* X errors (a window gone in between) must not end the process: they are caught while a call
   runs, and the handler of the program's own X connection is put back after it. */
static Display *Begin(void)
{
    if (!dpy) dpy = XOpenDisplay(NULL);
    if (!dpy) return NULL;
    xError = 0;
    prevHandler = XSetErrorHandler(IgnoreError);
    return dpy;
}

static int End(void)
{
    XSync(dpy, False);
    XSetErrorHandler(prevHandler);
    return !xError;
}

static int Children(Window w, Window **list, unsigned int *n)
{
    Window root, parent;
    *list = NULL; *n = 0;
    return XQueryTree(dpy, w, &root, &parent, list, n);
}

static int EnumTree(Window parent, EnumProc proc, long lParam, int recurse)
{
    Window *list; unsigned int n, i; int go = 1;
    if (!Children(parent, &list, &n)) return 1;
    for (i = 0; i < n && go; i++) {
        go = proc(list[i], lParam);
        if (go && recurse) go = EnumTree(list[i], proc, lParam, 1);
    }
    if (list) XFree(list);
    return go;
}

int EnumWindows(EnumProc proc, long lParam)
{
    if (!Begin()) return 0;
    EnumTree(DefaultRootWindow(dpy), proc, lParam, 0);
    return End();
}

int EnumChildWindows(unsigned long parent, EnumProc proc, long lParam)
{
    if (!Begin()) return 0;
    EnumTree(parent, proc, lParam, 1);
    return End();
}

static void Text(Window w, char *buf, int max)
{
    Atom utf8 = XInternAtom(dpy, "UTF8_STRING", False), type;
    int format; unsigned long n, after; unsigned char *data = NULL; char *name = NULL;
    buf[0] = 0;
    if (XGetWindowProperty(dpy, w, XInternAtom(dpy, "_NET_WM_NAME", False), 0, max, False, utf8,
                           &type, &format, &n, &after, &data) == Success && data && n > 0) {
        strncpy(buf, (char *)data, max - 1);
    } else if (XFetchName(dpy, w, &name) && name) {
        strncpy(buf, name, max - 1);
    }
    buf[max - 1] = 0;
    if (data) XFree(data);
    if (name) XFree(name);
}

static void ClassName(Window w, char *buf, int max)
{
    XClassHint hint = { NULL, NULL };
    buf[0] = 0;
    if (XGetClassHint(dpy, w, &hint) && hint.res_class) strncpy(buf, hint.res_class, max - 1);
    buf[max - 1] = 0;
    if (hint.res_name) XFree(hint.res_name);
    if (hint.res_class) XFree(hint.res_class);
}

int GetWindowText(unsigned long hwnd, char *buf, int max)
{
    if (max <= 0 || !Begin()) return 0;
    Text(hwnd, buf, max);
    End();
    return strlen(buf);
}

int GetClassName(unsigned long hwnd, char *buf, int max)
{
    if (max <= 0 || !Begin()) return 0;
    ClassName(hwnd, buf, max);
    End();
    return strlen(buf);
}

unsigned long FindWindow(const char *className, const char *windowName)
{
    Window *list, found = 0; unsigned int n, i; char buf[1024];
    if (!Begin()) return 0;
    if (Children(DefaultRootWindow(dpy), &list, &n)) {
        for (i = 0; i < n && !found; i++) {
            if (className) { ClassName(list[i], buf, sizeof buf); if (strcmp(buf, className)) continue; }
            if (windowName) { Text(list[i], buf, sizeof buf); if (strcmp(buf, windowName)) continue; }
            found = list[i];
        }
        if (list) XFree(list);
    }
    End();
    return found;
}

int GetWindowRect(unsigned long hwnd, RECT *rect)
{
    XWindowAttributes attr; Window child; int x = 0, y = 0;
    if (!Begin()) return 0;
    if (XGetWindowAttributes(dpy, hwnd, &attr))
        XTranslateCoordinates(dpy, hwnd, attr.root, 0, 0, &x, &y, &child);
    if (!End()) return 0;
    rect->left = x; rect->top = y;
    rect->right = x + attr.width; rect->bottom = y + attr.height;
    return 1;
}

int MoveWindow(unsigned long hwnd, int x, int y, int width, int height, int repaint)
{
    if (width < 1 || height < 1 || !Begin()) return 0;
    XMoveResizeWindow(dpy, hwnd, x, y, width, height);
    return End();
}

int SetForegroundWindow(unsigned long hwnd)
{
    if (!Begin()) return 0;
    XRaiseWindow(dpy, hwnd);
    XSetInputFocus(dpy, hwnd, RevertToParent, CurrentTime);
    return End();
}
