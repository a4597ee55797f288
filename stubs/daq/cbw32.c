/*
 * cbw32.c - a STAND-IN for the DAQ board driver (cbw32.dll + daqdevinfo.dll).
 *
 * It is not a driver: it simulates ONE board, board 0 "SIM-DAQ", in memory, so that
 * TracerDAQ (src/RentaZa/TracerDAQ/Instruments/MccDaq.cs) runs on Linux/Mono without
 * hardware.  Built as libcbw32.so; libdaqdevinfo.so is a symlink to it, so both DLL
 * names share this one state.  Only the entry points that the program calls exist.
 * Every driver "long" is int32_t.  One mutex guards all state.
 *
 * The board
 *   AI  8 channels Ai0..Ai7, 16-bit (0..65535), ranges below, hardware paced 1..50000 S/s
 *       per channel, at most 200000 S/s in total; buffers hold uint16 counts.
 *   AO  2 channels Ao0, Ao1, 16-bit, range code 1 (-10..+10 V), paced 1..10000 S/s in
 *       total (no simultaneous update).
 *   DI  port FirstPortA (code 10, bits 0-7), input only.
 *   DO  port FirstPortB (code 11, bits 8-15 of the board), output only.
 *   CI  2 event counters Ci0, Ci1, 31 bits (they wrap at 2^31), counting up.
 *   CO  2 pulse outputs Co0, Co1, base clock 1 MHz, 0.000233 Hz .. 250 kHz (cbPulseOutStart;
 *       cbTimerOutStart is the same with duty 0.5); the frequency is clamped, written back.
 *   No temperature inputs, no trigger or clock inputs, no channel/gain queue.
 *
 * Wiring (loop-back); nothing else drives an input, and an undriven input reads 0:
 *   Ai k  reads the voltage of Ao (k % 2) at the moment of the sample (0 V until set).
 *   FirstPortA (10) reads the last value written to FirstPortB (11).
 *   Ci k  counts the pulses of Co k: frequency x running time, summed over each run.
 *
 * Time: CLOCK_MONOTONIC.  Background scans are filled lazily: on every call the input
 * scan is brought up to "now" before anything changes the outputs.  Scan k of a scan
 * started at t0 with rate r (per channel) is taken at t0 + (k+1)/r (the moment it is
 * complete); an output scan plays sample k during [t0 + k/r, t0 + (k+1)/r).
 * cbGetIOStatus: status 1 running / 0 idle; curCount = samples done so far (mod 2^31);
 * curIndex = buffer index of the last sample done, -1 before the first one.  A finite
 * scan ends idle with curCount = count; other function types report idle, 0, -1.  After
 * cbStopIOBackground the status is idle, and a stopped or finished output keeps its last
 * value.  A foreground cbAOutScan sets the outputs to the last scan of the buffer at once;
 * a foreground cbAInScan is refused (52).  Buffers (cbWinBufAlloc 16-bit, ...32 int32,
 * ...64 double in volts, StdBufAlloc 16-bit) are mmap'ed below 2 GB; the handle is the
 * address.  cbCLoad32 loads counter 0 or 1 (there are no 9513 hold registers).
 *
 * Resource records (GetResourceInfoPointer, 64 bytes each, in this order):
 *   type     code              mask             limits          name
 *   1 Device 900               250 (Ai|Di|Ci|Ao|Do|Co support)  "SIM-DAQ"
 *   512 AiChannel x8  0..7     0                                "Ai0".."Ai7"
 *   8 AiRange  1,2,3,4         -1 (all chans)   +-10,+-5,+-2,+-1 V  "-10 to +10 V" ...
 *   8192 AoChannel x2 0..1     0                                "Ao0","Ao1"
 *   32 AoRange 1               -1               +-10 V          "-10 to +10 V"
 *   65536 DiPort 10            0xFF                             "FirstPortA"
 *   2048 DiChannel x8 10       1<<bit           0..1            "FirstPortA/Di0".."Di7"
 *   64 DiRange 1 (as is), 0 (inverted)  -1      0..1            "Positive logic" ...
 *   131072 DoPort 11           0xFF                             "FirstPortB"
 *   16384 DoChannel x8 11      1<<bit           0..1            "FirstPortB/Do0".."Do7"
 *   128 DoRange 1, 0           -1               0..1
 *   4096 CiChannel x2 0..1     5 (ChannelType.CtrEvent)         "Ci0","Ci1"
 *   256 CiRange 6 (Scale.Count) -1              0..4294967295   "Counts"
 *   32768 CoChannel x2 0..1    9 (pulse output) 0.000233..1e6   "Co0","Co1"
 * GetDiPortInfo: {10, 0} then portNumber -1.  GetDoPortInfo: {11, 8} then -1.
 * Gain (range) codes: 1 = +-10 V, 2 = +-5 V, 3 = +-2 V, 4 = +-1 V (AO: 1 only).
 *
 * Enum values this stand-in uses (the C# enums must agree):
 *   FunctionType None 0, Ai 1, Ao 2, Di 3, Do 4, Ci 5, Compi 6, Compo 7, Co 8, Ti 9, Cjc 10
 *   Options Background 1, Continuous 2, ExtClock 4, BurstMode 4096, ExtTrigger 16384,
 *           HiResRate 2097152 (these four are refused with 52); others are ignored.
 *   Direction DigitalOut 1, DigitalIn 2.   Status Idle 0, Running 1.
 *   ChannelType Ctr32 1, Ctr 2, CtrEvent 5, CtrFreq 6 (CI resource mask).
 *   Scale NoScale 5, Count 6 (CI range code).
 *   CounterType (cbGetConfig COUNTERTYPE answer) 5 = CtrEvent; CTR16/CTRDAC/CTR16A must
 *           be other values (e.g. 10, 11, 12).
 *   InfoType BOARDINFO 2, CTRINFO 4.  BoardInfo BOARDTYPE 1 (answer 900), CURGAIN 3,
 *           BASECLOCK 4, SENSORTYPE 5, TCTYPE 347.  CounterInfo COUNTERTYPE 2.
 *           Only BOARDINFO/BOARDTYPE and CTRINFO/COUNTERTYPE are answered; other items
 *           give 319 and leave the value unchanged.
 *   TriggerType TrigAbove 0, TrigBelow 1, TrigNegHysteresis 2, TrigPosHysteresis 3,
 *           TrigAboveHysteresis 4, TrigBelowHysteresis 5, TrigInsideHysteresis 6,
 *           TrigOutsideHysteresis 7, TrigGtHi 8, TrigGtLo 9, TrigHi 10, TrigLo 11,
 *           TrigPosEdge 12, TrigNegEdge 13 (the board has no trigger input: cbSetTrigger
 *           answers 52 for these, 318 for any other value).
 *
 * Error codes (cbGetErrMsg gives a text for each; any other code gives "Unknown error
 * code N").  Codes the program names: 1-5, 22, 29, 73, 133, 145, 161, 186, 187, 1035,
 * 1073, 1083.  ErrorInfo.ErrorCode: NoErrors 0, AlreadyActive 22, BadRange 30,
 * BadBoardType 41, BadPortConfig 44, FunctionNotSupported 52, DevUnAvailable 164,
 * BadChannelType 172, BadChannel 301, BadPortType 302, BadChannelList 303,
 * InterfaceNotSupported 304.  Codes of this stand-in only: 310-320 (see errtab below).
 * Returned here: 1, 22, 30, 44, 52, 301, 302, 310-320.
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/mman.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

enum { E_BADBOARD = 1, E_ALREADYACTIVE = 22, E_BADRANGE = 30, E_BADPORTCONFIG = 44,
       E_NOTSUPPORTED = 52, E_BADCHANNEL = 301, E_BADPORT = 302, E_BADCOUNT = 310,
       E_BADRATE = 311, E_BADBUFFER = 312, E_BUFSMALL = 313, E_BADFUNCTION = 314,
       E_BADCOUNTER = 315, E_BADFREQ = 316, E_BADDUTY = 317, E_BADTRIG = 318,
       E_BADCONFIG = 319, E_BADDIRECTION = 320 };

static const struct { int code; const char *text; } errtab[] = {
    {0, "No error has occurred"},
    {1, "Invalid board number: the simulated driver has only board 0"},
    {2, "The digital I/O device is not responding"},
    {3, "The counter device is not responding"},
    {4, "The analog output device is not responding"},
    {5, "The analog input device is not responding"},
    {22, "A background operation of this type is already running"},
    {29, "Data overrun: the buffer was not read fast enough"},
    {30, "Invalid range (gain) code for this board"},
    {41, "This board type does not support the operation"},
    {44, "The port is not configured for this direction (FirstPortA is input only, FirstPortB output only)"},
    {52, "This function or option is not supported by the board"},
    {73, "Temperature out of range"},
    {133, "Not enough memory for the buffer"},
    {145, "Open thermocouple"},
    {161, "The device is not responding"},
    {164, "The device is in use"},
    {172, "Invalid channel type"},
    {186, "No acknowledgement from the remote device"},
    {187, "Input timed out"},
    {301, "Invalid channel number for this board"},
    {302, "Invalid digital port for this board"},
    {303, "Invalid channel list"},
    {304, "The interface is not supported by this board"},
    {310, "Invalid sample count: it must be a positive multiple of the number of channels"},
    {311, "Invalid rate: it must be positive and within the board's limits"},
    {312, "Invalid buffer handle: the buffer was not allocated by this driver"},
    {313, "The buffer is too small for the number of samples requested"},
    {314, "Invalid function type"},
    {315, "Invalid counter number"},
    {316, "Invalid frequency"},
    {317, "Invalid duty cycle: it must lie between 0 and 1"},
    {318, "Invalid trigger type"},
    {319, "Configuration item not supported by this board"},
    {320, "Invalid direction"},
    {1035, "Common mode voltage out of range"},
    {1073, "No buffer is allocated for the output"},
    {1083, "The buffer is not in a valid state"},
};

/* ---- board description ---- */
enum { NAI = 8, NAO = 2, NCTR = 2, PORT_IN = 10, PORT_OUT = 11, MAXCOUNT = 65535,
       BOARDTYPE = 900 };
