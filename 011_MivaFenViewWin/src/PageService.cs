/*
 * Declares three internal enums that share member names: TeltanexInfo reuses PageService's first
 * eleven names, and ServerDictionary reuses TeltanexInfo's first three.
 */
namespace MivaFen.View.Win
{
  internal enum PageService
  {
    reasonSet = 0,
    wrapperSet = 101,
    queryID = 102,
    containerHeader = 103,
    valuesSet = 104,
    dataPosition = 105,
    messageMap = 106,
    colorToken = 107,
    nodeSet = 108,
    variableLength = 109,
    keywordsSet = 110,
    containerToken = 111,
    session = 112,
    versionList = 113,
    rootLine = 200,
    /// <summary>
    /// Declared after rootLine yet valued 114, so Enum.GetValues, which sorts by value, lists it
    /// before rootLine.
    /// </summary>
    parentCaption = 114,
    currentCaption = 201,
    querySet = 202,
    activeVersion = 203,
    outputToken = 204,
    sessionToken = 205,
    rootName = 300,
  }

  /// <summary>
  /// Numbered 0 to 10, unlike PageService, so only reasonSet keeps its value across an integer
  /// cast; converting by name keeps the member.
  /// </summary>
  internal enum TeltanexInfo
  {
    reasonSet = 0,
    wrapperSet = 1,
    queryID = 2,
    containerHeader = 3,
    valuesSet = 4,
    dataPosition = 5,
    messageMap = 6,
    colorToken = 7,
    nodeSet = 8,
    variableLength = 9,
    keywordsSet = 10,
  }

  internal enum ServerDictionary
  {
    reasonSet = 0,
    wrapperSet = 1,
    queryID = 2,
  }
}
