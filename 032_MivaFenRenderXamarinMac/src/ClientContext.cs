using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents a font whose glyphs are described by type 2 charstrings.
	/// </summary>
	class ClientContext : CommandSet
	{
		Dictionary<int, PdfStream> lockMap;

		PdfMatrix propStoreCollection;
		double[] nodeHandle;

		OtfEncodingRecordTable[] childKeywords;

		/// <summary>
		/// Initializes a new instance of the <see cref="ClientContext"/> class.
		/// </summary>
		internal ClientContext()
		{
			// Assigned before the other fields because the base class state is set here.
			containerSet = PartitionTree.dataList;

			propStoreCollection = new PdfMatrix();
			// Default font matrix values; callers replace the whole array through GenerateBuilder.
			nodeHandle = new double[] { 0, 0, 1, 1 };
			lockMap = new Dictionary<int, PdfStream>();
			childKeywords = new OtfEncodingRecordTable[1];
		}

		/// <summary>
		/// Gets or sets character space transformation matrix.
		/// </summary>
		internal PdfMatrix ClonePane
		{
			get
			{
				return propStoreCollection;
			}
			set
			{
				propStoreCollection = value;
			}
		}

		/// <summary>
		/// Gets or sets font matrix.
		/// </summary>
		internal double[] GenerateBuilder
		{
			get
			{
				return nodeHandle;
			}
			set
			{
				nodeHandle = value;
			}
		}

		/// <summary>
		/// Gets encodings associated with the font.
		/// </summary>
		internal override OtfEncodingRecordTable[] UpdateView
		{
			get
			{
				return childKeywords;
			}
		}

		/// <summary>
		/// gets specified local subroutine from current font.
		/// </summary>
		internal PdfStream AllocatePane(int index)
		{
			PdfStream localSubroutine = null;

			// Returns null when no subroutine is stored at the index instead of throwing.
			if (lockMap.ContainsKey(index))
			{
				localSubroutine = lockMap[index];
			}

			return localSubroutine;
		}

		/// <summary>
		/// Gets replacement glyph code.
		/// </summary>
		internal override int NavigatePartition(int glyphCode)
		{
			// Code 61440 is mapped to glyph 0; every other code is returned unchanged.
			if (glyphCode == 61440)
			{
				return 0;
			}

			return glyphCode;
		}

		/// <summary>
		/// Gets glyph outline.
		/// </summary>
		protected override GlyphDefinition DisableEmulator(int glyphCode, double setWidthAdvance, ExtensibleGraphicPath glyphOutline)
		{
			return null;
		}

		internal override int ClearDrive(string glyphName)
		{
			return -1;
		}

		internal void SelectAction(PdfCosDictionary subrs)
		{
			// Slot n of lockMap receives the stream found under the name built from entry n; null
			// entries and entries with no stream are skipped.
			for (int n = 0; n < nextKeywords.Length; n++)
			{
				if (nextKeywords[n] != null)
				{
					PdfCosStream item = (subrs[SolutionLayout.ReplaceView(1) + nextKeywords[n]] as PdfCosStream);

					if (item != null)
					{
						lockMap[n] = item.DecodedStream;
					}
				}
			}
		}
	}
}