#define AI_MAXRATE 50000.0
#define AI_THROUGHPUT 200000.0
#define AO_MAXRATE 10000.0
#define CO_CLOCK 1e6
#define CO_MAX (CO_CLOCK / 4)
#define CO_MIN (CO_CLOCK / 4294967295.0)
#define CI_MODULO 2147483648.0

#pragma pack(push, 1)
typedef struct { int32_t type, deviceID, mask, code; float upper, lower;
                 uint8_t compositeChannel, compositeTrigger, bitwise, extClock;
                 char name[36]; } ResourceInfo;                        /* 64 bytes */
typedef struct { int32_t numberOfChannels, numberOfRanges, maxCount, minBufferSize,
                 packetSize, config, extClockOnlyFlags, minOutputSampleCount,
                 winBufAllocSize;
                 float maxThroughput, maxHWPacedRate, minHWPacedRate, maxSWPacedRate,
                       minSWPacedRate, baseClock;
                 uint8_t flags[36]; int32_t placeholder3; } FunctionInfo; /* 100 bytes */
typedef struct { float baseClock[20], maxRate[20], minRate[20]; } CoClockInfo; /* 240 */
typedef struct { int32_t portNumber, startingBit; } PortInfo;           /* 8 bytes */
#pragma pack(pop)
_Static_assert(sizeof(ResourceInfo) == 64, "ResourceInfo");
_Static_assert(sizeof(FunctionInfo) == 100, "FunctionInfo");
_Static_assert(sizeof(CoClockInfo) == 240, "CoClockInfo");
_Static_assert(sizeof(PortInfo) == 8, "PortInfo");

