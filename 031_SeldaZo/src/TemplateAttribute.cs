/*
 * Subclass of AspectOptions that holds a matrix, a four-value bounds array and a map from integer
 * codes to decoded PDF streams. ChangeTreeNode fills the map from a Cos dictionary, and
 * IncreaseForm reads it by code, so a lookup before that call returns null. Its overrides give
 * fixed answers: null glyph definitions, -1 for any name, and each code returned as is except
 * 0xF000, which becomes 0.
 */
using System;
using System.Windows.Media;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering;
namespace SeldaZo
{
	internal class TemplateAttribute : AspectOptions
	{
		#region Private Fields

		/// <summary>
		/// Keyed by position in managerPosition; written only by ChangeTreeNode.
		/// </summary>
		private System.Collections.Generic.Dictionary<System.Int32, MivaFen.Core.PdfStream> formStreams;
		private MivaFen.Graphics.PdfMatrix matrix;
		private System.Double[] bounds;
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingTables;

		#endregion Private Fields

		#region Internal Constructors

		internal TemplateAttribute()
		{
			this.nameAvailable = ConfigList.activeSession;
			this.matrix = new MivaFen.Graphics.PdfMatrix();
			this.bounds = new double[] { 0d, 0d, 1d, 1d };
			this.formStreams = new System.Collections.Generic.Dictionary<System.Int32, MivaFen.Core.PdfStream>();
			// Holds a single null slot; ExtractStore returns this same array instance.
			this.encodingTables= new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
		}

		#endregion Internal Constructors

		#region Internal Properties

		internal MivaFen.Graphics.PdfMatrix EditServer
		{
			get
			{
				return this.matrix;
			}
			set
			{
				this.matrix = value;
			}
		}

		internal System.Double[] QuoteImage
		{
			get
			{
				return this.bounds; 
			}
			set
			{
				this.bounds = value;
			}
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ExtractStore
		{
			get
			{ 
				return this.encodingTables;  
			}
		}

		#endregion Internal Properties

		#region Internal Methods

		internal MivaFen.Core.PdfStream IncreaseForm(System.Int32 code)
		{
			MivaFen.Core.PdfStream stream = null;

			if (this.formStreams.ContainsKey(code))
			{
				stream = this.formStreams[code];
			}

			return stream;
		}

		/// <summary>
		/// For example, 0xF000 gives 0 and 0x41 gives 0x41.
		/// </summary>
		internal override System.Int32 ExitAction(System.Int32 code)
		{
			if (code == 0xF000)
			{
				code = 0;
			} 

			return code;
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition RegisterStream(System.Int32 code, System.Double size, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override System.Int32 RegisterMethod(System.String name)
		{ 
			return -1; 
		}

		internal void ChangeTreeNode(MivaFen.Core.Cos.PdfCosDictionary dictionary)
		{
			for (System.Int32 index = 0; index < this.managerPosition.Length; index++)
			{
				if (this.managerPosition[index] != null)
				{
					// An entry that is not a PdfCosStream becomes null through as and is skipped.
					MivaFen.Core.Cos.PdfCosStream stream = dictionary[StubSettings.RegisterTemplate(1) + this.managerPosition[index]] as MivaFen.Core.Cos.PdfCosStream;

					if (stream != null)
					{
						// A repeated call overwrites matching indexes but keeps streams stored
						// earlier for indexes that are now null or unresolved.
						this.formStreams[index] = stream.DecodedStream;
					}
				}
			}
		}

		#endregion Internal Methods
	}
}
