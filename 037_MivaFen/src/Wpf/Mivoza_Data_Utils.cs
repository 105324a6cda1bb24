/*
 * Declares two internal, int-backed enums that use the same member names in the same order.
 * ViewTable gives every name its own explicit constant. XmlFileStream reuses only the first
 * thirty-two names and numbers them by position. Nothing in the file converts between the two, and
 * a member's number differs between them, so only the name links the two enums.
 */
namespace MivaFen.Wpf
{
    /// <summary>
    /// Every member has an explicit value between 1633774708 and 2053468783, which fits the default
    /// int type. The values are not written in ascending order, so Enum.GetValues returns the
    /// members sorted by value rather than in the order declared here.
    /// </summary>
    enum ViewTable { 
uriInitialized = 1633774708, generatorDisposed = 1633842790, childVersion = 1633842797, previousCaption = 1633842803, activeSession = 1634103907, variableID = 1634429038, addressToken = 1651275622, fontPosition = 1651275629, categoryHandle = 1651275635, sessionInitialized = 1667329140, currentNames = 1667330917, 
lastColor = 1667460464, idCollection = 1667654002, userDataID = 1667916660, wrapperCollection = 1668049255, log = 1668309876, nodeCount = 1668313968, reasonCount = 1668511592, nameAvailable = 1668641395, sessionEnabled = 1668689969, lineToken = 1668689970, generator = 1668689971, nodeHandle = 1668689972, nextColor = 1668689973, uriLength = 1668689974, 
/// <summary>
/// In this dense stretch the values rise by one inside a block and jump by 247 between blocks. For
/// example, categoryInstance 1668689977 is followed by managerPosition 1668690224, and nextUrl
/// 1668690233 is followed by captionEnabled 1668690480. A new member needs a value that is not
/// already taken.
/// </summary>
colorMap = 1668689975, nodeHeader = 1668689976, categoryInstance = 1668689977, managerPosition = 1668690224, firstVersion = 1668690225, childLog = 1668690226, lastId = 1668690227, nextLock = 1668690228, lastReason = 1668690229, wrapperHeader = 1668690230, lastLock = 1668690231, lineDisposed = 1668690232, nextUrl = 1668690233, 
captionEnabled = 1668690480, userData = 1668690481, cancelCount = 1668690482, idHeader = 1668690483, windowCollection = 1668690484, queryDisposed = 1668690485, syncObject = 1668690486, versionList = 1668690487, rootCategory = 1668690488, nameDisposed = 1668690489, generatorList = 1668690736, captionSet = 1668690737, managerLength = 1668690738, currentColor = 1668690739, 
variableInitialized = 1668690740, optionsID = 1668690741, containerPosition = 1668690742, lastKeywords = 1668690743, versionPosition = 1668690744, cancelDisposed = 1668690745, parentId = 1668690992, childNames = 1668690993, addressEnabled = 1668690994, dataAvailable = 1668690995, lastAddress = 1668690996, lastVersion = 1668690997, 
containerHandle = 1668690998, captionMap = 1668690999, childSyncObject = 1668691000, queryInstance = 1668691001, nextCancel = 1668691248, versionInstance = 1668691249, activeQuery = 1668691250, nextReason = 1668691251, activePath = 1668691252, activeLine = 1668691253, previousWindow = 1668691254, wrapperCount = 1668691255, rootMessage = 1668691256, nodeCache = 1668691257, containerInstance = 1668691504, 
variableList = 1668691505, activeLog = 1668691506, childOptions = 1668691507, rootPropStore = 1668691508, dataCache = 1668691509, handlerPosition = 1668691510, parentPath = 1668691511, timerID = 1668691512, captionDisposed = 1668691513, lineAvailable = 1668691760, addressLength = 1668691761, previousOutput = 1668691762, wrapperMap = 1668691763, 
parentOutput = 1668691764, managerSet = 1668691765, pathDisposed = 1668691766, reasonMap = 1668691767, firstName = 1668691768, filterLength = 1668691769, containerCollection = 1668692016, pathInitialized = 1668692017, rootCancel = 1668692018, containerEnabled = 1668692019, previousUrl = 1668692020, rootHandler = 1668692021, fontInitialized = 1668692022, 
/// <summary>
/// nextUserData = 1664249955 is smaller than managerCollection = 1668692281, which is declared just
/// before it. From this point, the written order stops matching numeric order.
/// </summary>
uriCollection = 1668692023, currentUserData = 1668692024, logList = 1668692025, firstData = 1668692272, colorSet = 1668692273, timerAvailable = 1668692274, containerMap = 1668692275, idEnabled = 1668692276, syncObjectMap = 1668692277, activeWindow = 1668692278, idToken = 1668692279, parentWindow = 1668692280, managerCollection = 1668692281, nextUserData = 1664249955, 
activePropStore = 1664250723, valuesHandle = 1684632436, parentContainer = 1684826471, rootWrapper = 1684959085, rootQuery = 1685351539, userDataHeader = 1702391924, dataHandle = 1717660788, lockID = 1718185522, activeOptions = 1718185523, categoryMap = 1718185569, parentOptions = 1718378851, fontLength = 1718772067, parentQuery = 1719101796, syncObjectSet = 1751215206, rootFont = 1751215214, 
/// <summary>
/// sessionCache = 1785737268 comes after lastLog = 1785739568 but is smaller, which is another
/// place where the sorted order and the written order differ.
/// </summary>
valuesSet = 1751215220, firstId = 1751741300, cancelHeader = 1751871073, pathLength = 1751935335, lineSet = 1752065900, idInstance = 1752132207, keywordsInstance = 1752656228, lineMap = 1768843636, messageDisposed = 1769172844, keywordsLength = 1769234796, nextFilter = 1784769652, categoryDisposed = 1785739064, nodePosition = 1785739315, lastLog = 1785739568, sessionCache = 1785737268, 
reasonEnabled = 1801810542, filterInitialized = 1818649188, queryPosition = 1818847073, outputSet = 1818914159, rootReason = 1819178349, userDataAvailable = 1819239276, namesEnabled = 1819570785, keywordsCount = 1819570797, nodeInitialized = 1835102827, 
parentPropStore = 1835361330, childAddress = 1835361385, lastName = 1835496043, nextData = 1835756907, firstPath = 1836279156, handlerCache = 1851878516, windowDisposed = 1852597099, 
colorCollection = 1853188980, currentVersion = 1853189490, childColor = 1869509997, fontHandle = 1869636196, managerEnabled = 1869767790, lineHeader = 1869770349, reasonLength = 1885432948, propStoreID = 1885561200, uriInstance = 1886088801, 
currentOutput = 1886287213, containerSet = 1886545254, cancelHandle = 1886545267, messagePosition = 1886614630, activeGenerator = 1886614643, wrapperID = 1886873956, currentAddress = 1903651172, lockInitialized = 1918987876, 
previousKeywords = 1919118452, lockCache = 1919644262, childTimer = 1919707495, reasonAvailable = 1919969382, timerDisposed = 1920229988, optionsInitialized = 1920232545, nameSet = 1920232557, userDataHandle = 1920295545, 
activeUrl = 1920365166, cancelPosition = 1935764596, activeUserData = 1936289382, variableInstance = 1936292453, messageMap = 1936548720, fontDisposed = 1936552044, lastCategory = 1936928817, syncObjectDisposed = 1936928818, nextUri = 1936928819, 
/// <summary>
/// lastCategory starts another block of consecutive values, from 1936928817 through previousOptions
/// at 1936929081, with the same 247 jump at captionPosition to lastValues.
/// </summary>
reasonHandle = 1936928820, uriPosition = 1936928821, timerCache = 1936928822, currentValues = 1936928823, previousLock = 1936928824, 
captionPosition = 1936928825, lastValues = 1936929072, parentMessage = 1936929073, syncObjectInstance = 1936929074, propStoreCache = 1936929075, 
keywordsHandle = 1936929076, previousGenerator = 1936929077, activeUri = 1936929078, messageEnabled = 1936929079, userDataInitialized = 1936929080, previousOptions = 1936929081, 
timer = 1936929328, timerCollection = 1936946297, nextMessage = 1937007464, managerAvailable = 1937072755, optionsSet = 1937076339, currentId = 1937208168, 
colorHandle = 1953068140, cancelEnabled = 1953131887, dataEnabled = 1953390957, uriDisposed = 1953396077, userDataCache = 1953653092, optionsDisposed = 1953982820, 
/// <summary>
/// namesID holds the largest value, 2053468783, which is still about 94 million below int.MaxValue,
/// so every ViewTable value cast to int is positive.
/// </summary>
messageLength = 1970170211, valuesLength = 1986096244, outputHeader = 1986098293, categoryAvailable = 1986359924, pathMap = 1986552172, versionCount = 1986686319, captionInitialized = 1986752097, lineInstance = 1986753134, wrapperLength = 1987076460, previousTimer = 1987212338, lastData = 1987212402, namesID = 2053468783 }

/// <summary>
/// Only lastId has an explicit value here, so the other members count up from 0 by position.
/// uriInitialized is 0 and childLog is 30. childVersion is 2 here but 1633842797 in ViewTable, so
/// casting one enum to the other keeps the number, not the name.
/// (ViewTable)XmlFileStream.childVersion is 2, which matches no named ViewTable member.
/// </summary>
enum XmlFileStream { 
uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition, categoryHandle, sessionInitialized, currentNames, 
lastColor, idCollection, userDataID, wrapperCollection, log, nodeCount, reasonCount, nameAvailable, sessionEnabled, lineToken, generator, nodeHandle, nextColor, uriLength, 
/// <summary>
/// lastId is pinned to 21, the number generator already gets by position, so the two members
/// compare equal. Enum.GetNames still lists both, but ToString on 21 gives only one of the two
/// names.
/// </summary>
colorMap, nodeHeader, categoryInstance, managerPosition, firstVersion, childLog, lastId = 21}
}
