/* Test help, not the program's: Mono's SerialPort.Open sets DTR through the modem-line ioctls
   (TIOCMGET, TIOCMBIS, TIOCMBIC, TIOCMSET), which a pseudo-terminal refuses with ENOTTY, so Mono
   cannot open the device stand-in (stubs/device.py). Loaded with LD_PRELOAD, this answers those four
   with success when the real call fails so (TIOCMGET: no lines set), and passes every call on.
   Build: gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
