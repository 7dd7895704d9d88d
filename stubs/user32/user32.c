/* Stand-in for the window-message calls of Windows' User32.dll, for running under Mono on Linux
   (built as libUser32.so, which Mono finds for DllImport("User32.dll")). There are no windows here:
   FindWindow answers "no such window" (0), SendMessage and PostMessage deliver nothing and return 0. */
#include <stdint.h>

intptr_t FindWindow(const void *className, const void *windowName) { return 0; }
intptr_t SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
int PostMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }

/* The names Mono also probes for ANSI and Unicode strings. */
intptr_t FindWindowA(const void *, const void *) __attribute__((alias("FindWindow")));
intptr_t FindWindowW(const void *, const void *) __attribute__((alias("FindWindow")));
intptr_t SendMessageA(intptr_t, int, intptr_t, intptr_t) __attribute__((alias("SendMessage")));
intptr_t SendMessageW(intptr_t, int, intptr_t, intptr_t) __attribute__((alias("SendMessage")));
int PostMessageA(intptr_t, int, intptr_t, intptr_t) __attribute__((alias("PostMessage")));
int PostMessageW(intptr_t, int, intptr_t, intptr_t) __attribute__((alias("PostMessage")));
