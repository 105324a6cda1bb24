/*
 * Provides a Reed-Solomon encoder that computes error-correction symbols over a Galois field given
 * by size and reducing polynomial, plus the symbol records that 1D barcodes look up to draw and
 * measure bars. Each Encode call rebuilds its log, exponent and generator tables and keeps no
 * state between calls.
 */
namespace MivaFen.Wpf
{
  internal class ReedSolomonEncoder
  {
    protected ReedSolomonEncoder() {}
    /// <summary>
    /// Adds logarithms modulo fieldSize - 1 and takes the antilog; for fieldSize 256, logs 200 and
    /// 100 wrap to 45. Zero has no logarithm, hence the early return.
    /// </summary>
    private static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize)
    {
      if (x == 0 || y == 0) return 0;

      return expTable[(logTable[x] + logTable[y]) % (fieldSize - 1)];
    }

    public static byte[] Encode(byte[] data, int eccCount, int fieldSize, int polynomial)
      => Encode(data, data.Length, eccCount, fieldSize, polynomial);

    public static byte[] Encode(byte[] data, int dataLength, int eccCount, int fieldSize, int polynomial)
    {
      var logTable = new int[fieldSize];
      var expTable = new int[fieldSize];
      logTable[0] = 1 - fieldSize;
      expTable[0] = 1;
      int i = 1;
      // Doubles and reduces with XOR on leaving the field: with fieldSize 16 and polynomial 19, 16
      // ^ 19 = 3.
      for (; i < fieldSize; i++)
      {
        expTable[i] = expTable[i - 1] * 2;
        if (expTable[i] >= fieldSize) expTable[i] = expTable[i] ^ polynomial;
        logTable[expTable[i]] = i;
      }

      var generator = new int[eccCount + 1];
      generator[0] = 1;
      i = 1;
      for (; i <= eccCount; i++) generator[i] = 0;
      i = 1;
      int j;
      // Multiplies the generator by (x + alpha^i) for each i; generator[0] is the constant term.
      for (; i <= eccCount; i++)
      {
        generator[i] = generator[i - 1];
        j = i - 1;
        for (; j >= 1; j--) generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
        generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
      }

      // Long division register; the never-written last slot feeds zero into ecc[eccCount - 1] and
      // stays zero in the result.
      var ecc = new byte[eccCount + 1];
      i = 0;
      for (; i < dataLength; i++)
      {
        var feedback = ecc[0] ^ data[i];
        j = 0;
        for (; j < eccCount; j++) ecc[j] = (byte)(ecc[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
      }
      return ecc;
    }

    public static short[] Encode(short[] data, int dataLength, int eccCount, int fieldSize, int polynomial)
    {
      var logTable = new int[fieldSize];
      var expTable = new int[fieldSize];
      logTable[0] = 1 - fieldSize;
      expTable[0] = 1;
      int i = 1;
      for (; i < fieldSize; i++)
      {
        expTable[i] = expTable[i - 1] * 2;
        if (expTable[i] >= fieldSize) expTable[i] = expTable[i] ^ polynomial;
        logTable[expTable[i]] = i;
      }

      var generator = new int[eccCount + 1];
      generator[0] = 1;
      i = 1;
      for (; i <= eccCount; i++) generator[i] = 0;
      i = 1;
      int j;
      for (; i <= eccCount; i++)
      {
        generator[i] = generator[i - 1];
        j = i - 1;
        for (; j >= 1; j--) generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);
        generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
      }

      // Short storage keeps field elements above 255.
      var ecc = new short[eccCount + 1];
      i = 0;
      for (; i < dataLength; i++)
      {
        var feedback = ecc[0] ^ data[i];
        j = 0;
        for (; j < eccCount; j++) ecc[j] = (short)(ecc[j + 1] ^ Multiply(feedback, generator[eccCount - j - 1], logTable, expTable, fieldSize));
      }
      return ecc;
    }
  }
  internal class BarcodeSymbol
  {
    protected char symbol;
    protected int value;
    protected byte[] bars;
    internal BarcodeSymbol() { }
    internal BarcodeSymbol(char symbol, int value, byte[] bars)
    {
      this.symbol = symbol;
      this.value = value;
      this.bars = bars;
    }
    internal char Symbol { get { return symbol; } set { symbol = value; } }
    internal int Value { get { return this.value; } set { this.value = value; } }
    internal byte[] Bars { get { return bars; } set { bars = value; } }
    /// <summary>
    /// Ratio 1, used by GetSymbolWidth, sums widths: {1,1,1,1,2} gives 6; ratio 3 gives 4 + 3 = 7.
    /// </summary>
    internal virtual double GetWidth(double wideBarRatio)
    {
      double result = 0;
      const double margin = 1;
      if (bars != null)
      {
        if (wideBarRatio == 1)
        {
          for (int i = 0; i < bars.Length; i++) result += bars[i];
        }
        else
        {
          for (int i = 0; i < bars.Length; i++)
          {
            if (bars[i] > 1) result += wideBarRatio * margin;
            else result += margin;
          }
        }
      }
      return result;
    }
  }

  internal class SpacedBarcodeSymbol : BarcodeSymbol
  {
    internal SpacedBarcodeSymbol() { }

    internal SpacedBarcodeSymbol(char symbol, int value, byte[] bars)
      : base(symbol, value, bars) { }

    internal override double GetWidth(double wideBarRatio)
    {
      double result = 0;

      if (bars != null)
      {
        // Ignores widths and ratio: five elements give 9.
        result = 2 * bars.Length - 1;
      }

      return result;
    }
  }
}
