/*
 * Emulates a standard font as a Type0 composite font. The face index picks rows of PartitionTable,
 * CreateCosFontDictionary builds a Type0 dictionary with one CIDFontType2 descendant, and
 * InitializeMetrics reads that descendant's descriptor back into fontMetrics, so cosFont must be
 * set first. Widths are fixed per character, and the fitting, positioning and justification
 * methods all scale them by Size/1000.
 */
using System;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Win{
	/// <summary>
	/// This class represents a standard font emulated by a composite font built from static tables.
	/// </summary>
	internal class TemplateLayout : PdfFont
	{
		private ServerOptions db_version;
		/// <summary>
		/// Emulates a standard font using the tables from PartitionTable. 
		/// </summary>
		internal TemplateLayout(PdfStandardFontFace fontFace, double size)
		{
				// The face value is offset by 100 to get the table index; face value 105, for
				// example, gives index 5, which uses row 1 (5/4).
				int idx = (int) fontFace;
				db_version = (ServerOptions)(idx-100);
					
				this.Size = size;
				cosFont = CreateCosFontDictionary ();
				InitializeMetrics();
		}

		/// <summary>
		/// Emulates a standard font using the tables from PartitionTable.
		/// </summary>
		internal TemplateLayout(ServerOptions version, double size)
		{
				this.db_version = (ServerOptions)version;
				this.Size = size;
				cosFont = CreateCosFontDictionary ();
				InitializeMetrics();
		}

		/// <summary>
		/// Construct from existing dict.
		/// </summary>
		internal TemplateLayout(PdfCosDictionary dict){
				// Metrics come only from dict; db_version keeps its default, so IncreaseControl
				// reads row 0 unless DeleteMenu is assigned.
				this.cosFont = dict;
				InitializeMetrics();
		}

		///<summary>
		/// Get fixed standard font family face.
		///</summary>
		internal ServerOptions DeleteMenu
		{
				get
				{
						return db_version;
				}
				set
				{
						// The dictionary is rebuilt only on a real change; fontMetrics keeps the
						// values computed at construction.
						if (value != db_version) {
								db_version = value;
								cosFont = CreateCosFontDictionary ();
						}
				}
		}

		///<summary>
		/// Return single character width.
		///</summary>
		///<param name="charCode">Character to measure.</param>
		///<returns>Width in 1000 em space.</returns>
		public override double GetCharWidth(char charCode)
		{
				return GeneratePackage(charCode);
		}

		internal double GeneratePackage(char character)
		{
				// Units are 1000 per em: codes below 256 are half width, all others full width.
				return (character < 256) ? 500.0 : 1000;
		}

		private PdfCosDictionaryContainer CreateCosFontDictionary()
		{
				// reasonSet has one name per index, while the other tables share one row per four
				// indices, so idx/4 picks the row; idx 9 uses row 2.
				int idx = (int) db_version;
				int m0_idx = idx / 4;
		  
				PdfCosDictionary panoseDict = new PdfCosDictionary ();
				panoseDict[PdfNames.Panose] = new PdfCosString( PartitionTable.wrapperSet[m0_idx][3]);
				PdfCosDictionaryContainer fontDesc =  new PdfCosDictionaryContainer();
				fontDesc[PdfNames.Type] = PdfNames.FontDescriptor;
				fontDesc[PdfNames.FontName] = new PdfCosName (PartitionTable.reasonSet[idx]); 
				fontDesc[PdfNames.Flags] = new PdfCosNumber (PartitionTable.valuesSet[m0_idx]); 
				fontDesc[PdfNames.FontBBox] =  new ActivityService(PartitionTable.dataPosition[m0_idx]);
				fontDesc[PdfNames.ItalicAngle] =new PdfCosNumber(PartitionTable.messageMap[m0_idx][0]); 
				fontDesc[PdfNames.Ascent] =new PdfCosNumber(PartitionTable.messageMap[m0_idx][1]);
				fontDesc[PdfNames.Descent] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][2]);
				fontDesc[PdfNames.Leading] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][3]);
				fontDesc[PdfNames.CapHeight] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][4]);
				fontDesc[PdfNames.XHeight] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][5]);
				fontDesc[PdfNames.StemV] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][6]);
				fontDesc[PdfNames.StemH] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][7]);
				fontDesc[PdfNames.AvgWidth] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][8]);
				fontDesc[PdfNames.MaxWidth] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][9]);
				fontDesc[PdfNames.MissingWidth] = new PdfCosNumber(PartitionTable.messageMap[m0_idx][10]);
				fontDesc[PdfNames.Style] = panoseDict;
				
				PdfCosDictionary sysinfo = new PdfCosDictionary ();
				sysinfo[PdfNames.Registry] = new PdfCosString (PartitionTable.wrapperSet[m0_idx][0]); 
				sysinfo[PdfNames.Ordering] = new PdfCosString (PartitionTable.wrapperSet[m0_idx][1]); 
				sysinfo[PdfNames.Supplement] =  new ActivityService((PartitionTable.wrapperSet[m0_idx][2])); 
				
				PdfCosDictionaryContainer fontContent = new PdfCosDictionaryContainer();
				fontContent[PdfNames.Type] = PdfNames.Font;
				fontContent[PdfNames.Subtype] = PdfNames.CIDFontType2;
				fontContent[PdfNames.BaseFont] = new PdfCosName (PartitionTable.reasonSet[idx]);
				fontContent[PdfNames.CIDSystemInfo] = sysinfo;
				fontContent[PdfNames.FontDescriptor] = fontDesc;
				// The default width of 1000 matches GeneratePackage for codes 256 and up.
				fontContent[PdfNames.W] = new ActivityService(PartitionTable.containerHeader[m0_idx]);
				fontContent[PdfNames.DW] = new PdfCosNumber(1000);
				
				
				
				// The top-level font wraps the descendant in a one-element DescendantFonts array,
				// the path InitializeMetrics follows.
				PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer 
				{
						[PdfNames.Type] = PdfNames.Font,
						[PdfNames.Subtype] = PdfNames.Type0,
						[PdfNames.Encoding] = new PdfCosName (PartitionTable.queryID[m0_idx]),
						[PdfNames.BaseFont] = new PdfCosName (PartitionTable.reasonSet[idx]),
				};
				
				PdfCosArray df = new PdfCosArray ();
				df.Add (fontContent);
				dict[PdfNames.DescendantFonts] = df;
				return dict;
		}

		private void InitializeMetrics()
		{
				// A dictionary passed to the third constructor needs this same nesting, or
				// indexing a null result throws.
				PdfCosDictionary fontDict = ((this.CosFont [PdfNames.DescendantFonts] as PdfCosArray) [0] as PdfCosDictionary) [PdfNames.FontDescriptor] as PdfCosDictionary; 
				
				// The name is the CloneRegistry value with its first character dropped, passed
				// through ActionQueue.IncreaseStream.
				string name = ActionQueue.IncreaseStream(fontDict.CloneRegistry(Color.d_count, Color.h_count).Substring(1)); 
				
				PdfCosArray bbox = fontDict [PdfNames.FontBBox] as PdfCosArray;
				// CreateCosFontDictionary stores the box as an ActivityService text; it is split
				// on spaces and brackets, and only exactly four parts become a box.
				if(bbox == null)
				{
						ActivityService bboxName = fontDict [PdfNames.FontBBox] as ActivityService; 
						if(bboxName != null)
						{
								string[] parts = bboxName.ReplaceResource.Split(new char[]{' ','[',']'},StringSplitOptions.RemoveEmptyEntries);
								if(parts.Length == 4)
								{
										bbox = new PdfCosArray();
										double val = 0;
										for(int i = 0; i < parts.Length; i++)
										{
												// A part that fails to parse still adds an entry,
												// because TryParse sets val to 0.
												bool b = double.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val);
												bbox.Add(new PdfCosNumber(val));
										}
								}
						}
				}
				// Without a usable box the metrics fall back to 0 0 1000 1000.
				if(bbox == null)
						bbox = new PdfCosArray(new double[4]{0,0,1000,1000});
				
				double ascent = fontDict.UpdateMenu(Color.m_count, 0); 
				double descent = fontDict.UpdateMenu(Color.t_count, 0); 
				double leading = fontDict.UpdateMenu(Color.u_count, 0); 
				
				double capHeight = fontDict.UpdateMenu(Color.w_count, 0); 
				double xHeight = fontDict.UpdateMenu(Color.x_count, 0);
				double stemV = fontDict.UpdateMenu(Color.y_count, 0);
				double stemH = fontDict.UpdateMenu(Color.n_count, 0); 
				double avgWidth = fontDict.UpdateMenu(Color.p_count, 0); 
				double maxWidth = fontDict.UpdateMenu(Color.q_count, 0); 
				
				this.fontMetrics = new PdfFontMetrics (name,
				ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, bbox.ListPartition());
		}

		internal override double IncreaseControl
		{
				get
				{
						// Cap height comes from the table row; Size 12 with row 0's 718 gives
						// 12*718/1000 = 8.616.
						int m0_idx = (int) this.db_version / 4;
						double capHeight = PartitionTable.messageMap[m0_idx][4];
						return this.Size * capHeight / 1000;
				}
		}

		internal override double OrderOptions {
				get {
						return this.Size;
				}
		}

		internal override bool ListFile {
				get {
						return false;
				}
		}

		/// <summary>
		/// Adds up widths until the next character would exceed width or a line break is met, then
		/// returns the characters the line takes; Size 10, width 12, "abc": a and b add 5 each, c
		/// would reach 15, so the result is 2.
		/// </summary>
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
				int len = text.Length;
				int i = 0;
				int lastFitted = 0;
				int lastSpace = 0;
				int lastNewLine = -1;
				
				double length = 0;
				
				int result = 0;
				
				char[] seps = new char[]{' ','\r','\n'};
				while(i < len)
				{
						// After a break this equals i; after the whole text fits it is len - 1.
						lastFitted = i;
						if(text[i] == ' ')
						{
								lastSpace = i;
						}
						if(text[i] == '\r' || text[i] == '\n')
						{
								lastNewLine = i;
								break;
						}
						double ext = this.GetCharWidth(text[i])*this.Size/1000.0;
						if(length + ext> width)
								break;
						length += ext;
						i++;
				}
				
				// A line break is included in the line, so a break at the very start returns 1.
				if(lastNewLine == i)
				{
						result = lastNewLine + 1;
				}
				else if((lastFitted == i && i > 0) || i == len)
				{
						// Covers an overflow after at least one fitted character, or the whole
						// text fitting; empty text gives 0.
						result = i;
				}
				else if(lastFitted == 0)
				{
						// The first character is already too wide, so the line runs to the first
						// space or line break and includes it, or to the end; width 3, Size 10,
						// "ab cd" gives 3.
						if(lastSpace == 0)
						{
								int ind = text.IndexOfAny(seps, lastSpace);
								if(ind == -1)
										result = text.Length;
								else
										result = ind + 1;
						}
						else result = lastSpace + 1;
				}
				else
				{
						result = lastFitted + 1;
				}
				
				return result;
    }

		/// <summary>
		/// Writes a high byte and a low byte per character using Font.a_count, between
		/// Localizer.c_count and Localizer.e_count. With distance, distance[0] is the start
		/// position and each later entry is the wanted position of that character.
		/// </summary>
		internal override byte[] ResolveConfig(PdfEncoding encoding, string text, double[] distance, bool horInfo)
		{
				if (distance == null || distance.Length == 0) {
						var sb = new System.Text.StringBuilder (Localizer.c_count);
						for (int i = 0; i < text.Length; i++) {
								int num = text [i];
								sb.AppendFormat (CultureInfo.InvariantCulture, Font.a_count, (num >> 8) & 255, num & 255);
						}
						sb.Append (Localizer.e_count);
						return encoding.OrderOptions (sb.ToString ());
				} else {
						var sb = new System.Text.StringBuilder ();
						sb.Append(Localizer.c_count);
						
						double m0 = distance [0];
						
						double previousExtent = 0;
						for (int i = 0; i < text.Length; i++) {
								// Characters past the end of distance keep their natural advance.
								if (i > 0 && i < distance.Length) {
										previousExtent = Size * GetCharWidth(text[i - 1])/1000;
										double interval = distance[i];
										// NaN means no wanted position, so the natural advance is
										// used and nothing is emitted.
										if(double.IsNaN(interval))
												interval = m0 + previousExtent;
										else
										{
												sb.Append (Localizer.e_count);
												// The extra gap in em units, negated; Size 10,
												// previous extent 5, m0 0, distance 7 gives
												// -(7-0-5)*1000/10 = -200.
												double interval0 = -(interval - m0 - previousExtent)* 1000.0 / Size;
												sb.AppendFormat (CultureInfo.InvariantCulture, Font.b_count, interval0);
												sb.Append (Localizer.c_count);
										}
										// Each position is measured from the previous one, not
										// from distance[0].
										m0 = interval;
								}
								int num = text [i];
								sb.AppendFormat (CultureInfo.InvariantCulture, Font.a_count, (num >> 8) & 255, num & 255);
						}
						sb.Append (Localizer.e_count);
						return encoding.OrderOptions (sb.ToString ());
				}
		}

		internal override byte[] FormatDisk(string seq, double width, bool horInfo)
		{
				int spaceCount = 0;
				for (int i = 0; i < seq.Length; i++) {
						if (seq [i] == ' ')
								spaceCount++;
				}
				string wordSpace = "";
				if (spaceCount > 0) {
						// The leftover width is spread over the spaces; width 100,
						// ResolveTeltanex(seq) 80, 4 spaces, Size 10 gives 1000*20/4/10 = 500.
						var charSpacing = 1000 * (width - ResolveTeltanex(seq)) / spaceCount / Size;
						wordSpace = string.Format (CultureInfo.InvariantCulture, Localizer.f_count, charSpacing);
				}
				
				var sb = new System.Text.StringBuilder (Localizer.c_count);
				for (int i = 0; i < seq.Length; i++) {
						if (seq [i] == ' ') {
								// The spacing text goes before each space, inside the segment.
								sb.Append (wordSpace);
						}
						int num = seq [i];
						sb.AppendFormat (CultureInfo.InvariantCulture, Font.a_count, (num >> 8) & 255, num & 255);
				}
				sb.Append (Localizer.e_count); //2 bytes per character
				return EditorEditor.ResolveTeltanex.OrderOptions (sb.ToString ());
		}
	}
}
