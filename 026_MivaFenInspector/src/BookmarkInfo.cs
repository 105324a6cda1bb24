/*
 * Moves bytes between a stream and caller buffers through a lazily built codec and a 16-byte
 * working buffer. FormatPackage pulls from the stream into the codec to fill a caller buffer.
 * CleanEditor pushes caller bytes through the codec and writes its output to the stream.
 * UncheckEmulator drains what the codec still holds, and IncreaseDatabase finishes the codec and
 * drops it. The mode decides how the codec is set up and whether each pass calls Allocate or
 * EnablePage.
 */
namespace MivaFen.Inspector {
	using System.IO;
	using System;
	
	
	internal class BookmarkInfo {
		
		private ProjectTable codec;
		
		/// <summary>
		/// Once set, FormatPackage stops reading from the stream.
		/// </summary>
		private bool noMoreInput;
		
		private ClientSettings flushMode;
		
		private ResourceSerializer mode;
		
		private EmulatorSerializer level;
		
		private byte[] workingBuffer;
		
		private int bufferSize;
		
		private Stream stream;
		
		private ViewSite strategy;
		
		internal BookmarkInfo(Stream stream, ResourceSerializer mode, EmulatorSerializer level) {
			this.codec = null;
			this.noMoreInput = (PaneScopeAspectDesigner.HideSolution(1853596) != 0);
			this.bufferSize = 16;
			this.strategy = ViewSite.Type;
			this.flushMode = ((ClientSettings)(PaneScopeAspectDesigner.HideSolution(1853608)));
			this.stream = stream;
			this.mode = mode;
			this.level = level;
			// Reading Codec here builds the codec, so FormatPackage and CleanEditor find
			// this.codec set even though they use the field directly.
			this.Codec.userDataDisposed = PaneScopeAspectDesigner.HideSolution(1853612);
		}
		
		/// <summary>
		/// Built on first use: RootBot mode sets it up through QuoteReference, and any other mode
		/// copies strategy into lastColor and calls RemoveEmulator with the level.
		/// </summary>
		private ProjectTable Codec {
			get {
				if ((this.codec == null)) {
					this.codec = new ProjectTable();
					if ((this.mode == ResourceSerializer.RootBot)) {
						this.codec.QuoteReference((PaneScopeAspectDesigner.HideSolution(1853344) != 0));
					}
					else {
						this.codec.lastColor = this.strategy;
						int result = this.codec.RemoveEmulator(this.level, (PaneScopeAspectDesigner.HideSolution(1853348) != 0));
					}
				}
				return this.codec;
			}
		}
		
		private byte[] WorkingBuffer {
			get {
				if ((this.workingBuffer == null)) this.workingBuffer = new byte[this.bufferSize];
				return this.workingBuffer;
			}
		}
		
		/// <summary>
		/// The codec writes into buffer at offset with addressMap bytes of room, and the return
		/// value is the amount used; with count 100 and 30 left, it returns 70. It returns -1 when
		/// input has ended in AdministrationPath mode, or when the codec gives -1 after input
		/// ended. It returns 0 when the codec gives anything other than 0 or 1.
		/// </summary>
		internal int FormatPackage(byte[] buffer, int offset, int count) {
			if ((count == 0)) return 0;
			if ((this.noMoreInput && (this.mode == ResourceSerializer.AdministrationPath))) return -1;
			if ((buffer == null)) throw new System.ArgumentNullException("buffer");
			if ((count < 0)) throw new System.ArgumentOutOfRangeException("count");
			if ((offset < buffer.GetLowerBound(0))) throw new System.ArgumentOutOfRangeException("offset");
			if (((offset + count) 
						> buffer.GetLength(0))) throw new System.ArgumentOutOfRangeException("count");
			int result = 0;
			this.codec.addressSet = buffer;
			this.codec.queryHeader = offset;
			this.codec.addressMap = count;
			this.codec.firstContainer = WorkingBuffer;
			// Refills the working buffer from the stream only after the codec has used up all
			// pending input (userDataDisposed is 0), restarting its read position at 0.
			do {
				if (((this.codec.userDataDisposed == 0) 
							&& !this.noMoreInput)) {
					this.codec.activeAddress = 0;
					this.codec.userDataDisposed = this.stream.Read(this.workingBuffer, 0, this.workingBuffer.Length);
					if ((this.codec.userDataDisposed == 
								PaneScopeAspectDesigner.HideSolution(1853404))) this.noMoreInput = (PaneScopeAspectDesigner.HideSolution(1853408) != 0);
				}
				result = ((this.mode == 
							ResourceSerializer.RootThunk) 
							? this.codec.Allocate(this.flushMode) : this.codec.EnablePage(this.flushMode));
				if ((this.noMoreInput 
							&& (result == -1))) return -1;
				if (((result != 0) 
							&& (result != 1))) return 0;
				// Stop early when nothing was produced (addressMap still equals count) after input
				// ended or the codec returned 1.
				if (((this.noMoreInput || (result == 1)) 
							&& (this.codec.addressMap == count))) {
					break;
				}
			}
			// Keeps going while output room remains, input has not ended and the last pass
			// returned 0.
			while (((this.codec.addressMap > 0) 
						&& (!this.noMoreInput && (result == 0))));
			// In RootXmlTag mode, when input has ended but room is left, one more Allocate call
			// runs with a fixed flush setting.
			if ((this.codec.addressMap > 0)) {
				if (this.noMoreInput) {
					if ((this.mode == ResourceSerializer.RootXmlTag)) {
						result = this.codec.Allocate(((ClientSettings)(PaneScopeAspectDesigner.HideSolution(1853476))));
						if (((result != 0) 
									&& (result != 1))) return 0;
					}
				}
			}
			result = (count - this.codec.addressMap);
			return result;
		}
		
