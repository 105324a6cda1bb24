/*
 * Groups six integer constants, from 1 down to -4, with no other members.
 */
namespace MivaFen.Uwp {
internal class TemplateDictionary {
internal const int keywordsToken = 1;
internal const int idInitialized = 0;
internal const int pathAvailable = -1;
internal const int handler = -2;
internal const int nodeMap = -3;
internal const int wrapperAvailable = -4;
public TemplateDictionary() {}}
}
