/*
 * Holds a stream with its number, a flag and a PdfSecurityHandler, plus an array of long offsets
 * and a current offset. The number, stream and flag are fixed at construction, while the handler,
 * the offsets and the current offset can be replaced later.
 */
using System;
using System.IO;
using MivaFen.Core.Security;
namespace MivaFen.Win
{
	internal class TreeNodeManagerAddinService
	{
		private int number;
		private Stream stream;
		private PdfSecurityHandler securityHandler;
		private long[] offsets;
		private long currentOffset;
		private bool flag;
		internal int FormatConfig
		{
			get
			{
				return this.number;
			}
		}
		internal Stream EditNetwork
		{
			get
			{
				return this.stream;
			}
		}
		internal PdfSecurityHandler ChangeIcon
		{
			get
			{
				return this.securityHandler;
			}
			set
			{
				this.securityHandler = value;
			}
		}
		internal long[] Unregister
		{
			get
			{
				return this.offsets;
			}
			set
			{
				this.offsets = value;
			}
		}
		internal long ExitImage
		{
			get
			{
				return this.currentOffset;
			}
			set
			{
				this.currentOffset = value;
			}
		}
		internal bool ExtractDrive
		{
			get
			{
				return this.flag;
			}
		}
		internal TreeNodeManagerAddinService(int number, Stream stream, PdfSecurityHandler securityHandler, bool flag)
		{
			this.number = number;
			this.stream = stream;
			this.flag = flag;
			this.securityHandler = securityHandler;
		}
		internal void Detach(long lastIndex)
		{
			// Sets offsets to lastIndex + 1 entries and keeps existing values, so lastIndex 4
			// gives five slots. If offsets is null, Array.Resize creates a new array.
			Array.Resize<long>(ref this.offsets, (int)(lastIndex + 1L));
		}
	}
}
