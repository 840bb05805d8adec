/*
 * Stand-in for the AT-Link probe library (ATLINKLIB.dll), used so the program runs without the probe.
 * It behaves as one probe with one target attached; all state lives in this process.
 *
 * Build: gcc -shared -fPIC -O1 -o libATLINKLIB.so stubs/ATLINKLIB.c
 * Mono loads libATLINKLIB.so from the exe's folder for DllImport("ATLINKLIB.dll").
 *
 * Target series: environment variable ATLINK_STUB_SERIES, an MCUSERIALS name (AT32F403A, AT32F437, AT32F415,
 * AT32WB415, ..., see the table below), default AT32F403A, read at ATLINK_Init. Probe hardware code: ATLINK_STUB_HW (default 10).
 * Probes: ATLINK_STUB_PROBES (1 to 9, default 1) are listed, their serials end in 1, 2, ...; they share the one
 * target and probe state, the opened one answers with its serial. Both are read at ATLINK_Init.
 *
 * Target memory: main flash at 0x08000000 (size and sector size decoded from the PID the way the program
 * decodes it), SPIM at 0x08400000 on SPIM parts (16 MB, 4 KB pages), system memory of AP-mode parts, SRAM at
 * 0x20000000, user system data (raw value bytes, no complements), OTP data/lock, UID at 0x1FFFF7E8 (byte 11 =
 * series), debug ID registers.
 * QSPI flash (16 MB, address bits 27..0) and BLE flash (main/NVR/RDN spaces) have their own calls.
 * CRC: CRC-32 of an STM32-style CRC unit (poly 0x04C11DB7, init 0xFFFFFFFF, 32-bit little-endian words).
 * Return codes: 0 success, 1 bad handle, 33 bad parameter or range, 160 refused by the target or probe state.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define OK 0
#define BADH 1
#define BADP 33
#define FAIL 160

#define F_SPIM 1
#define F_QSPI 2
#define F_AP 4
#define F_L2 8
#define F_L2LOCK 16
#define F_BLK64 32
#define F_M0 64
#define F_BLE 128

typedef struct {
    const char *name;
    uint8_t code;
    uint32_t pid;
    uint8_t flags;
    uint32_t sys_addr, sys_size;
    uint16_t usd_len;
    uint32_t otp_addr, otp_len;
} series_t;

/* the first entry is the default series */
static const series_t series[] = {
    { "AT32F403A", 0x07, 0x70050347, F_SPIM, 0, 0, 24, 0, 0 },
    { "AT32F403_1", 0x01, 0x70050344, F_SPIM, 0, 0, 24, 0, 0 },
    { "AT32F403_2", 0x02, 0x70050344, F_SPIM, 0, 0, 24, 0, 0 },
    { "AT32F413", 0x04, 0x70030240, F_SPIM, 0, 0, 24, 0, 0 },
    { "AT32F415", 0x05, 0x70030240, F_AP | F_L2, 0x1FFFAC00, 18432, 512, 0, 0 },
    { "AT32F407", 0x08, 0x7005034B, F_SPIM, 0, 0, 24, 0, 0 },
    { "AT32F421", 0x09, 0x50020100, F_AP | F_L2, 0x1FFFE400, 4096, 256, 0, 0 },
    { "AT32F435", 0x0D, 0x70083341, F_QSPI | F_BLK64, 0, 0, 256, 0, 0 },
    { "AT32F437", 0x0E, 0x70083350, F_QSPI | F_BLK64, 0, 0, 256, 0, 0 },
    { "AT32F425", 0x0F, 0x50092100, F_AP | F_L2 | F_L2LOCK, 0x1FFFE400, 4096, 256, 0, 0 },
    { "AT32L021", 0x10, 0x10012114, F_AP | F_L2 | F_L2LOCK | F_M0, 0x1FFFE400, 4096, 256, 0, 0 },
    { "AT32WB415", 0x11, 0x70030250, F_AP | F_L2 | F_BLE, 0x1FFFAC00, 18432, 512, 0, 0 },
    { "AT32F423", 0x12, 0x700A3240, F_AP | F_L2 | F_L2LOCK, 0x1FFFA400, 20480, 256, 0, 0 },
    { "AT32F405", 0x13, 0x70053240, F_QSPI | F_AP | F_L2 | F_L2LOCK, 0x1FFFA400, 20480, 256, 0, 0 },
    { "AT32F402", 0x14, 0x7005324A, F_QSPI | F_AP | F_L2 | F_L2LOCK, 0x1FFFA400, 20480, 256, 0, 0 },
    { "AT32F455", 0x15, 0x700632C0, F_QSPI | F_AP | F_L2 | F_L2LOCK, 0x1FFF7C00, 26624, 256, 0x1FFFE400, 0x1000 },
    { "AT32F456", 0x16, 0x700632CA, F_QSPI | F_AP | F_L2 | F_L2LOCK, 0x1FFF7C00, 26624, 256, 0x1FFFE400, 0x1000 },
    { "AT32F457", 0x17, 0x700632D4, F_QSPI | F_AP | F_L2 | F_L2LOCK, 0x1FFF7C00, 26624, 256, 0x1FFFE400, 0x1000 },
    { "AT32A403A", 0x18, 0x70050340, F_SPIM, 0, 0, 24, 0, 0 },
    { "AT32M412", 0x19, 0x700221C0, F_AP | F_L2 | F_L2LOCK, 0x1FFF8000, 28672, 256, 0x1FFFF000, 0x400 },
    { "AT32M416", 0x1A, 0x700221C8, F_AP | F_L2 | F_L2LOCK, 0x1FFF8000, 28672, 256, 0x1FFFF000, 0x400 },
    { "AT32G412", 0x1C, 0x700221D0, F_AP | F_L2 | F_L2LOCK, 0x1FFF8000, 28672, 256, 0x1FFFF000, 0x400 },
    { "AT32A423", 0x1D, 0x700A3240, F_AP | F_L2 | F_L2LOCK, 0x1FFFA400, 20480, 256, 0, 0 },
    { "AT32F490", 0x1E, 0x70053254, F_QSPI | F_AP | F_L2 | F_L2LOCK, 0x1FFFA400, 20480, 256, 0, 0 },
    { "AT32F422", 0x21, 0x700921C0, F_AP | F_L2 | F_L2LOCK, 0x1FFF8000, 28672, 256, 0x1FFFF000, 0x400 },
    { "AT32F426", 0x22, 0x700921CC, F_AP | F_L2 | F_L2LOCK, 0x1FFF8000, 28672, 256, 0x1FFFF000, 0x400 },
};

/* ---- target memory model ---- */
enum { R_MAIN, R_SPIM, R_SYS, R_SRAM, R_USD, R_OTP, R_OTPL, R_UID, NREG };
typedef struct { uint32_t base, size; uint8_t fill; uint8_t *m; } region_t;

static const series_t *S;
static region_t rg[NREG];
static uint32_t sector, nsec, spb, dbg_base;
static struct { uint32_t a, v; } regs[256];
static int nregs;

#define SPIM_PAGE 4096u
#define BIG (16u << 20)
#define BANK1 (512u << 10)

static uint8_t *mem(int r)
{
    if (!rg[r].m && rg[r].size) {
        rg[r].m = malloc(rg[r].size);
        memset(rg[r].m, rg[r].fill, rg[r].size);
    }
    return rg[r].m;
}

static void set_region(int r, uint32_t base, uint32_t size, uint8_t fill)
{
    rg[r].base = base;
    rg[r].size = size;
    rg[r].fill = fill;
}

static int find(uint32_t a, uint32_t n, uint32_t *off)
{
    int r;
    for (r = 0; r < NREG; r++)
        if (rg[r].size && a >= rg[r].base && a - rg[r].base <= rg[r].size && n <= rg[r].size - (a - rg[r].base)) {
            *off = a - rg[r].base;
            return r;
        }
    return -1;
}

/* ---- probe state ---- */
static char SERIAL[] = "AB12CD34EF56000000000001";
static int nprobes = 1;
static const uint8_t LINK_UID[8] = { 0x3F, 0x1A, 0x72, 0x05, 0x9C, 0x44, 0x10, 0x6B };
static int inited, opened, trans_rule, nonblock;
static uint8_t hw = 10, fw_ver[3] = { 3, 0, 9 }, lcd_ver[2] = { 1, 0 }, app = 1, boot;
static uint8_t enc_key[32], enc_len, enc_link, enc_target, reset_mode, buzzer = 1, ble_spi, usart_auto, usb_usart;
static uint8_t volt_state, volt_level = 1, off_type, isp_boot, mb_enable, mb_pol;
static int32_t swd_speed = 1000000, mb_start = 20, mb_busy = 20;
static uint16_t volt_value[3] = { 3300, 5000, 3300 };
static uint32_t stable_time = 1000, isp_bps = 115200, icp_version;
static uint64_t t_link, t_tgt, t_ble;

/* ---- target state ---- */
static uint8_t tgt_state, id_set, id_uid, ap_mode, lock_mask, spim_on, spim_remap, spim_type;
static int32_t id_pid;
static uint32_t spim_size = BIG, spim_da, ap_key;
static struct { uint8_t on; uint16_t cnt, sp, sdp, ep; uint32_t pw; } sl = { 0, 255, 0, 0, 0, 0 };
static struct { uint8_t on; uint16_t sdp; uint32_t pw; } ssl;

static uint64_t now(void) { return (uint64_t)time(NULL); }

