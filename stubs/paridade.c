/* Stand-in for a serial line that takes parity. A pseudo-terminal keeps no parity bit, so
   glibc's tcsetattr, which reads the attributes back, fails there; this tcsetattr, preloaded,
   sets them with the TCSETS ioctl family and returns that result. */
#include <sys/ioctl.h>
#include <termios.h>

int tcsetattr(int fd, int acao, const struct termios *t)
{
    return ioctl(fd, TCSETS + acao, t);
}
