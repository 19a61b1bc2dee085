/* Replacement for TextReshaping.dll, the native library that the plugin calls to prepare Arabic
   text for TextMeshPro's right-to-left mode, which draws a string reversed. Each line is taken as a
   right-to-left paragraph: its Arabic letters get their contextual presentation forms (lam followed
   by alef becomes one ligature), it is put in visual order, and that order is reversed, so that Latin
   words and numbers come out reversed in place and read correctly once drawn right to left.
   Joining, shaping and reordering are GNU FriBidi's. */
#include <fribidi.h>
#include <stdint.h>
#include <stdlib.h>

static void reshape_line(FriBidiChar *str, FriBidiStrIndex len)
{
    FriBidiCharType *types = malloc(len * sizeof *types);
    FriBidiBracketType *brackets = malloc(len * sizeof *brackets);
    FriBidiLevel *levels = malloc(len * sizeof *levels);
    FriBidiArabicProp *props = malloc(len * sizeof *props);
    FriBidiParType direction = FRIBIDI_PAR_RTL;
    FriBidiFlags flags = FRIBIDI_FLAGS_DEFAULT | FRIBIDI_FLAGS_ARABIC;

    fribidi_get_bidi_types(str, len, types);
    fribidi_get_bracket_types(str, len, types, brackets);
    if (fribidi_get_par_embedding_levels_ex(types, brackets, len, &direction, levels))
    {
        fribidi_get_joining_types(str, len, props);
        fribidi_join_arabic(types, len, levels, props);
        fribidi_shape(flags, levels, len, props, str);
        if (fribidi_reorder_line(flags, types, len, 0, direction, levels, str, NULL))
        {
            for (FriBidiStrIndex i = 0, j = len - 1; i < j; i++, j--)
            {
                FriBidiChar c = str[i];
                str[i] = str[j];
                str[j] = c;
            }
        }
    }
    free(types);
    free(brackets);
    free(levels);
    free(props);
}

/* Takes a UTF-16 string and returns a new one, to be released with FreeNativeString. */
uint16_t *ProcessMixedText(const uint16_t *input)
{
    size_t count = 0;
    while (input[count]) count++;

    FriBidiChar *text = malloc((count + 1) * sizeof *text);
    FriBidiStrIndex len = 0;
    for (size_t i = 0; i < count; i++)
    {
        FriBidiChar c = input[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < count && input[i + 1] >= 0xDC00 && input[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (input[++i] - 0xDC00);
        text[len++] = c;
    }

    FriBidiStrIndex start = 0;
    for (FriBidiStrIndex i = 0; i <= len; i++)
    {
        if (i == len || text[i] == '\n')
        {
            if (i > start) reshape_line(text + start, i - start);
            start = i + 1;
        }
    }

    /* Shaping leaves a filler where a ligature swallowed a letter; it is dropped here. */
    uint16_t *output = malloc((2 * len + 1) * sizeof *output);
    size_t n = 0;
    for (FriBidiStrIndex i = 0; i < len; i++)
    {
        FriBidiChar c = text[i];
        if (c == FRIBIDI_CHAR_FILL) continue;
        if (c >= 0x10000)
        {
            c -= 0x10000;
            output[n++] = 0xD800 + (c >> 10);
            output[n++] = 0xDC00 + (c & 0x3FF);
        }
        else
        {
            output[n++] = c;
        }
    }
    output[n] = 0;
    free(text);
    return output;
}

void FreeNativeString(uint16_t *text)
{
    free(text);
}