static void setup(void)
{
    static const uint16_t fkb[] = { 16, 24, 32, 48, 64, 72, 96, 128, 192, 256, 384, 512, 768, 1024, 1536, 2048,
                                    4096, 5120, 192, 960, 1984, 4032, 448 };
    static const uint16_t rkb[] = { 4, 8, 16, 32, 64, 96, 128, 256, 512, 20, 48 };
    const char *e = getenv("ATLINK_STUB_SERIES"), *h = getenv("ATLINK_STUB_HW"), *p = getenv("ATLINK_STUB_PROBES");
    uint32_t fcode, scode, rcode, flash, i;
    uint8_t *uid;
    const series_t *want = &series[0];
    hw = h && *h ? (uint8_t)atoi(h) : 10;
    nprobes = p && atoi(p) > 1 && atoi(p) < 10 ? atoi(p) : 1;
    if (e && !*e)
        e = NULL;
    for (i = 0; e && i < sizeof(series) / sizeof(series[0]); i++)
        if (!strcasecmp(e, series[i].name))
            want = &series[i];
    if (want == S)
        return;
    if (e && strcasecmp(e, want->name))
        fprintf(stderr, "ATLINKLIB stand-in: unknown series %s, using %s\n", e, want->name);
    /* another series named at ATLINK_Init: a fresh target of that series is attached */
    for (i = 0; i < NREG; i++)
        free(rg[i].m);
    memset(rg, 0, sizeof(rg));
    nregs = 0;
    tgt_state = id_set = ap_mode = lock_mask = 0;
    sl.on = ssl.on = 0;
    sl.cnt = 255;
    S = want;
    fcode = (S->pid >> 6) & 0x1F;
    scode = (S->pid >> 12) & 7;
    rcode = (S->pid >> 16) & 0xF;
    flash = (fcode < 23 ? fkb[fcode] : 16) * 1024u;
    sector = scode == 0 ? (flash >= 256 * 1024 ? 2048 : 1024) : scode <= 4 ? 256u << scode : 2048;
    nsec = flash / sector;
    if (S->code == 0x0D || S->code == 0x0E)
        spb = 4096 / sector;
    else
        spb = (S->code == 0x05 || S->code == 0x11 || flash >= 256 * 1024) ? 2 : 4;
    dbg_base = (S->flags & F_M0) ? 0x40015800 : 0xE0042000;
    set_region(R_MAIN, 0x08000000, flash, 0xFF);
    if (S->flags & F_SPIM)
        set_region(R_SPIM, 0x08400000, BIG, 0xFF);
    set_region(R_SYS, S->sys_addr, S->sys_size, 0xFF);
    set_region(R_SRAM, 0x20000000, (rcode < 11 ? rkb[rcode] : 32) * 1024u, 0);
    set_region(R_USD, (S->code == 0x0D || S->code == 0x0E) ? 0x1FFFC000 : 0x1FFFF800,
               (S->code == 0x0D || S->code == 0x0E) && sector == 4096 ? 2048 : S->usd_len, 0xFF);
    mem(R_USD)[0] = 0xA5;
    set_region(R_OTP, S->otp_addr, S->otp_len, 0xFF);
    set_region(R_OTPL, S->otp_len ? 0x1FFFF500 : 0, S->otp_len ? 0x80 : 0, 0xFF);
    set_region(R_UID, 0x1FFFF7E8, 12, 0);
    uid = mem(R_UID);
    for (i = 0; i < 11; i++)
        uid[i] = (uint8_t)(0x31 + i * 7) & (i == 9 ? 0x8F : 0xFF);
    uid[11] = S->code;
}

/* ---- helpers ---- */
#define H(h) do { if (!hok(h)) return BADH; } while (0)
#define T(h) do { H(h); t_tgt = t_link; } while (0)
#define NEED(c) do { if (!(c)) return BADP; } while (0)
#define BUF(p, n) NEED((n) >= 0 && ((n) == 0 || (p)))

static int hok(void *h)
{
    if (h != (void *)&opened || !opened)
        return 0;
    t_link = now();
    return 1;
}

static void fill_str(char *dst, int max, const char *src)
{
    int i;
    for (i = 0; dst && i < max; i++)
        dst[i] = i < (int)strlen(src) ? src[i] : 0;
}

static uint32_t crc_words(uint32_t crc, const uint8_t *p, uint32_t n)
{
    uint32_t i, b;
    for (i = 0; i + 3 < n; i += 4) {
        crc ^= p[i] | p[i + 1] << 8 | p[i + 2] << 16 | (uint32_t)p[i + 3] << 24;
        for (b = 0; b < 32; b++)
            crc = (crc & 0x80000000u) ? (crc << 1) ^ 0x04C11DB7u : crc << 1;
    }
    return crc;
}

static uint32_t be32(const uint8_t *p) { return (uint32_t)p[0] << 24 | p[1] << 16 | p[2] << 8 | p[3]; }

/* the program's Encryption: a byte table shuffled by the key like the RC4 key schedule; this undoes it */
static void decrypt(uint8_t *d, const uint8_t *s, int n, const uint8_t *key, int keylen)
{
    uint8_t t[256], inv[256], x;
    int i, j;
    for (i = 0; i < 256; i++)
        t[i] = (uint8_t)i;
    for (i = 0, j = 0; i < 256; i++) {
        j = (j + t[i] + key[i % keylen]) & 0xFF;
        x = t[i], t[i] = t[j], t[j] = x;
    }
    for (i = 0; i < 256; i++)
        inv[t[i]] = (uint8_t)i;
    for (i = 0; i < n; i++)
        d[i] = inv[s[i]];
}

static void unxor(uint8_t *d, const uint8_t *s, int n)
{
    decrypt(d, s, n, (const uint8_t *)SERIAL, (int)sizeof(SERIAL) - 1);
}

static int fap(void)
{
    uint8_t f = mem(R_USD)[0];
    return f == 0xA5 ? 0 : (f == 0xCC && (S->flags & F_L2)) ? 2 : 1;
}

static int main_sec_locked(uint32_t s)
{
    uint8_t *u = mem(R_USD);
    uint32_t epp = u[4] | u[5] << 8 | u[6] << 16 | (uint32_t)u[7] << 24, bit = s / spb > 31 ? 31 : s / spb;
    if (sl.on == 1 && s >= sl.sp && s <= sl.ep)
        return 1;
    if (!(epp >> bit & 1))
        return 1;
    return (lock_mask & (s * sector < BANK1 ? 1 : 2)) != 0;
}

static int spim_locked(void)
{
    return !(mem(R_USD)[7] & 0x80) || (lock_mask & 4);
}

/* a write or an erase of [off, off + n) in region r is allowed */
static int wr_ok(int r, uint32_t off, uint32_t n)
{
    uint32_t s;
    if (fap() || r == R_USD || r == R_OTP || r == R_OTPL || r == R_UID)
        return 0;
    if (r == R_MAIN)
        for (s = off / sector; n && s <= (off + n - 1) / sector; s++)
            if (main_sec_locked(s))
                return 0;
    if (r == R_SPIM && spim_locked())
        return 0;
    if (r == R_SYS && (!ap_mode || ssl.on == 1))
        return 0;
    return 1;
}

static int rd_ok(int r, uint32_t off, uint32_t n)
{
    uint32_t s;
    uint16_t code_end = sl.sdp == 2047 ? sl.ep + 1 : sl.sdp;
    if (fap() && r != R_USD)
        return 0;
    if (r == R_MAIN && sl.on == 1 && n)
        for (s = off / sector; s <= (off + n - 1) / sector; s++)
            if (s >= sl.sp && s < code_end)
                return 0;
    if (r == R_SYS && ssl.on == 1 && n && off / sector < ssl.sdp)
        return 0;
    return 1;
}

static uint32_t reg_get(uint32_t a)
{
    int i;
    a &= ~3u;
    if (a == 0xE000ED00)
        return (S->flags & F_M0) ? 0x410CC601 : 0x410FC241;
    if (a == dbg_base)
        return S->pid;
    if (a == dbg_base + 0x20)
        return (uint32_t)S->code << 8;
    for (i = 0; i < nregs; i++)
        if (regs[i].a == a)
            return regs[i].v;
    return 0;
}

static int reg_put(uint32_t a, uint32_t v)
{
    int i;
    a &= ~3u;
    if (a == 0xE000ED00 || a == dbg_base || a == dbg_base + 0x20)
        return OK;
    for (i = 0; i < nregs && regs[i].a != a; i++)
        ;
    if (i == nregs) {
        if (nregs == (int)(sizeof(regs) / sizeof(regs[0])))
            return FAIL;
        nregs++;
    }
    regs[i].a = a;
    regs[i].v = v;
    return OK;
}

static uint8_t tread(uint32_t a, int32_t n, uint8_t *p)
{
    uint32_t off, i;
    int r;
    BUF(p, n);
    r = find(a, (uint32_t)n, &off);
    if (r >= 0) {
        if (!rd_ok(r, off, (uint32_t)n))
            return FAIL;
        memcpy(p, mem(r) + off, (size_t)n);
        return OK;
    }
    NEED(a >= 0x40000000u && a + (uint32_t)n >= a);
    for (i = 0; i < (uint32_t)n; i++)
        p[i] = (uint8_t)(reg_get(a + i) >> ((a + i) & 3) * 8);
    return OK;
}

static uint8_t twrite(uint32_t a, int32_t n, const uint8_t *p)
{
    uint32_t off;
    int r;
    BUF(p, n);
    r = find(a, (uint32_t)n, &off);
    NEED(r >= 0);
    if (!wr_ok(r, off, (uint32_t)n))
        return FAIL;
    memcpy(mem(r) + off, p, (size_t)n);
    return OK;
}

