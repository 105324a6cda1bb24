/*
 * Maps a code point to a byte class by walking ordered range checks, each backed either by a
 * static byte table or by a constant.
 */
namespace MivaFen.Uwp {
internal partial class SelectionSettings {
private static byte[] keywordsToken;
private static byte[] idInitialized;
private static byte[] pathAvailable;
private static byte[] handler;
private static byte[] nodeMap;
private static byte[] wrapperAvailable;
private static byte[] childGenerator;
private static byte[] filterCollection;
private static byte[] optionsList;
private static byte[] rootCategory;
private static byte[] messageEnabled;
private static byte[] dataLength;
private static byte[] firstLine;
private static byte[] previousManager;
private static byte[] previousUri;
private static byte[] colorList;
/// <summary>
/// Each test relies on the earlier ones failing, so a table is indexed by the code point minus its
/// range start, e.g. 70000 reads childGenerator[4464]. Gaps between tables return 2; 192094 to
/// 194559 fail the first &gt;= test and fall to the &lt;= 201546 check, also returning 2. Anything
/// above 205743 outside 917504 to 918015 returns 0.
/// </summary>
internal static byte IncreaseXmlFile(int codePoint) {if (codePoint <= 6655)
{return SelectionSettings.keywordsToken[codePoint];}if (codePoint <= 13311)
{return idInitialized[codePoint - 6656];}if (codePoint <= 19903)
{return 2;}if (codePoint <= 19967)
{return pathAvailable[codePoint - 19904];}if (codePoint <= 40959)
{return 2;}if (codePoint <= 49151)
{return handler[codePoint - 40960];}if (codePoint <= 57343)
{return nodeMap[codePoint - 49152];}if (codePoint <= 65535)
{return wrapperAvailable[codePoint - 57344];}if (codePoint <= 73727)
{return childGenerator[codePoint - 65536];}if (codePoint <= 81919)
{return filterCollection[codePoint - 73728];}if (codePoint <= 90111)
{return optionsList[codePoint - 81920];}if (codePoint <= 98303)
{return rootCategory[codePoint - 90112];}if (codePoint <= 106495)
{return messageEnabled[codePoint - 98304];}if (codePoint <= 114687)
{return dataLength[codePoint - 106496];}if (codePoint <= 122879)
{return firstLine[codePoint - 114688];}if (codePoint <= 131071)
{return previousManager[codePoint - 122880];}if (codePoint <= 173791)
{return 2;}if (codePoint <= 177977)
{return 2;}if (codePoint <= 178205)
{return 2;}if (codePoint <= 183969)
{return 2;}if (codePoint <= 191456)
{return 2;}if (codePoint <= 192093)
{return 2;}if (codePoint >= 194560 && codePoint <= 196607)
{return previousUri[codePoint - 194560];}if (codePoint <= 201546)
{return 2;}if (codePoint <= 205743)
{return 2;}if (codePoint >= 917504 && codePoint <= 918015)
{return colorList[codePoint - 917504];}
return 0;}}
}
