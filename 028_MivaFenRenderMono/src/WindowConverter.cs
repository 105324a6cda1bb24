namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Converts arrays of number objects to arrays of int or double values.
	/// </summary>
	class WindowConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WindowConverter"/> class.
		/// </summary>
		public WindowConverter()
		{ }

		/// <summary>
		/// Converts a number array to an integer array.
		/// </summary>
		/// <param name="array">The number array.</param>
		internal static int[] GenerateFunction(MivaFen.Core.Cos.PdfCosArray array)
		{
			var values = new int[array.Length];

			for (var index = 0; index < values.Length; ++index)
			{
				var number = array[index] as MivaFen.Core.Cos.PdfCosNumber;

				// The value is truncated toward zero by the cast.
				values[index] = (int)number.Value;
			}

			return values;
		}

		/// <summary>
		/// Converts a number array to a double array.
		/// </summary>
		/// <param name="array">The number array.</param>
		internal static double[] BatchBuildEditor(MivaFen.Core.Cos.PdfCosArray array)
		{
			// A null array gives an empty array, not null.
			if (array != null)
			{
				var values = new double[array.Length];

				for (var index = 0; index < values.Length; ++index)
				{
					var number = array[index] as MivaFen.Core.Cos.PdfCosNumber;

					values[index] = number.Value;
				}

				return values;
			}

			return new double[0];
		}
	}
}
