/*
 * Stand-in for the native capture library netiffer.dll, built as libnetiffer.so (the real engine can't be had).
 * It exports only what NetifferDLL.cs calls and does the work itself on Linux: live capture of IPv4 TCP/UDP
 * payloads from an AF_PACKET socket (hooking other processes and the map server exist only on Windows: those
 * types capture as the sniffer does), a TCP relay for the proxy type, and its own data file format for SaveAs
 * and the data file type. The plug-in manager is a plain stand-in: the DICOM plug-in can't be had either.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <time.h>
#include <unistd.h>
#include <dirent.h>
#include <poll.h>
#include <pthread.h>
#include <arpa/inet.h>
#include <net/if.h>
#include <netinet/in.h>
#include <netinet/ip.h>
#include <netinet/tcp.h>
#include <netinet/udp.h>
#include <linux/if_ether.h>
#include <linux/if_packet.h>
#include <sys/socket.h>

enum { NETIFFER_DATFILE = 3, NETIFFER_PROXY = 4 };
#define FILE_MAGIC 0x5246544E

/* Field order and sizes as TNETINFO in NetifferDLL.cs; ports and IPs in network byte order. */
typedef struct {
    int32_t lType, lTime, lDataLen, SourcePort, DestinationPort, SourceIP, DestinationIP, ProcessID, lIndex;
} TNETINFO;

typedef struct {
    TNETINFO info;
    char *proc;
    unsigned char *data;
} RECORD;

typedef struct {
    int type;
    pthread_mutex_t lock;
    RECORD *recs;
    int count, cap;
    uint32_t srcip, dstip;      /* network order, 0 = any */
    uint16_t srcport, dstport;  /* host order, 0 = any */
    int protocol, dux, withproc;
    volatile int running;
    volatile int relays;        /* proxy connections still relaying */
    pthread_t thread;
    int fd, lo_index;
} NETIFFER;

typedef struct {
    NETIFFER *n;
    int fd;
} RELAY;

static void add_record(NETIFFER *n, const TNETINFO *info, const char *proc, const unsigned char *data)
{
    RECORD r;
    struct timespec ts;

    clock_gettime(CLOCK_MONOTONIC, &ts);
    r.info = *info;
    r.info.lTime = (int32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
    r.proc = proc ? strdup(proc) : NULL;
    r.data = malloc(info->lDataLen > 0 ? info->lDataLen : 1);
    memcpy(r.data, data, info->lDataLen > 0 ? info->lDataLen : 0);

    pthread_mutex_lock(&n->lock);
    if (n->count == n->cap) {
        n->cap = n->cap ? n->cap * 2 : 256;
        n->recs = realloc(n->recs, n->cap * sizeof(RECORD));
    }
    r.info.lIndex = n->count;
    n->recs[n->count++] = r;
    pthread_mutex_unlock(&n->lock);
}

static void free_records(RECORD *recs, int count)
{
    for (int i = 0; i < count; i++) {
        free(recs[i].proc);
        free(recs[i].data);
    }
    free(recs);
}

static void set_record(TNETINFO *info, int type, uint32_t sip, uint16_t sport, uint32_t dip, uint16_t dport, int len)
{
    memset(info, 0, sizeof *info);
    info->lType = type;
    info->lDataLen = len;
    info->SourceIP = (int32_t)sip;
    info->SourcePort = sport;
    info->DestinationIP = (int32_t)dip;
    info->DestinationPort = dport;
}

/* One direction of the setting: source and destination as set, 0 matching any. Ports in host order. */
static int match_dir(NETIFFER *n, uint32_t sip, uint16_t sport, uint32_t dip, uint16_t dport)
{
    return (!n->srcip || n->srcip == sip) && (!n->srcport || n->srcport == sport)
        && (!n->dstip || n->dstip == dip) && (!n->dstport || n->dstport == dport);
}

/* The inode of the local socket that sends or receives this packet, from /proc/net/tcp or udp; 0 for none. */
static unsigned long find_inode(int type, uint32_t sip, uint16_t sport, uint32_t dip, uint16_t dport)
{
    FILE *f = fopen(type == 1 ? "/proc/net/tcp" : "/proc/net/udp", "r");
    char line[512];
    unsigned int lip, lport, rip, rport;
    unsigned long inode, found[4] = { 0, 0, 0, 0 };  /* exact source, exact destination, bound source, bound destination */

    if (!f)
        return 0;
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, " %*d: %X:%X %X:%X %*X %*X:%*X %*X:%*X %*X %*u %*u %lu",
                   &lip, &lport, &rip, &rport, &inode) != 5 || inode == 0)
            continue;
        for (int side = 0; side < 2; side++) {
            uint32_t lo = side ? dip : sip, re = side ? sip : dip;
            uint16_t lop = side ? dport : sport, rep = side ? sport : dport;
            if (lport != lop || (lip != lo && lip != 0))
                continue;
            if (rport == rep && rip == re && !found[side])
                found[side] = inode;
            else if (rport == 0 && !found[2 + side])
                found[2 + side] = inode;
        }
    }
    fclose(f);
    for (int i = 0; i < 4; i++)
        if (found[i])
            return found[i];
    return 0;
}

