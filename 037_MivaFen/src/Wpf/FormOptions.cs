/*
 * A run: an array of code points and its ActivatorSerializer, as produced by
 * EmulatorConverter.OrderMemory.
 */
using System;

namespace MivaFen.Wpf
{
	internal class FormOptions
	{
		#region Fields

		private int[] valuesEnabled;
		private ActivatorSerializer optionsCollection;

		#endregion
		#region Constructors

		internal FormOptions(int[] valuesEnabled,
			ActivatorSerializer optionsCollection)
		{
			this.valuesEnabled = valuesEnabled;
			this.optionsCollection = optionsCollection;
		}

		#endregion
		#region Properties

		internal int[] SearchTextFile
		{
			get { return valuesEnabled; }
		}

		internal ActivatorSerializer ExtractIcon
		{
			get { return optionsCollection; }
		}

		#endregion
		#region Methods

		/// <summary>
		/// Turns the code points into a string and splits it into words on spaces and newlines,
		/// dropping empty pieces. For example, [72, 105, 32, 32, 10] gives the single word Hi.
		/// Char.ConvertFromUtf32 throws for values that are not valid code points.
		/// </summary>
		internal string[] AddDatabase()
		{
			System.Text.StringBuilder optionsCollection = new System.Text.StringBuilder();

			for (int currentMessage = 0; 
				currentMessage < valuesEnabled.Length; currentMessage++)
      {
        System.Text.StringBuilder currentLog = 
          optionsCollection.Append(Char.ConvertFromUtf32(valuesEnabled[currentMessage]));
      }
			return optionsCollection.ToString().Split(
        new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		#endregion
	}
}
