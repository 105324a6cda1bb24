#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum Solution
  {
    syncObjectToken = 0,
    optionsList = 1,
    lockToken = 2,
    timerSet = 3,
    wrapperToken = 4
  }
}
#endif
