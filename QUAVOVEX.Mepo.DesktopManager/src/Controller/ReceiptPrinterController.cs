/*
 * Sends raw text to a printer port. The port name is opened as a file with the Win32 CreateFile
 * call, and ASCII bytes are written through a FileStream. CreateFile is called with write access,
 * no sharing and OPEN_EXISTING, so the device must already exist and must not be held open
 * elsewhere.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Win32.SafeHandles;


    public class ReceiptPrinterController
    {
        public const Int16 FILE_ATTRIBUTE_NORMAL = 0x80;
        public const Int16 INVALID_HANDLE_VALUE = -1;
        public const UInt32 GENERIC_READ = 0x80000000;
        public const UInt32 GENERIC_WRITE = 0x40000000;
        public const UInt32 CREATE_NEW = 1;
        public const UInt32 CREATE_ALWAYS = 2;
        public const UInt32 OPEN_EXISTING = 3;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateFile(
               string lpFileName,
               uint dwDesiredAccess,
               uint dwShareMode,
               IntPtr lpSecurityAttributes,
               uint dwCreationDisposition,
               uint dwFlagsAndAttributes,
               IntPtr hTemplateFile);

        public static void PrintToPort(string lptPort, string receiptText)
        {
            // write text
            IntPtr ptr = CreateFile(lptPort, GENERIC_WRITE, 0,IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            // When CreateFile fails, the last Win32 error is converted to an HRESULT and thrown as
            // the matching .NET exception.
            if (ptr.ToInt32() == INVALID_HANDLE_VALUE)
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                return;
            }

            // With ownsHandle set to true, the OS handle is closed when the stream is disposed.
            // The using declaration therefore releases the port even if Write throws.
            var safehandle = new SafeFileHandle(ptr, true);
            using var fileStream = new FileStream(safehandle, FileAccess.ReadWrite);

            // Encoding.ASCII replaces every character above code 127, including Cyrillic text,
            // with '?'. Only 7-bit characters reach the printer unchanged.
            byte[] bytes = Encoding.ASCII.GetBytes(receiptText);
            fileStream.Write(bytes, 0, bytes.Length);

            fileStream.Close();
        }
    }
}
