/*
 * user32.c - a STAND-IN for the three user32.dll calls that TracerDAQ's NativeMethods
 * declares (used by MccDaqEditor and FilePreviewForm), for Linux/Mono, where there is
 * no user32.  Built as libuser32.so beside TracerDAQ.exe, so that DllImport("user32.dll")
 * finds it.  None of them does anything:
 *   IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)  -> 0
 *   bool   GetComboBoxInfo(IntPtr hWnd, ref COMBOBOXINFO info)           -> 0 (false),
 *                                                    the structure is left as it is
 *   IntPtr SetFocus(IntPtr hWnd)                                         -> 0
 */
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

EXPORT intptr_t SendMessage(void *hWnd, int32_t msg, int32_t wParam, void *lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

EXPORT int32_t GetComboBoxInfo(void *hWnd, void *info)
{
    (void)hWnd; (void)info;
    return 0;
}

EXPORT void *SetFocus(void *hWnd)
{
    (void)hWnd;
    return 0;
}
