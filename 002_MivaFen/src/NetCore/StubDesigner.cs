#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum StubDesigner
  {
    syncObjectToken = 0,
    optionsList = 0,
    lockToken = 1,
    timerSet = 1,
    wrapperToken = 2,
    windowToken = 3,
    sessionCollection = 4,
    nodeToken = 5,
    previousColor = 6,
    valuesInstance = 6,
    childMessage = 7,
    activeGenerator = 8,
    filterCollection = 9,
    currentPath = 9
  }
}
#endif
