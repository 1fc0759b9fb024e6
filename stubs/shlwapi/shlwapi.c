/*
 * Stand-in for StrCmpLogicalW of shlwapi.dll, a Windows library, for Mono on Linux: the build
 * compiles it into libshlwapi.so beside the program, which Mono loads for "shlwapi.dll".
 * Runs of digits compare by their value ("file2" before "file10"); other characters compare
 * without regard to case. Strings are UTF-16, as CharSet.Unicode passes them.
 */
#include <stdint.h>
#include <wctype.h>

typedef uint16_t WCHAR;

static int is_digit(WCHAR c)
{
    return c >= '0' && c <= '9';
}

int StrCmpLogicalW(const WCHAR *a, const WCHAR *b)
{
    while (*a && *b) {
        if (is_digit(*a) && is_digit(*b)) {
            const WCHAR *end_a, *end_b;
            while (*a == '0' && is_digit(a[1])) a++;
            while (*b == '0' && is_digit(b[1])) b++;
            for (end_a = a; is_digit(*end_a); end_a++) ;
            for (end_b = b; is_digit(*end_b); end_b++) ;
            /* The longer run without leading zeros is the larger number. */
            if (end_a - a != end_b - b)
                return (end_a - a < end_b - b) ? -1 : 1;
            for (; a < end_a; a++, b++)
                if (*a != *b)
                    return (*a < *b) ? -1 : 1;
        } else {
            wint_t ca = towlower(*a), cb = towlower(*b);
            if (ca != cb)
                return (ca < cb) ? -1 : 1;
            a++;
            b++;
        }
    }
    if (*a)
        return 1;
    return *b ? -1 : 0;
}