/* The process holding the socket inode among /proc/PID/fd, with its name from /proc/PID/comm. */
static int find_process(unsigned long inode, char *name, size_t size)
{
    char path[300], link[64], want[64];
    struct dirent *p, *fd;
    DIR *proc = opendir("/proc"), *fds;
    int pid = 0;
    FILE *f;

    snprintf(want, sizeof want, "socket:[%lu]", inode);
    while (!pid && proc && (p = readdir(proc))) {
        if (p->d_name[0] < '0' || p->d_name[0] > '9')
            continue;
        snprintf(path, sizeof path, "/proc/%s/fd", p->d_name);
        if (!(fds = opendir(path)))
            continue;
        while ((fd = readdir(fds))) {
            snprintf(path, sizeof path, "/proc/%s/fd/%s", p->d_name, fd->d_name);
            ssize_t k = readlink(path, link, sizeof link - 1);
            if (k > 0 && (link[k] = 0, strcmp(link, want) == 0)) {
                pid = atoi(p->d_name);
                break;
            }
        }
        closedir(fds);
    }
    if (proc)
        closedir(proc);
    name[0] = 0;
    snprintf(path, sizeof path, "/proc/%d/comm", pid);
    if (pid && (f = fopen(path, "r"))) {
        if (fgets(name, (int)size, f))
            name[strcspn(name, "\n")] = 0;
        fclose(f);
    }
    return pid;
}

static void record_packet(NETIFFER *n, const unsigned char *buf, int len)
{
    const struct iphdr *ip = (const struct iphdr *)buf;
    int ihl, total, type, hdr;
    uint16_t sport, dport;
    TNETINFO info;
    char name[64];

    if (len < (int)sizeof *ip || ip->version != 4 || (ntohs(ip->frag_off) & 0x1fff))
        return;
    ihl = ip->ihl * 4;
    total = ntohs(ip->tot_len) < len ? ntohs(ip->tot_len) : len;
    if (ip->protocol == IPPROTO_TCP && total >= ihl + (int)sizeof(struct tcphdr)) {
        const struct tcphdr *t = (const struct tcphdr *)(buf + ihl);
        type = 1, sport = t->source, dport = t->dest, hdr = ihl + t->doff * 4;
    } else if (ip->protocol == IPPROTO_UDP && total >= ihl + (int)sizeof(struct udphdr)) {
        const struct udphdr *u = (const struct udphdr *)(buf + ihl);
        type = 2, sport = u->source, dport = u->dest, hdr = ihl + (int)sizeof *u;
    } else
        return;
    if (total <= hdr || (n->protocol && n->protocol != type))
        return;
    if (!match_dir(n, ip->saddr, ntohs(sport), ip->daddr, ntohs(dport))
        && !(n->dux && match_dir(n, ip->daddr, ntohs(dport), ip->saddr, ntohs(sport))))
        return;

    set_record(&info, type, ip->saddr, sport, ip->daddr, dport, total - hdr);
    name[0] = 0;
    if (n->withproc) {
        unsigned long inode = find_inode(type, ip->saddr, ntohs(sport), ip->daddr, ntohs(dport));
        if (inode)
            info.ProcessID = find_process(inode, name, sizeof name);
    }
    add_record(n, &info, name[0] ? name : NULL, buf + hdr);
}

