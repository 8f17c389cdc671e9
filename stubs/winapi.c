/* Stand-in for the Windows API calls of the installer (imm32, kernel32, gdi32, user32).
 * Built with gcc on machines other than Windows; the dllmap lines in App.config send the
 * calls here. Each call prints one line to stderr. Windows paths arrive as UTF-8 with
 * backslashes, which are read as '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* Reports the call and returns 1 when the file exists, 0 otherwise. */
static int found(const char *call, const char *path)
{
    char local[4096];
    size_t i;
    int result;
    for (i = 0; path[i] && i < sizeof local - 1; i++)
        local[i] = path[i] == '\\' ? '/' : path[i];
    local[i] = 0;
    result = access(local, F_OK) == 0;
    fprintf(stderr, "%s(%s) = %d\n", call, path, result);
    return result;
}

int ImmInstallIME(const char *file, const char *layout)
{
    fprintf(stderr, "[%s] ", layout);
    return found("ImmInstallIME", file);
}

int AddFontResource(const char *file)
{
    return found("AddFontResource", file);
}

int RemoveFontResource(const char *file)
{
    return found("RemoveFontResource", file);
}

int WriteProfileString(const char *section, const char *key, const char *value)
{
    char path[4096];
    const char *windir = getenv("WINDIR");
    FILE *ini;
    snprintf(path, sizeof path, "%s/win.ini", windir ? windir : ".");
    ini = fopen(path, "a");
    if (ini == NULL) {
        fprintf(stderr, "WriteProfileString: cannot open %s\n", path);
        return 0;
    }
    fprintf(ini, "[%s] %s=%s\n", section, key, value);
    fclose(ini);
    fprintf(stderr, "WriteProfileString([%s] %s=%s) to %s\n", section, key, value, path);
    return 1;
}

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    fprintf(stderr, "ExitWindowsEx(%u, %u): a logoff was asked; the stand-in does not log off\n", flags, reason);
    return 1;
}

int Wow64DisableWow64FsRedirection(void **old)
{
    fprintf(stderr, "Wow64DisableWow64FsRedirection\n");
    return 1;
}

int Wow64RevertWow64FsRedirection(void **old)
{
    fprintf(stderr, "Wow64RevertWow64FsRedirection\n");
    return 1;
}