/* erase whole sectors (SPIM pages) of region r from offset off, count sectors */
static uint8_t erase_sectors(int r, uint32_t off, uint32_t count)
{
    uint32_t ss = r == R_SPIM ? SPIM_PAGE : sector, start = off / ss * ss;
    NEED((r == R_MAIN || r == R_SPIM || r == R_SYS) && count && start + count * ss <= rg[r].size);
    if (!wr_ok(r, start, count * ss))
        return FAIL;
    memset(mem(r) + start, 0xFF, count * ss);
    return OK;
}

/* mass and bank erase: refused under FAP, skips EPP/SLIB/locked sectors */
static uint8_t erase_main(uint32_t from, uint32_t to)
{
    uint32_t s;
    if (fap())
        return FAIL;
    for (s = from / sector; s < to / sector; s++)
        if (!main_sec_locked(s))
            memset(mem(R_MAIN) + s * sector, 0xFF, sector);
    return OK;
}

static void usd_reset(void)
{
    memset(mem(R_USD), 0xFF, rg[R_USD].size);
    mem(R_USD)[0] = 0xA5;
}

static uint8_t usd_write(const uint8_t *d, int32_t n)
{
    int was = fap();
    uint8_t *u = mem(R_USD);
    BUF(d, n);
    if (was == 2 && (S->flags & F_L2LOCK))
        return FAIL;
    memset(u, 0xFF, rg[R_USD].size);
    memcpy(u, d, (size_t)(n < (int32_t)rg[R_USD].size ? n : (int32_t)rg[R_USD].size));
    if (was && u[0] == 0xA5) {
        memset(mem(R_MAIN), 0xFF, rg[R_MAIN].size);
        id_set = 0;
    }
    return OK;
}

/* sector index space of the program: main from 0, system memory from 0x4000, SPIM pages from 0x8000 */
static uint8_t sector_span(uint32_t idx, uint32_t cnt, int *r, uint32_t *off, uint32_t *len)
{
    if (idx >= 0x8000) {
        *r = R_SPIM;
        *off = (idx - 0x8000) * SPIM_PAGE;
        *len = cnt * SPIM_PAGE;
    } else {
        *r = idx >= 0x4000 ? R_SYS : R_MAIN;
        *off = (idx & 0x3FFF) * sector;
        *len = cnt * sector;
    }
    NEED(cnt && rg[*r].size && *off + *len <= rg[*r].size);
    return fap() ? FAIL : OK;
}

/* ---- library, probe list and handle ---- */
uint8_t ATLINK_Init(void)
{
    setup();
    inited = 1;
    return OK;
}

void ATLINK_Exit(void)
{
    inited = 0;
    opened = 0;
}

uint8_t ATLINK_GetATLinkDeviceList(uint8_t *num, uint8_t *seriallist)
{
    int i;
    setup();
    if (seriallist)
        memset(seriallist, 0, 99 * 99);
    if (num)
        *num = inited ? (uint8_t)nprobes : 0;
    if (!inited)
        return 8;
    for (i = 0; seriallist && i < nprobes; i++) {
        memcpy(seriallist + i * 99, SERIAL, sizeof(SERIAL));
        seriallist[i * 99 + sizeof(SERIAL) - 2] = (uint8_t)('1' + i);
    }
    return OK;
}

void *ATLINK_Open(char *serial_number)
{
    int k = !serial_number ? 0 : strncmp(serial_number, SERIAL, sizeof(SERIAL) - 2) ? -1 : serial_number[sizeof(SERIAL) - 2] - '1';
    if (!inited || k < 0 || k >= nprobes)
        return (void *)(intptr_t)-1;
    SERIAL[sizeof(SERIAL) - 2] = (char)('1' + k);
    opened = 1;
    t_link = now();
    return &opened;
}

void ATLINK_Close(void *thandle)
{
    if (thandle == (void *)&opened)
        opened = 0;
}

uint8_t ATLINK_GetSerialNumber(void *thandle, char *serial_number, int32_t max_len)
{
    H(thandle);
    BUF(serial_number, max_len);
    fill_str(serial_number, max_len, SERIAL);
    return OK;
}

uint8_t ATLINK_GetManufacturer(void *thandle, char *manufacturer, int32_t max_len)
{
    H(thandle);
    BUF(manufacturer, max_len);
    fill_str(manufacturer, max_len, "AT-Link stand-in");
    return OK;
}

uint8_t ATLINK_GetProduct(void *thandle, char *product, int32_t max_len)
{
    H(thandle);
    BUF(product, max_len);
    fill_str(product, max_len, "AT-Link");
    return OK;
}

uint8_t ATLINK_SetNonblocking(void *thandle, int32_t nb)
{
    H(thandle);
    nonblock = nb;
    return OK;
}

void ATLINK_SetTransTypeRule(uint8_t type) { trans_rule = type; }

uint8_t ATLINK_GetCurrentTimeSeconds(uint64_t *ti)
{
    NEED(ti);
    *ti = now();
    return OK;
}

/* ---- simple probe settings ---- */
#define GETV(fn, T_, var) \
    uint8_t fn(void *thandle, T_ *v) { H(thandle); NEED(v); *v = var; return OK; }
#define SETV(fn, T_, var) \
    uint8_t fn(void *thandle, T_ v) { H(thandle); var = v; return OK; }

GETV(ATLINK_GetAppState, uint8_t, app)
GETV(ATLINK_GetRsetMode, uint8_t, reset_mode)
GETV(ATLINK_GetSWDSpeed, int32_t, swd_speed)
GETV(ATLINK_GetTargetStableTime, uint32_t, stable_time)
GETV(ATLINK_GetVoltageCurrentLevel, uint8_t, volt_level)
GETV(ATLINK_GetVoltageState, uint8_t, volt_state)
GETV(ATLINK_GetBLESPIRate, uint8_t, ble_spi)
GETV(ATLINK_GetUsartAutoMode, uint8_t, usart_auto)
GETV(ATLINK_GetLastATLinkCommunicationTimes, uint64_t, t_link)
GETV(ATLINK_GetLastTargetCommunicationTimes, uint64_t, t_tgt)
GETV(ATLINK_GetLastBLECommunicationTimes, uint64_t, t_ble)
GETV(ATLINK_GetOfflineDownloadType, uint8_t, off_type)
GETV(ATLINK_GetOfflineISPUartBps, uint32_t, isp_bps)
GETV(ATLINK_GetOfflineISPAutoBoot, uint8_t, isp_boot)
GETV(ATLINK_GetBuzzerState, uint8_t, buzzer)
GETV(ATLINK_GetUSBToUsartState, uint8_t, usb_usart)
GETV(ATLINK_GetTransType, uint8_t, (uint8_t)trans_rule)
SETV(ATLINK_SetRsetMode, uint8_t, reset_mode)
SETV(ATLINK_SetTargetStableTime, uint32_t, stable_time)
SETV(ATLINK_SetVoltageState, uint8_t, volt_state)
SETV(ATLINK_SetBLESPIRate, uint8_t, ble_spi)
SETV(ATLINK_SetUsartAutoMode, uint8_t, usart_auto)
SETV(ATLINK_SetOfflineDownloadType, uint8_t, off_type)
SETV(ATLINK_SetOfflineISPUartBps, uint32_t, isp_bps)
SETV(ATLINK_SetOfflineISPAutoBoot, uint8_t, isp_boot)
SETV(ATLINK_SetBuzzerState, uint8_t, buzzer)
SETV(ATLINK_SetUSBToUsartState, uint8_t, usb_usart)
SETV(ATLINK_SetICPVersion, uint32_t, icp_version)

#define FLAG(fn, var, val) \
    uint8_t fn(void *thandle) { H(thandle); var = val; return OK; }
FLAG(ATLINK_EncryptionTrans, enc_link, 1)
FLAG(ATLINK_DisEncryptionTrans, enc_link, 0)
FLAG(ATLINK_EncryptionTrans_Target, enc_target, 1)
FLAG(ATLINK_DisEncryptionTrans_Target, enc_target, 0)

uint8_t ATLINK_GetVersion(void *thandle, int32_t length, uint8_t *pVersion)
{
    uint8_t v[4] = { fw_ver[0], fw_ver[1], fw_ver[2], hw };
    H(thandle);
    BUF(pVersion, length);
    memset(pVersion, 0, (size_t)length);
    memcpy(pVersion, v, (size_t)(length < 4 ? length : 4));
    return OK;
}

uint8_t ATLINK_GetLinkUID(void *thandle, int32_t length, uint8_t *UID)
{
    H(thandle);
    BUF(UID, length);
    memset(UID, 0, (size_t)length);
    memcpy(UID, LINK_UID, (size_t)(length < 8 ? length : 8));
    return OK;
}

/* the key is kept whole; a shorter read returns its last bytes, which is what the program shows */
uint8_t ATLINK_GetEncKey(void *thandle, int32_t length, uint8_t *keyData)
{
    H(thandle);
    BUF(keyData, length);
    memset(keyData, 0, (size_t)length);
    if (length >= enc_len)
        memcpy(keyData, enc_key, enc_len);
    else
        memcpy(keyData, enc_key + enc_len - length, (size_t)length);
    return OK;
}

uint8_t ATLINK_SetEncKey(void *thandle, int32_t length, uint8_t *pKeyData)
{
    H(thandle);
    BUF(pKeyData, length);
    NEED(length <= (int32_t)sizeof(enc_key));
    memcpy(enc_key, pKeyData, (size_t)length);
    enc_len = (uint8_t)length;
    return OK;
}

uint8_t ATLINK_SetSWDSpeed(void *thandle, int32_t speed)
{
    H(thandle);
    NEED(speed > 0);
    swd_speed = speed;
    return OK;
}

uint8_t ATLINK_SetSWDAutoDetect(void *thandle)
{
    T(thandle);
    swd_speed = 2000000;
    return OK;
}

