/*
 * An encoding whose overrides do nothing. Mappings are discarded, lookups return -1 or null, and
 * conversions return null or zero.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Symbol encoding.
	/// </summary>
	internal class SymbolStream : PdfEncoding
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public SymbolStream()
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Mappings are dropped, so SortImage never finds a code added here.
		/// </summary>
		internal override void CleanServer(int code, string unicode)
		{
		}

		internal override int ReduceComponent(char unicode)
		{
			return -1;
		}

		internal override char[] SortImage(int code)
		{
			return null;
		}

		internal override byte[] UncheckAssembly(string text)
		{
			return null;
		}

		/// <summary>
		/// Returns zero and writes nothing into the byte array.
		/// </summary>
		internal override int UncheckAssembly(string text, byte[] bytes, int index)
		{
			return 0;
		}

		internal override string RebuildAssembly(byte[] bytes, int index, int count)
		{
			return null;
		}

		#endregion Methods
	}
}
