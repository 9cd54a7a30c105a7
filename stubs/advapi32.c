/*
 * Stand-in for advapi32.dll's EncryptFile, which Windows provides and this machine has not.
 * Built into libadvapi32.so beside TorlaTor.exe, where Mono finds it for
 * [DllImport("advapi32.dll")]. It can't encrypt a folder as EFS does: it makes the folder
 * private to its owner instead. Returns non-zero on success, as EncryptFile does.
 */
#include <sys/stat.h>

int EncryptFile(const char *path)
{
    return chmod(path, S_IRWXU) == 0;
}