uint8_t ATLINK_SetVoltageCurrentLevel(void *thandle, uint8_t Level)
{
    H(thandle);
    NEED(Level < 3);
    volt_level = Level;
    return OK;
}

uint8_t ATLINK_GetVoltageLevelValue(void *thandle, uint8_t level, uint16_t *pValue)
{
    H(thandle);
    NEED(level < 3 && pValue);
    *pValue = volt_value[level];
    return OK;
}

uint8_t ATLINK_SetVoltageLevelValue(void *thandle, uint8_t level, uint16_t Value)
{
    H(thandle);
    NEED(level < 3);
    volt_value[level] = Value;
    return OK;
}

uint8_t ATLINK_GetTVCCVoltageValue(void *thandle, int32_t *pValue)
{
    H(thandle);
    NEED(pValue);
    *pValue = volt_state ? volt_value[volt_level] : 3300;
    return OK;
}

uint8_t ATLINK_GetMachineBurningState(void *thandle, uint8_t *pEnable, uint8_t *pPolarity, int32_t *pStartPinValue, int32_t *pBusyPinValue)
{
    H(thandle);
    NEED(pEnable && pPolarity && pStartPinValue && pBusyPinValue);
    *pEnable = mb_enable;
    *pPolarity = mb_pol;
    *pStartPinValue = mb_start;
    *pBusyPinValue = mb_busy;
    return OK;
}

uint8_t ATLINK_SetMachineBurningState(void *thandle, uint8_t Enable, uint8_t Polarity, int32_t StartPinValue, int32_t BusyPinValue)
{
    H(thandle);
    mb_enable = Enable;
    mb_pol = Polarity;
    mb_start = StartPinValue;
    mb_busy = BusyPinValue;
    return OK;
}

uint8_t ATLINK_GetProjectOneDownloadFunc(void *thandle, uint8_t *enableFlag)
{
    H(thandle);
    NEED(enableFlag);
    *enableFlag = 1;
    return OK;
}

/* ---- target identity and state ---- */
uint8_t ATLINK_GetTargetConnectState(void *thandle, uint8_t *state)
{
    T(thandle);
    NEED(state);
    *state = 1;
    return OK;
}

uint8_t ATLINK_GetStatus_Target(void *thandle, uint8_t *hasTarget, uint8_t *FAPStatus, uint8_t *EPPStatus)
{
    uint8_t *u;
    T(thandle);
    NEED(hasTarget && FAPStatus && EPPStatus);
    u = mem(R_USD);
    *hasTarget = 1;
    *FAPStatus = (uint8_t)fap();
    *EPPStatus = (u[4] & u[5] & u[6] & u[7]) != 0xFF;
    return OK;
}

/* deviceID (8 bytes): PID little-endian, UID = series code (0xFF while FAP hides it), project ID, core ID, 0 */
uint8_t ATLINK_GetDeviceID_Target(void *thandle, uint8_t *deviceID)
{
    uint8_t uid;
    T(thandle);
    NEED(deviceID);
    uid = !fap() ? S->code : id_set ? id_uid : 0xFF;
    deviceID[0] = (uint8_t)S->pid;
    deviceID[1] = (uint8_t)(S->pid >> 8);
    deviceID[2] = (uint8_t)(S->pid >> 16);
    deviceID[3] = (uint8_t)(S->pid >> 24);
    deviceID[4] = uid;
    deviceID[5] = uid;
    deviceID[6] = (S->flags & F_M0) ? 0 : 4;
    deviceID[7] = 0;
    return OK;
}

uint8_t ATLINK_SetDeviceID_Target(void *thandle, uint8_t deviceID_UID, int32_t deviceID_PID)
{
    T(thandle);
    id_set = 1;
    id_uid = deviceID_UID;
    id_pid = deviceID_PID;
    return OK;
}

uint8_t ATLINK_GetFlashSize_Target(void *thandle, int32_t *flashSize)
{
    T(thandle);
    NEED(flashSize);
    *flashSize = (int32_t)rg[R_MAIN].size;
    return OK;
}

uint8_t ATLINK_SetState_Target(void *thandle, uint8_t state)
{
    T(thandle);
    tgt_state = state;
    sl.on = sl.on ? 1 : 0;
    ssl.on = ssl.on ? 1 : 0;
    return OK;
}

/* ---- target memory access ---- */
uint8_t ATLINK_UPLoad_Target(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    T(thandle);
    return tread(address, length, pData);
}

uint8_t ATLINK_DownLoad_Target(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t *plain, e;
    T(thandle);
    if (!enc_target || length <= 0 || !pData)
        return twrite(address, length, pData);
    /* an encrypted file (.henc/.benc/.senc) was made for this probe's serial number */
    plain = malloc((size_t)length);
    unxor(plain, pData, length);
    e = twrite(address, length, plain);
    free(plain);
    return e;
}

/* halfword and word formats carry each unit most significant byte first */
static void swap_units(uint8_t *p, int32_t n, uint8_t format)
{
    int32_t i, j, u = 1 << format;
    uint8_t t;
    for (i = 0; i < n; i += u)
        for (j = 0; j < u / 2; j++) {
            t = p[i + j];
            p[i + j] = p[i + u - 1 - j];
            p[i + u - 1 - j] = t;
        }
}

uint8_t ATLINK_DebugReadMemory_Target(void *thandle, uint32_t address, int32_t length, uint8_t *buffer, uint8_t format)
{
    uint8_t e;
    T(thandle);
    NEED(format < 3 && length % (1 << format) == 0);
    if (!(e = tread(address, length, buffer)))
        swap_units(buffer, length, format);
    return e;
}

uint8_t ATLINK_DebugReadMemory_Device(void *thandle, uint32_t address, int32_t length, uint8_t *buffer)
{
    T(thandle);
    return tread(address, length, buffer);
}

/* debug writes reach SRAM and registers, and SPIM while bank 3 programming (PG, 0x40022090 bit 0) is on;
   other flash needs the programming calls */
uint8_t ATLINK_DebugWriteMemory_Target(void *thandle, uint32_t address, int32_t length, uint8_t *buffer, uint8_t format)
{
    uint32_t off, i, a, v;
    uint8_t *b, e = OK;
    int r;
    T(thandle);
    BUF(buffer, length);
    NEED(format < 3 && length % (1 << format) == 0);
    r = find(address, (uint32_t)length, &off);
    if (r >= 0 && r != R_SRAM && !(r == R_SPIM && (reg_get(0x40022090) & 1)))
        return FAIL;
    NEED(r >= 0 || address >= 0x40000000u);
    b = malloc((size_t)length + 1);
    memcpy(b, buffer, (size_t)length);
    swap_units(b, length, format);
    if (r >= 0)
        e = twrite(address, length, b);
    for (i = 0; r < 0 && !e && i < (uint32_t)length; i++) {
        a = address + i;
        v = reg_get(a) & ~(0xFFu << (a & 3) * 8);
        e = reg_put(a, v | (uint32_t)b[i] << (a & 3) * 8);
    }
    free(b);
    return e;
}

uint8_t ATLINK_DebugReadRegister_Target(void *thandle, uint32_t address, uint32_t *value)
{
    uint8_t b[4], r;
    T(thandle);
    NEED(value && !(address & 3));
    r = tread(address, 4, b);
    *value = b[0] | b[1] << 8 | b[2] << 16 | (uint32_t)b[3] << 24;
    return r;
}

uint8_t ATLINK_DebugWriteRegister_Target(void *thandle, uint32_t address, uint32_t value)
{
    uint8_t b[4] = { (uint8_t)value, (uint8_t)(value >> 8), (uint8_t)(value >> 16), (uint8_t)(value >> 24) };
    return ATLINK_DebugWriteMemory_Target(thandle, address, 4, b, 0);
}

#define BRACKET(fn) \
    uint8_t fn(void *thandle) { T(thandle); return OK; }
BRACKET(ATLINK_WriteMainFlashBegin_Target)
BRACKET(ATLINK_WriteMainFlashEnd_Target)
BRACKET(ATLINK_WriteSPIMBegin_Target)
BRACKET(ATLINK_WriteSPIMEnd_Target)
BRACKET(ATLINK_WriteUserSystemDataBegin_Target)
BRACKET(ATLINK_WriteUserSystemDataEnd_Target)
BRACKET(ATLINK_DownloadOTPDataBegin_Target)
BRACKET(ATLINK_DownloadOTPDataEnd_Target)

uint8_t ATLINK_ReadUserSystemData_Target(void *thandle, int32_t length, uint8_t *pData)
{
    T(thandle);
    BUF(pData, length);
    memset(pData, 0xFF, (size_t)length);
    memcpy(pData, mem(R_USD), (size_t)(length < (int32_t)rg[R_USD].size ? length : (int32_t)rg[R_USD].size));
    return OK;
}

uint8_t ATLINK_WriteUserSystemData_Target(void *thandle, int32_t length, uint8_t *pData)
{
    T(thandle);
    return usd_write(pData, length);
}

/* OTP: areaType 0 = data, 1 = lock bytes; address is an offset into the area (an absolute address also works) */
static uint8_t otp_span(uint32_t *address, int32_t length, uint8_t areaType, int *r)
{
    *r = areaType ? R_OTPL : R_OTP;
    if (!rg[*r].size)
        return FAIL;
    if (*address >= rg[*r].base)
        *address -= rg[*r].base;
    NEED(areaType < 2 && length >= 0 && *address <= rg[*r].size && (uint32_t)length <= rg[*r].size - *address);
    return fap() ? FAIL : OK;
}

