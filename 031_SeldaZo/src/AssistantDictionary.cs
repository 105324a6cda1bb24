/*
 * Integer blend arithmetic for 0..255 channels and for colors packed four bytes to an int, with
 * 256 meaning full weight and shifts replacing division. Small product and interpolation helpers
 * feed the per-channel blends. FreeProcess chains the two three-channel routines, first moving a
 * color to another's weighted brightness and then rescaling its spread. All methods are static and
 * keep no state.
 */
using System;

namespace SeldaZo
{
  internal class AssistantDictionary
  {
    /// <summary>
    /// Stretches 0..255 onto 0..256 for the &gt;&gt; 8 multiplies: 255 + (255 &gt;&gt; 7) = 256,
    /// while 127 stays 127.
    /// </summary>
    internal static int GenerateNetwork(int activeVersion) {
      return activeVersion + (activeVersion >> 7);
    }

    internal static int EnableVector(int activeVersion, int currentUri) {
      return activeVersion * currentUri >> 8;
    }

    internal static int DisconnectTemplate(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      return (activeVersion * currentUri >> 8) + (valuesLength * rootLine >> 8);
    }

    /// <summary>
    /// Weights each of the four bytes of two packed colors independently and repacks them. The byte
    /// cast keeps only the low eight bits, so weights totalling over 256 can wrap.
    /// </summary>
    internal static int LoadDeployment(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      byte hasAlphaChannel = (byte)(((activeVersion >> 24 & 255) * currentUri >> 8) + ((valuesLength >> 24 & 255) * rootLine >> 8));
      byte uriLength = (byte)(((activeVersion >> 16 & 255) * currentUri >> 8) + ((valuesLength >> 16 & 255) * rootLine >> 8));
      byte nextVersion = (byte)(((activeVersion >> 8 & 255) * currentUri >> 8) + ((valuesLength >> 8 & 255) * rootLine >> 8));
      byte bitmap = (byte)(((activeVersion & 255) * currentUri >> 8) + ((valuesLength & 255) * rootLine >> 8));
      return (hasAlphaChannel << 24) + (uriLength << 16) + (nextVersion << 8) + bitmap;
    }

    internal static int SearchPage(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      byte hasAlphaChannel = (byte)(((activeVersion >> 24 & 255) * currentUri >> 8) + ((valuesLength >> 24 & 255) * rootLine >> 8));
      byte uriLength = (byte)(((activeVersion >> 16 & 255) * currentUri >> 8) + ((valuesLength >> 16 & 255) * rootLine >> 8));
      byte nextVersion = (byte)(((activeVersion >> 8 & 255) * currentUri >> 8) + ((valuesLength >> 8 & 255) * rootLine >> 8));
      byte bitmap = (byte)(((activeVersion & 255) * currentUri >> 8) + ((valuesLength & 255) * rootLine >> 8));
      return (hasAlphaChannel << 24) + (uriLength << 16) + (nextVersion << 8) + bitmap;
    }

    /// <summary>
    /// Interpolates from currentUri at weight 0 to activeVersion at weight 256; a = 200, b = 100, t
    /// = 128 gives (12800 + 25600) &gt;&gt; 8 = 150.
    /// </summary>
    internal static int UpdateComponent(int activeVersion, int currentUri, int valuesLength) {
      return (activeVersion - currentUri) * valuesLength + (currentUri << 8) >> 8;
    }

    /// <summary>
    /// Rounded a·b / 255 without a division: 255 · 255 gives t = 65153, then (65153 + 254) &gt;&gt;
    /// 8 = 255; 128 · 128 gives 64.
    /// </summary>
    internal static int IncreaseIcon(int activeVersion, int currentUri) {
      int hasAlphaChannel = activeVersion * currentUri + 128;
      return hasAlphaChannel + (hasAlphaChannel >> 8) >> 8;
    }

    /// <summary>
    /// Computes a + b − ab/255; 128 and 128 give 192.
    /// </summary>
    internal static int TestSelection(int activeVersion, int currentUri) {
      return activeVersion + currentUri - IncreaseIcon(activeVersion, currentUri);
    }

    /// <summary>
    /// Up to 127 the second value multiplies by twice itself, so 64 halves the first value through
    /// weight 128. Above 127, TestSelection gets 2b − 255, so 200 uses 145.
    /// </summary>
    internal static int SaveDomain(int activeVersion, int currentUri) {
      int uriLength = currentUri << 1;
      if (currentUri <= 127) {
        return IncreaseIcon(activeVersion, uriLength);
      }
      return TestSelection(activeVersion, uriLength - 255);
    }

