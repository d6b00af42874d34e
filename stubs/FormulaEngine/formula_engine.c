/*
 * STAND-IN for the native formula engine libFormulaEngine.so, which can't be had.
 *
 * It keeps the entry points and struct layouts that
 * 004_DevExpress/src/ZalmeLin/Common/FormulaEngine.cs and FixCStockHeadImplInterface.cs use,
 * reads formula.dat in the plainest form (one formula a line: "type code name", e.g.
 * "0 MACD Moving Average Convergence Divergence"), and computes the built-in indicators
 * MA, MACD, VT, MID and RSI from the input arrays. Any other code returns 0.
 *
 * AdjustMode: 0 overlay on the price chart, 1 extended, 2 own pane.
 * Output styles (the chart's LineDrawMode): 0 line, 1 colour stick, 9 volume stick.
 * A parameter slot holding 0 takes the input's default.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct {
	int Market;
	char Code[32];
} FixCStockHeadImplInterface;

typedef struct {
	int Type;
	char Code[32];
	int InputCount;
	int OutputCount;
	int AdjustMode;
} FixFormulaInfo;

typedef struct {
	FixFormulaInfo formula;
	FixCStockHeadImplInterface stock;
	int DataCount;
	unsigned int *Time;
	float *Open;
	float *High;
	float *Low;
	float *Close;
	float *Vol;
	float *Amount;
	float *OI;
	float Param[16];
} FixCompilerInput;

typedef struct {
	float *Formulas[16];
	int StartIndex[16];
} FixCompilerOutput;

typedef struct {
	char Name[24];
	float Default;
	float Min;
	float Max;
	float Step;
} FixFormulaInputItem;

typedef struct {
	FixFormulaInputItem Items[16];
} FixFormulaInputArray;

typedef struct {
	char Name[28];
	int Style;
	char Value[28];
} FixFormulaOutputItem;

typedef struct {
	FixFormulaOutputItem Items[16];
} FixFormulaOutputArray;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct {
	int Type;
	char Code[32];
	char Name[64];
} FixFormulaInfoEx;

typedef struct {
	FixFormulaInfoEx Formulas[512];
} FixFormulaFile;
#pragma pack(pop)

_Static_assert(sizeof(FixCompilerInput) == 216, "FixCompilerInput layout");
_Static_assert(sizeof(FixCompilerOutput) == 192, "FixCompilerOutput layout");
_Static_assert(sizeof(FixFormulaInfo) == 48, "FixFormulaInfo layout");
_Static_assert(sizeof(FixFormulaInputArray) == 640, "FixFormulaInputArray layout");
_Static_assert(sizeof(FixFormulaOutputArray) == 960, "FixFormulaOutputArray layout");
_Static_assert(sizeof(FixFormulaFile) == 51200, "FixFormulaFile layout");

enum { LINE = 0, COLOR_STICK = 1, VOLSTICK = 9 };
enum { OVERLAY = 0, OWN_PANE = 2 };

typedef struct { const char *name; float def, min, max, step; } InputDef;
typedef struct { const char *name; int style; } OutputDef;
typedef struct {
	const char *code;
	int adjust;
	int nin, nout;
	InputDef in[4];
	OutputDef out[4];
} FormulaDef;

static const FormulaDef defs[] = {
	{ "MA", OVERLAY, 4, 4,
	  { { "N1", 5, 1, 250, 1 }, { "N2", 10, 1, 250, 1 }, { "N3", 20, 1, 250, 1 }, { "N4", 60, 1, 250, 1 } },
	  { { "MA1", LINE }, { "MA2", LINE }, { "MA3", LINE }, { "MA4", LINE } } },
	{ "MACD", OWN_PANE, 3, 3,
	  { { "SHORT", 12, 2, 200, 1 }, { "LONG", 26, 2, 250, 1 }, { "MID", 9, 2, 200, 1 } },
	  { { "DIF", LINE }, { "DEA", LINE }, { "MACD", COLOR_STICK } } },
	{ "VT", OWN_PANE, 2, 3,
	  { { "M1", 5, 1, 250, 1 }, { "M2", 10, 1, 250, 1 } },
	  { { "VOL", VOLSTICK }, { "MAVOL1", LINE }, { "MAVOL2", LINE } } },
	{ "MID", OVERLAY, 0, 1,
	  { { 0 } },
	  { { "AVG", LINE } } },
	{ "RSI", OWN_PANE, 3, 3,
	  { { "N1", 6, 2, 120, 1 }, { "N2", 12, 2, 120, 1 }, { "N3", 24, 2, 120, 1 } },
	  { { "RSI1", LINE }, { "RSI2", LINE }, { "RSI3", LINE } } },
};

static const FormulaDef *find(const char *code)
{
	for (size_t i = 0; i < sizeof(defs) / sizeof(defs[0]); i++)
		if (strncmp(defs[i].code, code, 32) == 0)
			return &defs[i];
	return NULL;
}

static void copy(char *dst, size_t size, const char *src)
{
	memset(dst, 0, size);
	memcpy(dst, src, strnlen(src, size - 1));
}

/* --- the formula table read from formula.dat (kept for Save_Native) --- */

