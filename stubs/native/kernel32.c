/* Stand-in for kernel32's module loader (Windows only) over dlopen. The callers keep a module in
 * an Int32, so handles are indices into a table rather than pointers. */
#include <dlfcn.h>
#include <stddef.h>

#define MAX_MODULES 64

static void *s_modules[MAX_MODULES + 1];

int LoadLibrary(const char *name)
{
    void *module = dlopen(name, RTLD_NOW | RTLD_LOCAL);
    if (!module)
        return 0;
    for (int h = 1; h <= MAX_MODULES; h++)
        if (!s_modules[h]) {
            s_modules[h] = module;
            return h;
        }
    dlclose(module);
    return 0;
}

void *GetProcAddress(int h, const char *name)
{
    return h > 0 && h <= MAX_MODULES && s_modules[h] ? dlsym(s_modules[h], name) : NULL;
}

int FreeLibrary(int h)
{
    if (h <= 0 || h > MAX_MODULES || !s_modules[h])
        return 0;
    dlclose(s_modules[h]);
    s_modules[h] = NULL;
    return 1;
}
