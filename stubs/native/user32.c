/* Stand-in for Windows user32: one screen and one game window (handle 1) whose title and style are kept. */
#include <stdint.h>
#include <string.h>

#define WINDOW ((intptr_t)1)
#define GWL_STYLE (-16)
#define WS_MINIMIZE 0x20000000

static int screenWidth = 1920, screenHeight = 1080;
static char title[256];
static uint32_t style = 0x00C70000;

int GetSystemMetrics(int index) { return index == 0 ? screenWidth : index == 1 ? screenHeight : 0; }

/* SPI_GETWORKAREA (48) fills a RECT with the whole screen. */
int SystemParametersInfo(unsigned int action, unsigned int param, int *rect, unsigned int winIni)
{
    if (action != 48 || !rect)
        return 0;
    rect[0] = rect[1] = 0;
    rect[2] = screenWidth;
    rect[3] = screenHeight;
    return 1;
}

intptr_t GetForegroundWindow(void) { return WINDOW; }

void SetWindowText(intptr_t hwnd, const char *text)
{
    if (hwnd == WINDOW && text)
    {
        strncpy(title, text, sizeof title - 1);
        title[sizeof title - 1] = 0;
    }
}

intptr_t FindWindow(const char *className, const char *windowTitle)
{
    return windowTitle && title[0] && strcmp(windowTitle, title) == 0 ? WINDOW : 0;
}

int IsWindowEnabled(intptr_t hwnd) { return hwnd == WINDOW; }

/* C# declares the result as long: 64 bits. */
int64_t GetWindowLong(intptr_t hwnd, int index) { return hwnd == WINDOW && index == GWL_STYLE ? style : 0; }

intptr_t SetWindowLong(intptr_t hwnd, int index, int value)
{
    if (hwnd != WINDOW || index != GWL_STYLE)
        return 0;
    intptr_t old = style;
    style = (uint32_t)value;
    return old;
}

int SetWindowPos(intptr_t hwnd, int insertAfter, int x, int y, int cx, int cy, unsigned int flags)
{
    return hwnd == WINDOW;
}

/* Host hooks. */
void Stub_SetMinimized(int minimized)
{
    if (minimized)
        style |= WS_MINIMIZE;
    else
        style &= ~(uint32_t)WS_MINIMIZE;
}
