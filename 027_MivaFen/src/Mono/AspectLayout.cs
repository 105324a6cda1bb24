/*
 * Integer node-kind codes: document is 1, element is 0, and the four definition and helper kinds
 * take the values -1 to -4.
 */
namespace MivaFen.Mono
{
  internal class AspectLayout
  {
    internal const int NodeDocument = 1;
    internal const int NodeElement = 0;
    internal const int NodeIDDefinition = -1;
    internal const int NodeIDGeneralDefinition = -2;
    internal const int NodeIDChangeDefinition = -3;
    internal const int NodeAttrHelper = -4;
  }
}