		/// <summary>
		/// Each pass gives the codec the whole working buffer as output and writes the produced
		/// part to the stream; if 6 of 16 bytes stay free, 10 are written. It returns the caller
		/// bytes the codec did not consume.
		/// </summary>
		internal int CleanEditor(byte[] buffer, int offset, int count) {
			if ((count == 0)) return 0;
			this.Codec.firstContainer = buffer;
			this.codec.activeAddress = offset;
			this.codec.userDataDisposed = count;
			bool done;
			do {
				this.codec.addressSet = WorkingBuffer;
				this.codec.queryHeader = 0;
				this.codec.addressMap = this.workingBuffer.Length;
				int result = ((this.mode == 
							ResourceSerializer.RootThunk) 
							? this.codec.Allocate(this.flushMode) : this.codec.EnablePage(this.flushMode));
				if (((result != 0) 
							&& (result != 1))) return 0;
				this.stream.Write(this.workingBuffer, 0, (this.workingBuffer.Length - this.codec.addressMap));
				// The result depends on whether input ran out while output room was left, or else
				// on how many bytes this pass produced.
				done = (((this.codec.userDataDisposed == 0) && (this.codec.addressMap != 0)) 
							? (PaneScopeAspectDesigner.HideSolution(1853536) != 0) 
							: ((this.workingBuffer.Length - this.codec.addressMap) == PaneScopeAspectDesigner.HideSolution(1853532)));
			}
			while (((done ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1853540)));
			return this.codec.userDataDisposed;
		}
		
		/// <summary>
		/// Drains remaining codec output to the stream. It does nothing if no codec was created,
		/// and stops once the codec returns a result other than 0 or 1.
		/// </summary>
		internal void UncheckEmulator() {
			if ((this.codec == null)) return;
			bool done;
			do {
				this.codec.addressSet = WorkingBuffer;
				this.codec.queryHeader = 0;
				this.codec.addressMap = this.workingBuffer.Length;
				int result = ((this.mode == ResourceSerializer.RootThunk) 
							? this.codec.Allocate(((ClientSettings)(PaneScopeAspectDesigner.HideSolution(1853556)))) : this.codec.EnablePage(((ClientSettings)(PaneScopeAspectDesigner.HideSolution(1853552)))));
				if (((result != 0) 
							&& (result != 1))) return;
				if (((this.workingBuffer.Length - this.codec.addressMap) 
							> 0)) {
					this.stream.Write(this.workingBuffer, 0, (this.workingBuffer.Length - this.codec.addressMap));
				}
				done = (((this.codec.userDataDisposed == 0) && (this.codec.addressMap != 0)) 
							? (PaneScopeAspectDesigner.HideSolution(1853584) != 0) 
							: ((this.workingBuffer.Length - this.codec.addressMap) == PaneScopeAspectDesigner.HideSolution(1853580)));
			}
			while (((done ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1853588)));
		}
		
		/// <summary>
		/// If no codec exists, reading Codec builds one before it is finished. After this the field
		/// is null, so the next Codec access builds a fresh codec.
		/// </summary>
		internal void IncreaseDatabase() {
			if ((this.Codec == null)) return;
			if ((this.mode == ResourceSerializer.RootBot)) {
				int result = this.codec.NavigateDevice();
			}
			else {
				this.codec.PrintNetwork();
			}
			this.codec = null;
		}
	}
}