uint8_t ATLINK_ReadOTPData_Target(void *thandle, uint32_t address, int32_t length, uint8_t *pData, uint8_t areaType)
{
    int r;
    uint8_t e;
    T(thandle);
    BUF(pData, length);
    if ((e = otp_span(&address, length, areaType, &r)))
        return e;
    memcpy(pData, mem(r) + address, (size_t)length);
    return OK;
}

/* OTP bits only go from 1 to 0; a block whose lock byte is programmed refuses writes */
uint8_t ATLINKDevice_DownloadOTPData_Target(void *thandle, uint32_t offsetAddress, int32_t length, uint8_t *pData, uint8_t areaType)
{
    int r, i;
    uint8_t e, *m;
    uint32_t per;
    T(thandle);
    BUF(pData, length);
    if ((e = otp_span(&offsetAddress, length, areaType, &r)))
        return e;
    m = mem(r);
    per = rg[R_OTP].size / rg[R_OTPL].size;
    for (i = 0; r == R_OTP && i < length; i++)
        if (mem(R_OTPL)[(offsetAddress + i) / per] != 0xFF && pData[i] != m[offsetAddress + i])
            return FAIL;
    for (i = 0; i < length; i++)
        m[offsetAddress + i] &= pData[i];
    return OK;
}

/* ---- erase ---- */
uint8_t ATLINK_SectorErase_Target(void *thandle, uint32_t address, uint16_t NbSectors)
{
    uint32_t off;
    int r;
    T(thandle);
    r = find(address, 1, &off);
    NEED(r >= 0);
    return erase_sectors(r, off, NbSectors);
}

uint8_t ATLINK_BlockErase_Target(void *thandle, uint32_t address, uint16_t NbBlocks)
{
    uint32_t off, per = 65536 / sector;
    T(thandle);
    if (!(S->flags & F_BLK64))
        return FAIL;
    NEED(find(address, 1, &off) == R_MAIN);
    return erase_sectors(R_MAIN, off / 65536 * 65536, NbBlocks * per);
}

uint8_t ATLINK_Bank1AllErase_Target(void *thandle)
{
    T(thandle);
    return erase_main(0, rg[R_MAIN].size < BANK1 ? rg[R_MAIN].size : BANK1);
}

uint8_t ATLINK_Bank2AllErase_Target(void *thandle)
{
    T(thandle);
    if (rg[R_MAIN].size <= BANK1)
        return FAIL;
    return erase_main(BANK1, rg[R_MAIN].size);
}

uint8_t ATLINK_MainFlashAllErase_Target(void *thandle)
{
    T(thandle);
    return erase_main(0, rg[R_MAIN].size);
}

uint8_t ATLINK_SPIMAllErase_Target(void *thandle)
{
    T(thandle);
    if (!rg[R_SPIM].size)
        return FAIL;
    return erase_sectors(R_SPIM, 0, spim_size / SPIM_PAGE);
}

uint8_t ATLINK_SysMemoryAllErase_Target(void *thandle)
{
    T(thandle);
    if (!rg[R_SYS].size)
        return FAIL;
    return erase_sectors(R_SYS, 0, rg[R_SYS].size / sector);
}

uint8_t ATLINK_EnableSPIM_Target(void *thandle, uint8_t remap, uint8_t FlashType, uint32_t FlashSize, uint32_t FlashDA)
{
    T(thandle);
    if (!rg[R_SPIM].size)
        return FAIL;
    spim_on = 1;
    spim_remap = remap;
    spim_type = FlashType;
    spim_size = FlashSize && FlashSize <= BIG ? FlashSize : BIG;
    spim_da = FlashDA;
    return OK;
}

/* ---- protection ---- */
uint8_t ATLINK_AccessProtect_Target(void *thandle, uint8_t Level)
{
    T(thandle);
    NEED(Level == 1 || (Level == 2 && (S->flags & F_L2)));
    if (fap() == 2 && (S->flags & F_L2LOCK))
        return FAIL;
    mem(R_USD)[0] = Level == 2 ? 0xCC : 0xFF;
    return OK;
}

uint8_t ATLINK_UnAccessProtect_Target(void *thandle)
{
    T(thandle);
    if (fap() == 2 && (S->flags & F_L2LOCK))
        return FAIL;
    if (fap()) {
        memset(mem(R_MAIN), 0xFF, rg[R_MAIN].size);
        usd_reset();
        id_set = 0;
    }
    return OK;
}

/* EPP: bits 0..31 of user system data bytes 4..7, a cleared bit protects its sectors */
uint8_t ATLINK_EraseWriteProtect_Target(void *thandle, int32_t NbSectors, int32_t *pSectors)
{
    int32_t i, bit;
    T(thandle);
    NEED(NbSectors >= 0 && (NbSectors == 0 || pSectors));
    if (fap())
        return FAIL;
    for (i = 0; i < NbSectors; i++) {
        NEED(pSectors[i] >= 0 && (uint32_t)pSectors[i] < nsec);
        bit = pSectors[i] / (int32_t)spb > 31 ? 31 : pSectors[i] / (int32_t)spb;
        mem(R_USD)[4 + bit / 8] &= (uint8_t)~(1 << bit % 8);
    }
    return OK;
}

uint8_t ATLINK_UnEraseWriteProtect_Target(void *thandle)
{
    T(thandle);
    if (fap())
        return FAIL;
    memset(mem(R_USD) + 4, 0xFF, 4);
    return OK;
}

/* lockbank 1 = bank 1, 2 = bank 2, 3 = SPIM */
uint8_t ATLINK_LockFlash_Target(void *thandle, uint8_t lockbank)
{
    T(thandle);
    NEED(lockbank >= 1 && lockbank <= 3);
    lock_mask |= (uint8_t)(1 << (lockbank - 1));
    return OK;
}

uint8_t ATLINK_UnLockFlash_Target(void *thandle, uint8_t unlockbank)
{
    T(thandle);
    NEED(unlockbank >= 1 && unlockbank <= 3);
    lock_mask &= (uint8_t)~(1 << (unlockbank - 1));
    return OK;
}

/* SLIB: SP..EP protected against erase and write, SP..SDP-1 also against reads (SDP 2047 = no data part),
   from the next reset (ATLINK_SetState_Target) on, so the library can be programmed after enabling (on = 2);
   a wrong password costs one of the remaining tries, the right one erases main flash */
uint8_t ATLINK_GetSlibState_Target(void *thandle, uint8_t *pState, uint16_t *pSlibCnt, uint16_t *pSlibSP, uint16_t *pSlibSDP, uint16_t *pSlibEP)
{
    T(thandle);
    NEED(pState && pSlibCnt && pSlibSP && pSlibSDP && pSlibEP);
    *pState = sl.on != 0;
    *pSlibCnt = sl.cnt;
    *pSlibSP = sl.sp;
    *pSlibSDP = sl.sdp;
    *pSlibEP = sl.ep;
    return OK;
}

uint8_t ATLINK_EnableSlib_Target(void *thandle, uint32_t pPassword, uint16_t SlibSP, uint16_t SlibSDP, uint16_t SlibEP)
{
    T(thandle);
    if (S->code <= 0x02 || sl.on || fap())
        return FAIL;
    NEED(pPassword != 0xFFFFFFFFu && SlibSP <= SlibEP && SlibEP < nsec && (SlibSDP == 2047 || (SlibSDP >= SlibSP && SlibSDP <= SlibEP)));
    sl.on = 2;
    sl.pw = pPassword;
    sl.sp = SlibSP;
    sl.sdp = SlibSDP;
    sl.ep = SlibEP;
    return OK;
}

uint8_t ATLINK_DisableSlib_Target(void *thandle, uint32_t pPassword)
{
    T(thandle);
    if (!sl.on)
        return OK;
    if (!sl.cnt)
        return FAIL;
    if (pPassword != sl.pw) {
        sl.cnt--;
        return FAIL;
    }
    sl.on = 0;
    memset(mem(R_MAIN), 0xFF, rg[R_MAIN].size);
    return OK;
}

uint8_t ATLINK_GetSysSlibState_Target(void *thandle, uint8_t *pState, uint16_t *pSlibSDP)
{
    T(thandle);
    NEED(pState && pSlibSDP);
    if (!(S->flags & F_AP))
        return FAIL;
    *pState = ssl.on != 0;
    *pSlibSDP = ssl.sdp;
    return OK;
}

uint8_t ATLINK_EnableSysSlib_Target(void *thandle, uint32_t pPassword, uint16_t SlibSDP)
{
    T(thandle);
    if (!(S->flags & F_AP) || ssl.on || fap())
        return FAIL;
    NEED(pPassword != 0xFFFFFFFFu && SlibSDP <= rg[R_SYS].size / sector);
    ssl.on = 2;
    ssl.pw = pPassword;
    ssl.sdp = SlibSDP;
    return OK;
}

uint8_t ATLINK_DisableSysSlib_Target(void *thandle, uint32_t pPassword)
{
    T(thandle);
    if (!(S->flags & F_AP) || (ssl.on && pPassword != ssl.pw))
        return FAIL;
    if (ssl.on)
        memset(mem(R_SYS), 0xFF, rg[R_SYS].size);
    ssl.on = 0;
    return OK;
}

/* AP mode (1) opens the system memory to programming */
uint8_t ATLINK_GetSysAPMode_Target(void *thandle, uint8_t *pState)
{
    T(thandle);
    NEED(pState);
    if (!(S->flags & F_AP))
        return FAIL;
    *pState = ap_mode;
    return OK;
}

uint8_t ATLINK_SetSysAPMode_Target(void *thandle, uint32_t setKey)
{
    T(thandle);
    if (!(S->flags & F_AP) || fap())
        return FAIL;
    ap_mode = 1;
    ap_key = setKey;
    return OK;
}