static void *sniffer_thread(void *arg)
{
    NETIFFER *n = arg;
    unsigned char buf[65536];
    struct sockaddr_ll sll;
    struct pollfd pfd = { n->fd, POLLIN, 0 };

    while (n->running) {
        socklen_t size = sizeof sll;
        if (poll(&pfd, 1, 200) <= 0)
            continue;
        ssize_t len = recvfrom(n->fd, buf, sizeof buf, 0, (struct sockaddr *)&sll, &size);
        /* loopback hands every packet over twice: once going out, once coming in */
        if (len <= 0 || sll.sll_protocol != htons(ETH_P_IP)
            || (sll.sll_pkttype == PACKET_OUTGOING && sll.sll_ifindex == n->lo_index))
            continue;
        record_packet(n, buf, (int)len);
    }
    return NULL;
}

static void *relay_thread(void *arg)
{
    RELAY *r = arg;
    NETIFFER *n = r->n;
    struct sockaddr_in client, target = { .sin_family = AF_INET, .sin_port = htons(n->dstport) };
    socklen_t size = sizeof client;
    int fds[2] = { r->fd, socket(AF_INET, SOCK_STREAM, 0) };
    unsigned char buf[65536];
    TNETINFO info;

    target.sin_addr.s_addr = n->dstip;
    getpeername(fds[0], (struct sockaddr *)&client, &size);
    if (fds[1] >= 0 && connect(fds[1], (struct sockaddr *)&target, sizeof target) == 0) {
        struct pollfd p[2] = { { fds[0], POLLIN, 0 }, { fds[1], POLLIN, 0 } };
        while (n->running) {
            if (poll(p, 2, 200) <= 0)
                continue;
            for (int i = 0; i < 2; i++) {
                if (!p[i].revents)
                    continue;
                ssize_t len = recv(fds[i], buf, sizeof buf, 0);
                if (len <= 0)
                    goto done;
                if (i == 0 || n->dux) {
                    if (i == 0)
                        set_record(&info, 1, client.sin_addr.s_addr, client.sin_port, target.sin_addr.s_addr, target.sin_port, (int)len);
                    else
                        set_record(&info, 1, target.sin_addr.s_addr, target.sin_port, client.sin_addr.s_addr, client.sin_port, (int)len);
                    add_record(n, &info, NULL, buf);
                }
                if (send(fds[1 - i], buf, len, MSG_NOSIGNAL) != len)
                    goto done;
            }
        }
    }
done:
    close(fds[0]);
    if (fds[1] >= 0)
        close(fds[1]);
    free(r);
    __sync_fetch_and_sub(&n->relays, 1);
    return NULL;
}

static void *proxy_thread(void *arg)
{
    NETIFFER *n = arg;
    struct pollfd pfd = { n->fd, POLLIN, 0 };
    pthread_t t;

    while (n->running) {
        if (poll(&pfd, 1, 200) <= 0)
            continue;
        int fd = accept(n->fd, NULL, NULL);
        RELAY *r = malloc(sizeof *r);
        if (fd < 0 || !r) {
            free(r);
            continue;
        }
        r->n = n, r->fd = fd;
        __sync_fetch_and_add(&n->relays, 1);
        if (pthread_create(&t, NULL, relay_thread, r) == 0)
            pthread_detach(t);
        else {
            close(fd);
            free(r);
            __sync_fetch_and_sub(&n->relays, 1);
        }
    }
    return NULL;
}

