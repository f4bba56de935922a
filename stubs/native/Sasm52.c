/*
 * Stand-in for the maker's assembler/linker library Sasm52.dll (not to be had), built by gcc into
 * libSasm52.so. Only the entry points the code calls: PcdMake, PcdDataListOpen/Build/Get/GetErrorMsg/
 * Close and PcdSym2ToStr.
 *
 * PcdMake(makeFile): reads the make file (lines, ';' starts a comment):
 *   /PCD="out.pcd"      the program file to write (relative to the make file's folder)
 *   /PCDTYPE=<type>     the controller type, stored in the program file
 *   /$I"file"           a global include: its text is assembled in front of every source file
 *   "file"              a source file to assemble (in this order; ".src" when the name has no
 *                       extension); other /switches are accepted
 * Source statements (one a line, ';' comment, names case-insensitive):
 *   name EQU F | R          a flag/register allocated from the $AUTO pool of its kind
 *   name EQU F n | R n      a flag/register at address n;   name EQU n   a constant
 *   $AUTO F|R start[count]  the pool of dynamic addresses (any file; default F 1000[7000], R 1000[7000])
 *   PUBL a, b ...           makes symbols defined in this file public (unique over all files)
 *   EXTN a, b ...           uses public symbols of other files
 *   $GROUP/$ENDGROUP, COB/PB/FB/SB/XOB ... ECOB/EPB/EFB/ESB/EXOB (their lines are code, not checked)
 *   DBX n ... EDBX          a data block; each line "@size: value" with size 1, 2 or 4 (big-endian
 *                           number: decimal, 0x.. or ..h hex, or a symbol's value) or size 0 with a
 *                           "string" (<LF> = byte 10, <CR> = byte 13)
 * Anything else, a duplicate or unknown symbol, a pool overflow or a missing file is an error: the
 * program file is then not written (a stale one is removed) and PcdMake returns non-zero.
 *
 * Program file (.pcd) format: text lines, then byte-counted blocks; readers ignore unknown lines.
 *   PCD52 1
 *   PCDTYPE <type from /PCDTYPE=>
 *   MODULE <index>\t<source file name>                        (one per source file, index from 0)
 *   SYM <name>\t<type>\t<value>\t<scope>\t<module index>      (one per symbol)
 *   DBX <number> <byte count>\n<exactly that many bytes>\nEDBX  (one per data block)
 * <type>: 3 flag, 5 register, 6 constant; <value>: decimal address or value; <scope>: PUBL or LOCAL.
 * The DBX bytes are the assembled block: numbers big-endian, strings as their bytes (DBX 6 holds the
 * "[Program]\n...ProgramID=<hex>\n..." text, DBX 13 the I/O description written by IOHandlingDBxBuilder;
 * an E-Line program has no DBX 13).
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAXNAME 80
#define T_FLAG 3
#define T_REG 5
#define T_CONST 6

typedef struct { char name[MAXNAME + 1]; int type; uint32_t value; int pub; int module; int dyn; } Sym;
typedef struct { char name[MAXNAME + 1]; int module; int line; int extn; } Ref;
typedef struct { int number; int module; unsigned char *bytes; int count, cap; } Dbx;
typedef struct { int size; char sym[MAXNAME + 1]; int module; int line; int block; int offset; } Fixup;

typedef struct {
    Sym *syms; int nsyms, capsyms;
    Ref *refs; int nrefs, caprefs;
    Dbx *dbx; int ndbx, capdbx;
    Fixup *fix; int nfix, capfix;
    char **modules; int nmodules;
    uint32_t pool[2][2]; /* [flag, reg][start, count] */
    int errors;
} Asm;

#define GROW(arr, n, cap) do { if ((n) >= (cap)) { (cap) = (cap) ? 2 * (cap) : 64; \
    (arr) = realloc((arr), (size_t)(cap) * sizeof *(arr)); } } while (0)

static void error(Asm *a, const char *file, int line, const char *msg, const char *what)
{
    fprintf(stderr, "%s(%d): error: %s %s\n", file ? file : "", line, msg, what ? what : "");
    a->errors++;
}

