/*
 * Parses a one-to-many replacement subtable and applies it to ushort arrays. EnableFunction reads
 * a format, a PathList offset and a list of offsets to replacement sequences. It then seeks to
 * each sequence and reads its count-prefixed values. UncheckToolbar replaces every value that
 * PathList covers with the sequence at that value's index, so the output can be longer, shorter or
 * the same length as the input.
 */
using System.Windows.Media;
using System.Windows;

namespace MivaFen.Wpf
{
	internal class Solution : ActivatorScope
	{
		private ushort outputHeader;

		private ushort namesLength;

		private PathList handlerCache;

		private ushort[][] lastOutput;

		public Solution()
		{
		}

		internal ushort ViewProject
		{
			get
			{
				return this.outputHeader;
			}
			set
			{
				this.outputHeader = value;
			}
		}

		internal ushort ToggleSymbol
		{
			get
			{
				return this.namesLength;
			}
			set
			{
				this.namesLength = value;
			}
		}

		internal PathList DetachMenu
		{
			get
			{
				return this.handlerCache;
			}
			set
			{
				this.handlerCache = value;
			}
		}

		internal ushort[][] UncheckConnection
		{
			get
			{
				return this.lastOutput;
			}
			set
			{
				this.lastOutput = value;
			}
		}

		/// <summary>
		/// True whenever PathList returns any index other than -1.
		/// </summary>
		internal override bool CleanNetwork(int valuesEnabled)
		{
			return !(this.handlerCache.BatchBuildWindow(valuesEnabled) == -1);
		}

		internal static Solution EnableFunction(System.IO.Stream valuesEnabled)
		{
			long position = valuesEnabled.Position;
			Solution solution = new Solution();
			solution.outputHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref solution.isValid);
			solution.namesLength = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref solution.isValid);
			// All sequence offsets are read before any seek, so the header is consumed in one
			// pass.
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref solution.isValid);
			ushort[] numArray = new ushort[num];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, numArray, ref solution.isValid);
			if (solution.namesLength > 0)
			{
				long pagePrevious = valuesEnabled.Seek(position + (long)solution.namesLength, System.IO.SeekOrigin.Begin);
				solution.handlerCache = PathList.EnableFunction(valuesEnabled);
			}
			solution.lastOutput = new ushort[num][];
			for (int i = 0; i < num; i++)
			{
				// Sequence offsets are relative to the subtable start captured on entry.
				long num1 = valuesEnabled.Seek(position + (long)numArray[i], System.IO.SeekOrigin.Begin);
				ushort num2 = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref solution.isValid);
				solution.lastOutput[i] = new ushort[num2];
				MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, solution.lastOutput[i], ref solution.isValid);
			}
			return solution;
		}

		/// <summary>
		/// For example, input [5, 7], where 7 has index 1 and lastOutput[1] is [8, 9], yields [5,
		/// 8, 9]. An empty sequence removes the value, and without a PathList the input is returned
		/// as is.
		/// </summary>
		internal override ushort[] UncheckToolbar(params ushort[] valuesEnabled)
		{
			System.Collections.Generic.List<ushort> nums = new System.Collections.Generic.List<ushort>((int)valuesEnabled.Length);
			if (this.handlerCache != null)
			{
				for (int i = 0; i < (int)valuesEnabled.Length; i++)
				{
					int num = this.handlerCache.BatchBuildWindow(valuesEnabled[i]);
					if (num < 0 || num >= (int)this.lastOutput.Length)
					{
						nums.Add(valuesEnabled[i]);
					}
					else
					{
						nums.AddRange(this.lastOutput[num]);
					}
				}
				// The result is a new array, so the caller's array is not modified in either
				// branch.
				valuesEnabled = nums.ToArray();
			}
			return valuesEnabled;
		}

		public override string ToString()
		{
			return AssemblyDesigner.ViewDomain(131576);
		}
	}
}