static int open_socket(NETIFFER *n, const char *param)
{
    int one = 1, fd;

    if (n->type == NETIFFER_PROXY) {
        struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(n->srcport) };
        a.sin_addr.s_addr = n->srcip;
        if ((fd = socket(AF_INET, SOCK_STREAM, 0)) < 0)
            return -errno;
        setsockopt(fd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
        if (bind(fd, (struct sockaddr *)&a, sizeof a) < 0 || listen(fd, 16) < 0) {
            int e = errno;
            close(fd);
            return -e;
        }
        return fd;
    }

    /* every protocol, since the sockets of one protocol don't see the packets this host sends */
    struct sockaddr_ll sll = { .sll_family = AF_PACKET, .sll_protocol = htons(ETH_P_ALL) };
    if (param && *param && (sll.sll_ifindex = (int)if_nametoindex(param)) == 0)
        return -ENODEV;
    if ((fd = socket(AF_PACKET, SOCK_DGRAM, htons(ETH_P_ALL))) < 0)
        return -errno;
    if (bind(fd, (struct sockaddr *)&sll, sizeof sll) < 0) {
        int e = errno;
        close(fd);
        return -e;
    }
    return fd;
}

/* Records of a file written by Netiffer_SaveAs replace the current ones. */
static int load_file(NETIFFER *n, const char *file)
{
    FILE *f = fopen(file, "rb");
    int32_t head[2], plen;
    RECORD *recs = NULL, *old;
    int count = 0, err = 0, oldcount;

    if (!f)
        return errno;
    if (fread(head, sizeof head, 1, f) != 1 || head[0] != FILE_MAGIC || head[1] < 0
        || !(recs = calloc(head[1] ? head[1] : 1, sizeof(RECORD))))
        err = EINVAL;
    for (; !err && count < head[1]; count++) {
        RECORD *r = &recs[count];
        if (fread(&r->info, sizeof r->info, 1, f) != 1 || fread(&plen, sizeof plen, 1, f) != 1
            || plen < 0 || r->info.lDataLen < 0) {
            err = EINVAL;
            continue;
        }
        r->proc = plen ? calloc(1, plen + 1) : NULL;
        r->data = malloc(r->info.lDataLen ? r->info.lDataLen : 1);
        if ((plen && fread(r->proc, plen, 1, f) != 1) || (r->info.lDataLen && fread(r->data, r->info.lDataLen, 1, f) != 1))
            err = EINVAL;
        r->info.lIndex = count;
    }
    fclose(f);
    if (err) {
        free_records(recs, recs ? head[1] : 0);
        return err;
    }
    pthread_mutex_lock(&n->lock);
    old = n->recs, oldcount = n->count;
    n->recs = recs, n->count = n->cap = count;
    pthread_mutex_unlock(&n->lock);
    free_records(old, oldcount);
    return 0;
}

void *Netiffer_Create(int iType, void *hWnd)
{
    NETIFFER *n;

    if (iType < 0 || iType > NETIFFER_PROXY || !(n = calloc(1, sizeof *n)))
        return NULL;
    n->type = iType;
    n->fd = -1;
    pthread_mutex_init(&n->lock, NULL);
    return n;
}

void Netiffer_Stop(NETIFFER *n)
{
    if (!n || !n->running)
        return;
    n->running = 0;
    pthread_join(n->thread, NULL);
    close(n->fd);
    n->fd = -1;
    while (n->relays > 0)
        usleep(10000);
}

void Netiffer_Delete(NETIFFER *n)
{
    if (!n)
        return;
    Netiffer_Stop(n);
    free_records(n->recs, n->count);
    pthread_mutex_destroy(&n->lock);
    free(n);
}

intptr_t Netiffer_Items(NETIFFER *n, int i, void *arg)
{
    intptr_t ret = 0;

    if (!n)
        return 0;
    if (i == -9)
        return n->type;
    pthread_mutex_lock(&n->lock);
    if (i == -1)
        ret = n->count - 1;
    else if (i == -2)
        ret = 0;
    else if (i == -8) {
        free_records(n->recs, n->count);
        n->recs = NULL, n->count = n->cap = 0;
    } else if (i >= 0 && i < n->count) {
        if ((int)(intptr_t)arg == 0)
            ret = (intptr_t)n->recs[i].data;
        else if ((int)(intptr_t)arg == 1)
            ret = (intptr_t)n->recs[i].proc;
        else {
            memcpy(arg, &n->recs[i].info, sizeof(TNETINFO));
            ret = 1;
        }
    }
    pthread_mutex_unlock(&n->lock);
    return ret;
}