static FixFormulaInfoEx table[512];
static int tableCount;
static char tablePath[4096];

int LoadFormula_Native(const char *fileName, FixFormulaFile *file)
{
	FILE *f = fopen(fileName, "r");
	char line[512];
	if (f == NULL)
		return 0;
	tableCount = 0;
	while (tableCount < 512 && fgets(line, sizeof(line), f) != NULL) {
		int type, pos = 0;
		char code[32];
		if (sscanf(line, " %d %31s %n", &type, code, &pos) < 2)
			continue;
		char *name = line + pos;
		name[strcspn(name, "\r\n")] = 0;
		FixFormulaInfoEx *e = &table[tableCount++];
		e->Type = type;
		copy(e->Code, sizeof(e->Code), code);
		copy(e->Name, sizeof(e->Name), name);
	}
	fclose(f);
	copy(tablePath, sizeof(tablePath), fileName);
	memset(file, 0, sizeof(*file));
	memcpy(file->Formulas, table, sizeof(table[0]) * tableCount);
	return tableCount;
}

int Save_Native(void)
{
	FILE *f;
	if (tablePath[0] == 0 || (f = fopen(tablePath, "w")) == NULL)
		return 0;
	for (int i = 0; i < tableCount; i++)
		fprintf(f, "%d %s %s\n", table[i].Type, table[i].Code, table[i].Name);
	fclose(f);
	return tableCount;
}

int GetFormulaInfo_Native(FixFormulaInfo *info, FixFormulaInputArray *inputs, FixFormulaOutputArray *outputs)
{
	const FormulaDef *d = find(info->Code);
	if (d == NULL)
		return 0;
	info->InputCount = d->nin;
	info->OutputCount = d->nout;
	info->AdjustMode = d->adjust;
	memset(inputs, 0, sizeof(*inputs));
	memset(outputs, 0, sizeof(*outputs));
	for (int i = 0; i < d->nin; i++) {
		FixFormulaInputItem *it = &inputs->Items[i];
		copy(it->Name, sizeof(it->Name), d->in[i].name);
		it->Default = d->in[i].def;
		it->Min = d->in[i].min;
		it->Max = d->in[i].max;
		it->Step = d->in[i].step;
	}
	for (int i = 0; i < d->nout; i++) {
		copy(outputs->Items[i].Name, sizeof(outputs->Items[i].Name), d->out[i].name);
		outputs->Items[i].Style = d->out[i].style;
	}
	return 1;
}

/* --- the indicators; every output is written over [0, n), zero before its start --- */

/* Simple moving average of x over p bars; returns the start index or -1. */
static int ma(const float *x, int n, int p, float *out)
{
	double sum = 0;
	for (int i = 0; i < n; i++) {
		sum += x[i];
		if (i >= p)
			sum -= x[i - p];
		out[i] = i >= p - 1 ? (float)(sum / p) : 0;
	}
	return n >= p ? p - 1 : -1;
}