static char *read_file(const char *path, long *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc((size_t)n + 1);
    if (fread(buf, 1, (size_t)n, f) != (size_t)n) n = 0;
    buf[n] = 0;
    fclose(f);
    if (len) *len = n;
    return buf;
}

/* Cuts a ';' comment outside quotes and trailing blanks. */
static void strip_comment(char *s)
{
    int q = 0;
    for (char *p = s; *p; p++) {
        if (*p == '"') q = !q;
        else if (*p == ';' && !q) { *p = 0; break; }
    }
    size_t n = strlen(s);
    while (n && isspace((unsigned char)s[n - 1])) s[--n] = 0;
}

static int valid_name(const char *s)
{
    if (!(isalpha((unsigned char)*s) || *s == '_')) return 0;
    size_t n = 0;
    for (; *s; s++, n++)
        if (!(isalnum((unsigned char)*s) || *s == '_' || *s == '.')) return 0;
    return n <= MAXNAME;
}

static int parse_number(const char *s, uint32_t *v)
{
    char *end;
    size_t n = strlen(s);
    if (!n || !isdigit((unsigned char)s[0])) return 0;
    if (s[n - 1] == 'h' || s[n - 1] == 'H') {
        unsigned long x = strtoul(s, &end, 16);
        if (end != s + n - 1) return 0;
        *v = (uint32_t)x; return 1;
    }
    unsigned long x = strtoul(s, &end, 0);
    if (*end) return 0;
    *v = (uint32_t)x; return 1;
}

static Sym *find_sym(Asm *a, const char *name, int module, int pubonly)
{
    for (int i = 0; i < a->nsyms; i++) {
        Sym *s = &a->syms[i];
        if (strcasecmp(s->name, name)) continue;
        if (pubonly ? s->pub : s->module == module) return s;
    }
    return NULL;
}

/* Splits "a, b c" into names, calling add for each. */
static void each_name(Asm *a, char *list, int module, int line, int extn)
{
    char *save = NULL;
    for (char *t = strtok_r(list, ", \t", &save); t; t = strtok_r(NULL, ", \t", &save)) {
        if (!valid_name(t)) { error(a, a->modules[module], line, "invalid symbol name", t); continue; }
        GROW(a->refs, a->nrefs, a->caprefs);
        Ref *r = &a->refs[a->nrefs++];
        snprintf(r->name, sizeof r->name, "%s", t);
        r->module = module; r->line = line; r->extn = extn;
    }
}

static void dbx_put(Dbx *d, unsigned char b)
{
    GROW(d->bytes, d->count, d->cap);
    d->bytes[d->count++] = b;
}

static void dbx_item(Asm *a, Dbx *d, char *s, int module, int line)
{
    const char *file = a->modules[module];
    char *colon = strchr(s, ':');
    uint32_t size, v;
    if (*s != '@' || !colon) { error(a, file, line, "bad DBX line", s); return; }
    *colon = 0;
    if (!parse_number(s + 1, &size) || (size != 0 && size != 1 && size != 2 && size != 4)) { error(a, file, line, "bad DBX size", s); return; }
    char *val = colon + 1;
    while (isspace((unsigned char)*val)) val++;
    if (*val == '"') {
        char *e = strrchr(val, '"');
        if (size != 0 || e == val) { error(a, file, line, "bad DBX string", val); return; }
        for (char *p = val + 1; p < e; p++) {
            if (!strncasecmp(p, "<LF>", 4)) { dbx_put(d, 10); p += 3; }
            else if (!strncasecmp(p, "<CR>", 4)) { dbx_put(d, 13); p += 3; }
            else dbx_put(d, (unsigned char)*p);
        }
        return;
    }
    if (size == 0) { error(a, file, line, "DBX size 0 needs a string", val); return; }
    if (parse_number(val, &v)) {
        for (int i = (int)size - 1; i >= 0; i--) dbx_put(d, (unsigned char)(v >> (8 * i)));
        return;
    }
    if (!valid_name(val)) { error(a, file, line, "bad DBX value", val); return; }
    GROW(a->fix, a->nfix, a->capfix);
    Fixup *f = &a->fix[a->nfix++];
    f->size = (int)size; snprintf(f->sym, sizeof f->sym, "%s", val);
    f->module = module; f->line = line; f->block = (int)(d - a->dbx); f->offset = d->count;
    for (uint32_t i = 0; i < size; i++) dbx_put(d, 0);
}

