/* Stand-in for Windows' kernel32, as far as the plugin calls it: LoadLibrary opens a library by its
   path and returns its handle, or null. RTLD_GLOBAL and the library's soname let a later
   [DllImport("TextReshaping.dll")] resolve to the module already loaded, as it does on Windows. */
#include <dlfcn.h>

void *LoadLibrary(const char *path)
{
    return dlopen(path, RTLD_NOW | RTLD_GLOBAL);
}
