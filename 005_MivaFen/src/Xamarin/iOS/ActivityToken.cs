/*
 * Builds a QR code bitmap from text or bytes with a margin around it. The convenience overloads
 * turn the public error-correction level and character set into a hints dictionary. They pass
 * width and height 1 to the general overloads, which read the correction level back from the
 * hints, encode through ContextManager.DeployResource into a fresh ToolbarInvoker, and hand it to
 * RenderResult. RenderResult scales each code cell to a square block and pads the rest of the
 * bitmap with -1.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	/// <exclude/>
	internal sealed class ActivityToken
	{
		private const int QuietZoneSize = 4;

		internal BitmapProvider CheckConnection(string text, PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel, PdfQrBarcodeCharacterSet characterSet, int left, int right, int top, int bottom)
		{
			// This is the default for any level other than M, Q or H.
			ClientHelper errorCorrection = ClientHelper.uriCollection;
			switch (errorCorrectionLevel)
			{
				case PdfQrBarcodeErrorCorrectionLevel.M:
					errorCorrection = ClientHelper.containerCache;
					break;
				case PdfQrBarcodeErrorCorrectionLevel.Q:
					errorCorrection = ClientHelper.filterInitialized;
					break;
				case PdfQrBarcodeErrorCorrectionLevel.H:
					errorCorrection = ClientHelper.nextVersion;
					break;
			}

			// This is the character set name used when characterSet matches none of the cases
			// below.
			string characterSetName = ComponentService.CheckConnection(79441);

			switch (characterSet)
			{
				case PdfQrBarcodeCharacterSet.Cp437:
					characterSetName = ComponentService.CheckConnection(79411);
					break;
				case PdfQrBarcodeCharacterSet.ShiftJIS:
					characterSetName = ComponentService.CheckConnection(80055);
					break;
				case PdfQrBarcodeCharacterSet.ISO88591:
					characterSetName = ComponentService.CheckConnection(79441);
					break;

			}

			var dictionary = new Dictionary<TemplateAttribute, object>();
			dictionary[TemplateAttribute.containerCache] = characterSetName;
			dictionary[TemplateAttribute.uriCollection] = errorCorrection;

			// With width and height of 1, RenderResult takes the bitmap size from the code plus
			// margins, so each module is one cell.
			return this.CheckConnection(text, 1, 1, dictionary, left, right, top, bottom);
		}

		internal BitmapProvider CheckConnection(byte[] data, PdfQrBarcodeErrorCorrectionLevel errorCorrectionLevel, int left, int right, int top, int bottom)
		{
			ClientHelper errorCorrection = ClientHelper.uriCollection;
			switch (errorCorrectionLevel)
			{
				case PdfQrBarcodeErrorCorrectionLevel.M:
					errorCorrection = ClientHelper.containerCache;
					break;
				case PdfQrBarcodeErrorCorrectionLevel.Q:
					errorCorrection = ClientHelper.filterInitialized;
					break;
				case PdfQrBarcodeErrorCorrectionLevel.H:
					errorCorrection = ClientHelper.nextVersion;
					break;
			}

			var dictionary = new Dictionary<TemplateAttribute, object>();
			dictionary[TemplateAttribute.uriCollection] = errorCorrection;

			return this.CheckConnection(data, 1, 1, dictionary, left, right, top, bottom);
		}

		/// <summary>
		/// There is no empty check on data here, unlike the text overload.
		/// </summary>
		internal BitmapProvider CheckConnection(byte[] data, int width, int height, IDictionary<TemplateAttribute, object> hints, int left, int right, int top, int bottom)
		{
			ClientHelper errorCorrection = ClientHelper.uriCollection;

			// When hints is null or has no correction entry, the default level is used; the hints
			// still go to the encoder as given.
			if (hints != null)
			{
				if (hints.ContainsKey(TemplateAttribute.uriCollection))
				{
					errorCorrection = (ClientHelper)hints[TemplateAttribute.uriCollection];
				}
			}


			var encoder = new ToolbarInvoker();
			ContextManager.DeployResource(data, errorCorrection, hints, encoder);

			return RenderResult(encoder, width, height, left, right, top, bottom);
		}

		internal BitmapProvider CheckConnection(string text, int width, int height, int left, int right, int top, int bottom)
		{
			return this.CheckConnection(text, width, height, null, left, right, top, bottom);
		}

		internal BitmapProvider CheckConnection(string text, int width, int height, IDictionary<TemplateAttribute, object> hints, int left, int right, int top, int bottom)
		{
			// An empty string also raises ArgumentNullException, not only null.
			if (text == null || text.Length == 0)
			{
				throw new ArgumentNullException(ComponentService.CheckConnection(81147));
			}

			ClientHelper errorCorrection = ClientHelper.uriCollection;

			if (hints != null)
			{
				if (hints.ContainsKey(TemplateAttribute.uriCollection))
				{
					errorCorrection = (ClientHelper)hints[TemplateAttribute.uriCollection];
				}
			}


			var encoder = new ToolbarInvoker();
			ContextManager.DeployResource(text, errorCorrection, hints, encoder);

			return RenderResult(encoder, width, height, left, right, top, bottom);
		}


		private static BitmapProvider RenderResult(ToolbarInvoker encoder, int width, int height, int left, int right, int top, int bottom)
		{
			// Negative margins are clamped to zero so the bitmap can never be narrower than the
			// code.
			if (left < 0)
			{
				left = 0;
			}

			if (right < 0)
			{
				right = 0;
			}

			if (top < 0)
			{
				top = 0;
			}

			if (bottom < 0)
			{
				bottom = 0;
			}

			BitmapProvider code = encoder.JoinCommand();

			// d0 is the column count of the encoded matrix (indexed as code2[row][column]) and d1
			// is its row count.
			int d0 = code.ClearClient();
			int d1 = code.DeployResource();

			int w = d0 + left + right;
			int h = d1 + top + bottom;

			int finalW = Math.Max(width, w);
			int finalH = Math.Max(height, h);

			// Integer division gives a whole-cell scale; for example d0 = 21, left = right = 4 and
			// width = 100 gives w = 29, finalW = 100 and module = 100 / 29 = 3. Margins are not
			// scaled by module.
			int module = Math.Min(finalW / w, finalH / h);

			int offX = left;
			int offY = top;

			BitmapProvider dataMatrix = new BitmapProvider(finalW, finalH);
			sbyte[][] matrix = dataMatrix.OpenStream();
			// A single row buffer is built per code row and reused.
			sbyte[] line = new sbyte[finalW];

			// top
			for (int i = 0; i < offY; ++i)
			{
				ActivityToken.FillRow(matrix[i], -1);
			}
			// middle
			sbyte[][] code2 = code.OpenStream();
			for (int i = 0; i < d1; ++i)
			{
				// left
				for (int j = 0; j < offX; ++j)
				{
					line[j] = -1;
				}

				int offset = offX;

				// data
				for (int j = 0; j < d0; ++j)
				{
					// Cells equal to 1 become 0 and all other cells become -1, the same value as
					// the padding.
					sbyte color = code2[i][j] == 1 ? (sbyte)0 : (sbyte)-1;
					for (int k = 0; k < module; ++k)
					{
						line[offset + k] = color;
					}

					offset += module;
				}

				// right
				offset = offX + d0 * module;
				// The right padding fills from the end of the scaled data to finalW, taking up any
				// width left over by rounding down the module.
				for (int j = offset; j < finalW; ++j)
				{
					line[j] = -1;
				}

				// Code row i occupies bitmap rows offY + i * module through offY + i * module +
				// module - 1.
				offset = offY + i * module;
				for (int j = 0; j < module; ++j)
				{
					// Array.Copy copies the values, so each bitmap row gets its own copy and the
					// buffer can be overwritten for the next code row.
					System.Array.Copy(line, 0, matrix[offset + j], 0, finalW);
				}
			}
			// bottom
			for (int i = offY + d1 * module; i < finalH; ++i)
			{
				ActivityToken.FillRow(matrix[i], -1);
			}

			return dataMatrix;
		}

		private static void FillRow(sbyte[] row, sbyte value)
		{
			for (int i = 0; i < row.Length; ++i)
			{
				row[i] = value;
			}
		}
	}
}
