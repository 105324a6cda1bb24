/*
 * Reads a small OtfTable from a stream: three uint values read by ShowComponent, then a
 * ContextStream found by using the third value as an offset from a base the caller supplies. The
 * properties expose these fields to later code.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class DiskTable : OtfTable
	{
		private uint activeWindow;
		private uint previousPropStore;
		private uint outputHeader;
		private ContextStream firstValues;

		internal DiskTable()
		{
		}

		internal uint SaveClient
		{
			get
			{
				return this.activeWindow;
			}
			set
			{
				this.activeWindow = value;
			}
		}

		internal uint TestDialog
		{
			get
			{
				return this.previousPropStore;
			}
			set
			{
				this.previousPropStore = value;
			}
		}

		internal uint OpenLine
		{
			get
			{
				return this.outputHeader;
			}
			set
			{
				this.outputHeader = value;
			}
		}

		internal ContextStream PublishImage
		{
			get
			{
				return this.firstValues;
			}
			set
			{
				this.firstValues = value;
			}
		}

		/// <summary>
		/// When variableHandle is positive, IsValid records whether that many bytes remain after
		/// the current position, and each ShowComponent call also updates isValid by ref. The
		/// ContextStream is read at nodeSet + outputHeader, so a base of 100 and an offset of 24
		/// seek to byte 124.
		/// </summary>
		internal static DiskTable UpdateControl(Stream optionsToken, int variableHandle, long nodeSet)
		{
			DiskTable diskTable = new DiskTable();
			if (variableHandle > 0)
			{
				diskTable.IsValid = (optionsToken.Position + (long)variableHandle <= optionsToken.Length);
			}
			diskTable.activeWindow = OtfTable.ShowComponent(optionsToken, ref diskTable.isValid);
			diskTable.previousPropStore = OtfTable.ShowComponent(optionsToken, ref diskTable.isValid);
			diskTable.outputHeader = OtfTable.ShowComponent(optionsToken, ref diskTable.isValid);
			long length = optionsToken.Seek(nodeSet + (long)((ulong)diskTable.outputHeader), SeekOrigin.Begin);
			diskTable.firstValues = ContextStream.UpdateControl(optionsToken, 0);
			return diskTable;
		}
	}
}