/* ---- CRC ---- */
uint8_t ATLINK_GetCRCValue_Target(void *thandle, uint16_t sectorIndex, uint16_t sectorNum, uint32_t *pCrcValue)
{
    int r;
    uint32_t off, len;
    uint8_t e;
    T(thandle);
    NEED(pCrcValue);
    if ((e = sector_span(sectorIndex, sectorNum, &r, &off, &len)))
        return e;
    *pCrcValue = crc_words(0xFFFFFFFFu, mem(r) + off, len);
    return OK;
}

uint8_t ATLINK_GetSectorCRCValue_Target(void *thandle, uint16_t sectorIndex, uint32_t *pCrcValue)
{
    return ATLINK_GetCRCValue_Target(thandle, sectorIndex, 1, pCrcValue);
}

/* ---- offline (stand-alone) programming store ---- */
static struct { uint8_t cfg[4][60], opt[2][2048], otp[4096], otp_lock[256], otp_write[256]; } area[16];
static uint8_t *off_code, code_num = 1, sel_type = 0xFF, sel_pos = 0xFF, step = 1, bf, dn, polls;
static struct { uint8_t t, p; int32_t ok, all; } times[32];
static int ntimes;

static void off_clear(int i)
{
    memset(&area[i], 0xFF, sizeof(area[i]));
}

static void off_reset(void)
{
    int i;
    for (i = 0; i < 16; i++)
        off_clear(i);
    if (off_code)
        memset(off_code, 0xFF, BIG);
    ntimes = 0;
    sel_type = sel_pos = 0xFF;
}

static uint8_t *off_mem(void)
{
    static int done;
    if (!done) {
        done = 1;
        off_code = malloc(BIG);
        off_reset();
    }
    return off_code;
}

static int32_t *counter(uint8_t t, uint8_t p, int ok)
{
    int i;
    for (i = 0; i < ntimes; i++)
        if (times[i].t == t && times[i].p == p)
            return ok ? &times[i].ok : &times[i].all;
    if (ntimes == 32)
        return NULL;
    times[ntimes].t = t;
    times[ntimes].p = p;
    times[ntimes].ok = times[ntimes].all = 0;
    ntimes++;
    return ok ? &times[ntimes - 1].ok : &times[ntimes - 1].all;
}

static void forget_counts(uint8_t t, int p)
{
    int i;
    for (i = 0; i < ntimes; i++)
        if (times[i].t == t && (p < 0 || times[i].p == p))
            times[i] = times[--ntimes], i--;
}

static int in_project(int i)
{
    uint8_t m = area[i].cfg[0][0];
    return m == sel_type && (m != 0xA0 || i == sel_pos) && (m == 0xA0 || (m >= 0xB0 && m <= 0xBF));
}

/* one stand-alone run over the selected project; returns the program's offline error code */
static uint8_t off_run(void)
{
    int i, n = 0, r;
    uint32_t len, addr, off, lim = 0xFFFFFFFFu, asz = BIG / code_num;
    int32_t *all;
    uint8_t *c;
    if (sel_type == 0xFF)
        return 1;
    for (i = 0; i < code_num; i++)
        if (in_project(i) && !n++)
            lim = be32(&area[i].cfg[0][15]);
    if (!n)
        return 2;
    all = counter(sel_type, sel_pos, 0);
    if (!all || (lim != 0xFFFFFFFFu && (uint32_t)*all >= lim))
        return 3;
    (*all)++;
    for (i = 0; i < code_num; i++) {
        if (!in_project(i))
            continue;
        c = area[i].cfg[0];
        len = be32(c + 27);
        addr = be32(c + 31);
        if (len > asz || (r = find(addr, len, &off)) < 0)
            return 5;
        if (r == R_MAIN || r == R_SPIM || r == R_SYS) {
            uint32_t ss = r == R_SPIM ? SPIM_PAGE : sector;
            if (len && erase_sectors(r, off, (off % ss + len + ss - 1) / ss))
                return 24;
        }
        if (twrite(addr, (int32_t)len, off_code + i * asz))
            return 24;
        if (c[40] == 1 && usd_write(area[i].opt[0], (int32_t)rg[R_USD].size))
            return 26;
    }
    (*counter(sel_type, sel_pos, 1))++;
    return 0;
}

/* steps: 1 idle, 2 target found (button-free), 3 downloading for a few polls, then 1, or 4 until button-free stops */
static void step_tick(void)
{
    if (step == 2)
        step = 3;
    else if (step == 3 && !--polls) {
        off_mem();
        dn = off_run();
        step = bf ? 4 : 1;
    }
}

static void step_start(void)
{
    step = bf ? 2 : 3;
    polls = 3;
}

uint8_t ATLINK_GetOfflineStepState(void *thandle, uint8_t *state)
{
    H(thandle);
    NEED(state);
    *state = step;
    step_tick();
    return OK;
}

uint8_t ATLINK_BeginOfflineDownloadCode(void *thandle)
{
    T(thandle);
    if (step != 1 && step != 4)
        return FAIL;
    step_start();
    return OK;
}

uint8_t ATLINK_SetButtonFreeState(void *thandle, uint8_t state)
{
    H(thandle);
    NEED(state < 2);
    bf = state;
    if (bf)
        step_start();
    else
        step = 1;
    return OK;
}

GETV(ATLINK_GetOfflineDNState, uint8_t, dn)
GETV(ATLINK_GetButtonFreeState, uint8_t, bf)
GETV(ATLINK_GetCodeNumber, uint8_t, code_num)

uint8_t ATLINK_SetCodeNumber(void *thandle, uint8_t number)
{
    H(thandle);
    NEED(number == 1 || number == 2 || number == 4 || number == 8 || number == 16);
    off_mem();
    off_reset();
    code_num = number;
    return OK;
}

uint8_t ATLINK_GetDownloadCodeIndex(void *thandle, uint8_t *binType, uint8_t *binPos)
{
    H(thandle);
    NEED(binType && binPos);
    *binType = sel_type;
    *binPos = sel_pos;
    return OK;
}

uint8_t ATLINK_SetDownloadCodeIndex(void *thandle, uint8_t binType, uint8_t binPos)
{
    H(thandle);
    NEED(binType == 0xFF || binType == 0xA0 || (binType >= 0xB0 && binType <= 0xBF));
    sel_type = binType;
    sel_pos = binType == 0xFF ? 0xFF : binPos;
    return OK;
}

uint8_t ATLINK_DeleteOfflineConfIndex(void *thandle, uint8_t binType, uint8_t binPos)
{
    int i, n = 0;
    H(thandle);
    off_mem();
    for (i = 0; i < code_num; i++)
        if (area[i].cfg[0][0] == binType && (binType != 0xA0 || i == binPos)) {
            off_clear(i);
            n++;
        }
    NEED(n);
    forget_counts(binType, binPos);
    if (sel_type == binType && sel_pos == binPos)
        sel_type = sel_pos = 0xFF;
    return OK;
}

uint8_t ATLINK_GetDownloadTimes(void *thandle, uint8_t binType, uint8_t binPos, uint8_t timesType, int32_t *DNTimes)
{
    int32_t *ok, *all;
    H(thandle);
    NEED(DNTimes && timesType < 3);
    ok = counter(binType, binPos, 1);
    all = counter(binType, binPos, 0);
    if (!ok || !all)
        return FAIL;
    *DNTimes = timesType == 0 ? *ok : timesType == 1 ? *all - *ok : *all;
    return OK;
}

static uint8_t check_area(uint8_t codeIndex, uint32_t address, int32_t length, const uint8_t *p, uint32_t size)
{
    BUF(p, length);
    NEED(codeIndex < code_num && address <= size && (uint32_t)length <= size - address);
    off_mem();
    return OK;
}

uint8_t ATLINK_WriteMainData_Device(void *thandle, uint8_t codeIndex, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t e;
    H(thandle);
    if ((e = check_area(codeIndex, address, length, pData, BIG / code_num)))
        return e;
    memcpy(off_code + codeIndex * (BIG / code_num) + address, pData, (size_t)length);
    return OK;
}

uint8_t ATLINK_ReadMainData_Device(void *thandle, uint8_t codeIndex, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t e;
    H(thandle);
    if ((e = check_area(codeIndex, address, length, pData, BIG / code_num)))
        return e;
    memcpy(pData, off_code + codeIndex * (BIG / code_num) + address, (size_t)length);
    return OK;
}

/* byte sum of the first length bytes stored in the code area */
uint8_t ATLINK_VerifyMainData_Device(void *thandle, uint8_t codeIndex, int32_t length, uint32_t checkSum)
{
    uint32_t sum = 0, i;
    uint8_t e, *p;
    H(thandle);
    if ((e = check_area(codeIndex, 0, length, off_mem(), BIG / code_num)))
        return e;
    p = off_code + codeIndex * (BIG / code_num);
    for (i = 0; i < (uint32_t)length; i++)
        sum += p[i];
    return sum == checkSum ? OK : FAIL;
}

/* the program sends these blocks encrypted with the probe serial; the probe keeps them decoded */
static uint8_t put_block(uint8_t *dst, uint32_t size, uint8_t codeIndex, uint32_t address, int32_t length, const uint8_t *p, int decode)
{
    uint8_t e;
    if ((e = check_area(codeIndex, address, length, p, size)))
        return e;
    if (decode)
        unxor(dst + address, p, length);
    else
        memcpy(dst + address, p, (size_t)length);
    return OK;
}

static uint8_t get_block(const uint8_t *src, uint32_t size, uint8_t codeIndex, int32_t length, uint8_t *p)
{
    uint8_t e;
    if ((e = check_area(codeIndex, 0, length, p, size)))
        return e;
    memcpy(p, src, (size_t)length);
    return OK;
}

