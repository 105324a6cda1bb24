/*
 * Defines two groups of integer constants with no behavior; ComponentLoader holds small distinct
 * values from 1 down to -4, and GroupList holds larger hexadecimal values, with its first six
 * names reused from ComponentLoader.
 */
namespace MivaFen.Wpf
{
   internal class ComponentLoader
   {
      internal const int logPosition = 1;
      internal const int managerInitialized = 0;
      internal const int pathHeader = -1;
      internal const int firstWindow = -2;
      internal const int lockMap = -3;
      internal const int generatorDisposed = -4;
   }

   /// <summary>
   /// Values pair off as a lower then a higher number, such as 0x3400 followed by 0x4dbf; from
   /// lockMap onward each pair sits above the previous one without overlapping.
   /// </summary>
   internal class GroupList
   {
      internal const int logPosition = 0x4e00;
      internal const int managerInitialized = 0x9fff;
      internal const int pathHeader = 0x3400;
      internal const int firstWindow = 0x4dbf;
      internal const int lockMap = 0x20000;
      internal const int generatorDisposed = 0x2a6df;
      internal const int nextPath = 0x2A700;
      internal const int addressInstance = 0x2B739;
      internal const int filterMap = 0x2B740;
      internal const int nextReason = 0x2B81D;
      internal const int nextHandler = 0x2B820;
      internal const int keywordsList = 0x2CEA1;
      internal const int currentNames = 0x2CEB0;
      internal const int valuesDisposed = 0x2EBE0;
      internal const int caption = 0x2EBF0;
      internal const int pathHandle = 0x2EE5D;
      internal const int lineSet = 0x30000;
      internal const int uriHeader = 0x3134A;
      internal const int messageEnabled = 0x31350;
      internal const int handlerPosition = 0x323AF;
   }
}