/* FunctionInfo flag offsets (byte index into flags[]) */
enum { F_PACER = 11, F_DUTYCYCLE = 21, F_COUNTUP = 22, F_SINGLEPT = 24 };

static const struct { int code; double lo, hi; const char *name; } ranges[] = {
    {1, -10, 10, "-10 to +10 V"}, {2, -5, 5, "-5 to +5 V"},
    {3, -2, 2, "-2 to +2 V"},     {4, -1, 1, "-1 to +1 V"}};

static ResourceInfo res[64];
static int nres;

/* ---- state ---- */
typedef struct { void *addr; size_t bytes; int elem; } Buffer;
typedef struct { int active, cont, lo, n, count, rate, elem, gain; void *buf;
                 double t0; long long done; int32_t curCount, curIndex; } Scan;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Buffer bufs[256];
static Scan ai = {.curIndex = -1}, ao = {.curIndex = -1};
static double aoVolts[NAO];
static unsigned doLatch;
static struct { int running; double freq, t0, acc; } co[NCTR];
static struct { double base; uint32_t load; } ci[NCTR];

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec * 1e-9;
}

static long long whole(double x) { return x > 0 ? (long long)x : 0; } /* floor, x >= 0 */

static int range_of(int gain, int aoOnly, double *lo, double *hi)
{
    for (unsigned i = 0; i < sizeof ranges / sizeof *ranges; i++)
        if (ranges[i].code == gain && (!aoOnly || gain == 1)) {
            *lo = ranges[i].lo; *hi = ranges[i].hi; return 1;
        }
    return 0;
}

static Buffer *find_buf(intptr_t h)
{
    for (unsigned i = 0; i < sizeof bufs / sizeof *bufs; i++)
        if (h && bufs[i].addr && (intptr_t)bufs[i].addr == h) return &bufs[i];
    return NULL;
}

