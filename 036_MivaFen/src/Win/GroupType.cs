/*
 * Collects twenty integer constants and nothing else, so the class has no instances or behaviour
 * and serves only as one place from which these values can be referenced by name.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.Win
{
internal class GroupType
{
  /// <summary>
  /// Read down the list, the values fall into consecutive pairs in which the second is larger than
  /// the first, for example 19968 then 40959, and 13312 then 19903.
  /// </summary>
  internal const int lastFont = 19968;
  internal const int lastPath = 40959;
  internal const int wrapperCount = 13312;
  internal const int propStoreHeader = 19903;
  internal const int handlerHandle = 131072;
  internal const int wrapperMap = 173791;
  internal const int rootUrl = 173824;
  internal const int urlHandle = 177977;
  internal const int previousNode = 177984;
  internal const int handlerInstance = 178205;
  internal const int nameHandle = 178208;
  internal const int pathSet = 183969;
  internal const int lockEnabled = 183984;
  internal const int versionEnabled = 191456;
  internal const int userDataCollection = 191472;
  internal const int lastManager = 192093;
  internal const int sessionPosition = 196608;
  internal const int fontInitialized = 201546;
  internal const int currentReason = 201552;
  internal const int lineHandle = 205743;
}
}
