/*
 * Steps an integer value from a start toward an end in a fixed number of steps, using only integer
 * arithmetic. It keeps a quotient, a remainder and an error term, and the static SavePane and
 * SortCondition step forward and back by changing the instance they return.
 */
namespace MivaFen.Render.Win
{
	internal class ToolbarSet
	{
		private int outputToken;
		private int idInstance;
		private int valuesEnabled;
		private int rootUrl;
		private int firstPath;

		internal ToolbarSet() { }

		internal ToolbarSet(int outputToken, int idInstance, int valuesEnabled)
		{
			// A divisor of zero or less becomes 1.
			this.outputToken = valuesEnabled > 0 ? valuesEnabled : 1;

			this.idInstance = ((idInstance - outputToken)) / this.outputToken;
			this.valuesEnabled = ((idInstance - outputToken)) % this.outputToken;

			this.rootUrl = this.valuesEnabled;
			this.firstPath = (outputToken);

			// C# remainders take the dividend's sign, so this moves the remainder into (0,
			// divisor]. Example: 0 to 7 in 3 steps gives q=2, r=1 and an error of -2, and the
			// steps give 2, 4 and 7.
			if (this.rootUrl <= 0)
			{
				this.rootUrl += this.outputToken;
				this.valuesEnabled += this.outputToken;

				this.idInstance--;
			}

			// Leaves the error in (-divisor, 0]. The two-argument form stops at (0, divisor], and
			// SplitStore lowers it into the same range.
			this.rootUrl -= this.outputToken;
		}

		internal ToolbarSet(int outputToken, int idInstance)
		{
			this.outputToken = idInstance > 0 ? idInstance : 1;

			this.idInstance = ((outputToken)) / this.outputToken;
			this.valuesEnabled = ((outputToken)) % this.outputToken;

			this.rootUrl = this.valuesEnabled;
			this.firstPath = 0;

			if (this.rootUrl <= 0)
			{
				this.rootUrl += this.outputToken;
				this.valuesEnabled += this.outputToken;

				this.idInstance--;
			}
		}

		internal int SelectLine
		{
			get { return this.idInstance; }
		}

		internal int DetachProject
		{
			get { return this.valuesEnabled; }
		}

		internal int RebuildTextFile
		{
			get { return this.rootUrl; }
		}

		internal int LoadVector
		{
			get { return this.firstPath; }
		}

		static public ToolbarSet SavePane(ToolbarSet outputToken)
		{
			outputToken.rootUrl += outputToken.valuesEnabled;
			outputToken.firstPath += outputToken.idInstance;

			// A positive error adds the extra unit of the remainder.
			if (outputToken.rootUrl > 0)
			{
				outputToken.rootUrl -= outputToken.outputToken;
				outputToken.firstPath++;
			}

			return outputToken;
		}

		static public ToolbarSet SortCondition(ToolbarSet outputToken)
		{
			// Undoes SavePane exactly: from an error of -2 and a value of 7 it returns to an error
			// of 0 and a value of 4.
			if (outputToken.rootUrl + outputToken.outputToken <= outputToken.valuesEnabled)
			{
				outputToken.rootUrl += outputToken.outputToken;
				outputToken.firstPath--;
			}

			outputToken.rootUrl -= outputToken.valuesEnabled;
			outputToken.firstPath -= outputToken.idInstance;

			return outputToken;
		}

		internal void SplitStore()
		{
			this.rootUrl -= this.outputToken;
		}

		internal void AllocateImage()
		{
			this.rootUrl += this.outputToken;
		}
	}
}
