/*
 * Font object whose glyph data comes from PDF streams rather than OpenType tables. It starts with
 * a default PdfMatrix, a four-value array {0, 0, 1, 1} and an empty map from index to stream.
 * InsertAspect fills that map from a PDF dictionary, and DisconnectTeltanex reads it back. The
 * glyph-outline and glyph-name overrides return null and -1.
 */
namespace MivaFen.Render.Win
{
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;


	class StreamConverter : DirectoryToken
	{
		/// <summary>
		/// Keyed by the position in wrapperHandle whose name found a stream, filled only by
		/// InsertAspect.
		/// </summary>
		private Dictionary<int, PdfStream> cancelPosition;
		private PdfMatrix wrapperEnabled;
		private double[] timerInitialized;
		private OtfEncodingRecordTable[] cancelAvailable;


		internal StreamConverter()
		{
			this.currentQuery = PathStream.childCategory;
			this.wrapperEnabled = new PdfMatrix();
			this.timerInitialized = new double[] { 0, 0, 1, 1 };
			this.cancelPosition = new Dictionary<int, PdfStream>();
			// This array holds one element, and that element stays null.
			this.cancelAvailable = new OtfEncodingRecordTable[1];
		}


		internal PdfMatrix RegisterAssistant
		{
			get
			{
				return this.wrapperEnabled;
			}
			set
			{
				this.wrapperEnabled = value;
			}
		}


		internal double[] ConnectTemplate
		{
			get
			{
				return this.timerInitialized;
			}
			set
			{
				this.timerInitialized = value;
			}
		}


		override internal OtfEncodingRecordTable[] IncreaseQueue
		{
			get
			{
				return this.cancelAvailable;
			}
		}


		internal PdfStream DisconnectTeltanex(int captionLength)
		{
			PdfStream stream = null;
			if (this.cancelPosition.ContainsKey(captionLength))
			{
				stream = this.cancelPosition[captionLength];
			}

			// Returns null when InsertAspect stored nothing for the index.
			return stream;
		}


		/// <summary>
		/// Maps 0xF000 to 0 and returns every other code unchanged. For example, 0xF041 stays
		/// 0xF041.
		/// </summary>
		override internal int SplitMethod(int captionLength)
		{
			if (captionLength == 0xF000)
			{
				captionLength = 0x000;
			}

			return captionLength;
		}


		override protected GlyphDefinition SelectTextFile(int captionLength, double previousUrl, ExtensibleGraphicPath childCancel)
		{
			return null;
		}


		override internal int GenerateAction(string captionLength)
		{
			return -1;
		}


		/// <summary>
		/// For each non-null name in wrapperHandle, it looks up the fixed prefix plus that name.
		/// Only entries that are PdfCosStream are kept, as decoded streams. Later calls overwrite
		/// earlier entries at the same index.
		/// </summary>
		internal void InsertAspect(PdfCosDictionary captionLength)
		{
			for (int i = 0; i < this.wrapperHandle.Length; i++)
			{
				if (this.wrapperHandle[i] != null)
				{
					PdfCosStream cosStream = captionLength[ActivityQueue.FindBitmap(42022) + this.wrapperHandle[i]] as PdfCosStream;
					if (cosStream != null)
					{
						this.cancelPosition[i] = cosStream.DecodedStream;
					}
				}
			}
		}
	}
}