    /// <summary>
    /// Rounded 255a / d, with d the complement of b, computed as (510a + d) / 2d. A zero a returns
    /// first, and d = 0 falls to the &gt;= test, so the divisor is never zero. Example: a = 50, b =
    /// 155 gives 25600 / 200 = 128.
    /// </summary>
    internal static int ExtractControl(int activeVersion, int currentUri) {
      currentUri = 255 - currentUri;
      if (activeVersion == 0) {
        return 0;
      }
      if (activeVersion >= currentUri) {
        return 255;
      }
      return (510 * activeVersion + currentUri) / (currentUri << 1);
    }

    /// <summary>
    /// Same scheme on the complement of a, subtracted from 255: a = 205, b = 200 gives 255 − 25700
    /// / 400 = 191. When b = 0, the &gt;= test returns before any division.
    /// </summary>
    internal static int AttachSolution(int activeVersion, int currentUri) {
      activeVersion = 255 - activeVersion;
      if (activeVersion == 0) {
        return 255;
      }
      if (activeVersion >= currentUri) {
        return 0;
      }
      return 255 - (510 * activeVersion + currentUri) / (currentUri << 1);
    }

    /// <summary>
    /// Below 128, the first value loses a share scaled by (255 − 2b) and by its own complement.
    /// From 128 up, it moves toward a target D by (2b − 255)/255 of the gap.
    /// </summary>
    internal static int CheckServer(int activeVersion, int currentUri) {
      if (currentUri < 128) {
        return activeVersion - IncreaseIcon(IncreaseIcon(255 - (currentUri << 1), activeVersion), 255 - activeVersion);
      }
      int uriLength;
      if (activeVersion < 64) {
        // With 3060 = 12·255, 1020 = 4·255 and x = a/255, this is ((16x − 12)x + 4)x in 0..255
        // units. Otherwise D is the square root of 255a.
        uriLength = IncreaseIcon(IncreaseIcon((activeVersion << 4) - 3060, activeVersion) + 1020, activeVersion);
      } else {
        uriLength = (int)System.Math.Sqrt(255.0 * activeVersion);
      }
      return activeVersion + IncreaseIcon((currentUri << 1) - 255, uriLength - activeVersion);
    }

    /// <summary>
    /// The argument order keeps the color of the second triple and takes the brightness of the
    /// first.
    /// </summary>
    internal static void ExitStore(int activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed, int childKeywords, out int uriLength, out int nextVersion, out int outputHeader) {
      DisposeActivity(rootLine, addressDisposed, childKeywords, activeVersion, currentUri, valuesLength, out uriLength, out nextVersion, out outputHeader);
    }

    /// <summary>
    /// The first call gives the second triple the first triple's weighted brightness. ListDevice
    /// then rescales that intermediate to the first triple's max − min spread.
    /// </summary>
    internal static void FreeProcess(int activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed, int childKeywords, out int uriLength, out int nextVersion, out int outputHeader) {
      int namesInstance, firstVariable, currentLock;
      DisposeActivity(rootLine, addressDisposed, childKeywords, activeVersion, currentUri, valuesLength, out namesInstance, out firstVariable, out currentLock);
      ListDevice(namesInstance, firstVariable, currentLock, activeVersion, currentUri, valuesLength, out uriLength, out nextVersion, out outputHeader);
    }