/* voltage an output channel drives at time t */
static double ao_out(int ch, double t)
{
    if (ao.active && ch >= ao.lo && ch < ao.lo + ao.n && t >= ao.t0) {
        long long scans = ao.count / ao.n, k = whole((t - ao.t0) * ao.rate);
        k = ao.cont ? k % scans : (k < scans ? k : scans - 1);
        long long i = k * ao.n + (ch - ao.lo);
        double lo = -10, hi = 10, c;
        range_of(ao.gain, 1, &lo, &hi);
        if (ao.elem == 8) return ((double *)ao.buf)[i];
        c = ao.elem == 4 ? ((int32_t *)ao.buf)[i] : ((uint16_t *)ao.buf)[i];
        return lo + c * (hi - lo) / MAXCOUNT;
    }
    return aoVolts[ch];
}

static double ai_volts(int ch, double t) { return ao_out(ch % NAO, t); }

static unsigned counts_of(double v, double lo, double hi)
{
    double c = (v - lo) / (hi - lo) * MAXCOUNT + 0.5;
    return c <= 0 ? 0 : c >= MAXCOUNT ? MAXCOUNT : (unsigned)c;
}

static void set_status(Scan *s)
{
    s->curCount = (int32_t)(s->done & 0x7fffffff);
    s->curIndex = s->done ? (int32_t)((s->done - 1) % s->count) : -1;
}

/* bring the input scan up to time t, then end a finite output scan that is over */
static void advance(double t)
{
    if (ai.active) {
        long long target = whole((t - ai.t0) * ai.rate) * ai.n;
        if (!ai.cont && target > ai.count) target = ai.count;
        long long from = ai.done > target - ai.count ? ai.done : target - ai.count;
        double lo = -10, hi = 10;
        range_of(ai.gain, 0, &lo, &hi);
        for (long long s = from; s < target; s++) {
            double v = ai_volts(ai.lo + (int)(s % ai.n), ai.t0 + (double)(s / ai.n + 1) / ai.rate);
            long long i = s % ai.count;
            if (ai.elem == 8) ((double *)ai.buf)[i] = v;
            else if (ai.elem == 4) ((int32_t *)ai.buf)[i] = (int32_t)counts_of(v, lo, hi);
            else ((uint16_t *)ai.buf)[i] = (uint16_t)counts_of(v, lo, hi);
        }
        if (target > ai.done) ai.done = target;
        set_status(&ai);
        if (!ai.cont && ai.done >= ai.count) ai.active = 0;
    }
    if (ao.active) {
        long long target = whole((t - ao.t0) * ao.rate) * ao.n;
        if (!ao.cont && target >= ao.count) {
            for (int c = ao.lo; c < ao.lo + ao.n; c++) aoVolts[c] = ao_out(c, t);
            target = ao.count;
            ao.active = 0;
        }
        ao.done = target;
        set_status(&ao);
    }
}

static void stop_ao(double t)
{
    if (!ao.active) return;
    for (int c = ao.lo; c < ao.lo + ao.n; c++) aoVolts[c] = ao_out(c, t);
    ao.active = 0;
}

static double pulses(int k, double t)
{
    return co[k].acc + (co[k].running ? co[k].freq * (t - co[k].t0) : 0);
}

/* every exported call runs inside BEGIN ... END with the time already advanced */
#define BEGIN(board) double t; int rc = 0; pthread_mutex_lock(&lock); t = now(); advance(t); \
    if ((board) != 0) { rc = E_BADBOARD; goto out; }
#define END out: pthread_mutex_unlock(&lock); return rc;

/* ---- resources ---- */
static void add(int type, int code, int mask, double lo, double hi, const char *name)
{
    ResourceInfo *r = &res[nres++];
    r->type = type; r->code = code; r->mask = mask; r->lower = (float)lo; r->upper = (float)hi;
    snprintf(r->name, sizeof r->name, "%s", name);
}

