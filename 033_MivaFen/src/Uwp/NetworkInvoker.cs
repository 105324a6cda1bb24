/*
 * Extends StreamTree so that one code can map to several characters. Single-character mappings go
 * to the base class. Longer ones are kept in a local dictionary that SortImage checks first.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	/// <summary>
	/// WinAnsi encoding.
	/// </summary>
	internal class NetworkInvoker : StreamTree
	{
		#region Fields

		/// <summary>
		/// Dictionary to store encoding.
		/// </summary>
		private Dictionary<int, char[]> _codeToUnicodeMap;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		internal NetworkInvoker() : base()
		{
			_codeToUnicodeMap = new Dictionary<int, char[]>();
			// Sets the inherited name field, which the SearchDrive property reads back.
			name = PdfPredefinedEncodingNames.WinAnsiExtEncoding;
		}

		#endregion Constructors

		#region Methods

		internal override void CleanServer(int code, string unicode)
		{
			// A one-character string is passed to the base. A two-character string such as "ff" is
			// stored here as a two-element char array.
			if (unicode.Length == 1)
			{
				base.CleanServer(code, unicode);
				return;
			}

			_codeToUnicodeMap[code] = unicode.ToCharArray();
		}

		internal override char[] SortImage(int code)
		{
			// A local entry is returned before the base class is consulted, so it takes precedence
			// for that code.
			if (_codeToUnicodeMap.ContainsKey(code))
			{
				return _codeToUnicodeMap[code];
			}

			return base.SortImage(code);
		}

		#endregion Methods
	}
}
