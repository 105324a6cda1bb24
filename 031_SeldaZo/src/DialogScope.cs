/*
 * Holds font state for a DomainToken subclass: a matrix, a box that defaults to 0,0,1,1, and
 * decoded streams keyed by index. SelectPane loads the streams from a COS dictionary, and
 * PrintSolution hands them out. The overrides return null from RegisterForm, -1 from
 * ResolveRegistry, and a single unset encoding-table slot.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal class DialogScope : DomainToken
	{
		/// <summary>
		/// Decoded streams filled by SelectPane; an index whose dictionary entry was missing has no
		/// key here.
		/// </summary>
		private Dictionary<int, PdfStream> _streams;

		private PdfMatrix _matrix;

		private double[] _box;

		private OtfEncodingRecordTable[] _encodingTables;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal DialogScope()
		{
			propStoreToken = ActivityResolver.managerDisposed;
			_matrix = new PdfMatrix();
			_box = new double[4] { 0, 0, 1, 1 };
			
			this._streams = new Dictionary<int, PdfStream>();
			// One-element array whose entry stays null in this class.
			_encodingTables = new OtfEncodingRecordTable[1];
		}

		/// <summary>
		/// Gets or sets the matrix that transforms font glyphdefinition.
		/// </summary>
		internal PdfMatrix Disconnect
		{
			get { return _matrix; }
			set { _matrix = value; }
		}

		internal double[] FormatWindow
		{
			get { return _box; }
			set { _box = value; }
		}

		/// <summary>
		/// Gets the encoding tables.
		/// </summary>
		internal override OtfEncodingRecordTable[] ExtractControl
		{
			get { return _encodingTables; }
		}

		/// <summary>
		/// Gets the stream stored for the specified index.
		/// </summary>
		internal PdfStream PrintSolution(int index)
		{
			PdfStream retVal = null;


			if (_streams.ContainsKey(index))
			{
				retVal = _streams[index];
			}


			return retVal;
		}

		internal override int TestSymbol(int code)
		{
			// Code 61440 maps to 0; every other code passes through unchanged.
			if (code == 61440)
			{
				code = 0;
			}

			return code;
		}

		protected override GlyphDefinition RegisterForm(int code, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int ResolveRegistry(string name)
		{
			int retVal = -1;
			return retVal;
		}

		internal void SelectPane(PdfCosDictionary dictionary)
		{
			for (int i = 0; i < wrapperAvailable.Length; i++)
			{
				if (wrapperAvailable[i] != null)
				{
					// The key is RebuildConfig(1) followed by the entry's name. Missing entries,
					// or entries that are not a PdfCosStream, are skipped, and a later call
					// overwrites a stream stored earlier at the same index.
					PdfCosStream stream = dictionary[ProcessEditor.RebuildConfig(1) + wrapperAvailable[i]] as PdfCosStream;
					if (stream != null)
					{
						_streams[i] = stream.DecodedStream;
					}
				}
			}
		}
	}
}
