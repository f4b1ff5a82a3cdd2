/*
 * Stand-in for the three Windows user32 calls that Form1 makes (SetCapture, ReleaseCapture,
 * SendMessage) to have Windows' window manager drag the 補助設定 panel. Windows' window manager
 * is not here, and nothing else of user32 is. Each call only writes one line to stderr naming
 * itself and its arguments. Mono reaches it through the <dllmap> entries in src/App.config.
 */
#include <stdint.h>
#include <stdio.h>

int SetCapture(void *hWnd)
{
    fprintf(stderr, "user32 stand-in: SetCapture(hWnd=%p)\n", hWnd);
    return 1;
}

int ReleaseCapture(void)
{
    fprintf(stderr, "user32 stand-in: ReleaseCapture()\n");
    return 1;
}

int SendMessage(void *hWnd, int32_t msg, int32_t wParam, int32_t lParam)
{
    fprintf(stderr, "user32 stand-in: SendMessage(hWnd=%p, msg=0x%X, wParam=0x%X, lParam=0x%X)\n",
            hWnd, (unsigned)msg, (unsigned)wParam, (unsigned)lParam);
    return 0;
}
