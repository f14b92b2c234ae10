/*
 * Stand-in for the reader's native driver S8ce.dll and the Mifare reader behind it, a device
 * that can't be had here. Built into libS8ce.so, which Mono loads for DllImport("S8ce.dll").
 * Only the members that Form1 calls are here.
 *
 * The reader sits on port S8CE_PORT (0 = COM1) at S8CE_BAUD, by default 0 and 115200. The card
 * on it is a Mifare Classic 1K image of 64 blocks of 16 bytes in the file S8CE_CARD; with
 * S8CE_CARD unset there is no card, and a file that doesn't exist yet is a blank card.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static unsigned char card[64][16];
static int card_on;
static unsigned char keys[16][6];
static unsigned short keyed;
static int authed = -1;

static const char *env(const char *name, const char *dflt)
{
    const char *v = getenv(name);
    return v ? v : dflt;
}

int fw_init(short port, int baud)
{
    if (port != atoi(env("S8CE_PORT", "0")) || baud != atoi(env("S8CE_BAUD", "115200")))
        return -1;
    return 1;
}

int fw_exit(int icdev)
{
    keyed = 0;
    authed = -1;
    card_on = 0;
    return 0;
}

int fw_card(int icdev, unsigned char mode, unsigned long long *snr)
{
    const char *path = getenv("S8CE_CARD");
    FILE *f;
    int n;

    if (!path)
        return 1;
    memset(card, 0, sizeof card);
    f = fopen(path, "rb");
    if (f) {
        fread(card, 1, sizeof card, f);
        fclose(f);
    } else {
        memcpy(card[0], "\x5A\x3C\x96\x0F", 4);
        for (n = 3; n < 64; n += 4)
            memcpy(card[n], "\xFF\xFF\xFF\xFF\xFF\xFF\xFF\x07\x80\x69\xFF\xFF\xFF\xFF\xFF\xFF", 16);
    }
    card_on = 1;
    snr[0] = card[0][0] | card[0][1] << 8 | card[0][2] << 16 | (unsigned long long)card[0][3] << 24;
    return 0;
}

int fw_load_key(int icdev, unsigned char mode, unsigned char sector, unsigned char *key)
{
    if (sector >= 16)
        return 1;
    memcpy(keys[sector], key, 6);
    keyed |= 1 << sector;
    return 0;
}

/* Mode 0 checks key A, bytes 0-5 of the sector trailer; any other mode key B, bytes 10-15. */
int fw_authentication(int icdev, unsigned char mode, unsigned char sector)
{
    authed = -1;
    if (!card_on || sector >= 16 || !(keyed & 1 << sector)
        || memcmp(keys[sector], card[sector * 4 + 3] + (mode == 0 ? 0 : 10), 6) != 0)
        return 1;
    authed = sector;
    return 0;
}

int fw_read(int icdev, unsigned char block, unsigned char *data)
{
    if (block >= 64 || block / 4 != authed)
        return 1;
    memcpy(data, card[block], 16);
    return 0;
}

int fw_write(int icdev, unsigned char block, unsigned char *data)
{
    FILE *f;
    int ok;

    if (block >= 64 || block / 4 != authed)
        return 1;
    f = fopen(getenv("S8CE_CARD"), "wb");
    if (!f)
        return 1;
    memcpy(card[block], data, 16);
    ok = fwrite(card, 1, sizeof card, f) == sizeof card;
    return fclose(f) == 0 && ok ? 0 : 1;
}

/* Writes the len bytes of a as 2*len hex digits into hex. */
void hex_a(unsigned char *hex, unsigned char *a, short len)
{
    static const char digits[] = "0123456789ABCDEF";
    int i;

    for (i = 0; i < len; i++) {
        hex[2 * i] = digits[a[i] >> 4];
        hex[2 * i + 1] = digits[a[i] & 15];
    }
}

static int nibble(unsigned char c)
{
    if (c >= '0' && c <= '9')
        return c - '0';
    if (c >= 'a' && c <= 'f')
        return c - 'a' + 10;
    if (c >= 'A' && c <= 'F')
        return c - 'A' + 10;
    return 0;
}

/* Fills the len bytes of a from 2*len hex digits of hex. */
int a_hex(unsigned char *a, unsigned char *hex, short len)
{
    int i;

    for (i = 0; i < len; i++)
        a[i] = nibble(hex[2 * i]) << 4 | nibble(hex[2 * i + 1]);
    return 0;
}