static void define(Asm *a, int module, int line, const char *name, char *rest)
{
    const char *file = a->modules[module];
    if (!valid_name(name)) { error(a, file, line, "invalid symbol name", name); return; }
    if (find_sym(a, name, module, 0)) { error(a, file, line, "symbol defined twice:", name); return; }
    Sym s; memset(&s, 0, sizeof s);
    snprintf(s.name, sizeof s.name, "%s", name);
    s.module = module;
    char *save = NULL;
    char *t = strtok_r(rest, " \t", &save);
    uint32_t v;
    if (!t) { error(a, file, line, "EQU without value for", name); return; }
    if ((toupper((unsigned char)t[0]) == 'F' || toupper((unsigned char)t[0]) == 'R')
        && (t[1] == 0 || isdigit((unsigned char)t[1]))) {
        s.type = toupper((unsigned char)t[0]) == 'F' ? T_FLAG : T_REG;
        char *addr = t[1] ? t + 1 : strtok_r(NULL, " \t", &save);
        if (!addr) s.dyn = 1;
        else if (!parse_number(addr, &s.value)) { error(a, file, line, "bad address for", name); return; }
    } else if (parse_number(t, &v)) {
        s.type = T_CONST; s.value = v;
    } else { error(a, file, line, "unsupported EQU for", name); return; }
    if (strtok_r(NULL, " \t", &save)) { error(a, file, line, "extra text after EQU of", name); return; }
    GROW(a->syms, a->nsyms, a->capsyms);
    a->syms[a->nsyms++] = s;
}

static int is_block(const char *w, int end)
{
    static const char *blocks[] = { "COB", "PB", "FB", "SB", "XOB", "ST", "TR", NULL };
    if (end) { if (toupper((unsigned char)*w) != 'E') return 0; w++; }
    for (int i = 0; blocks[i]; i++) if (!strcasecmp(w, blocks[i])) return 1;
    return 0;
}

/* Assembles the text of one source file (global includes first). */
static void assemble(Asm *a, char *text, int module)
{
    const char *file = a->modules[module];
    int line = 0, inblock = 0;
    Dbx *dbx = NULL;
    for (char *ln = text, *next; ln; ln = next) {
        next = strchr(ln, '\n');
        if (next) *next++ = 0;
        line++;
        strip_comment(ln);
        char *s = ln;
        while (isspace((unsigned char)*s)) s++;
        if (!*s) continue;
        if (dbx) {
            if (!strncasecmp(s, "EDBX", 4) && (!s[4] || isspace((unsigned char)s[4]))) dbx = NULL;
            else dbx_item(a, dbx, s, module, line);
            continue;
        }
        char word[MAXNAME + 2] = "";
        sscanf(s, "%81s", word);
        char *rest = s + strlen(word);
        while (isspace((unsigned char)*rest)) rest++;
        if (inblock) { if (is_block(word, 1)) inblock = 0; continue; }
        if (is_block(word, 0)) { inblock = 1; continue; }
        if (!strcasecmp(word, "DBX")) {
            uint32_t n;
            if (!parse_number(rest, &n)) { error(a, file, line, "bad DBX number", rest); continue; }
            for (int i = 0; i < a->ndbx; i++)
                if (a->dbx[i].number == (int)n) { error(a, file, line, "DBX defined twice:", rest); break; }
            GROW(a->dbx, a->ndbx, a->capdbx);
            dbx = &a->dbx[a->ndbx++];
            memset(dbx, 0, sizeof *dbx);
            dbx->number = (int)n; dbx->module = module;
        } else if (!strcasecmp(word, "PUBL") || !strcasecmp(word, "EXTN")) {
            each_name(a, rest, module, line, toupper((unsigned char)word[0]) == 'E');
        } else if (!strcasecmp(word, "$AUTO")) {
            char kind[8]; unsigned long start, count;
            if (sscanf(rest, "%7s %lu[%lu]", kind, &start, &count) != 3
                || (strcasecmp(kind, "F") && strcasecmp(kind, "R"))) { error(a, file, line, "bad $AUTO", rest); continue; }
            int k = toupper((unsigned char)kind[0]) == 'F' ? 0 : 1;
            a->pool[k][0] = (uint32_t)start; a->pool[k][1] = (uint32_t)count;
        } else if (!strcasecmp(word, "$GROUP") || !strcasecmp(word, "$ENDGROUP")) {
        } else {
            char eq[8] = "";
            sscanf(rest, "%7s", eq);
            if (strcasecmp(eq, "EQU")) { error(a, file, line, "unknown statement", s); continue; }
            rest += 3;
            define(a, module, line, word, rest);
        }
    }
    if (dbx) error(a, file, line, "missing EDBX", NULL);
    if (inblock) error(a, file, line, "missing block end", NULL);
}

