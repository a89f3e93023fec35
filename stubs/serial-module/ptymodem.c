/* Stand-in for a serial line's modem signals, loaded with LD_PRELOAD: Mono's SerialPort asks the
 * line for them (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC), which a pseudo-terminal refuses with
 * ENOTTY. For a terminal that refuses them this keeps the signals in one word per process; every other call goes to the
 * real ioctl. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int signals = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && isatty(fd))
    {
        int *bits = arg;
        switch (request)
        {
        case TIOCMGET: *bits = signals; return 0;
        case TIOCMSET: signals = *bits; return 0;
        case TIOCMBIS: signals |= *bits; return 0;
        case TIOCMBIC: signals &= ~*bits; return 0;
        }
    }
    return result;
}
