/*
 * Acts as a font description whose glyph lookups yield nothing, while keeping a table of decoded
 * streams indexed by position. ChangeMenu fills that table from a COS dictionary using the
 * inherited parentWrapper names, and DeleteComponent reads it back, giving null for an index never
 * stored.
 */
#region Namespaces

using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

#endregion

namespace MivaFen.Render.Xamarin.Android
{
	internal class DomainLoader: TextFileEventArgs
	{
		#region Fields

		/// <summary>
		/// Keyed by the index into parentWrapper whose name matched a stream; an absent index means
		/// no stream was found for it.
		/// </summary>
		private Dictionary<int, PdfStream> dataPosition;

		#endregion

		#region Constructors

		internal DomainLoader()
		{
			lastSyncObject = ConfigStack.colorToken;
			ConnectPackage = new PdfMatrix();
			RemoveSelection = new double[] {0, 0, 1, 1};
			dataPosition = new Dictionary<int, PdfStream>();
			ReduceReference = new OtfEncodingRecordTable[1];
		}

		#endregion

		#region Internal Properties

		internal PdfMatrix ConnectPackage { get; set; }

		internal double[] RemoveSelection { get; set; }

		internal override OtfEncodingRecordTable[] ReduceReference { get; }

		#endregion

		#region Internal Methods

		internal PdfStream DeleteComponent(int uriLength)
		{
			PdfStream dataSource = null;
			if (dataPosition.ContainsKey(uriLength))
			{
				dataSource = dataPosition[uriLength];
			}
			return dataSource;
		}

		/// <summary>
		/// Maps the code 0xF000 to 0 and passes every other code through unchanged.
		/// </summary>
		internal override int OrderPane(int uriLength)
		{
		    if (uriLength == 0xF000)
		    {
		        uriLength = 0;
		    }
			return uriLength;
		}

		protected override GlyphDefinition RegisterAssembly(int uriLength, double width, ExtensibleGraphicPath streamID)
		{
			return null;
		}

		/// <summary>
		/// Ignores the name and reports -1, the not-found code.
		/// </summary>
		internal override int EnablePartition(string uriLength)
		{
			const int notFoundCharCode = -1;
			var charCode = notFoundCharCode;
			return charCode;
		}

		internal void ChangeMenu(MivaFen.Core.Cos.PdfCosDictionary uriLength)
		{
			for (var i = 0; i < parentWrapper.Length; i++)
			{
				var str = parentWrapper[i];
				if (str != null)
				{
                    // The key is NodeTree.ListMethod(1) followed by the name; entries that are not
                    // streams are skipped, so a value stored earlier at that index stays.
                    var cosStream = uriLength[NodeTree.ListMethod(1) + str] as MivaFen.Core.Cos.PdfCosStream;
					if (cosStream != null)
					{
						dataPosition[i] = cosStream.DecodedStream;
					}
				}
			}
		}

		#endregion
	}
}