/* Reads a quoted or plain file name from s into out; returns 1 when found. */
static int take_name(const char *s, char *out, size_t cap)
{
    while (isspace((unsigned char)*s)) s++;
    const char *e;
    if (*s == '"') { s++; e = strchr(s, '"'); if (!e) return 0; }
    else { e = s; while (*e && !isspace((unsigned char)*e)) e++; }
    if (e == s || (size_t)(e - s) >= cap) return 0;
    memcpy(out, s, (size_t)(e - s)); out[e - s] = 0;
    return 1;
}

static void join(char *out, size_t cap, const char *dir, const char *name)
{
    if (name[0] == '/' || !dir[0]) snprintf(out, cap, "%s", name);
    else snprintf(out, cap, "%s/%s", dir, name);
}

static void free_asm(Asm *a)
{
    for (int i = 0; i < a->ndbx; i++) free(a->dbx[i].bytes);
    for (int i = 0; i < a->nmodules; i++) free(a->modules[i]);
    free(a->syms); free(a->refs); free(a->dbx); free(a->fix); free(a->modules);
}

int PcdMake(const char *makeFile, uint32_t flags, uint32_t *errors, uint32_t *warnings)
{
    (void)flags;
    if (warnings) *warnings = 0;
    if (errors) *errors = 0;
    if (!makeFile) return 3;
    char *mak = read_file(makeFile, NULL);
    if (!mak) { fprintf(stderr, "%s: error: cannot open make file\n", makeFile); if (errors) *errors = 1; return 7; }

    char dir[1024];
    snprintf(dir, sizeof dir, "%s", makeFile);
    char *slash = strrchr(dir, '/');
    if (slash) *slash = 0; else dir[0] = 0;

    Asm a; memset(&a, 0, sizeof a);
    a.pool[0][0] = a.pool[1][0] = 1000; a.pool[0][1] = a.pool[1][1] = 7000;
    char pcd[1024] = "", type[128] = "", name[1024];
    char *incs = calloc(1, 1), *srcs[256];
    size_t incslen = 0;
    int nsrc = 0, line = 0;
    for (char *ln = mak, *nextln; ln; ln = nextln) {
        nextln = strchr(ln, '\n');
        if (nextln) *nextln++ = 0;
        line++;
        strip_comment(ln);
        for (char *s = ln; *s; ) {
            while (isspace((unsigned char)*s)) s++;
            if (!*s) break;
            char *tok = s;
            if (*s == '"') { char *e = strchr(s + 1, '"'); s = e ? e + 1 : s + strlen(s); }
            else while (*s && !isspace((unsigned char)*s)) { if (*s == '"') { char *e = strchr(s + 1, '"'); s = e ? e : s + strlen(s) - 1; } s++; }
            char c = *s; *s = 0;
            if (!strncasecmp(tok, "/PCD=", 5)) take_name(tok + 5, pcd, sizeof pcd);
            else if (!strncasecmp(tok, "/PCDTYPE=", 9)) snprintf(type, sizeof type, "%s", tok + 9);
            else if (!strncasecmp(tok, "/$I", 3)) {
                char path[2048];
                if (!take_name(tok + 3, name, sizeof name)) { error(&a, makeFile, line, "bad include", tok); }
                else {
                    join(path, sizeof path, dir, name);
                    long n; char *t = read_file(path, &n);
                    if (!t) error(&a, makeFile, line, "cannot open include", path);
                    else { incs = realloc(incs, incslen + (size_t)n + 2); memcpy(incs + incslen, t, (size_t)n);
                           incslen += (size_t)n; incs[incslen++] = '\n'; incs[incslen] = 0; free(t); }
                }
            } else if (*tok == '/') {
            } else if (take_name(tok, name, sizeof name) && nsrc < 256) {
                const char *base = strrchr(name, '/');
                if (!strchr(base ? base : name, '.') && strlen(name) + 4 < sizeof name) strcat(name, ".src");
                srcs[nsrc++] = strdup(name);
            }
            else error(&a, makeFile, line, "bad make line", tok);
            *s = c;
        }
    }
    free(mak);
    if (!pcd[0]) error(&a, makeFile, 0, "no /PCD= program file", NULL);
    if (!nsrc) error(&a, makeFile, 0, "no source file", NULL);

    /* pass 1: assemble every file */
    a.modules = calloc((size_t)nsrc + 1, sizeof(char *));
    for (int i = 0; i < nsrc; i++) {
        char path[2048];
        join(path, sizeof path, dir, srcs[i]);
        a.modules[a.nmodules++] = srcs[i];
        long n; char *t = read_file(path, &n);
        if (!t) { error(&a, srcs[i], 0, "cannot open source file", path); continue; }
        char *text = malloc(incslen + (size_t)n + 2);
        memcpy(text, incs, incslen); memcpy(text + incslen, t, (size_t)n + 1);
        assemble(&a, text, i);
        free(text); free(t);
    }
    free(incs);

    /* pass 2: allocate dynamic symbols, resolve PUBL/EXTN and DBX values */
    uint32_t next[2] = { 0, 0 };
    for (int i = 0; i < a.nsyms; i++) {
        Sym *s = &a.syms[i];
        if (!s->dyn) continue;
        int k = s->type == T_FLAG ? 0 : 1;
        if (next[k] >= a.pool[k][1]) { error(&a, a.modules[s->module], 0, "$AUTO pool full for", s->name); continue; }
        s->value = a.pool[k][0] + next[k]++;
    }
    for (int i = 0; i < a.nrefs; i++) {
        Ref *r = &a.refs[i];
        Sym *s = find_sym(&a, r->name, r->module, 0);
        if (r->extn) continue;
        if (!s) { error(&a, a.modules[r->module], r->line, "PUBL of undefined symbol", r->name); continue; }
        Sym *other = find_sym(&a, r->name, 0, 1);
        if (other && other != s) { error(&a, a.modules[r->module], r->line, "public symbol defined twice:", r->name); continue; }
        s->pub = 1;
    }
    for (int i = 0; i < a.nrefs; i++) {
        Ref *r = &a.refs[i];
        if (r->extn && !find_sym(&a, r->name, r->module, 0) && !find_sym(&a, r->name, 0, 1))
            error(&a, a.modules[r->module], r->line, "EXTN of unknown public symbol", r->name);
    }
    for (int i = 0; i < a.nfix; i++) {
        Fixup *f = &a.fix[i];
        Sym *s = find_sym(&a, f->sym, f->module, 0);
        if (!s) s = find_sym(&a, f->sym, 0, 1);
        if (!s) { error(&a, a.modules[f->module], f->line, "unknown symbol", f->sym); continue; }
        for (int b = 0; b < f->size; b++)
            a.dbx[f->block].bytes[f->offset + b] = (unsigned char)(s->value >> (8 * (f->size - 1 - b)));
    }

    char path[2048];
    join(path, sizeof path, dir, pcd);
    int rc = 0;
    if (a.errors) {
        if (pcd[0]) remove(path);
        rc = 1;
    } else {
        FILE *o = fopen(path, "wb");
        if (!o) { error(&a, makeFile, 0, "cannot create", path); rc = 10; }
        else {
            fprintf(o, "PCD52 1\nPCDTYPE %s\n", type);
            for (int i = 0; i < a.nmodules; i++) fprintf(o, "MODULE %d\t%s\n", i, a.modules[i]);
            for (int i = 0; i < a.nsyms; i++) {
                Sym *s = &a.syms[i];
                fprintf(o, "SYM %s\t%d\t%u\t%s\t%d\n", s->name, s->type, s->value, s->pub ? "PUBL" : "LOCAL", s->module);
            }
            for (int i = 0; i < a.ndbx; i++) {
                fprintf(o, "DBX %d %d\n", a.dbx[i].number, a.dbx[i].count);
                fwrite(a.dbx[i].bytes, 1, (size_t)a.dbx[i].count, o);
                fprintf(o, "\nEDBX\n");
            }
            if (fclose(o)) rc = 9;
        }
    }
    if (errors) *errors = (uint32_t)a.errors;
    free_asm(&a);
    return rc;
}

