/*
 * Reads font metrics in AFM text form and also holds two text-layout helpers. ConnectPlugin moves
 * through four stages that must come in order: the StartFontMetrics first line, header lines up to
 * StartCharMetrics, per-character lines up to EndCharMetrics, and a scan for EndFontMetrics. A
 * missing stage throws. Header values, per-code widths and summary figures go into one
 * DialogInvoker. StoreStack is a line that appends items but reverses each run whose
 * IncreaseXmlFile is non-zero, and DialogHelper only declares fields.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class ToolbarDesigner
	{
		public ToolbarDesigner()
		{
		}

		internal static DialogInvoker ConnectPlugin(Stream afmFileStream)
		{
			StreamReader sr = new StreamReader(afmFileStream, Encoding.UTF8);
			string line = sr.ReadLine();

			if (line == null)
				throw new Exception("The AFM stream is empty.");
			if (!line.StartsWith("StartFontMetrics"))
				throw new Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");

			DialogInvoker aobj = new DialogInvoker();

			bool csf = false;

			// The loop ends either at StartCharMetrics or at the end of the stream, and the csf
			// check after it tells the two apart.
			do
			{
				line = sr.ReadLine();
				if (line == null)
					break;

				// Only lines with a key and at least one value are used, and only the first word
				// of a value is kept, so "FullName Times Roman" stores "Times".
				string[] kp = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				if (kp.Length > 1)
				{
					switch (kp[0])
					{
						case "FontName":
							aobj.ConnectOptions = kp[1];
							break;

						case "FullName":
							aobj.QuoteMemory = kp[1];
							break;

						case "FamilyName":
							aobj.ClearBitmap = kp[1];
							break;

						case "Weight":
							aobj.JoinRegistry = kp[1];
							break;

						case "EncodingScheme":
							aobj.ViewBuilder = kp[1];
							break;

						case "FontBBox":
							// FontBBox needs four numbers after the key; fewer makes the indexing
							// throw. Numbers are parsed with the invariant culture.
							aobj.EnableAspect = new double[] { double.Parse(kp[1], CultureInfo.InvariantCulture), double.Parse(kp[2], CultureInfo.InvariantCulture), double.Parse(kp[3], CultureInfo.InvariantCulture), double.Parse(kp[4], CultureInfo.InvariantCulture) };
							break;

						case "CharacterSet":
							aobj.PublishTemplate = kp[1];
							break;

						case "XHeight":
							aobj.SortBookmark = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "Ascender":
							aobj.QuotePlugin = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "Descender":
							aobj.SearchMenuItem = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "CapHeight":
							aobj.InsertPackage = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "StdHW":
							aobj.PublishPage = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "StdVW":
							aobj.InsertStub = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "UnderlinePosition":
							aobj.PublishPlugin = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "UnderlineThickness":
							aobj.LoadActivity = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "ItalicAngle":
							aobj.CheckNode = double.Parse(kp[1], CultureInfo.InvariantCulture);
							break;

						case "IsFixedPitch":
							// Any value other than exactly "true" gives false.
							aobj.CopyPane = (kp[1] == "true");
							break;

						// StartCharMetrics is seen only when a count follows it, because the
						// length test drops a key standing alone.
						case "StartCharMetrics":
							csf = true;
							break;
					}
				}
			}
			while (!csf);

			if (!csf)
				throw new Exception("The StartCharMetrics section is missing in AFM stream.");

			bool ecm = false;

			// Summary values: wws is the width of code 32, mc the lowest code seen (starting at
			// 999), xc the highest (starting at 0), and w the largest width.
			double wws = 0;
			double w = 0;
			int mc = 999;
			int xc = 0;

			while (true)
			{
				line = sr.ReadLine();
				if (line == null)
					break;

				if (line.StartsWith("EndCharMetrics"))
				{
					ecm = true;
					break;
				}

				// Character lines split on spaces and semicolons, so "C 65 ; WX 722 ; N A ;" gives
				// C, 65, WX, 722, N, A. Scanning stops after WX, so later fields are not read.
				string[] ws = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

				int c = 0;

				for (int i = 0; i < ws.Length; i++)
				{
					bool isw = false;

					switch (ws[i])
					{
						case "C":
							c = int.Parse(ws[i + 1]);
							break;

						case "WX":
							// A code of -1 stores no width and is also left out of the summary
							// below.
							if (c >= 0)
								aobj.EditBitmap[c] = double.Parse(ws[i + 1], CultureInfo.InvariantCulture);
							isw = true;
							break;
					}

					if (isw)
						break;
				}

				// For codes 32 to 126 this ends with mc 32, xc 126, wws set to the width of code
				// 32, and w set to the widest glyph.
				if (c != -1)
				{
					if (c == 32)
					{
						wws = aobj.EditBitmap[c];
					}
					if (c < mc)
					{
						mc = c;
					}
					if (c > xc)
					{
						xc = c;
					}
					if (aobj.EditBitmap[c] > w)
					{
						w = aobj.EditBitmap[c];
					}
				}
			}

			aobj.UpdateControl = wws;
			aobj.TogglePackage = mc;
			aobj.TestForm = xc;
			aobj.EditDisk = w;

			if (!ecm)
				throw new Exception("The EndCharMetrics section is missing in AFM stream.");

			bool efm = false;
			// Every line between EndCharMetrics and EndFontMetrics is skipped without being read.
			while ((line = sr.ReadLine()) != null)
			{
				if (line.StartsWith("EndFontMetrics"))
				{
					efm = true;
					break;
				}
			}

			if (!efm)
				throw new Exception("The EndFontMetrics section is missing in AFM stream.");

			return aobj;
		}
	}

	internal class DialogHelper
	{
		internal ushort keywordsToken;

		internal byte[] idInitialized;

		internal ushort pathAvailable;

		internal ushort handler;

		internal ushort nodeMap;

		internal ushort wrapperAvailable;

		internal short childGenerator;

		internal short filterCollection;

		internal short optionsList;

		internal short rootCategory;

		internal short messageEnabled;

		internal short dataLength;

		internal short firstLine;

		public DialogHelper()
		{
		}
	}

	internal class StoreStack : XmlFileSerializer
	{
		#region Constructors

		internal StoreStack()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < idInitialized.Count; i++)
				{
					sb.Append(idInitialized[i].InsertActivity);
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// True only when the line is non-empty and its last item's DeleteGroup equals
		/// ConnectionList.idInitialized, the same value SelectionEventArgs uses to end a line.
		/// </summary>
		internal override bool PrintActivity
		{
			get
			{
				if (idInitialized.Count <= 0)
					return false;

				return idInitialized[idInitialized.Count - 1].DeleteGroup == ConnectionList.idInitialized;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns an empty line of the same kind, which SelectionEventArgs uses to start each
		/// following line.
		/// </summary>
		internal override XmlFileSerializer CopyAction()
		{
			return new StoreStack();
		}

		/// <summary>
		/// Items with IncreaseXmlFile 0 are appended. The first item of a non-zero run is also
		/// appended and its index kept in handler. Later run items are inserted at that index, so
		/// the run comes out reversed. For a(0) b(1) c(1) d(1) the line becomes a, d, c, b.
		/// </summary>
		internal override void ProcessCondition(TemplateStack item)
		{
			if (item.IncreaseXmlFile == 0)
			{
				idInitialized.Add(item);
			}
			else
			{
				if (pathAvailable == null || pathAvailable.IncreaseXmlFile == 0)
				{
					idInitialized.Add(item);
					handler = idInitialized.Count - 1;
				}
				else
				{
					idInitialized.Insert(handler, item);
				}
			}

			pathAvailable = item;
		}

		#endregion
	}
}