/* Records of the conversation of record 'key': same protocol and the same two endpoints, either direction. */
int Netiffer_Items_Filter(NETIFFER *n, int key, int k)
{
    int found = 0, ret = -1;

    if (!n)
        return k == -1 ? 0 : -1;
    pthread_mutex_lock(&n->lock);
    if (key >= 0 && key < n->count) {
        TNETINFO *c = &n->recs[key].info;
        for (int i = 0; i < n->count; i++) {
            TNETINFO *r = &n->recs[i].info;
            if (r->lType != c->lType)
                continue;
            if (!(r->SourceIP == c->SourceIP && r->SourcePort == c->SourcePort
                  && r->DestinationIP == c->DestinationIP && r->DestinationPort == c->DestinationPort)
                && !(r->SourceIP == c->DestinationIP && r->SourcePort == c->DestinationPort
                     && r->DestinationIP == c->SourceIP && r->DestinationPort == c->SourcePort))
                continue;
            if (found++ == k) {
                ret = i;
                break;
            }
        }
    }
    pthread_mutex_unlock(&n->lock);
    return k == -1 ? found : ret;
}

void Netiffer_Setting(NETIFFER *n, const char *srcip, int srcport, const char *dstip, int dstport, int protocol, int bDux)
{
    struct in_addr a;

    if (!n)
        return;
    n->srcip = (srcip && inet_pton(AF_INET, srcip, &a) == 1) ? a.s_addr : 0;
    n->dstip = (dstip && inet_pton(AF_INET, dstip, &a) == 1) ? a.s_addr : 0;
    n->srcport = (uint16_t)srcport;
    n->dstport = (uint16_t)dstport;
    n->protocol = protocol;
    n->dux = bDux;
}

void Netiffer_WithProcess(NETIFFER *n, int b)
{
    if (n)
        n->withproc = b;
}

int Netiffer_Start(NETIFFER *n, const char *param)
{
    if (!n)
        return EINVAL;
    Netiffer_Stop(n);
    if (n->type == NETIFFER_DATFILE)
        return load_file(n, param ? param : "");

    int fd = open_socket(n, param);
    if (fd < 0)
        return -fd;
    n->fd = fd;
    n->lo_index = (int)if_nametoindex("lo");
    n->running = 1;
    if (pthread_create(&n->thread, NULL, n->type == NETIFFER_PROXY ? proxy_thread : sniffer_thread, n) != 0) {
        n->running = 0;
        close(fd);
        n->fd = -1;
        return EAGAIN;
    }
    return 0;
}

int Netiffer_SaveAs(NETIFFER *n, const char *file)
{
    FILE *f;
    int32_t head[2] = { FILE_MAGIC, 0 }, plen;
    int ok;

    if (!n || !file || !(f = fopen(file, "wb")))
        return -1;
    pthread_mutex_lock(&n->lock);
    head[1] = n->count;
    ok = fwrite(head, sizeof head, 1, f) == 1;
    for (int i = 0; ok && i < n->count; i++) {
        RECORD *r = &n->recs[i];
        plen = r->proc ? (int32_t)strlen(r->proc) : 0;
        ok = fwrite(&r->info, sizeof r->info, 1, f) == 1 && fwrite(&plen, sizeof plen, 1, f) == 1
            && (!plen || fwrite(r->proc, plen, 1, f) == 1)
            && (!r->info.lDataLen || fwrite(r->data, r->info.lDataLen, 1, f) == 1);
    }
    pthread_mutex_unlock(&n->lock);
    if (fclose(f) != 0 || !ok)
        return -1;
    return head[1];
}

/* Plain stand-in of the plug-in manager: it remembers the loaded plug-in, its result window and capture handle. */
static char *plugin_name;
static void *plugin_window, *plugin_capture;

intptr_t Netiffer_PlugIn(int iMethod, void *arg)
{
    switch (iMethod) {
    case -3:
        free(plugin_name);
        plugin_name = strdup(arg ? (const char *)arg : "");
        return 0;
    case -2:
        return (intptr_t)plugin_name;
    case -4:
        free(plugin_name);
        plugin_name = NULL;
        return 0;
    case -5:
        plugin_window = arg;
        return 0;
    case -6:
        plugin_capture = arg;
        return plugin_name ? 0 : 1;
    }
    return 0;
}
