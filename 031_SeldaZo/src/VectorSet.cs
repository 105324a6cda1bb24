/*
 * Shared numeric constants. 1 << 20 and its negation give a symmetric integer range, and several
 * come as a power of two paired with one less (256 and 255, 4096 and 4095).
 */
namespace SeldaZo
{
  internal class VectorSet
  {
    internal const int activeVersion = -(1 << 20);

    internal const int currentUri = 1 << 20;

    internal const double valuesLength = 2.220446049250313E-16;

    internal const double rootLine = 1.4142135623730951;

    internal const int addressDisposed = 32;

    internal const float childKeywords = 3.1415927f;

    internal const int uriLength = 17;

    internal const int nextVersion = 15;

    internal const int outputHeader = 256;

    internal const int namesInstance = 8;

    internal const int firstVariable = 256;

    internal const int currentLock = 255;

    internal const int nodeInstance = 12;

    internal const int currentUserData = 4096;

    internal const int dataEnabled = 4095;
  }
}
