using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core.Fonts;
using PdfMatrix = MivaFen.Graphics.PdfMatrix;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Function rendering device.
	/// </summary>
	internal class FunctionProvider : PluginResolver
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionProvider" /> class.
		/// </summary>
		internal FunctionProvider()
		{
			// The store is taken from FormFactory.nodeID at construction, not passed in by the
			// caller.
			propStoreCollection = FormFactory.nodeID;
			matrix = new PdfMatrix();
			// The default bounds are the unit range 0 to 1 for each of two components, read as a
			// decode range.
			bounds = new double[4] { 0, 0, 1, 1 };

			functionStreams = new System.Collections.Generic.Dictionary<int, PdfStream>();

			// Holds one slot that starts empty.
			encodingRecords = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
		}

		/// <summary>
		/// Gets or sets the matrix.
		/// </summary>
		internal PdfMatrix DisposePlugin
		{
			get { return matrix; }
			set { matrix = value; }
		}

		/// <summary>
		/// Gets or sets the bounds.
		/// </summary>
		internal double[] CleanBitmap
		{
			get { return bounds; }
			set { bounds = value; }
		}

		/// <summary>
		/// Gets the encoding records.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReplaceOptions
		{
			get { return encodingRecords; }
		}

		/// <summary>
		/// Gets the indexed function stream.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>PdfStream.</returns>
		internal PdfStream ToggleFunction(int index)
		{
			PdfStream result = null;

			// An index with no stream read from the colour space gives null rather than throwing.
			if (functionStreams.ContainsKey(index))
			{
				result = functionStreams[index];
			}

			return result;
		}

		/// <summary>
		/// Maps the code 61440 to 0 and keeps all other codes.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns>The mapped code.</returns>
		internal override int DetachView(int code)
		{
			// Code 61440 is folded onto 0 and every other code passes through unchanged.
			if (code == 61440)
			{
				code = 0;
			}

			return code;
		}

		/// <summary>
		/// Returns no glyph.
		/// </summary>
		/// <param name="glyphIndex">Index of the glyph.</param>
		/// <param name="size">The size.</param>
		/// <param name="path">The path.</param>
		/// <returns>Always null.</returns>
		protected override GlyphDefinition ClearReference(int glyphIndex, double size, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			return null;
		}

		/// <summary>
		/// Returns no backend encoding.
		/// </summary>
		/// <param name="encoding">The encoding.</param>
		/// <returns>Always -1.</returns>
		internal override int ConnectDrive(string encoding)
		{
			return -1;
		}


		/// <summary>
		/// Fills the indexed function table.
		/// </summary>
		/// <param name="colorspace">The colorspace dictionary.</param>
		internal void ChangeTreeNode(PdfCosDictionary colorspace)
		{
			// The stream for slot i is stored under key i, so empty names leave gaps in the table.
			for (int i = 0; i < sessionMap.Length; i++)
			{
				if (sessionMap[i] != null)
				{
					var functionStream = colorspace[PaneStack.CloneDirectory(41059) + sessionMap[i]] as PdfCosStream;

					// Entries that are missing or are not streams are skipped, and any stream
					// already held for that index is kept.
					if (functionStream != null)
					{
						functionStreams[i] = functionStream.DecodedStream;
					}
				}
			}
		}


		private System.Collections.Generic.Dictionary<int, PdfStream> functionStreams;
		private PdfMatrix matrix;
		private double[] bounds;
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingRecords;
	}
}
