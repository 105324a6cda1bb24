#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum SymbolFactory
  {
    syncObjectToken = 0,
    optionsList = 1,
    lockToken = 2,
    timerSet = 3
  }
}
#endif