/* Exponential moving average, seeded with the first value: y = (2x + (p-1)y') / (p+1). */
static void ema(const double *x, int n, int p, double *out)
{
	for (int i = 0; i < n; i++)
		out[i] = i == 0 ? x[0] : (2 * x[i] + (p - 1) * out[i - 1]) / (p + 1);
}

static void macd(const float *close, int n, int s, int l, int m, float **o, int *start)
{
	double *c = malloc(sizeof(double) * 5 * n), *es = c + n, *el = es + n, *dif = el + n, *dea = dif + n;
	for (int i = 0; i < n; i++)
		c[i] = close[i];
	ema(c, n, s, es);
	ema(c, n, l, el);
	for (int i = 0; i < n; i++)
		dif[i] = es[i] - el[i];
	ema(dif, n, m, dea);
	for (int i = 0; i < n; i++) {
		o[0][i] = (float)dif[i];
		o[1][i] = (float)dea[i];
		o[2][i] = (float)(2 * (dif[i] - dea[i]));
	}
	start[0] = start[1] = start[2] = 0;
	free(c);
}

/* Average price of the day so far: summed amount over summed volume, restarting each China day. */
static int mid(const FixCompilerInput *in, int n, float *out)
{
	double amount = 0, vol = 0;
	for (int i = 0; i < n; i++) {
		if (i > 0 && in->Time != NULL
			&& (in->Time[i] + 8u * 3600) / 86400 != (in->Time[i - 1] + 8u * 3600) / 86400)
			amount = vol = 0;
		amount += in->Amount[i];
		vol += in->Vol[i];
		out[i] = vol > 0 ? (float)(amount / vol) : in->Close[i];
	}
	return n > 0 ? 0 : -1;
}

/* Wilder's RSI: the first value at bar p averages the first p changes, then smooths by 1/p. */
static int rsi(const float *close, int n, int p, float *out)
{
	double up = 0, down = 0;
	for (int i = 0; i < n; i++) {
		out[i] = 0;
		if (i == 0)
			continue;
		double d = (double)close[i] - close[i - 1];
		double u = d > 0 ? d : 0, w = d < 0 ? -d : 0;
		if (i <= p) {
			up += u / p;
			down += w / p;
		} else {
			up = (up * (p - 1) + u) / p;
			down = (down * (p - 1) + w) / p;
		}
		if (i >= p)
			out[i] = up + down > 0 ? (float)(100 * up / (up + down)) : 50;
	}
	return n > p ? p : -1;
}

int CompilerAndRun_Native(FixCompilerInput *in, FixCompilerOutput *out)
{
	const FormulaDef *d = find(in->formula.Code);
	if (d == NULL)
		return 0;
	int n = in->DataCount > 0 ? in->DataCount : 0;
	int p[16];
	for (int i = 0; i < d->nin; i++)
		p[i] = in->Param[i] > 0 ? (int)in->Param[i] : (int)d->in[i].def;
	for (int i = 0; i < d->nout; i++) {
		out->StartIndex[i] = -1;
		if (out->Formulas[i] == NULL)
			return 0;
	}
	if (n == 0)
		return 1;
	float **o = out->Formulas;
	int *s = out->StartIndex;
	if (strcmp(d->code, "MA") == 0) {
		for (int i = 0; i < 4; i++)
			s[i] = ma(in->Close, n, p[i], o[i]);
	} else if (strcmp(d->code, "MACD") == 0) {
		macd(in->Close, n, p[0], p[1], p[2], o, s);
	} else if (strcmp(d->code, "VT") == 0) {
		memcpy(o[0], in->Vol, sizeof(float) * n);
		s[0] = 0;
		s[1] = ma(in->Vol, n, p[0], o[1]);
		s[2] = ma(in->Vol, n, p[1], o[2]);
	} else if (strcmp(d->code, "MID") == 0) {
		s[0] = mid(in, n, o[0]);
	} else if (strcmp(d->code, "RSI") == 0) {
		for (int i = 0; i < 3; i++)
			s[i] = rsi(in->Close, n, p[i], o[i]);
	}
	return 1;
}