/* ---- Data list: reading the symbols of a program file ---- */

#pragma pack(push, 1)
typedef struct {
    char symbolName[81]; char moduleName[260];
    uint32_t typeFlags, scopeFlags, byValue, value;
} PCDDATAFILTER;
typedef struct {
    char SymbolName[81]; char Comment[81];
    uint8_t Module, Type, Units, Spare;
    uint32_t Flags, Value;
    uint16_t ArraySize;
    uint32_t XrefOffset, Index;
    uint16_t nTagGroupNames, nAttributes;
    uint32_t BlockID;
    char sExpression[80];
} PCDSYM2;
#pragma pack(pop)

typedef struct { void *handle; } HPCDDATALIST;
typedef struct {
    Sym *syms; int nsyms;
    char **modules; int nmodules;
    int *list; int nlist;
} DataList;

#define DL_CANTOPEN (-1)
#define DL_BADFILE (-2)
#define DL_NOTFOUND (-5)
#define DL_BADPARAM (-11)

static void free_list(DataList *d)
{
    for (int i = 0; i < d->nmodules; i++) free(d->modules[i]);
    free(d->modules); free(d->syms); free(d->list); free(d);
}

HPCDDATALIST PcdDataListOpen(const char *pcdFile, int *err)
{
    HPCDDATALIST h = { NULL };
    long n;
    char *text = pcdFile ? read_file(pcdFile, &n) : NULL;
    if (!text) { if (err) *err = DL_CANTOPEN; return h; }
    if (strncmp(text, "PCD52 ", 6)) { free(text); if (err) *err = DL_BADFILE; return h; }
    DataList *d = calloc(1, sizeof *d);
    int capsyms = 0, capmod = 0, bad = 0;
    for (char *p = text; p < text + n && !bad; ) {
        char *e = memchr(p, '\n', (size_t)(text + n - p));
        if (!e) e = text + n;
        *e = 0;
        if (!strncmp(p, "SYM ", 4)) {
            GROW(d->syms, d->nsyms, capsyms);
            Sym *s = &d->syms[d->nsyms];
            memset(s, 0, sizeof *s);
            char scope[8];
            if (sscanf(p + 4, "%80[^\t]\t%d\t%u\t%7[^\t]\t%d", s->name, &s->type, &s->value, scope, &s->module) != 5) bad = 1;
            s->pub = !strcmp(scope, "PUBL");
            d->nsyms++;
        } else if (!strncmp(p, "MODULE ", 7)) {
            char *tab = strchr(p, '\t');
            GROW(d->modules, d->nmodules, capmod);
            d->modules[d->nmodules++] = strdup(tab ? tab + 1 : "");
        } else if (!strncmp(p, "DBX ", 4)) {
            int num, cnt;
            if (sscanf(p + 4, "%d %d", &num, &cnt) != 2 || cnt < 0 || e + 1 + cnt > text + n) { bad = 1; continue; }
            p = e + 1 + cnt; /* skip the block's bytes; the EDBX line is skipped as unknown */
            continue;
        }
        p = e + 1;
    }
    free(text);
    if (bad) { free_list(d); if (err) *err = DL_BADFILE; return h; }
    if (err) *err = 0;
    h.handle = d;
    return h;
}