static void build(void)
{
    char s[36];
    add(1, BOARDTYPE, 2 | 8 | 16 | 32 | 64 | 128, 0, 0, "SIM-DAQ");
    for (int i = 0; i < NAI; i++) { snprintf(s, 36, "Ai%d", i); add(512, i, 0, 0, 0, s); }
    for (int i = 0; i < 4; i++) add(8, ranges[i].code, -1, ranges[i].lo, ranges[i].hi, ranges[i].name);
    for (int i = 0; i < NAO; i++) { snprintf(s, 36, "Ao%d", i); add(8192, i, 0, 0, 0, s); }
    add(32, 1, -1, -10, 10, ranges[0].name);
    add(65536, PORT_IN, 0xFF, 0, 0, "FirstPortA");
    for (int i = 0; i < 8; i++) { snprintf(s, 36, "FirstPortA/Di%d", i); add(2048, PORT_IN, 1 << i, 0, 1, s); }
    add(64, 1, -1, 0, 1, "Positive logic");
    add(64, 0, -1, 0, 1, "Negative logic");
    add(131072, PORT_OUT, 0xFF, 0, 0, "FirstPortB");
    for (int i = 0; i < 8; i++) { snprintf(s, 36, "FirstPortB/Do%d", i); add(16384, PORT_OUT, 1 << i, 0, 1, s); }
    add(128, 1, -1, 0, 1, "Positive logic");
    add(128, 0, -1, 0, 1, "Negative logic");
    for (int i = 0; i < NCTR; i++) { snprintf(s, 36, "Ci%d", i); add(4096, i, 5, 0, 0, s); }
    add(256, 6, -1, 0, 4294967295.0, "Counts");
    for (int i = 0; i < NCTR; i++) { snprintf(s, 36, "Co%d", i); add(32768, i, 9, CO_MIN, CO_CLOCK, s); }
}

static pthread_once_t once = PTHREAD_ONCE_INIT;

EXPORT int GetNumberOfResources(int refresh)
{
    pthread_once(&once, build);
    return nres;
}

EXPORT ResourceInfo *GetResourceInfoPointer(int index)
{
    static ResourceInfo none;
    pthread_once(&once, build);
    return index >= 0 && index < nres ? &res[index] : &none;
}

EXPORT void GetResourceInfo(int index, ResourceInfo *info)
{
    *info = *GetResourceInfoPointer(index);
}

EXPORT void GetFunctionInfo(int board, int function, FunctionInfo *fi)
{
    memset(fi, 0, sizeof *fi);
    if (board != 0) return;
    switch (function) {
    case 1: /* Ai */
        *fi = (FunctionInfo){NAI, 4, MAXCOUNT, 256, 64, 0, 0, 0, 16,
                             AI_THROUGHPUT, AI_MAXRATE, 1, 100, 1, 0, {0}, 0};
        fi->flags[F_PACER] = fi->flags[F_SINGLEPT] = 1;
        break;
    case 2: /* Ao */
        *fi = (FunctionInfo){NAO, 1, MAXCOUNT, 1024, 64, 0, 0, 0, 16,
                             AO_MAXRATE, AO_MAXRATE, 1, 100, 0, 0, {0}, 0};
        fi->flags[F_PACER] = 1;
        break;
    case 3: case 4: /* Di, Do: numberOfChannels must exceed the port codes */
        *fi = (FunctionInfo){16, 2, 255, 0, 0, 0, 0, 0, 16, 1000, 0, 0, 1000, 0, 0, {0}, 0};
        break;
    case 5: /* Ci */
        *fi = (FunctionInfo){NCTR, 1, 2147483647, 0, 0, 0, 0, 0, 32, 1000, 0, 0, 1000, 0, 0, {0}, 0};
        fi->flags[F_COUNTUP] = 1;
        break;
    case 8: /* Co */
        *fi = (FunctionInfo){NCTR, 0, -1, 0, 0, 0, 0, 0, 32,
                             (float)CO_MAX, (float)CO_MAX, (float)CO_MIN, 0, 0, (float)CO_CLOCK, {0}, 0};
        fi->flags[F_DUTYCYCLE] = 1;
        break;
    }
}

EXPORT void GetCounterOutputClockInfo(int board, CoClockInfo *info)
{
    memset(info, 0, sizeof *info);
    if (board != 0) return;
    for (int i = 0; i < 20; i++) {
        info->baseClock[i] = (float)CO_CLOCK;
        info->maxRate[i] = (float)CO_MAX;
        info->minRate[i] = (float)CO_MIN;
    }
}

static int port_info(int board, int index, PortInfo *p, int port, int bit)
{
    p->portNumber = board == 0 && index == 0 ? port : -1;
    p->startingBit = board == 0 && index == 0 ? bit : 0;
    return board == 0 ? 0 : E_BADBOARD;
}
EXPORT int GetDiPortInfo(int board, int index, PortInfo *p) { return port_info(board, index, p, PORT_IN, 0); }
EXPORT int GetDoPortInfo(int board, int index, PortInfo *p) { return port_info(board, index, p, PORT_OUT, 8); }

EXPORT unsigned char RequiresScanRateCalculation(int boardType) { return 0; }

EXPORT double GetCalculatedScanRate(int boardType, int board, int32_t *chans, int n)
{
    return n > 0 && AI_THROUGHPUT / n < AI_MAXRATE ? AI_THROUGHPUT / n : AI_MAXRATE;
}

