/*
 * Holds named uint constants, most of them single-bit values from 0x1 up to 0x80000000. Three
 * sequences start at 0x00000001 (lineAvailable, managerHandle, lastNames), so their values
 * coincide and a value only means something inside its own group. A few members combine several
 * bits instead of one.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class StubContextContextEditor
  {
    public StubContextContextEditor() { }

    public const uint lineAvailable = 0x00000001;
    public const uint managerInitialized = 0x00000002;
    public const uint activeMessage = 0x00000004;
    public const uint lastPropStore = 0x00000008;
    public const uint childVariable = 0x00000010;
    public const uint messageCollection = 0x00000020;
    public const uint activeManager = 0x00000040;
    public const uint addressAvailable = 0x00000080;
    public const uint lockMap = 0x00000100;
    public const uint rootUri = 0x00000200;
    public const uint currentName = 0x00000400;
    public const uint categoryEnabled = 0x00000800;
    public const uint childAddress = 0x00001000;
    public const uint logHeader = 0x00002000;
    public const uint sessionEnabled = 0x00004000;
    public const uint dataHeader = 0x00008000;
    public const uint categorySet = 0x00010000;
    public const uint nextWrapper = 0x00020000;
    public const uint managerEnabled = 0x00040000;
    /// <summary>
    /// 0x12 sets bits 1 and 4, the same value as managerInitialized | childVariable, so it is not a
    /// single flag.
    /// </summary>
    public const uint idAvailable = 0x00000012;
    public const uint rootWindow = 0x00080000;
    /// <summary>
    /// 0x13 sets bits 0, 1 and 4 and is the same value as firstCancel.
    /// </summary>
    public const uint sessionDisposed = 0x00000013;
    public const uint firstPath = 0x00100000;
    public const uint lineHeader = 0x00200000;
    public const uint reasonPosition = 0x00400000;
    /// <summary>
    /// 0x16 sets bits 1, 2 and 4, matching managerInitialized | activeMessage | childVariable.
    /// </summary>
    public const uint nameCount = 0x00000016;
    public const uint currentCategory = 0x00800000;
    public const uint currentSyncObject = 0x01000000;
    public const uint pathCount = 0x02000000;
    public const uint windowSet = 0x04000000;
    public const uint captionCache = 0x08000000;
    public const uint lastUrl = 0x10000000;
    public const uint childContainer = 0x20000000;
    public const uint keywordsLength = 0x40000000;
    /// <summary>
    /// The top bit of a uint; no higher single-bit value fits the type.
    /// </summary>
    public const uint generatorSet = 0x80000000;
    /// <summary>
    /// 0x1F covers the five lowest bits, the same as lineAvailable through childVariable combined.
    /// </summary>
    public const uint nextVariable = 0x0000001F;
    /// <summary>
    /// The second sequence restarts at bit 0, so managerHandle equals lineAvailable, lastSyncObject
    /// equals managerInitialized, and so on up to caption.
    /// </summary>
    public const uint managerHandle = 0x00000001;
    public const uint lastSyncObject = 0x00000002;
    public const uint variableAvailable = 0x00000004;
    public const uint currentUrl = 0x00000008;
    public const uint variableCollection = 0x00000010;
    public const uint fontInitialized = 0x00000020;
    public const uint currentLine = 0x00000040;
    public const uint containerCache = 0x00000080;
    public const uint caption = 0x00000100;
    /// <summary>
    /// 0x1EF sets bits 0 to 8 except bit 4, so it equals 0x1FF without variableCollection.
    /// </summary>
    public const uint containerToken = 0x000001EF;
    /// <summary>
    /// These four reuse the values of rootWindow, firstPath, lineHeader and reasonPosition.
    /// </summary>
    public const uint timerDisposed = 0x00080000;
    public const uint firstCancel = 0x00000013;
    public const uint generatorInitialized = 0x00100000;
    public const uint generatorMap = 0x00200000;
    public const uint propStoreEnabled = 0x00400000;
    /// <summary>
    /// The third sequence restarts at bit 0 again and runs through bit 7.
    /// </summary>
    public const uint lastNames = 0x00000001;
    public const uint syncObject = 0x00000002;
    public const uint managerSet = 0x00000004;
    public const uint nextVersion = 0x00000008;
    public const uint activeWindow = 0x00000010;
    public const uint cancelSet = 0x00000020;
    public const uint keywordsCollection = 0x00000040;
    public const uint logAvailable = 0x00000080;
  }
}