    /// <summary>
    /// Shifts the first triple by its 77/151/28 weighted brightness difference to the second
    /// triple; these weights sum to 256. Example: (200, 250, 100) against (255, 255, 255) shifts by
    /// 36 to 236, 286, 136. The clip below then uses target 255 and factor 0, returning (255, 255,
    /// 255).
    /// </summary>
    internal static void DisposeActivity(int activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed, int childKeywords, out int uriLength, out int nextVersion, out int outputHeader) {
      int bitmap = (rootLine - activeVersion) * 77 + (addressDisposed - currentUri) * 151 + (childKeywords - valuesLength) * 28 + 128 >> 8;
      int hasAlphaChannel, uriLength2 = activeVersion + bitmap, nextVersion2 = currentUri + bitmap, outputHeader2 = valuesLength + bitmap;
      // Bit 8 flags 256..511 and, in two's complement, −256..−1, which covers every sum possible
      // from 0..255 inputs.
      if (((uriLength2 | nextVersion2 | outputHeader2) & 256) != 0) {
        int namesInstance = rootLine * 77 + addressDisposed * 151 + childKeywords * 28 + 128 >> 8;
        // A positive shift can only overflow upward, so the largest channel is pulled to 255
        // around the target brightness. Otherwise the smallest channel is pulled to 0. The extreme
        // lies strictly beyond the target, so the divisor is never zero.
        if (bitmap > 0) {
          int firstVariable = System.Math.Max(uriLength2, System.Math.Max(nextVersion2, outputHeader2));
          hasAlphaChannel = (255 - namesInstance << 16) / (firstVariable - namesInstance);
        } else {
          int currentLock = System.Math.Min(uriLength2, System.Math.Min(nextVersion2, outputHeader2));
          hasAlphaChannel = (namesInstance << 16) / (namesInstance - currentLock);
        }
        uriLength2 = namesInstance + ((uriLength2 - namesInstance) * hasAlphaChannel + 32768 >> 16);
        nextVersion2 = namesInstance + ((nextVersion2 - namesInstance) * hasAlphaChannel + 32768 >> 16);
        outputHeader2 = namesInstance + ((outputHeader2 - namesInstance) * hasAlphaChannel + 32768 >> 16);
      }
      uriLength = uriLength2;
      nextVersion = nextVersion2;
      outputHeader = outputHeader2;
    }

    /// <summary>
    /// Rescales each channel's distance from the first triple's brightness to the second triple's
    /// spread, in 16.16 fixed point. Example: (100, 150, 200) with spread 50 gets factor 32768 and
    /// brightness 140, giving (120, 145, 170). The &gt;&gt; 16 floors −19.5 to −20, hence 120.
    /// </summary>
    internal static void ListDevice(int activeVersion, int currentUri, int valuesLength, int rootLine, int addressDisposed, int childKeywords, out int uriLength, out int nextVersion, out int outputHeader) {
      int namesInstance = System.Math.Min(activeVersion, System.Math.Min(currentUri, valuesLength));
      int bitmap = System.Math.Max(activeVersion, System.Math.Max(currentUri, valuesLength));
      // A gray triple would divide by zero, so its shared value is returned.
      if (namesInstance == bitmap) {
        uriLength = currentUri;
        nextVersion = currentUri;
        outputHeader = currentUri;
        return;
      }
      int firstVariable = System.Math.Min(rootLine, System.Math.Min(addressDisposed, childKeywords));
      int currentLock = (System.Math.Max(rootLine, System.Math.Max(addressDisposed, childKeywords)) - firstVariable << 16) / (bitmap - namesInstance);
      int hasAlphaChannel = activeVersion * 77 + currentUri * 151 + valuesLength * 28 + 128 >> 8;
      int uriLength2 = hasAlphaChannel + ((activeVersion - hasAlphaChannel) * currentLock + 32768 >> 16);
      int nextVersion2 = hasAlphaChannel + ((currentUri - hasAlphaChannel) * currentLock + 32768 >> 16);
      int outputHeader2 = hasAlphaChannel + ((valuesLength - hasAlphaChannel) * currentLock + 32768 >> 16);
      // Out-of-range results are rescaled around the same brightness by the smaller of two
      // factors: the one bringing the lowest channel to 0 and the one bringing the highest to 255.
      // A factor of 65536 means unchanged.
      if (((uriLength2 | nextVersion2 | outputHeader2) & 256) != 0) {
        int namesInstance2, firstVariable2;
        int visualInstance = System.Math.Min(uriLength2, System.Math.Min(nextVersion2, outputHeader2));
        int loggerDevice = System.Math.Max(uriLength2, System.Math.Max(nextVersion2, outputHeader2));
        if (visualInstance < 0) {
          namesInstance2 = (hasAlphaChannel << 16) / (hasAlphaChannel - visualInstance);
        } else {
          namesInstance2 = 65536;
        }
        if (loggerDevice > 255) {
          firstVariable2 = (255 - hasAlphaChannel << 16) / (loggerDevice - hasAlphaChannel);
        } else {
          firstVariable2 = 65536;
        }
        currentLock = System.Math.Min(namesInstance2, firstVariable2);
        uriLength2 = hasAlphaChannel + ((uriLength2 - hasAlphaChannel) * currentLock + 32768 >> 16);
        nextVersion2 = hasAlphaChannel + ((nextVersion2 - hasAlphaChannel) * currentLock + 32768 >> 16);
        outputHeader2 = hasAlphaChannel + ((outputHeader2 - hasAlphaChannel) * currentLock + 32768 >> 16);
      }
      uriLength = uriLength2;
      nextVersion = nextVersion2;
      outputHeader = outputHeader2;
    }
  }
}
