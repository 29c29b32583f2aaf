// user32 stand-in (replaces Windows' user32.dll, built for this host by Stubs.csproj): the window calls of App/AppInitializer; no window here has the title asked for.
void *FindWindow(const char *className, const char *windowName) { return 0; }
int SetWindowText(void *window, const char *text) { return 0; }
