#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum ViewAttribute
  {
    syncObjectToken = 9,
    optionsList = 12,
    lockToken = 4096,
    timerSet = 256,
    wrapperToken = 257,
    windowToken = 258,
    sessionCollection = 4097
  }
}
#endif