void PcdDataListClose(HPCDDATALIST h)
{
    if (h.handle) free_list((DataList *)h.handle);
}

static int wildcard(const char *pat, const char *s)
{
    if (!*pat) return !*s;
    if (*pat == '*') return wildcard(pat + 1, s) || (*s && wildcard(pat, s + 1));
    if (!*s) return 0;
    return (*pat == '?' || toupper((unsigned char)*pat) == toupper((unsigned char)*s)) && wildcard(pat + 1, s + 1);
}

static uint32_t type_flag(int type)
{
    switch (type) { case T_REG: return 0x1; case 4: return 0x2; case T_CONST: return 0x4; case T_FLAG: return 0x8; }
    return 0;
}

static int cmp_sym(const void *x, const void *y, void *arg)
{
    DataList *d = ((void **)arg)[0];
    int by = *(int *)((void **)arg)[1];
    Sym *a = &d->syms[*(const int *)x], *b = &d->syms[*(const int *)y];
    int c = 0;
    switch (by) {
    case 0: c = a->type - b->type; if (!c) c = (a->value > b->value) - (a->value < b->value); break;
    case 1: c = (a->value > b->value) - (a->value < b->value); break;
    case 3: c = a->module - b->module; break;
    }
    return c ? c : strcasecmp(a->name, b->name);
}

