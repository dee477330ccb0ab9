/* Stand-in for the native hook library that the application hints panel imports (3DAppHook.dll).
   It only keeps the "hook registered" flag, as a file in the user's home, so that Add, Remove and
   IsRegistered round-trip. Not the real hook. Built as lib3DAppHook.so beside the executable. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

static const char *flag_path(void)
{
    static char path[4096];
    const char *home = getenv("HOME");
    snprintf(path, sizeof path, "%s/.3DAppHook.registered", home ? home : ".");
    return path;
}

int AddHookToRegistry(void)
{
    FILE *flag = fopen(flag_path(), "w");
    if (flag == NULL)
        return 0;
    fclose(flag);
    return 1;
}

int RemoveHookFromRegistry(void)
{
    return unlink(flag_path()) == 0 || access(flag_path(), F_OK) != 0;
}

int IsHookRegistered(void)
{
    return access(flag_path(), F_OK) == 0;
}
