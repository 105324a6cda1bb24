/*
 * Shared numeric constants: plus and minus 2^20, the double epsilon, the square root of two, pi as
 * a float, and pairs such as 4096 and 4095, or 256 and 0xff, that differ by one.
 */
namespace MivaFen.Render.Win
{
  class CommandStream
  {
    internal const int dataSet=-1048576;
    internal const int keywordsList = 1048576;
    internal const double lineList=2.220446049250313e-16;
    internal const double valuesHandle=1.4142135623730951;
    internal const int previousQuery=32;
    internal const float managerCache = 3.1415927f;
    internal const int outputDisposed=17;
    internal const int rootSyncObject=15;
    internal const int captionInitialized=256;
    internal const int activeContainer=8;
    internal const int fontCache=256;
    internal const int idCache=0xff;
    internal const int addressHandle=12;
    internal const int colorMap=4096;
    internal const int childNode=4095;
  }
}