/* composite devices, 9513/8254 counter chips, channel queue, signal routing, temperature
 * inputs: not on this board (the program reaches these only for boards that have them) */
EXPORT int GetWidthOfHighSpeedPort(int boardType, int port) { return 0; }
EXPORT int GetCompositeInputDeviceType(int board) { return 0; }
EXPORT int Config9513Counter(int b, int ctr, int src, int out, int recycle) { return E_NOTSUPPORTED; }
EXPORT int Config8254Counter(int b, int ctr) { return E_NOTSUPPORTED; }
EXPORT int cbOutByte(int b, int reg, int value) { return E_NOTSUPPORTED; }
EXPORT int cbDaqInScan(int b, int16_t *chans, int16_t *types, int16_t *gains, int n,
                       int32_t *rate, int32_t *pretrig, int32_t *total, int h, int opts) { return E_NOTSUPPORTED; }
EXPORT int cbDaqOutScan(int b, int16_t *chans, int16_t *types, int16_t *gains, int n,
                        int32_t *rate, int32_t total, int h, int opts) { return E_NOTSUPPORTED; }
EXPORT int cbCConfigScan(int b, int16_t ctr, int mode, int debounce, int debounceTrig, int edge,
                         int tick, int map) { return E_NOTSUPPORTED; }
EXPORT int cbDaqSetTrigger(int b, int src, int sense, int ch, int type, int gain, float level,
                           float variance, int event) { return E_NOTSUPPORTED; }
EXPORT int cbGetTCValues(int b, int16_t *chans, int16_t *types, int n, int h, int first, int count,
                         int scale, float *values) { return E_NOTSUPPORTED; }
EXPORT int cbALoadQueue(int b, int16_t *chans, int16_t *gains, int n) { return E_NOTSUPPORTED; }
EXPORT int cbSelectSignal(int b, int dir, int signal, int con, int polarity) { return E_NOTSUPPORTED; }
EXPORT int cbTIn(int b, int ch, int scale, float *value, int opts) { return E_NOTSUPPORTED; }
EXPORT int cbTInScan(int b, int lo, int hi, int scale, float *values, int opts) { return E_NOTSUPPORTED; }
EXPORT int cbSetTrigger(int b, int type, uint16_t lo, uint16_t hi)
{
    return b != 0 ? E_BADBOARD : type < 0 || type > 13 ? E_BADTRIG : E_NOTSUPPORTED;
}

EXPORT int cbGetConfig(int info, int board, int dev, int item, int32_t *value)
{
    BEGIN(board)
    if (info == 2 && item == 1) *value = BOARDTYPE;
    else if (info == 4 && item == 2 && dev >= 0 && dev < NCTR) *value = 5;
    else rc = info == 4 && item == 2 ? E_BADCOUNTER : E_BADCONFIG;
    END
}

EXPORT int cbGetErrMsg(int code, char *msg)
{
    for (unsigned i = 0; i < sizeof errtab / sizeof *errtab; i++)
        if (errtab[i].code == code) { snprintf(msg, 256, "%s", errtab[i].text); return 0; }
    snprintf(msg, 256, "Unknown error code %d", code);
    return 0;
}

