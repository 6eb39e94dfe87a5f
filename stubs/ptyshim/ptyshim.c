/*
 * ptyshim - stand-in for the modem lines of a serial port on a pseudo-terminal.
 *
 * Mono's SerialPort.Open sets and reads the modem lines (DTR, RTS, CTS, DSR, CD) with the
 * TIOCMGET / TIOCMSET / TIOCMBIS / TIOCMBIC ioctls, which a pty refuses with ENOTTY. Loaded with
 * LD_PRELOAD, this library answers just those requests for a pty slave: the lines the program sets
 * are kept per descriptor, and CTS, DSR and CD read as on, as a connected device would show them.
 * Every other ioctl, and every descriptor that is not a pty, goes to the C library unchanged.
 *
 * Build: gcc -shared -fPIC -O2 -o libptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

#define MAX_FDS 1024

static int s_lines[MAX_FDS];

/* Unix98 pty slaves (/dev/pts/N) have the major numbers 136-143. */
static int is_pty_slave(int fd)
{
	struct stat st;
	if (fd < 0 || fd >= MAX_FDS || fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
		return 0;
	return major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);

	if (real_ioctl == NULL)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

	result = real_ioctl(fd, request, arg);
	if (result == -1 && errno == ENOTTY && arg != NULL && is_pty_slave(fd))
	{
		int *bits = (int *)arg;
		switch (request)
		{
		case TIOCMGET: *bits = s_lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD; return 0;
		case TIOCMSET: s_lines[fd] = *bits; return 0;
		case TIOCMBIS: s_lines[fd] |= *bits; return 0;
		case TIOCMBIC: s_lines[fd] &= ~*bits; return 0;
		}
		errno = ENOTTY;
	}
	return result;
}
