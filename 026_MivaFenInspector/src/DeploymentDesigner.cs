/*
 * Win32 keyboard message codes and user32 caret functions reached through P/Invoke. SetLastError
 * lets callers read Marshal.GetLastWin32Error after a false return.
 */
using System;
using System.Runtime.InteropServices;

namespace MivaFen.Inspector
{
    internal static class DeploymentDesigner
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_CHAR = 0x0102;
        /// <summary>
        /// A newly created caret starts hidden, so ShowCaret must follow, and CreateCaret destroys
        /// the thread's previous caret.
        /// </summary>
        [DllImport ( "user32.dll", SetLastError = true )]
        public static extern bool CreateCaret ( IntPtr previousEnd, IntPtr widthManagerAvailable,
            int tokenSubstringPosition, int childData );

        [DllImport ( "user32.dll", SetLastError = true )]
        public static extern bool ShowCaret ( IntPtr previousProjectionSettings );

        [DllImport ( "user32.dll", SetLastError = true )]
        public static extern bool DestroyCaret ();

        /// <summary>
        /// The position is given in the client coordinates of the caret's window.
        /// </summary>
        [DllImport ( "user32.dll", SetLastError = true )]
        public static extern bool SetCaretPos ( int topUriToken, int maxViewportError );
    }
}
