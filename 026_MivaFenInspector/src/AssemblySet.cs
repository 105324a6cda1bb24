/*
 * Named Int32 codes with no behaviour of their own; each use is compiled in as the literal value.
 * No two names share a value, and all of them fit in one unsigned byte: 0 and 1, then a
 * consecutive run from 7 through 0x24, then scattered values up to 0xFF.
 */
using System;

namespace MivaFen.Inspector
{
  #region AssemblySet

  /// <summary>
  /// Several names here, such as firstContainer and activeAddress, also appear in SymbolContext
  /// with different values, so a reference must name the class it means.
  /// </summary>
  internal class AssemblySet
  {
    #region Public Constants

    public const Int32 firstContainer = 0x0;
    public const Int32 activeAddress = 0x00000001;
    /// <summary>
    /// Values 2 through 6 have no name, so the dense run starts at 7.
    /// </summary>
    public const Int32 userDataDisposed = 0x00000007;
    public const Int32 currentNode = 0x00000008;
    public const Int32 addressSet = 0x00000009;
    public const Int32 queryHeader = 0x0000000A;
    public const Int32 addressMap = 0x0000000B;
    public const Int32 timer = 0x0000000C;
    public const Int32 managerInstance = 0x0000000D;
    public const Int32 previousContainer = 0x0000000E;
    public const Int32 generatorCache = 0x0000000F;
    public const Int32 userDataID = 0x00000010;
    public const Int32 handler = 0x00000011;
    public const Int32 lockAvailable = 0x00000012;
    public const Int32 lastColor = 0x00000013;
    public const Int32 managerLength = 0x00000014;
    public const Int32 valuesPosition = 0x00000015;
    public const Int32 nameSet = 0x00000016;
    public const Int32 outputLength = 0x00000017;
    public const Int32 colorMap = 0x00000018;
    public const Int32 parentFont = 0x00000019;
    public const Int32 colorSet = 0x0000001A;
    public const Int32 queryMap = 0x0000001B;
    public const Int32 lastTimer = 0x0000001C;
    public const Int32 versionToken = 0x0000001D;
    public const Int32 reasonInstance = 0x0000001E;
    public const Int32 userDataCount = 0x0000001F;
    public const Int32 reasonHeader = 0x00000020;
    public const Int32 childId = 0x00000021;
    public const Int32 variableInstance = 0x00000022;
    public const Int32 log = 0x00000023;
    public const Int32 rootUserData = 0x00000024;
    /// <summary>
    /// The consecutive run ends at rootUserData (0x24); from here the codes jump between scattered
    /// values, so a loop over a numeric range cannot assume every value in between has a name.
    /// </summary>
    public const Int32 timerID = 0x54;
    public const Int32 lockDisposed = 0x0000005b;
    public const Int32 generatorCollection = 0x00000067;
    public const Int32 containerHandle = 0x0000006B;
    public const Int32 currentLog = 0x00000076;
    public const Int32 cancelCache = 0x0000007A;
    public const Int32 currentFont = 0x00000081;
    public const Int32 nextData = 0x00000082;
    public const Int32 previousLock = 0x00000084;
    public const Int32 previousNode = 0x000000C8;
    public const Int32 handlerCount = 0x000000CA;
    public const Int32 nextNames = 0x000000D6;
    public const Int32 fontSet = 0x000000D8;
    public const Int32 generatorInstance = 0x000000DA;
    public const Int32 nodeID = 0x000000DC;
    public const Int32 versionCollection = 0x000000DE;
    public const Int32 handlerList = 0x000000E0;
    public const Int32 timerLength = 0x000000E2;
    public const Int32 uriMap = 0x000000E4;
    public const Int32 addressList = 0x000000E6;
    public const Int32 userDataToken = 0x000000E8;
    public const Int32 outputPosition = 0x000000E9;
    public const Int32 managerPosition = 0x000000EA;
    public const Int32 childVersion = 0x000000F0;
    /// <summary>
    /// sessionInstance holds 0xFF, the largest value in the set.
    /// </summary>
    public const Int32 sessionInstance = 0x000000FF;

    #endregion   
  }

  #endregion
}
