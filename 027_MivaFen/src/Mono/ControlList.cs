/*
 * Reads one rule record: a sequence of values that callers compare with their input, and a list of
 * int pairs they apply when it matches. ImageDesigner and TreeNodeStack build groups of these and
 * read them through OrderReference and ClearQueue.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ControlList : OtfTable
	{
		private ushort dataCollection;
		private int[] versionHeader;
		private int[] generatorToken;
		public ControlList()
		{ }

		internal int[] OrderReference
		{
			get
			{
				return this.versionHeader;
			}
		}

		internal int[] ClearQueue
		{
			get
			{
				return this.generatorToken;
			}
		}

		internal static ControlList RegisterStore(Stream rootPath)
		{
			ControlList rootLogLast = new ControlList();

			rootLogLast.dataCollection = ExtractProcess(rootPath, ref rootLogLast.isValid);
			ushort establishReconnect = ExtractProcess(rootPath, ref rootLogLast.isValid);

			// A zero count marks the record invalid, but reading goes on with an empty sequence.
			if (rootLogLast.dataCollection == 0)
			{
				rootLogLast.isValid = false;
			}

			// The stored count includes the leading element, which callers match through their own
			// lookup, so a count of 3 reads only 2 values.
			rootLogLast.versionHeader = new int[rootLogLast.dataCollection > 0 ? rootLogLast.dataCollection - 1 : 0];
			EnableForm(rootPath, rootLogLast.versionHeader, ref rootLogLast.isValid);

			// Two ints per entry: a position and an index, read in that order by callers.
			rootLogLast.generatorToken = new int[establishReconnect * 2];
			EnableForm(rootPath, rootLogLast.generatorToken, ref rootLogLast.isValid);

			return rootLogLast;
		}
	}
}