/* ---- buffers: handles are addresses below 2 GB ---- */
static void *alloc_low(size_t bytes)
{
    const uintptr_t limit = 0x80000000u;
    void *p;
#ifdef MAP_32BIT
    p = mmap(NULL, bytes, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    if (p != MAP_FAILED && (uintptr_t)p + bytes <= limit) return p;
    if (p != MAP_FAILED) munmap(p, bytes);
#endif
    for (uintptr_t hint = 0x10000000u; hint + bytes <= limit; hint += 0x1000000u) {
        p = mmap((void *)hint, bytes, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
        if (p == MAP_FAILED) continue;
        if (p && (uintptr_t)p + bytes <= limit) return p;
        munmap(p, bytes);
    }
    return NULL;
}

static int buf_alloc(int n, int elem)
{
    int h = 0;
    pthread_mutex_lock(&lock);
    for (unsigned i = 0; n > 0 && i < sizeof bufs / sizeof *bufs; i++)
        if (!bufs[i].addr) {
            size_t bytes = (size_t)n * elem;
            void *p = alloc_low(bytes);
            if (p) { bufs[i] = (Buffer){p, bytes, elem}; h = (int)(intptr_t)p; }
            break;
        }
    pthread_mutex_unlock(&lock);
    return h;
}

static int buf_free(int h)
{
    BEGIN(0)
    Buffer *b = find_buf(h);
    if (!b) { rc = E_BADBUFFER; goto out; }
    if (ai.active && ai.buf == b->addr) ai.active = 0;
    if (ao.active && ao.buf == b->addr) stop_ao(t);
    munmap(b->addr, b->bytes);
    *b = (Buffer){0};
    END
}

EXPORT int cbWinBufAlloc(int32_t n) { return buf_alloc(n, 2); }
EXPORT int cbWinBufAlloc32(int32_t n) { return buf_alloc(n, 4); }
EXPORT int cbWinBufAlloc64(int32_t n) { return buf_alloc(n, 8); }
EXPORT int cbWinBufFree(int h) { return buf_free(h); }
EXPORT int StdBufAlloc(int n) { return buf_alloc(n, 2); }
EXPORT void StdBufFree(int h) { buf_free(h); }

/* ---- analog ---- */
static int start_scan(Scan *s, int isAo, int lo, int hi, int32_t count, int32_t *rate,
                      int gain, int h, int opts, double t)
{
    int nch = isAo ? NAO : NAI, n = hi - lo + 1;
    double rlo, rhi;
    Buffer *b = find_buf(h);
    if (lo < 0 || hi >= nch || lo > hi) return E_BADCHANNEL;
    if (!range_of(gain, isAo, &rlo, &rhi)) return E_BADRANGE;
    if (count <= 0 || count % n) return E_BADCOUNT;
    if (!b) return E_BADBUFFER;
    if ((size_t)count * b->elem > b->bytes) return E_BUFSMALL;
    if (opts & (4 | 4096 | 16384 | 2097152)) return E_NOTSUPPORTED;
    if (s->active) return E_ALREADYACTIVE;
    if (isAo && !(opts & 1)) { /* foreground: the outputs take the last scan now */
        Scan f = {1, 0, lo, n, count, 1, b->elem, gain, b->addr, t - count / n, 0, 0, 0};
        Scan keep = ao;
        ao = f;
        for (int c = lo; c <= hi; c++) aoVolts[c] = ao_out(c, t);
        ao = keep;
        return 0;
    }
    if (!(opts & 1)) return E_NOTSUPPORTED; /* foreground input scans are not simulated */
    if (*rate <= 0 || *rate > (isAo ? AO_MAXRATE / n : AI_MAXRATE) ||
        (!isAo && (double)*rate * n > AI_THROUGHPUT)) return E_BADRATE;
    *s = (Scan){1, (opts & 2) != 0, lo, n, count, *rate, b->elem, gain, b->addr, t, 0, 0, -1};
    return 0;
}

EXPORT int cbAInScan(int board, int lo, int hi, int32_t count, int32_t *rate, int gain, int h, int opts)
{
    BEGIN(board)
    rc = start_scan(&ai, 0, lo, hi, count, rate, gain, h, opts, t);
    END
}

EXPORT int cbAOutScan(int board, int lo, int hi, int32_t count, int32_t *rate, int gain, int h, int opts)
{
    BEGIN(board)
    rc = start_scan(&ao, 1, lo, hi, count, rate, gain, h, opts, t);
    END
}

EXPORT int cbAOut(int board, int ch, int gain, int32_t value)
{
    double lo, hi;
    BEGIN(board)
    if (ch < 0 || ch >= NAO) rc = E_BADCHANNEL;
    else if (!range_of(gain, 1, &lo, &hi)) rc = E_BADRANGE;
    else aoVolts[ch] = lo + (value < 0 ? 0 : value > MAXCOUNT ? MAXCOUNT : value) * (hi - lo) / MAXCOUNT;
    END
}

static int ain(int board, int ch, int gain, unsigned *counts, float *volts)
{
    double lo, hi, v;
    BEGIN(board)
    if (ch < 0 || ch >= NAI) { rc = E_BADCHANNEL; goto out; }
    if (!range_of(gain, 0, &lo, &hi)) { rc = E_BADRANGE; goto out; }
    v = ai_volts(ch, t);
    if (counts) *counts = counts_of(v, lo, hi);
    if (volts) *volts = (float)(v < lo ? lo : v > hi ? hi : v);
    END
}

EXPORT int cbAIn(int board, int ch, int gain, uint16_t *value)
{
    unsigned c = 0;
    int rc = ain(board, ch, gain, &c, NULL);
    if (!rc) *value = (uint16_t)c;
    return rc;
}
EXPORT int cbAIn32(int board, int ch, int gain, uint32_t *value, int opts)
{
    unsigned c = 0;
    int rc = ain(board, ch, gain, &c, NULL);
    if (!rc) *value = c;
    return rc;
}
EXPORT int cbVIn(int board, int ch, int gain, float *value, int opts) { return ain(board, ch, gain, NULL, value); }

EXPORT int cbGetIOStatus(int board, int16_t *status, int32_t *count, int32_t *index, int function)
{
    BEGIN(board)
    if (function < 0 || function > 10) { rc = E_BADFUNCTION; goto out; }
    Scan *s = function == 1 ? &ai : function == 2 ? &ao : NULL;
    *status = s ? (int16_t)s->active : 0;
    *count = s ? s->curCount : 0;
    *index = s ? s->curIndex : -1;
    END
}

EXPORT int cbStopIOBackground(int board, int function)
{
    BEGIN(board)
    if (function < 0 || function > 10) rc = E_BADFUNCTION;
    if (function == 0 || function == 1) ai.active = 0;
    if (function == 0 || function == 2) stop_ao(t);
    END
}

/* ---- digital: FirstPortA (10) input only, FirstPortB (11) output only ---- */
EXPORT int cbDConfigPort(int board, int port, int dir)
{
    BEGIN(board)
    if (dir != 1 && dir != 2) rc = E_BADDIRECTION;
    else if (port != PORT_IN && port != PORT_OUT) rc = E_BADPORT;
    else if ((port == PORT_OUT) != (dir == 1)) rc = E_BADPORTCONFIG;
    END
}

EXPORT int cbDConfigBit(int board, int port, int bit, int dir)
{
    if (port != PORT_IN || bit < 0 || bit > 15) return board ? E_BADBOARD : E_BADPORT;
    return cbDConfigPort(board, PORT_IN + bit / 8, dir);
}

EXPORT int cbDIn(int board, int port, uint16_t *value)
{
    BEGIN(board)
    if (port != PORT_IN && port != PORT_OUT) rc = E_BADPORT;
    else *value = (uint16_t)doLatch; /* port A is wired to port B */
    END
}

EXPORT int cbDBitIn(int board, int port, int bit, uint16_t *value)
{
    BEGIN(board)
    if (port != PORT_IN || bit < 0 || bit > 15) rc = E_BADPORT;
    else *value = (doLatch >> (bit % 8)) & 1;
    END
}

EXPORT int cbDOut(int board, int port, uint16_t value)
{
    BEGIN(board)
    if (port == PORT_OUT) doLatch = value & 0xFF;
    else rc = port == PORT_IN ? E_BADPORTCONFIG : E_BADPORT;
    END
}

/* ---- counters ---- */
static int co_start(int board, int k, double *freq, double duty)
{
    BEGIN(board)
    if (k < 0 || k >= NCTR) { rc = E_BADCOUNTER; goto out; }
    if (!(*freq > 0)) { rc = E_BADFREQ; goto out; }
    if (!(duty >= 0 && duty <= 1)) { rc = E_BADDUTY; goto out; }
    if (*freq < CO_MIN) *freq = CO_MIN;
    if (*freq > CO_MAX) *freq = CO_MAX;
    co[k].acc = pulses(k, t);
    co[k].t0 = t;
    co[k].freq = *freq;
    co[k].running = 1;
    END
}

static int co_stop(int board, int k)
{
    BEGIN(board)
    if (k < 0 || k >= NCTR) { rc = E_BADCOUNTER; goto out; }
    co[k].acc = pulses(k, t);
    co[k].running = 0;
    END
}

EXPORT int cbPulseOutStart(int board, int k, double *freq, double *duty, uint32_t count,
                           double *delay, int idle, int opts)
{
    return co_start(board, k, freq, *duty);
}
EXPORT int cbPulseOutStop(int board, int k) { return co_stop(board, k); }
EXPORT int cbTimerOutStart(int board, int k, double *freq) { return co_start(board, k, freq, 0.5); }
EXPORT int cbTimerOutStop(int board, int k) { return co_stop(board, k); }

static int ctr_set(int board, int k, uint32_t value)
{
    BEGIN(board)
    if (k < 0 || k >= NCTR) { rc = E_BADCOUNTER; goto out; }
    ci[k].base = pulses(k, t);
    ci[k].load = value;
    END
}
EXPORT int cbCClear(int board, int k) { return ctr_set(board, k, 0); }
EXPORT int cbCLoad32(int board, int reg, uint32_t value) { return ctr_set(board, reg, value); }

EXPORT int cbCIn32(int board, int k, int32_t *value)
{
    BEGIN(board)
    if (k < 0 || k >= NCTR) { rc = E_BADCOUNTER; goto out; }
    double c = ci[k].load + (double)whole(pulses(k, t) - ci[k].base);
    *value = (int32_t)(c - CI_MODULO * whole(c / CI_MODULO));
    END
}
