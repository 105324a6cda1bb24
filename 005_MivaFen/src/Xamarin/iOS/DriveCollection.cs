 /*
  * Reads the chain of TIFF image file directories in a stream into a list of DockingPaneLayout
  * objects. The two byte-order bytes choose the reader, EditorProvider for II or GroupEditor for
  * MM, and the signature must be 42. Each directory's entries go into its UpdateGroup, keyed by
  * tag. Once all are collected, every directory gets ReplaceStub and then DetachActivator, and
  * also HideTextFile and RemoveCommand when readValues and resolveValues are set.
  */
 using System;
 using System.IO;
 using System.Collections.Generic;
 using MivaFen.Core;
 using MivaFen.Core.Cos;
 using MivaFen.Core.Filters;
 using MivaFen.Imaging;
 using MivaFen.Imaging.Tiff;
 using MivaFen.Content;
 
 namespace MivaFen.Xamarin.iOS {
 
 	internal class TiffDirectoryReader {
 
 		private List<DockingPaneLayout> directories;

 		internal TiffDirectoryReader() {

 			directories = new List<DockingPaneLayout>();

 		}
 
 		internal List<DockingPaneLayout> Directories {
 
 			get {
 
 				return directories;
 
 			}
 
 		}
 
 		/// <summary>
 		/// Reads from base offset 0, with values read and resolved.
 		/// </summary>
 		internal void Read(Stream stream) {
 
 			Read(stream, 0, true, true);
 
 		}
 
 		/// <summary>
 		/// baseOffset is added to every offset read, so the TIFF can begin inside a larger stream;
 		/// reading starts at the stream's current position.
 		/// </summary>
 		internal void Read(Stream stream, long baseOffset, bool readValues, bool resolveValues) {
 
 			FormHelper provider = null;
 
 			int byteVal = stream.ReadByte();
 
 			int aByteVal = stream.ReadByte();
 
 
			if (byteVal == 0x49 && aByteVal == 0x49) {
 
				provider = new EditorProvider(stream);
 
 			}
 
 			else if (byteVal == 0x4d && aByteVal == 0x4d) {
 
 				provider = new GroupEditor(stream);
 
			}
 
 			else {
 
 				throw new TiffDecodeException(SelectionResolver.NavigateProcess(27290));
 
 			}
 
 			int aFortyTwo = provider.DisconnectForm();
 
 			// Any other value ends in a TiffDecodeException that carries the value read.
 			if(aFortyTwo != 42) {

 				throw new TiffDecodeException(String.Format(SelectionResolver.NavigateProcess(27369), aFortyTwo));

 			}

			uint nextDirectoryOffset = 0;

			short tagCount = 0;
 
			DockingPaneLayout nextDirectory = null;

			AspectCollection tag = null;

			// Stops a chain that points back to an earlier directory from looping forever.
			HashSet<long> visitedOffsets = new HashSet<long>();
			
			while(true) {
 
				// The first pass reads the header's first-IFD offset; later passes read the
				// next-IFD pointer after the previous directory's entries, so the entry loop must
				// leave the reader there.
				nextDirectoryOffset = provider.DeleteAddin();
 
				if(nextDirectoryOffset <= 0) {
 
					break;
			
				}
 
 				// A zero, past-the-end or already visited offset ends the walk without an error.
 				if(baseOffset + nextDirectoryOffset >= stream.Length) {
 
 					break;
 
 				}
 
 				if(!visitedOffsets.Add(baseOffset + nextDirectoryOffset)) {
 
 					break;
 
 				}
 
 
 				long jump = stream.Seek(baseOffset + nextDirectoryOffset, SeekOrigin.Begin);
 
				tagCount = provider.DisconnectForm();
 
				if(tagCount < 0) {
 
					break;
			
				}
 
 				// The second argument is the inverse of readValues.
 				nextDirectory = new DockingPaneLayout(provider, !readValues);
 
 				this.directories.Add(nextDirectory);
 
				while (tagCount > 0) {

					tag = ReadEntry(provider, baseOffset);
 
 
					// A tag of 0 ends this directory's entries early.
					if (tag == null) {
 
 						break;
 
					}
 
 					// A duplicate tag replaces the earlier entry.
 					nextDirectory.UpdateGroup[tag.DeleteAddin] = tag;

					tagCount--;

				}
			
			}
 
 			int i;

 			// Every directory gets ReplaceStub before any gets DetachActivator.
 			for (i = 0; i < this.directories.Count; i++) {

 				this.directories[i].ReplaceStub();

 			}

 			i = 0;

 			while (i < this.directories.Count) {

 				this.directories[i].DetachActivator();

 				i++;

 			}

 
 			if (readValues) {

 				for (int j = 0; j < this.directories.Count; j++) {

 					this.directories[j].HideTextFile();

 				}

 			}

 			if (resolveValues) {

 				for (int j = 0; j < this.directories.Count; j++) {

 					this.directories[j].RemoveCommand();

 				}

 			}

 		}
 
 		/// <summary>
 		/// Reads one 12-byte entry: tag, type and count, then either one 2-byte value plus 2
 		/// skipped bytes (type nextData, count 1) or a 4-byte value or offset. For sessionLength it
 		/// reads two uints at baseOffset + value, restores the position and stores their quotient,
 		/// so 300 and 1 give 300.0; a zero denominator leaves it unset.
 		/// </summary>
 		private AspectCollection ReadEntry(FormHelper reader, long baseOffset) {

 			ushort tag = reader.ResolveServer();

 			if (tag <= 0) {

 				return null;

 			}

 			DiskOptions dataType = (DiskOptions)reader.DisconnectForm();
  

			int valueCount = reader.EditAspect();

 			uint valueOffset = 0;

 			if (dataType == DiskOptions.nextData && valueCount == 1) {	//small values		
  
 				valueOffset = reader.ResolveServer();

				short nextTwoBytes = reader.DisconnectForm();  

 
 			} else {	//normally valueOffset follows the valueCount and so on

 				valueOffset = reader.DeleteAddin();

			}
 
 			AspectCollection entry = new AspectCollection();

			entry.DeleteAddin = (ProcessContext)tag;
 
 			entry.BuildPage = dataType;

			entry.SplitBookmark = valueOffset;

			entry.BatchBuildTreeNode = valueCount;
 
 			if (dataType == DiskOptions.sessionLength) {

 				long savedPosition = reader.SplitBookmark.Position;

 				long jump = reader.SplitBookmark.Seek(baseOffset + valueOffset, SeekOrigin.Begin);
 
 				uint numerator = reader.DeleteAddin();

				uint denominator = reader.DeleteAddin();

 				reader.SplitBookmark.Position = savedPosition;

 				if (denominator != 0) {

 					entry.ReplaceFile = numerator / (double)denominator;

				}

 
			}
 

 			return entry;

		}
 
	}
}

namespace MivaFen.Imaging.Tiff {
	/// <summary>
	/// Raised by the directory reader for an unknown byte-order mark or a signature other than 42.
	/// </summary>
	public class TiffDecodeException : PdfImageDecodeException
	{
		public TiffDecodeException(string message) : base(message)
		{
		}
	}
}