#define CFG(get, set, part) \
    uint8_t get(void *thandle, uint8_t codeIndex, int32_t length, uint8_t *pData) \
    { H(thandle); return get_block(area[codeIndex & 15].cfg[part], 60, codeIndex, length, pData); } \
    uint8_t set(void *thandle, uint8_t codeIndex, int32_t length, uint8_t *pData) \
    { \
        uint8_t e; \
        H(thandle); \
        if (part == 0 && codeIndex < code_num) \
            memset(area[codeIndex].cfg[0], 0xFF, 60); \
        if ((e = put_block(area[codeIndex & 15].cfg[part], 60, codeIndex, 0, length, pData, 1))) \
            return e; \
        if (part == 0) \
            forget_counts(area[codeIndex].cfg[0][0], area[codeIndex].cfg[0][0] == 0xA0 ? codeIndex : -1); \
        return OK; \
    }
CFG(ATLINK_GetOfflineConfig_Apart, ATLINK_SetOfflineConfig_Apart, 0)
CFG(ATLINK_GetOfflineConfig_Bpart, ATLINK_SetOfflineConfig_Bpart, 1)
CFG(ATLINK_GetOfflineConfig_Cpart, ATLINK_SetOfflineConfig_Cpart, 2)
CFG(ATLINK_GetOfflineConfig_Dpart, ATLINK_SetOfflineConfig_Dpart, 3)

#define OPT(get, set, k) \
    uint8_t get(void *thandle, uint8_t codeIndex, int32_t length, uint8_t *pData) \
    { H(thandle); return get_block(area[codeIndex & 15].opt[k], 2048, codeIndex, length, pData); } \
    uint8_t set(void *thandle, uint8_t codeIndex, int32_t length, uint8_t *pData) \
    { H(thandle); return put_block(area[codeIndex & 15].opt[k], 2048, codeIndex, 0, length, pData, 1); }
OPT(ATLINK_ReadOPTData_Device, ATLINK_WriteOPTData_Device, 0)
OPT(ATLINK_ReadOPTDataExtend_Device, ATLINK_WriteOPTDataExtend_Device, 1)

uint8_t ATLINK_WriteOTPData_Device(void *thandle, uint8_t codeIndex, uint32_t address, int32_t length, uint8_t *pData)
{
    H(thandle);
    return put_block(area[codeIndex & 15].otp, 4096, codeIndex, address, length, pData, 1);
}

uint8_t ATLINK_SetOTPLockParameters_Device(void *thandle, uint8_t codeIndex, uint32_t address, int32_t length, uint8_t *pData)
{
    H(thandle);
    return put_block(area[codeIndex & 15].otp_lock, 256, codeIndex, address, length, pData, 0);
}

uint8_t ATLINK_SetOTPWriteParameters_Device(void *thandle, uint8_t codeIndex, uint32_t address, int32_t length, uint8_t *pData)
{
    H(thandle);
    return put_block(area[codeIndex & 15].otp_write, 256, codeIndex, address, length, pData, 0);
}

uint8_t ATLINK_FactoryDataReset(void *thandle)
{
    H(thandle);
    if (step != 1 || bf)
        return FAIL;
    enc_len = enc_link = enc_target = reset_mode = ble_spi = usart_auto = usb_usart = 0;
    volt_state = off_type = isp_boot = mb_enable = mb_pol = 0;
    buzzer = volt_level = 1;
    volt_value[0] = volt_value[2] = 3300;
    volt_value[1] = 5000;
    swd_speed = 1000000;
    mb_start = mb_busy = 20;
    stable_time = 1000;
    isp_bps = 115200;
    code_num = 1;
    dn = 0;
    off_mem();
    off_reset();
    return OK;
}

/* ---- probe firmware: the version block "ATLINK" v0 v1 v2 hw [lcd_hi lcd_lo] sits at 0x4000 of the main image ---- */
static uint8_t *fw, *lcd, fw_ok, lcd_mode, lcd_new;
static uint32_t fw_base, fw_len, lcd_len, lcd_got;

uint8_t ATLINK_EnterFWUpdateMode(void *thandle, uint8_t *state)
{
    H(thandle);
    NEED(state);
    *state = boot;
    boot = 1;
    return OK;
}

uint8_t ATLINK_FWUpdateBegin(void *thandle)
{
    H(thandle);
    if (!boot)
        return FAIL;
    app = 0;
    fw_ok = 0;
    free(fw);
    fw = NULL;
    return OK;
}

uint8_t ATLINK_FWUpdateSetCodeRange(void *thandle, uint32_t address, int32_t length)
{
    H(thandle);
    if (!boot)
        return FAIL;
    NEED(length > 0 && length <= (int32_t)BIG);
    free(fw);
    fw = malloc((size_t)length);
    memset(fw, 0xFF, (size_t)length);
    fw_base = address;
    fw_len = (uint32_t)length;
    return OK;
}

uint8_t ATLINK_FWUpdate(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    H(thandle);
    BUF(pData, length);
    if (!fw)
        return FAIL;
    NEED(address >= fw_base && address - fw_base <= fw_len && (uint32_t)length <= fw_len - (address - fw_base));
    memcpy(fw + (address - fw_base), pData, (size_t)length);
    return OK;
}

uint8_t ATLINK_FWUpdateEnd(void *thandle, uint8_t flag)
{
    H(thandle);
    (void)flag;
    return fw ? OK : FAIL;
}

uint8_t ATLINK_FWUpdateVerify(void *thandle, uint32_t checksum)
{
    uint32_t sum = 0, i;
    H(thandle);
    if (!fw)
        return FAIL;
    for (i = 0; i < fw_len; i++)
        sum += fw[i];
    fw_ok = sum == checksum;
    return fw_ok ? OK : FAIL;
}

uint8_t ATLINK_FWRun(void *thandle)
{
    static const uint8_t fwkey[4] = { 0x71, 0x60, 0x74, 0x7F }; /* the key 0x7F746071 the images are encrypted with */
    uint8_t *v;
    H(thandle);
    if (!fw_ok || fw_len < 0x400A)
        return FAIL;
    decrypt(fw, fw, (int)fw_len, fwkey, 4);
    if (memcmp(fw + 0x4000, "ATLINK", 6) || fw[0x4009] != hw)
        return FAIL;
    v = fw + 0x4000;
    memcpy(fw_ver, v + 6, 3);
    if (lcd_new && fw_len >= 0x400C)
        memcpy(lcd_ver, v + 10, 2);
    lcd_new = 0;
    app = 1;
    boot = 0;
    fw_ok = 0;
    return OK;
}

static int has_lcd(void) { return hw == 3 || hw == 4; }

uint8_t ATLINK_GetLCDFWVersion(void *thandle, int32_t length, uint8_t *pVersion)
{
    H(thandle);
    BUF(pVersion, length);
    if (!has_lcd())
        return FAIL;
    memset(pVersion, 0, (size_t)length);
    memcpy(pVersion, lcd_ver, (size_t)(length < 2 ? length : 2));
    return OK;
}

uint8_t ATLINK_EnterLCDFWUpdateMode(void *thandle)
{
    H(thandle);
    if (!has_lcd())
        return FAIL;
    lcd_mode = 1;
    return OK;
}

uint8_t ATLINK_LCDFWUpdateBegin(void *thandle, int32_t encFlag)
{
    H(thandle);
    (void)encFlag;
    return lcd_mode ? OK : FAIL;
}

uint8_t ATLINK_LCDFWUpdateSetCodeSize(void *thandle, int32_t length)
{
    H(thandle);
    if (!lcd_mode)
        return FAIL;
    NEED(length > 0 && length <= (int32_t)BIG);
    free(lcd);
    lcd = malloc((size_t)length);
    lcd_len = (uint32_t)length;
    lcd_got = 0;
    return OK;
}

uint8_t ATLINK_LCDFWUpdate(void *thandle, int32_t length, uint8_t *pData)
{
    H(thandle);
    BUF(pData, length);
    if (!lcd)
        return FAIL;
    NEED((uint32_t)length <= lcd_len - lcd_got);
    memcpy(lcd + lcd_got, pData, (size_t)length);
    lcd_got += (uint32_t)length;
    return OK;
}

uint8_t ATLINK_LCDFWUpdateEnd(void *thandle)
{
    H(thandle);
    if (!lcd || lcd_got != lcd_len)
        return FAIL;
    lcd_new = 1;
    lcd_mode = 0;
    return OK;
}

/* ---- BLE chip of the AT32WB415: spaces 0 main, 1 NVR, 2 RDN; register 1 bits 4-5 = space ---- */
#define BLE_SECTOR 512u
#define BLE_BLOCK 0x8000u
#define BLE_CRC_LEN 0x27FF8u
static const uint32_t ble_size[3] = { 0x28000, 0x800, 0x800 };
static uint8_t *ble[3], ble_conn, ble_prot, ble_reg[256], ble_cmd;
static uint32_t ble_crc;
static int32_t ble_crc_flag;

#define B(h) do { H(h); t_ble = t_link; if (!ble_conn) return FAIL; } while (0)

static uint8_t *ble_mem(int s)
{
    if (!ble[s]) {
        ble[s] = malloc(ble_size[s]);
        memset(ble[s], 0xFF, ble_size[s]);
    }
    return ble[s];
}

static int space(void) { return (ble_reg[1] >> 4 & 3) % 3; }

static uint8_t ble_span(uint32_t address, uint32_t length)
{
    NEED(address <= ble_size[space()] && length <= ble_size[space()] - address);
    return ble_prot ? FAIL : OK;
}

uint8_t ATLINK_BLECHIP_WB415_Connect(void *thandle)
{
    H(thandle);
    if (!(S->flags & F_BLE))
        return FAIL;
    ble_conn = 1;
    t_ble = t_link;
    return OK;
}

