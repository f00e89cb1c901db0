/*
 * Stands in for the LPT receipt printer: the Windows kernel32.dll CreateFile that
 * ReceiptPrinterController calls to open the printer port. Built with gcc as kernel32.dll.so next
 * to the tests, where the runtime finds it for [DllImport("kernel32.dll")]. It opens the given
 * path as a file, so the receipt is written to a file that stands in for the port. The returned
 * handle is the file descriptor, which SafeFileHandle takes on Linux; -1 (INVALID_HANDLE_VALUE)
 * with errno set when the path cannot be opened.
 */
#include <fcntl.h>
#include <stdint.h>

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u

intptr_t CreateFile(const char *fileName, uint32_t desiredAccess, uint32_t shareMode, void *securityAttributes,
                    uint32_t creationDisposition, uint32_t flagsAndAttributes, void *templateFile)
{
    int flags = O_RDONLY;
    if ((desiredAccess & GENERIC_READ) && (desiredAccess & GENERIC_WRITE))
        flags = O_RDWR;
    else if (desiredAccess & GENERIC_WRITE)
        flags = O_WRONLY;

    switch (creationDisposition)
    {
        case 1: flags |= O_CREAT | O_EXCL; break;  /* CREATE_NEW */
        case 2: flags |= O_CREAT | O_TRUNC; break; /* CREATE_ALWAYS */
        case 4: flags |= O_CREAT; break;           /* OPEN_ALWAYS */
        case 5: flags |= O_TRUNC; break;           /* TRUNCATE_EXISTING */
        default: break;                            /* OPEN_EXISTING: the port must be there */
    }

    return open(fileName, flags, 0666);
}
