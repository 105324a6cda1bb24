#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum ToolbarOptions
  {
    syncObjectToken = 0,
    optionsList = 1,
    lockToken = 2,
    timerSet = 3,
    wrapperToken = 4,
    windowToken = 5,
    sessionCollection = 6,
    nodeToken = 7,
    previousColor = 8,
    valuesInstance = 9,
    childMessage = 10,
    activeGenerator = 11,
    filterCollection = 12,
    currentPath = 13,
    propStoreSet = 14,
    parentSyncObject = 15,
    reasonPosition = 16,
    syncObjectID = 17,
    syncObjectCache = 18,
    lastNode = 19,
    outputMap = 20,
    propStoreCount = 21,
    nodeList = 22,
    currentNames = 23
  }
}
#endif
