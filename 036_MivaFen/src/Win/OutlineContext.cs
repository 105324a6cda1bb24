/*
 * Parses a table header of five ushorts; the last three are offsets from the table start. From
 * them it builds three sub-tables: a FormSettings list, a TemplateInvoker that receives the
 * caller's feature settings, and an XmlFileLoader lookup list. The XmlFileLoader is given this
 * object and no OptionsService, so its entries are parsed as TeltanexOptions. The three seeks do
 * not check for zero offsets, so each sub-table is read wherever its offset points.
 */
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	// 1196643650
	internal class OutlineContext : OtfTable
	{
		// props

		private ushort lineList;
		private ushort valuesHandle;
		private ushort messageDisposed;
		private ushort nameEnabled;
		private ushort lastManager;

		private FormSettings rootWrapper;
		private TemplateInvoker messageID;
		private XmlFileLoader managerInstance;

		internal OutlineContext() : base()
		{
			tag = 0x47535542;
		}


		// props

		internal ushort RegisterDatabase
		{
			get { return lineList; }
			set { lineList = value; }
		}

		internal ushort ClearActivator
		{
			get { return valuesHandle; }
			set { valuesHandle = value; }
		}

		internal ushort FreeOutline
		{
			get { return messageDisposed; }
			set { messageDisposed = value; }
		}

		internal ushort ToggleDevice
		{
			get { return nameEnabled; }
			set { nameEnabled = value; }
		}

		internal ushort SearchConnection
		{
			get { return lastManager; }
			set { lastManager = value; }
		}

		internal FormSettings BatchBuildAddin
		{
			get { return rootWrapper; }
			set { rootWrapper = value; }
		}

		internal TemplateInvoker CloseTeltanex
		{
			get { return messageID; }
			set { messageID = value; }
		}

		internal XmlFileLoader AddOptions
		{
			get { return managerInstance; }
			set { managerInstance = value; }
		}


		// static methods
		internal static OutlineContext DisposeActivator(Stream dataSet, uint keywordsList, PdfTrueTypeFontFeatures lineList)
		{
			long s = dataSet.Position;

			OutlineContext act = new OutlineContext();

			// A non-zero length must fit inside the stream for IsValid to hold; zero leaves
			// IsValid unchanged.
			if (keywordsList > 0)
				act.IsValid = (s + keywordsList <= dataSet.Length);

			act.lineList = PrintActivator(dataSet, ref act.isValid);
			act.valuesHandle = PrintActivator(dataSet, ref act.isValid);
			act.messageDisposed = PrintActivator(dataSet, ref act.isValid);
			act.nameEnabled = PrintActivator(dataSet, ref act.isValid);
			act.lastManager = PrintActivator(dataSet, ref act.isValid);


			long s1 = dataSet.Seek((s + act.messageDisposed), SeekOrigin.Begin);

			act.rootWrapper = FormSettings.DisposeActivator(dataSet, 0);


			long s2 = dataSet.Seek((s + act.nameEnabled), SeekOrigin.Begin);

			act.messageID = TemplateInvoker.DisposeActivator(dataSet, 0, lineList);


			long s3 = dataSet.Seek((s + act.lastManager), SeekOrigin.Begin);

			// This object is passed while still being built. At this point its header fields and
			// the first two sub-tables are set, but managerInstance is not.
			act.managerInstance = XmlFileLoader.DisposeActivator(dataSet, 0, null, act);


			return act;
		}
	}

}
