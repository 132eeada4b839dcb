/*
 * Stand-in for the native BisCrypt.dll, which can't be had here: StrDecrypt as Settings imports
 * it, built by src/TaxIS.REST.csproj to libBisCrypt.so where the system isn't Windows.
 * Its own scheme: the input is hex pairs, each byte XOR the key.
 */
#include <string.h>

static int hex_digit(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    return -1;
}

/* Writes at most 253 characters and the NUL, as the caller's buffer holds 254; returns false, with
 * an empty out, for input it can't decode. */
int StrDecrypt(unsigned char key, const char *in, char *out)
{
    size_t len = strlen(in), i;
    out[0] = '\0';
    if (len % 2 != 0 || len / 2 > 253) return 0;
    for (i = 0; i < len / 2; i++)
    {
        int high = hex_digit(in[2 * i]), low = hex_digit(in[2 * i + 1]);
        if (high < 0 || low < 0 || (high << 4 | low) == key)
        {
            out[0] = '\0';
            return 0;
        }
        out[i] = (char)((high << 4 | low) ^ key);
    }
    out[i] = '\0';
    return 1;
}
