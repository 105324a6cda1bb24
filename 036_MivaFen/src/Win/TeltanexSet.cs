/*
 * Reads a coverage offset, a count and that many offsets. It then seeks to each offset, relative
 * to the table start, and reads a FileSite there, so previousKeywords[i] lines up with coverage
 * index i. A zero coverage offset leaves namesHeader null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class TeltanexSet : OtfTable
	{
		#region  Поля

		private TemplateManager namesHeader;
		private FileSite[] previousKeywords;


		#endregion Поля

		#region Конструкторы.

		internal TeltanexSet()
		{
		}

		#endregion Конструкторы.


		#region Свойства.

		internal TemplateManager HideContext
		{
			get => namesHeader;
			set => namesHeader = value;
		}

		internal FileSite[] ConnectAction
		{
			get => previousKeywords;
			set => previousKeywords = value;
		}
		#endregion Свойства.


		#region Методы.
		internal static TeltanexSet AddDisk(Stream versionAvailable)
		{
			long offset = versionAvailable.Position;
			TeltanexSet table = new TeltanexSet();
			ushort coverage = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			ushort setCount = OtfTable.ClearAction(versionAvailable, ref table.isValid);
			ushort[] setFormats = new ushort[setCount];
			OtfTable.UncheckAction(versionAvailable, setFormats, ref table.isValid);

			if (coverage > 0)
			{
				long seek = versionAvailable.Seek(offset + coverage, SeekOrigin.Begin);
				table.namesHeader = TemplateManager.AddDisk(versionAvailable);
			}

			// Every seek is measured from the table start, so the sets can be read after the
			// coverage.
			table.previousKeywords = new FileSite[setCount];

			for (int i = 0; i < setCount; i++)
			{
				long seek = versionAvailable.Seek(offset + setFormats[i], SeekOrigin.Begin);
				table.previousKeywords[i] = FileSite.AddDisk(versionAvailable);
			}

			return table;
		}

		#endregion Методы.
	}
}
