/*
 * Single-bit Int32 values for combining with | and testing with &. Zero means no flag, seven
 * single bits run from 0x1 to 0x40, and the rest lie between 0x1000000 and 0x8000000.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class SymbolContext
  {
    internal const Int32 firstContainer = 0x0;
    internal const Int32 activeAddress = 0x00000001;
    internal const Int32 userDataDisposed = 0x00000002;
    internal const Int32 currentNode = 0x00000004;
    internal const Int32 addressSet = 0x00000008;
    internal const Int32 queryHeader = 0x00000010;
    internal const Int32 addressMap = 0x00000020;
    internal const Int32 timer = 0x00000040;
    internal const Int32 managerInstance = 0x1000000;
    internal const Int32 previousContainer = 0x2000000;
    internal const Int32 generatorCache = 0x04000000;
    internal const Int32 userDataID = 0x08000000;
    internal const Int32 handler = 0x01000000;
  }
}
