/* Stand-in for the Windows-only native PDF417 encoder that src/PDF417V5.cs calls;
   libzint does the encoding. */
#include <string.h>
#include <zint.h>

static struct zint_symbol *encode(const char *data, int symbology, int rows, int cols, int level)
{
    struct zint_symbol *s = ZBarcode_Create();
    s->symbology = symbology;
    s->option_1 = level;
    s->option_2 = cols;
    s->option_3 = rows;
    if (ZBarcode_Encode(s, (const unsigned char *)data, (int)strlen(data)) >= ZINT_ERROR)
    {
        ZBarcode_Delete(s);
        return NULL;
    }
    return s;
}

void *PDF417Encode2(const char *data, int numRows, int numCols, int securityLevel, int fullPDF, double aspectRatio, double yHeight)
{
    int symbology = fullPDF ? BARCODE_PDF417 : BARCODE_PDF417COMP;
    int cols = numCols;
    double best = -1;
    /* aspectRatio is the symbol's height to width, yHeight a row's height in modules */
    for (int c = 1; c <= 30 && numRows == 0 && numCols == 0; c++)
    {
        struct zint_symbol *s = encode(data, symbology, 0, c, securityLevel);
        if (s)
        {
            double d = s->rows * yHeight / s->width - aspectRatio;
            if (d < 0)
                d = -d;
            if (best < 0 || d < best)
            {
                best = d;
                cols = c;
            }
            ZBarcode_Delete(s);
        }
    }
    return encode(data, symbology, numRows, cols, securityLevel);
}

/* Each row as hex digits of four modules, leftmost module in the highest bit, then eol. */
int PDF417ResultGetBarcodeString(void *result, char *buffer, int *maxSize, const char *eol)
{
    struct zint_symbol *s = result;
    int digits = (s->width + 3) / 4, size = s->rows * (digits + (int)strlen(eol));
    if (size >= *maxSize)
    {
        *buffer = 0;
        *maxSize = size + 1;
        return 0;
    }
    char *p = buffer;
    for (int row = 0; row < s->rows; row++)
    {
        for (int col = 0; col < digits * 4; col += 4)
        {
            int v = 0;
            for (int i = col; i < col + 4; i++)
                v = v << 1 | (i < s->width && (s->encoded_data[row][i >> 3] >> (i & 7)) & 1);
            *p++ = "0123456789ABCDEF"[v];
        }
        strcpy(p, eol);
        p += strlen(eol);
    }
    *maxSize = size;
    return size;
}

void DestroyPDF417EncodeResult(void *result)
{
    ZBarcode_Delete(result);
}