uint8_t ATLINK_BLECHIP_WB415_DisConnect(void *thandle)
{
    B(thandle);
    ble_conn = 0;
    return OK;
}

uint8_t ATLINK_BLECHIP_SelectFlashSpace(void *thandle, uint8_t posflag)
{
    B(thandle);
    NEED(posflag < 3);
    ble_reg[1] = (uint8_t)((ble_reg[1] & ~0x30) | posflag << 4);
    return OK;
}

uint8_t ATLINK_BLECHIP_GetFlashSpace(void *thandle, uint8_t *value)
{
    B(thandle);
    NEED(value);
    *value = (uint8_t)space();
    return OK;
}

uint8_t ATLINK_BLECHIP_WriteFlash(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t e;
    B(thandle);
    BUF(pData, length);
    if ((e = ble_span(address, (uint32_t)length)))
        return e;
    memcpy(ble_mem(space()) + address, pData, (size_t)length);
    return OK;
}

uint8_t ATLINK_BLECHIP_ReadFlash(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t e;
    B(thandle);
    BUF(pData, length);
    if ((e = ble_span(address, (uint32_t)length)))
        return e;
    memcpy(pData, ble_mem(space()) + address, (size_t)length);
    return OK;
}

static uint8_t ble_erase(int s)
{
    if (ble_prot)
        return FAIL;
    memset(ble_mem(s), 0xFF, ble_size[s]);
    return OK;
}

uint8_t ATLINK_BLECHIP_EraseMainFlash(void *thandle) { B(thandle); return ble_erase(0); }
uint8_t ATLINK_BLECHIP_EraseNVRFlash(void *thandle) { B(thandle); return ble_erase(1); }
uint8_t ATLINK_BLECHIP_EraseRDNFlash(void *thandle) { B(thandle); return ble_erase(2); }

uint8_t ATLINK_BLECHIP_EraseAllFlash(void *thandle)
{
    B(thandle);
    return ble_erase(0) | ble_erase(1) | ble_erase(2);
}

static uint8_t ble_erase_units(uint32_t address, int32_t num, uint32_t unit)
{
    uint32_t start = address / unit * unit;
    uint8_t e;
    NEED(num > 0 && (uint32_t)num <= ble_size[0] / unit);
    if ((e = ble_span(start, (uint32_t)num * unit)))
        return e;
    memset(ble_mem(space()) + start, 0xFF, (uint32_t)num * unit);
    return OK;
}

uint8_t ATLINK_BLECHIP_SectorErase(void *thandle, uint32_t address, int32_t num)
{
    B(thandle);
    return ble_erase_units(address, num, BLE_SECTOR);
}

uint8_t ATLINK_BLECHIP_BlockErase(void *thandle, uint32_t address, int32_t num)
{
    B(thandle);
    return ble_erase_units(address, num, BLE_BLOCK);
}

uint8_t ATLINK_BLECHIP_WriteReg(void *thandle, uint8_t address, uint8_t value)
{
    B(thandle);
    ble_reg[address] = value;
    return OK;
}

uint8_t ATLINK_BLECHIP_ReadReg(void *thandle, uint8_t address, uint8_t *value)
{
    B(thandle);
    NEED(value);
    *value = ble_reg[address];
    return OK;
}

uint8_t ATLINK_BLECHIP_SPICommand(void *thandle, uint8_t value)
{
    B(thandle);
    ble_cmd = value;
    return OK;
}

uint8_t ATLINK_BLECHIP_EnableProtect(void *thandle)
{
    B(thandle);
    ble_prot = 1;
    return OK;
}

uint8_t ATLINK_BLECHIP_DisableProtect(void *thandle)
{
    B(thandle);
    ble_prot = 0;
    return ble_erase(0);
}

uint8_t ATLINK_BLECHIP_GetProtectStatus(void *thandle, uint8_t *value)
{
    B(thandle);
    NEED(value);
    *value = ble_prot;
    return OK;
}

uint8_t ATLINK_BLECHIP_SetCRCValue(void *thandle, int32_t flag, uint32_t value)
{
    B(thandle);
    ble_crc_flag = flag;
    ble_crc = value;
    return OK;
}

/* CRC of the BLE image (first 0x27FF8 bytes of main space, fed byte by byte, most significant bit first)
   with its bits reversed, compared with SetCRCValue; register 0 bit 4 = CRC done, bit 5 = CRC pass */
uint8_t ATLINK_BLECHIP_CheckCRC(void *thandle, uint8_t *value)
{
    uint32_t c = 0xFFFFFFFFu, r = 0, i, b;
    B(thandle);
    NEED(value);
    for (i = 0; i < BLE_CRC_LEN; i++) {
        c ^= (uint32_t)ble_mem(0)[i] << 24;
        for (b = 0; b < 8; b++)
            c = (c & 0x80000000u) ? (c << 1) ^ 0x04C11DB7u : c << 1;
    }
    for (i = 0; i < 32; i++)
        r |= (c >> i & 1) << (31 - i);
    *value = r == ble_crc;
    ble_reg[0] = (uint8_t)((ble_reg[0] & ~0x30) | 0x10 | (*value ? 0x20 : 0));
    return OK;
}

/* ---- QSPI flash: 16 MB at address bits 27..0, sectors and blocks as configured (default 4 KB, 64 KB) ---- */
static uint8_t *qspi, qspi_state, qspi_cmd[2][1024];
static uint32_t qspi_base;

#define Q(h) do { T(h); if (!(S->flags & F_QSPI)) return FAIL; } while (0)

static uint8_t *qspi_span(uint32_t address, uint32_t length)
{
    address &= 0x0FFFFFFF;
    if (address > BIG || length > BIG - address)
        return NULL;
    if (!qspi) {
        qspi = malloc(BIG);
        memset(qspi, 0xFF, BIG);
    }
    return qspi + address;
}

uint8_t ATLINK_QSPI_Bit_Write(void *thandle, uint32_t registerAddr, uint32_t operationBit, uint32_t bitValue, int32_t OnlyWrite)
{
    uint32_t v;
    Q(thandle);
    NEED(operationBit < 32);
    v = OnlyWrite ? 0 : reg_get(registerAddr) & ~(1u << operationBit);
    return reg_put(registerAddr, v | bitValue << operationBit);
}

/* a new configuration: the command parameters of the last one are dropped */
uint8_t ATLINK_QSPI_Set_State(void *thandle, uint8_t state)
{
    Q(thandle);
    NEED(state < 2);
    qspi_state = state;
    memset(qspi_cmd, 0, sizeof(qspi_cmd));
    return OK;
}

uint8_t ATLINK_QSPI_Set_Register_Base_Addr(void *thandle, uint32_t baseAddr)
{
    Q(thandle);
    qspi_base = baseAddr;
    return OK;
}

uint8_t ATLINK_QSPI_DownLoad_Target(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t *p;
    Q(thandle);
    BUF(pData, length);
    NEED((p = qspi_span(address, (uint32_t)length)));
    memcpy(p, pData, (size_t)length);
    return OK;
}

uint8_t ATLINK_QSPI_Upload(void *thandle, uint32_t address, int32_t length, uint8_t *pData)
{
    uint8_t *p;
    Q(thandle);
    BUF(pData, length);
    NEED((p = qspi_span(address, (uint32_t)length)));
    memcpy(pData, p, (size_t)length);
    return OK;
}

static uint8_t qspi_erase(uint32_t address, uint32_t count, uint32_t unit)
{
    uint8_t *p;
    address &= 0x0FFFFFFF;
    NEED(count && (p = qspi_span(address / unit * unit, count * unit)));
    memset(p, 0xFF, count * unit);
    return OK;
}

/* sector and block size in KB: bytes 0 and 1 of the configuration parameters, else 4 and 64 */
static uint32_t qspi_unit(int block, uint32_t kb)
{
    return (qspi_cmd[0][block] ? qspi_cmd[0][block] : kb) * 1024u;
}

uint8_t ATLINK_QSPI_SectorErase(void *thandle, uint32_t address, uint16_t NbSectors)
{
    Q(thandle);
    return qspi_erase(address, NbSectors, qspi_unit(0, 4));
}

uint8_t ATLINK_QSPI_BlockErase(void *thandle, uint32_t address, uint16_t NbBlocks)
{
    Q(thandle);
    return qspi_erase(address, NbBlocks, qspi_unit(1, 64));
}

uint8_t ATLINK_QSPI_ChipErase(void *thandle)
{
    Q(thandle);
    return qspi_erase(0, BIG / 65536, 65536);
}

static uint8_t qspi_params(int k, int32_t length, const uint8_t *pData)
{
    BUF(pData, length);
    NEED(length <= (int32_t)sizeof(qspi_cmd[k]));
    memset(qspi_cmd[k], 0, sizeof(qspi_cmd[k]));
    memcpy(qspi_cmd[k], pData, (size_t)length);
    return OK;
}

uint8_t ATLINK_QSPI_Config_Cmd_Parameter(void *thandle, int32_t length, uint8_t *pData)
{
    Q(thandle);
    return qspi_params(0, length, pData);
}

uint8_t ATLINK_QSPI_Custom_Cmd_Parameter(void *thandle, int32_t length, uint8_t *pData)
{
    Q(thandle);
    return qspi_params(1, length, pData);
}

/* the attached 16 MB serial NOR flash answers JEDEC ID 0xEF4018 */
uint8_t ATLINK_QSPI_Read_DeviceID(void *thandle, int32_t length, uint8_t *pData, uint32_t *deviceID)
{
    Q(thandle);
    BUF(pData, length);
    NEED(deviceID);
    *deviceID = 0xEF4018;
    return OK;
}
