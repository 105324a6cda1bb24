/*
 * Holds five named integer constants with the consecutive values 0 through 4, and no other
 * members.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
  internal class NetworkResolver
  {
    internal const int valuesCount = 0;
    internal const int handlerCollection = 1;
    internal const int userDataLength = 2;
    internal const int keywordsID = 3;
    internal const int lastCaption = 4;
  }
}
