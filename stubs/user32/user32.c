/* Stand-in for the Windows library user32.dll: Mono loads libuser32.so for "user32.dll".
   There are no native windows here, so no window is found and every call returns 0. */

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    return 0;
}

int SetForegroundWindow(void *hWnd)
{
    return 0;
}

int LockWindowUpdate(void *hWndLock)
{
    return 0;
}
