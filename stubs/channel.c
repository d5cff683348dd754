/* Stand-in for the virtual channel calls of Windows' Wtsapi32.dll (Remote Desktop) and Citrix's
 * wfapi.dll, built twice by the Makefile: to libWtsapi32.so with the WTS names and the setting
 * WTS_CHANNEL_DIR, and to libwfapi.so with the WF names and the setting WF_CHANNEL_DIR.
 * Open gives a handle when the setting names a folder, and NULL when it is unset, as in a session
 * without that channel. Each write is saved unchanged as the next numbered file of the channel
 * in that folder (TSrecv.1, TSrecv.2, ...). The client program on the other side is not rebuilt. */
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

void *CHANNEL_OPEN(void *server, int session_id, const char *name)
{
    const char *dir = getenv(CHANNEL_DIR);
    if (!dir || !*dir) return NULL;
    char *channel = malloc(strlen(dir) + strlen(name) + 2);
    sprintf(channel, "%s/%s", dir, name);
    return channel;
}

int CHANNEL_WRITE(void *channel, const char *buffer, int length, int *written)
{
    char path[4096];
    int fd = -1, n;
    if (!channel) return 0;
    for (n = 1; fd < 0; n++) {
        snprintf(path, sizeof path, "%s.%d", (const char *)channel, n);
        fd = open(path, O_WRONLY | O_CREAT | O_EXCL, 0644);
        if (fd < 0 && access(path, F_OK) != 0) return 0;
    }
    *written = write(fd, buffer, length);
    close(fd);
    return *written == length;
}
