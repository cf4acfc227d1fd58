/* Stand-in for the host's native libifstate (libifstate_x64.so): is_interface_online tells whether a
   network interface is up and has a link (IFF_UP and IFF_RUNNING), as the kernel reports it for the
   calling thread's network namespace. */
#include <string.h>
#include <unistd.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <net/if.h>

int is_interface_online(const char *interfaceName)
{
    struct ifreq request;
    int online = 0;
    int fd = socket(AF_INET, SOCK_DGRAM, 0);

    if (fd < 0 || interfaceName == NULL)
    {
        return 0;
    }

    memset(&request, 0, sizeof(request));
    strncpy(request.ifr_name, interfaceName, IFNAMSIZ - 1);

    if (ioctl(fd, SIOCGIFFLAGS, &request) == 0)
    {
        online = (request.ifr_flags & IFF_UP) && (request.ifr_flags & IFF_RUNNING);
    }

    close(fd);
    return online;
}
