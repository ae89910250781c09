/* Stand-in for mouselk.dll, the Windows mouse-hook library that SimulaForm installs on Load
 * and removes on FormClosed. There is no global mouse hook here: both calls succeed. */
#include <stdio.h>

int InstallHook(void)
{
    fprintf(stderr, "mouselk: InstallHook\n");
    return 1;
}

int UnInstallHook(void)
{
    fprintf(stderr, "mouselk: UnInstallHook\n");
    return 1;
}
