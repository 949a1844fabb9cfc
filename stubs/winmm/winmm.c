/*
 * Stand-in for the Windows winmm.dll, built as winmm.DLL beside the programs
 * that call PlaySound. There is no sound device here: it looks for the named
 * file, writes "PlaySound <file>" to standard error and returns whether the
 * file was there.
 */
#include <stdio.h>
#include <unistd.h>

int PlaySound(const char *sound, void *module, unsigned int flags)
{
    (void)module;
    (void)flags;
    if (sound == NULL)
        return 1;
    fprintf(stderr, "PlaySound %s\n", sound);
    return access(sound, R_OK) == 0;
}
