using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The bytes ProjectSerializer shows: a stream, read at any position.
	/// </summary>
	public class PartitionStack
	{
		private Stream lineAvailable;

		public PartitionStack(Stream lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		internal long Length
		{
			get { return lineAvailable.Length; }
		}

		/// <summary>
		/// Reads up to count bytes from the given position into buffer; returns how many were read.
		/// </summary>
		internal int Read(long position, byte[] buffer, int count)
		{
			lineAvailable.Position = position;
			return lineAvailable.Read(buffer, 0, count);
		}
	}
}
