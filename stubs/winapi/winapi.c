/*
 * Stand-in for the few Windows API functions that ShutDown (both libraries) and jxplaysound call
 * through DllImport, for running them under Mono on Linux. It is not Windows: it shuts nothing
 * down, logs nobody off and plays no sound. Each call appends one line naming the function and its
 * arguments to the file named by WINAPI_LOG (standard error when unset), and answers as Windows
 * does on success. Mono finds it through the dllmap entries in TimeControlClass.dll.config and
 * JxCommonClass.dll.config beside this file.
 * Build: gcc -shared -fPIC -o libwinapi.so winapi.c
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SE_SHUTDOWN_PRIVILEGE 19

#pragma pack(push, 1)
typedef struct {
    int32_t count;
    int64_t luid;
    int32_t attributes;
} token_privileges;
#pragma pack(pop)

static void log_call(const char *format, ...)
{
    const char *name = getenv("WINAPI_LOG");
    FILE *out = name ? fopen(name, "a") : stderr;
    va_list args;
    if (!out)
        return;
    va_start(args, format);
    vfprintf(out, format, args);
    va_end(args);
    fputc('\n', out);
    if (out != stderr)
        fclose(out);
}

/* kernel32 */
void *GetCurrentProcess(void)
{
    log_call("GetCurrentProcess");
    return (void *)(intptr_t)-1;
}

int CloseHandle(void *handle)
{
    log_call("CloseHandle %ld", (long)(intptr_t)handle);
    return 1;
}

/* advapi32 */
int OpenProcessToken(void *process, int32_t access, void **token)
{
    log_call("OpenProcessToken %ld %d", (long)(intptr_t)process, access);
    *token = (void *)(intptr_t)0x7c;
    return 1;
}

int LookupPrivilegeValue(const char *system, const char *name, int64_t *luid)
{
    log_call("LookupPrivilegeValue %s %s", system ? system : "(null)", name ? name : "(null)");
    if (!name || strcmp(name, "SeShutdownPrivilege") != 0)
        return 0;
    *luid = SE_SHUTDOWN_PRIVILEGE;
    return 1;
}

int AdjustTokenPrivileges(void *token, int disable_all, token_privileges *state, int32_t length,
                          void *previous, void *return_length)
{
    log_call("AdjustTokenPrivileges %ld %d %d %lld %d %d", (long)(intptr_t)token, disable_all,
             state->count, (long long)state->luid, state->attributes, length);
    return 1;
}

/* user32 */
int ExitWindowsEx(int32_t flags, int32_t reason)
{
    log_call("ExitWindowsEx %d %d", flags, reason);
    return 1;
}

/* winmm: TRUE only for a file that exists and starts as a RIFF/WAVE file */
int PlaySound(const char *sound, int32_t module, int32_t flags)
{
    char head[12];
    FILE *file = sound ? fopen(sound, "rb") : NULL;
    int ok = 0;
    log_call("PlaySound %s %d %d", sound ? sound : "(null)", module, flags);
    if (file) {
        ok = fread(head, 1, 12, file) == 12 && memcmp(head, "RIFF", 4) == 0 &&
             memcmp(head + 8, "WAVE", 4) == 0;
        fclose(file);
    }
    return ok;
}
