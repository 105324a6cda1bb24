/*
 * Acts as a pass-through security handler: the byte-array and stream overloads return their input
 * unchanged, and the stream-to-stream method copies input to output.
 */
namespace MivaFen.Wpf 
{
	using System.IO;
	using MivaFen.Core.Security;

	/// <summary>
	/// Security handler that leaves data unchanged.
	/// </summary>
	internal class DatabaseCollection : PdfSecurityHandler
	{
		public DatabaseCollection() { }

		internal override byte[] ReduceMenuItem(byte[] logPosition, int managerInitialized, int pathHeader) { return logPosition; }

		internal override byte[] PrintDrive(byte[] logPosition, int managerInitialized, int pathHeader) { return logPosition; }

		internal override void DetachOutline(Stream logPosition, Stream managerInitialized, int pathHeader, int firstWindow)
		{
			byte[] servicePit = new byte[65536];
			// Copies in 64 KiB chunks until Read returns zero at end of stream.
			int numRead = logPosition.Read(servicePit, 0, servicePit.Length);
			while (numRead > 0)
			{
				// Writes only numRead bytes, so a short final read adds no leftover buffer bytes.
				managerInitialized.Write(servicePit, 0, numRead);
				numRead = logPosition.Read(servicePit, 0, servicePit.Length);
			}
		}

		/// <summary>
		/// Returns the same stream instance.
		/// </summary>
		internal override Stream ReduceMenuItem(Stream logPosition, int managerInitialized, int pathHeader) { return logPosition; }

		internal override Stream PrintDrive(Stream logPosition, int managerInitialized, int pathHeader) { return logPosition; }
	}
}