/* Selects the symbols matching the filter (name pattern, module, PCDTYPEFLAG bits, scope bits
   LOCAL 0x10 / PUBLIC 0x20, optional value); returns their count. */
int PcdDataListBuild(HPCDDATALIST h, const PCDDATAFILTER *f, int sortBy)
{
    DataList *d = h.handle;
    if (!d || !f) return DL_BADPARAM;
    free(d->list);
    d->list = malloc(sizeof(int) * (size_t)(d->nsyms + 1));
    d->nlist = 0;
    for (int i = 0; i < d->nsyms; i++) {
        Sym *s = &d->syms[i];
        if (f->symbolName[0] && !wildcard(f->symbolName, s->name)) continue;
        if (f->moduleName[0] && (s->module >= d->nmodules || strcasecmp(f->moduleName, d->modules[s->module]))) continue;
        if (!(f->typeFlags & type_flag(s->type))) continue;
        if (!(f->scopeFlags & (s->pub ? 0x20u : 0x10u))) continue;
        if (f->byValue && s->value != f->value) continue;
        d->list[d->nlist++] = i;
    }
    void *arg[2] = { d, &sortBy };
    qsort_r(d->list, (size_t)d->nlist, sizeof(int), cmp_sym, arg);
    return d->nlist;
}

int PcdDataListGet(HPCDDATALIST h, PCDSYM2 *sym, int index)
{
    DataList *d = h.handle;
    if (!d || !sym) return DL_BADPARAM;
    if (index < 0 || index >= d->nlist) return DL_NOTFOUND;
    Sym *s = &d->syms[d->list[index]];
    memset(sym, 0, sizeof *sym);
    snprintf(sym->SymbolName, sizeof sym->SymbolName, "%s", s->name);
    sym->Module = (uint8_t)s->module;
    sym->Type = (uint8_t)s->type;
    sym->Flags = (s->pub ? 0x1u : 0) | (s->dyn ? 0x40u : 0) | 0x400u;
    sym->Value = s->value;
    sym->Index = (uint32_t)d->list[index];
    return 0;
}

void PcdDataListGetErrorMsg(HPCDDATALIST h, char *buf, int err)
{
    (void)h;
    const char *m = err == DL_CANTOPEN ? "Cannot open" : err == DL_BADFILE ? "Bad file" :
                    err == DL_NOTFOUND ? "Not found" : err == DL_BADPARAM ? "Bad parameter" : err ? "Error" : "OK";
    if (buf) snprintf(buf, 16, "%s", m);
}

void PcdSym2ToStr(HPCDDATALIST h, PCDSYM2 *sym, char *type, char *value, char *scope, char *props, char **moduleName)
{
    DataList *d = h.handle;
    if (!sym) return;
    const char *t = sym->Type == T_FLAG ? "F" : sym->Type == T_REG ? "R" : sym->Type == T_CONST ? "K" : "";
    if (type) snprintf(type, 100, "%s", t);
    if (value) snprintf(value, 100, "%u", sym->Value);
    if (scope) snprintf(scope, 100, "%s", (sym->Flags & 1) ? "PUBL" : "LOCAL");
    if (props) props[0] = 0;
    if (moduleName) *moduleName = d && sym->Module < d->nmodules ? d->modules[sym->Module] : NULL;
}
