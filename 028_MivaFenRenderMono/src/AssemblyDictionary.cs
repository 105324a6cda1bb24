/*
 * Holds a position, a length and an array of long offsets, each exposed through a read-write
 * property with no checks or logic of its own; they start as zero, zero and null.
 */
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	internal class AssemblyDictionary
	{
		private long position;

		private long length;

		private long[] offsets;

		public AssemblyDictionary()
		{
		}

		internal long ProcessDrive
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		internal long DisposeDomain
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}

		internal long[] CheckTemplate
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
	}
}
