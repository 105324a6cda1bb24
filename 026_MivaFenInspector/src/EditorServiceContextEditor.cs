using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Sequential layout keeps the fields in declared order, so reordering them changes the layout.
    /// activeMessage holds only a reference; the array itself is not stored inside the struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct EditorServiceContextEditor
    {
        public FunctionInvokerContextEditor lineAvailable;
        public int managerInitialized;
        public byte[] activeMessage;
    }
}
