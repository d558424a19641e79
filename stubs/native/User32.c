/* Stand-in for the two User32.dll window calls that the plug-in makes (SetFocus, EnableWindow).
   There are no native windows here: both are plain and report success. */
#include <stdint.h>

intptr_t SetFocus(intptr_t hWnd) { return hWnd; }

int EnableWindow(intptr_t hWnd, int bEnable) { (void)hWnd; (void)bEnable; return 0; }
