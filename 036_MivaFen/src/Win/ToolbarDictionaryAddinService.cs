/*
 * Holds one entry's offset, generation number and single-character type, all fixed at
 * construction, plus a PdfCosObject that can be attached later through EditNetwork.
 */
using MivaFen.Core.Cos;
namespace MivaFen.Win
{
	internal class ToolbarDictionaryAddinService
	{
		private long offset;
		private int generation;
		private char entryType;
		private PdfCosObject cosObject;
		internal long AddAddin
		{
			get
			{
				return this.offset;
			}
		}
		internal int ConnectPane
		{
			get
			{
				return this.generation;
			}
		}
		internal char FormatConfig
		{
			get
			{
				return this.entryType;
			}
		}
		internal PdfCosObject EditNetwork
		{
			get
			{
				return this.cosObject;
			}
			// Of all the values held here, only this object can change after construction.
			set
			{
				this.cosObject = value;
			}
		}
		internal ToolbarDictionaryAddinService(long offset, int generation, char entryType)
		{
			this.offset = offset;
			this.generation = generation;
			this.entryType = entryType;
		}
	}
}
