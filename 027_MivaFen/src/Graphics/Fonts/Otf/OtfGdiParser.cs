/*
 * Reads OpenType tables of a System.Drawing font through GDI. DisconnectFile creates a device
 * context, selects the font's HFONT into it, runs UncheckNode, and then deletes both handles.
 * GetTableData asks GDI for one table's bytes through that context. IsOtfTableAvailable wraps
 * those bytes in otfStream, and PrepareOtfTableRead reports that stream's length. The handles are
 * kept in fields, so table reads depend on the context that DisconnectFile sets up.
 */
using System.ComponentModel;
using System.Security;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfGdiParser : OtfParser
	{
		private System.Drawing.Font gdiFont;

		private System.IntPtr deviceContext;

		private System.IntPtr fontHandle;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfGdiParser(System.Drawing.Font gdiFont, int[] tableTags)
			: base(tableTags)
		{
			this.gdiFont = gdiFont;
		}

		internal OtfGdiParser(System.Drawing.Font gdiFont)
			: this(gdiFont, OtfParser.handlerID)
		{
		}

		[SecuritySafeCritical]
		internal override void DisconnectFile(PdfTrueTypeFontFeatures features)
		{
			try
			{
				deviceContext = OtfParser.CreateDC(MivaFen.Mono.ClientSettings.CloneDirectory(127009), null, null, System.IntPtr.Zero);
				fontHandle = this.gdiFont.ToHfont();
				OtfParser.SelectObject(deviceContext, fontHandle);
				UncheckNode(features);
			}
			finally
			{
				// Runs whether or not UncheckNode throws, so the HFONT from ToHfont and the DC are
				// released on every path.
				int deleteObjectResult = OtfParser.DeleteObject(fontHandle);

				int deleteDCResult = OtfParser.DeleteDC(deviceContext);
			}
		}

		/// <summary>
		/// Ignores tableTag and returns the length of the stream built by the latest
		/// IsOtfTableAvailable call, so that call must come first.
		/// </summary>
		protected override uint PrepareOtfTableRead(int tableTag)
		{
			return (uint)otfStream.Length;
		}

		protected override bool IsOtfTableAvailable(int tableTag)
		{
			byte[] tableData = GetTableData(tableTag);
			if (tableData == null)
			{
				return false;
			}
			otfStream = new System.IO.MemoryStream(tableData);
			return true;
		}

		/// <summary>
		/// Returns font OpenType data as byte array.
		/// </summary>
		/// <param name="tableTag">Font table for which data is requested.</param>
		/// <returns>Font OpenType data as byte array.</returns>
		[SecuritySafeCritical]
		private byte[] GetTableData(int tableTag)
		{
			int byte0 = tableTag & 0xFF;
			uint byte1 = ((uint)tableTag >> 8) & 0xFF;
			uint byte2 = ((uint)tableTag >> 16) & 0xFF;
			uint byte3 = ((uint)tableTag >> 24) & 0xFF;

			// Reverses the byte order of tableTag before handing it to GetFontData; for example,
			// 0x11223344 becomes 0x44332211.
			uint swappedTag = (uint)(byte0 << 24) + (byte1 << 16) + (byte2 << 8) + byte3;

			// With a null buffer and zero size, GetFontData returns the table's size, or
			// 0xFFFFFFFF (GDI_ERROR) when the table cannot be read, which leads to a null result.
			uint dataSize = OtfParser.GetFontData(deviceContext, swappedTag, 0, null, 0);

			if (dataSize != System.UInt32.MaxValue)
			{
				byte[] data = new byte[dataSize + 1];
				OtfParser.GetFontData(deviceContext, swappedTag, 0, data, dataSize);
				return data;
			}
			return null;
		}
	}
}
