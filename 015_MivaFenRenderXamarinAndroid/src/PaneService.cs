/*
 * An abstract read-only, seekable stream over a rendering surface. Subclasses set lockHeader to
 * the byte length and advance firstKeywords as they read. Seek clamps the position to 0..length.
 * Writes, flushes and length changes do nothing, and ReadByte and Peek always return -1.
 */
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Android
{
	internal abstract class PaneService : MivaFen.Core.PdfStream {
		protected PdfRenderingSurface	lastUserData;
		/// <summary>
		/// Stream length in bytes; zero until a subclass sets it.
		/// </summary>
		protected long lockHeader = 0;
		/// <summary>
		/// Current read position in bytes, shared by Read, Seek and Position.
		/// </summary>
		protected long firstKeywords = 0;



		internal PaneService( PdfRenderingSurface surface ){
			lastUserData = surface;
			firstKeywords = 0;
		}




		internal PdfRenderingSurface AllocateDialog{
			get{
				return lastUserData;
			}
		}



		// public overrides
		public override long Length{
			get{
				return lockHeader;
			}
		}



		public override long Position{
			get{
				return firstKeywords;
			}
			set{
				// Ignored while the length is zero. Otherwise a value past the end clamps to the
				// end, but a negative value is not raised to zero here as it is in Seek.
				if ( lockHeader > 0 )
					firstKeywords = value > lockHeader ? lockHeader : value;
			}
		}
		
		
		
		public override bool CanRead{
			get{
				return true;
			}
		}
		
		
		
		public override bool CanWrite{
			get{
				return false;
			}
		}
		
		
		
		public override bool CanSeek{
			get{
				return true;
			}
		}
		
		
		
		public override int ReadByte(){
			return -1;
		}
		
		
		
		public override void Write( byte[] buffer, int offset, int count ){
			return;
		}
		
		
		
		public override void WriteByte( byte value ){
			return;
		}
		
		
		
		public override void SetLength( long value ){
			return;
		}
		
		
		
		public override void Flush(){
			return;
		}
		
		
		
		public override long Seek( long offset, SeekOrigin origin ){
			switch( origin ){
				case SeekOrigin.Begin:
					
					firstKeywords = offset;
					break;
					
				case SeekOrigin.Current:
					
					firstKeywords += offset;
					break;
					
				case SeekOrigin.End:
					
					// From End the offset is added, so offset -2 on a 10-byte stream lands
					// at 8.
					firstKeywords = lockHeader + offset;
					break;
			}
			
			// On a 10-byte stream, Begin 15 yields 10, and Current -20 from position 4 yields 0.
			if( firstKeywords < 0 ){
				firstKeywords = 0;
			}
			
			if( firstKeywords > lockHeader ){
				firstKeywords = lockHeader;
			}
			return firstKeywords;
		}
		
		
		
		public override int Peek(){
			return -1;
		}
	}
}
