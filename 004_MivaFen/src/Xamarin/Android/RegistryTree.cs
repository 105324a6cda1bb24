/*
 * Computes Reed-Solomon parity symbols over a Galois field of fieldSize elements. Each overload
 * builds power and log tables from primitivePoly, forms the generator polynomial with roots α^1 to
 * α^parityLen, and divides the data by it in a shift-register loop. The byte overload suits fields
 * of up to 256 elements and the short overload suits wider symbols. Both return parityLen + 1
 * entries: the first parityLen hold the remainder and the last always stays 0.
 */
namespace MivaFen.Xamarin.Android {
class RegistryTree {
  protected RegistryTree(){}
  /// <summary>
  /// Multiplies two field elements by adding their logarithms modulo fieldSize - 1 and mapping the
  /// sum back. A zero operand yields 0 without touching the tables, because zero has no logarithm.
  /// </summary>
  private static int CopyBitmap (int x, int y, int[] logTable, int[] expTable, int fieldSize) {
    return ((x != 0) && (y != 0))
      ? expTable[(logTable[x]+logTable[y]) % (fieldSize-1) ] : 0;
  }
  /// <summary>
  /// Treats the whole array as the message.
  /// </summary>
  public static byte[] UnregisterIcon (byte[] data, int parityLen, int fieldSize, int primitivePoly) {
    return UnregisterIcon (data, data.Length, parityLen, fieldSize, primitivePoly);
  }
  public static byte[] UnregisterIcon (byte[] data, int dataLen, int parityLen, int fieldSize, int primitivePoly) {
    int iNx, iBx, currentArc;
    int[] exps = new int[fieldSize];
    int[] log_s = new int[fieldSize];
    // exps is the log table (value to exponent) and log_s is the power table (exponent to value).
    // exps[0] is only a placeholder, since CopyBitmap never looks up zero.
    exps[0] = 1 - fieldSize;
    log_s[0] = 1;
    // Doubling is multiplication by α, and a result that reaches fieldSize is reduced by XOR with
    // primitivePoly. For fieldSize 8 and primitivePoly 11 this gives 1, 2, 4, 3, 6, 7, 5, so each
    // nonzero value appears once, as the log table needs.
    for (iNx = 1; iNx < fieldSize; iNx++) {
      log_s[iNx] = log_s[iNx - 1] * 2;
      if (log_s[iNx] >= fieldSize)
        log_s[iNx] = log_s[iNx] ^ primitivePoly;
      exps[log_s[iNx]] = iNx;
    }
    int[] reedchr = new int[parityLen + 1];
    reedchr[0] = 1;
    for (iNx = 1; iNx <= parityLen; iNx++)
      reedchr[iNx] = 0;
    // Multiplies the generator by (x + α^iNx) in place. iBx runs downward so that reedchr[iBx - 1]
    // still holds the previous round's coefficient when it is read.
    for (iNx = 1; iNx <= parityLen; iNx++) {
      reedchr[iNx] = reedchr[iNx - 1];
      for (iBx = iNx - 1; iBx >= 1; iBx--) {    // beware of operator priority
        reedchr[iBx] = reedchr[iBx - 1] ^
          CopyBitmap(reedchr[iBx], log_s[iNx],
                 exps, log_s, fieldSize);
      }
      reedchr [0] = CopyBitmap(reedchr[0], log_s[iNx],
                 exps, log_s, fieldSize);
    }
    // At the end of pi_polynomial_division, rsResult[] holds the value
    // of Modular, i.e. it is the remainder of the division by Pi, after
    // repeated XORing. _PARITY_BYTS bytes serve as a scratch pad during
    // the arithmetic.

    // Dividing the polynomial data[] by Pi, the Result will be left in
    // Parity[0 .. _PARITY_BYTS-1], and this must then be appended
    // to the data when constructing the Reed-Solomon code block.

    byte[] rsResult = new byte[parityLen + 1];
    for (iNx = 0; iNx < dataLen; iNx++) {
      // The feedback symbol is the leading remainder term XORed with the next data symbol. Each
      // step shifts the remainder one place left and adds the feedback times the generator
      // coefficients. rsResult[parityLen] is never written, so it shifts 0 into the last slot.
      currentArc = rsResult[0] ^ data[iNx];
      for (iBx = 0; iBx < parityLen; iBx++) {
        rsResult[iBx] =
            (byte)(rsResult[iBx + 1] ^
                    CopyBitmap(currentArc,
                           reedchr[parityLen - iBx - 1],
                           exps, log_s, fieldSize));
      };
    };
    return rsResult;
  }
  /// <summary>
  /// pi_polynomial_division -
  /// Uses Reed-Solomon error correction
  /// </summary>
  public static short[] UnregisterIcon (short[] data, int dataLen, int parityLen, int fieldSize, int primitivePoly) {
    int iNx, iBx, currentArc;
    int[] exps = new int[fieldSize];
    int[] log_s = new int[fieldSize];
    exps[0] = 1 - fieldSize;
    log_s[0] = 1;
    for (iNx = 1; iNx < fieldSize; iNx++) {
      log_s[iNx] = log_s[iNx - 1] * 2;
      if (log_s[iNx] >= fieldSize)
        log_s[iNx] = log_s[iNx] ^ primitivePoly;
      exps[log_s[iNx]] = iNx;
    }
    int[] reedchr = new int[parityLen + 1];
    reedchr[0] = 1;
    for (iNx = 1; iNx <= parityLen; iNx++)
      reedchr[iNx] = 0;
    for (iNx = 1; iNx <= parityLen; iNx++) {
      reedchr[iNx] = reedchr[iNx - 1];
      for (iBx = iNx - 1; iBx >= 1; iBx--) {
        reedchr[iBx] = reedchr[iBx - 1] ^
          CopyBitmap (reedchr[iBx],
                 log_s [iNx],
                 exps, log_s, fieldSize);
      };
      reedchr[0] = CopyBitmap(reedchr[0],
                 log_s[iNx],
                 exps, log_s, fieldSize);
    }
    // At the end of pi_polynomial_division, rsResult[] holds the value
    // of Modular, i.e. it is the remainder of the division by Pi, after
    // repeated XORing. _PARITY_BYTS bytes serve as a scratch pad during
    // the arithmetic.

    // Dividing the polynomial data[] by Pi, the Result will be left in
    // Parity[0 .. _PARITY_BYTS-1], and this must then be appended
    // to the data when constructing the Reed-Solomon code block.

    short[] rsResult = new short[parityLen + 1];
    for (iNx = 0; iNx < dataLen; iNx++) {
      currentArc = rsResult[0] ^ data[iNx];
      for (iBx = 0; iBx < parityLen; iBx++) {
        rsResult[iBx] =
            (short)(rsResult[iBx + 1] ^
                    CopyBitmap(currentArc,
                           reedchr[parityLen - iBx - 1],
                           exps, log_s, fieldSize));
      };
    };
    return rsResult;
  }
}
}
