#if PDF_DESIGN || PORTABLE
using System;

namespace MivaFen.NetCore
{
  [Flags]
  internal enum OptionsSerializer
  {
    syncObjectToken = 0,
    optionsList = 1,
    lockToken = 2,
    timerSet = 3,
    wrapperToken = 4,
    windowToken = 5,
    sessionCollection = 6
  }
}
#endif
