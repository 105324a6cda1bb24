using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Services;
using System.ComponentModel;
using System.Globalization;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents object implementing OpenType fonts.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class OtfFont
	{
		private PdfTrueTypeFontFeatures features;
		private Dictionary<int, OtfTable> tables = new Dictionary<int, OtfTable>();

		private OtfMaxpTable maxpTable;

		private OtfHmtxTable hmtxTable;

		private OtfCmapTable cmapTable;

		private OtfHeadTable headTable;

		private OtfHheaTable hheaTable;

		private OtfOS2Table os2Table;

		private OtfPostTable postTable;

		internal OtfFont()
		{
		}

		internal PdfTrueTypeFontFeatures Features
		{
			get
			{
				return this.features;
			}
			set
			{
				this.features = value;
			}
		}

		internal Dictionary<int, OtfTable> Tables
		{
			get
			{
				return this.tables;
			}
			set
			{
				this.tables = value;
			}
		}

		/// <summary>
		/// Gets maxp table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfMaxpTable MaxpTable
		{
			get { return this.maxpTable; }
			internal set { this.maxpTable = value; }
		}

		/// <summary>
		/// Gets Hmtx table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHmtxTable HmtxTable
		{
			get { return this.hmtxTable; }
			internal set { this.hmtxTable = value; }
		}

		/// <summary>
		/// Gets CMAP table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfCmapTable CmapTable
		{
			get { return this.cmapTable; }
			internal set { this.cmapTable = value; }
		}

		/// <summary>
		/// Gets Head table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHeadTable HeadTable
		{
			get { return this.headTable; }
			internal set { this.headTable = value; }
		}

		/// <summary>
		/// Gets Hhea table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfHheaTable HheaTable
		{
			get { return this.hheaTable; }
			internal set { this.hheaTable = value; }
		}

		/// <summary>
		/// Gets OS/2 table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfOS2Table Os2Table
		{
			get { return this.os2Table; }
			internal set { this.os2Table = value; }
		}

		/// <summary>
		/// Gets Post table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfPostTable PostTable
		{
			get { return this.postTable; }
			internal set { this.postTable = value; }
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfTable GetFontTable(int tableTag)
		{
			OtfTable table = null;
			bool isTable = this.tables.TryGetValue(tableTag, out table);

			return table;
		}
	}
}
