namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Integer stepping from start to end in a fixed number of steps: each ++ adds the quotient and
  /// carries one more whenever the error term turns positive.
  /// </summary>
  internal class TeltanexEditor
  {
    private int divisor;
    private int quotient;
    private int remainder;
    private int error;
    private int value;
    #region OriginialCode

    /// <summary>
    /// Creates a new iterator.
    /// </summary>
    internal TeltanexEditor()
    {
    }

    /// <summary>
    /// Creates a new iterator.
    /// </summary>
    /// <param name="start">The start coordinate.</param>
    /// <param name="end">The end coordinate.</param>
    /// <param name="steps">The number of steps.</param>
    internal TeltanexEditor(int start, int end, int steps)
    {
      // steps of zero or less divide by 1.
      this.divisor = steps <= 0 ? 1 : steps;// divisor
      this.quotient = (end - start) / (this.divisor);// quotient
      this.remainder = (end - start) % (this.divisor);// remainder
      error = this.remainder;
      value = start;
      // The remainder is moved into 1..steps by borrowing from the quotient, so exact and negative
      // spans step the same way: start 0, end 8, steps 4 gives quotient 1 and remainder 4.
      if (error <= 0)
      {
        error += steps;
        this.remainder += steps;
        this.quotient--;
      }
      // Start 0, end 10, steps 4 gives quotient 2, remainder 2 and error -2; ++ then yields 2, 5,
      // 7, 10.
      error -= steps;
    }

    /// <summary>
    /// Creates a new iterator.
    /// </summary>
    /// <param name="dividend">The dividend.</param>
    /// <param name="steps">The number of steps.</param>
    internal TeltanexEditor(int dividend, int steps)
    {
      this.divisor = steps <= 0 ? 1 : steps;
      this.quotient = dividend / this.divisor;
      remainder = dividend % this.divisor;
      error = remainder;
      // Unlike the start-end form, value starts at 0 and error keeps the remainder without
      // subtracting steps.
      value = 0;
      if (error <= 0)
      {
        error += steps;
        remainder += steps;
        this.quotient--;
      }
    }
    #endregion

    /// <summary>
    /// Gets the quotient.
    /// </summary>
    /// <value>The quotient.</value>
    internal int RebuildActivity
    {
      get { return quotient; }
    }

    /// <summary>
    /// Gets the remainder.
    /// </summary>
    /// <value>The remainder.</value>
    internal int RegisterView
    {
      get { return remainder; }
    }

    /// <summary>
    /// Gets the error term.
    /// </summary>
    /// <value>The error term.</value>
    internal int ExtractResource
    {
      get { return error; }
    }

    /// <summary>
    /// Gets the current value.
    /// </summary>
    /// <value>The current value.</value>
    internal int Allocate
    {
      get { return value; }
    }

    #region Operators

    #region Unary operators

    /// <summary>
    /// Increments the specified iterator.
    /// </summary>
    /// <param name="iterator">The iterator.</param>
    /// <returns></returns>
    public static TeltanexEditor operator ++(TeltanexEditor iterator)
    {
      iterator.error += iterator.remainder;
      iterator.value += iterator.quotient;
      if (iterator.error > 0)
      {
        iterator.error -= iterator.divisor;
        iterator.value++;
      }
      return iterator;
    }
    /// <summary>
    /// Decrements the specified iterator.
    /// </summary>
    /// <param name="iterator">The iterator.</param>
    /// <returns></returns>
    public static TeltanexEditor operator --(TeltanexEditor iterator)
    {
      // Exact inverse of ++, undoing the carry first.
      if (iterator.error <= iterator.remainder - iterator.divisor)
      {
        iterator.error += iterator.divisor;
        iterator.value--;
      }
  
      iterator.error -= iterator.remainder;
      iterator.value -= iterator.quotient;
      return iterator;
    }
    #endregion
    #endregion

    internal void SelectBitmap()
    {
      // SelectBitmap and SelectLine move the error term by one divisor.
      error -= divisor;
    }

    internal void SelectLine()
    {
      error += divisor;
    }
  }
}
