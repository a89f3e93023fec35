/*
 * Declares the kernel32 functions AllocConsole, which Control_Load calls to show the form's
 * console output, and FreeConsole.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace WindowsApplication1
{
    [StandardModule()]
    internal sealed class NativeMethods
    {
        [DllImport("kernel32.dll")]
        public static extern bool AllocConsole();
        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();
    }
}
