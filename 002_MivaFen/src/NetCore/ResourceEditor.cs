#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum ResourceEditor
  {
    syncObjectToken = 0,
    optionsList = 1,
    lockToken = 2,
    timerSet = 3,
    wrapperToken = 4,
    windowToken = 5
  }
}
#endif
