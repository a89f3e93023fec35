/* Stand-in for the Windows console API (kernel32.dll) under Mono on Linux: the process already has
 * the terminal it was started from as its console, so allocating and freeing one succeed and do
 * nothing. App.config maps kernel32.dll here with a dllmap. */
int AllocConsole(void) { return 1; }
int FreeConsole(void) { return 1; }
