/*
 * Implements every PdfEncoding member as a no-op. Mappings passed to ResolveConfig are discarded,
 * so each lookup finds nothing: NavigateMemory gives -1, the char-array, byte-array and string
 * members give null, and the three-argument OrderOptions gives 0.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents an encoding that maps no characters.
	/// </summary>
	internal class SelectionCollection : PdfEncoding
	{
		public SelectionCollection()
		{
		}

		#region EncodingBase class methods implementation

		internal override void ResolveConfig(int reasonSet, string wrapperSet)
		{
		}

		internal override int NavigateMemory(char reasonSet)
		{
			return -1;
		}

		internal override char[] IncreaseControl(int reasonSet)
		{
			return null;
		}

		internal override byte[] OrderOptions(string reasonSet)
		{
			return null;
		}

		internal override int OrderOptions(string reasonSet, byte[] wrapperSet, int queryID)
		{
			return 0;
		}

		internal override string ListFile(byte[] reasonSet, int wrapperSet, int queryID)
		{
			return null;
		}

		#endregion
	}
}
