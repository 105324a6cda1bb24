/*
 * Reads big-endian numbers from a Stream through an in-memory buffer that keeps every byte read so
 * far, so the cursor can move back and forth freely. Each read method first tries the buffer. If
 * too few bytes are there, it falls back to ListContext, which calls CopyPath to pull in the rest
 * of the stream, and CopyPath grows the array through BatchBuildDirectory. The interface members
 * forward to the virtual members. The write methods always throw, and ToggleServer releases the
 * buffer, so it must be called last.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
	internal class PathInfo : ToolbarContext
	{
		internal const int windowPosition 		 = 0;
		internal const int addressCache			 = 1;

		private readonly int growSize;
		private readonly int maxSize;
		private Stream       stream;
		private byte[] 	     buffer;
		/// <summary>
		/// Set when a Read returns no bytes. From then on length is final and the stream reference
		/// is null.
		/// </summary>
		private bool         endOfStream;
		private int			 length;
		/// <summary>
		/// May pass length after a seek; reads then throw instead of returning data.
		/// </summary>
		private int          position;

		internal PathInfo(Stream stream, int initialSize, int growSize, int maxSize) 
		{
			// A negative initial size, a non-positive grow or max size, or a null stream is
			// rejected. Both sizes then gain one byte unless already Int32.MaxValue, so the
			// default buffer starts at 262145 bytes.
			if (initialSize < 0 || growSize <= 0 || maxSize <= 0 || stream == null)
			{
				throw new ArgumentException();
			}
			this.stream  	 	 = stream;
			if (initialSize < Int32.MaxValue) initialSize++;
			this.buffer 		 	 = new byte[initialSize];
			this.growSize		 	 = growSize;
			if (maxSize < Int32.MaxValue) maxSize++;
			this.maxSize		 = maxSize;
			this.position		 = 0;
			this.length           = 0;
			this.endOfStream    = false;
		}

		internal PathInfo(Stream stream) : this(stream, 262144, 262144, 2147483647) 
		{ }

		/// <summary>
		/// These members only forward to the virtual members, so a subclass override also takes
		/// effect through the interface.
		/// </summary>
		int ToolbarContext.UpdateBookmark {
			get {
				return this.UpdateBookmark;
			}
		}

		int ToolbarContext.ClonePath {
			get {
				return this.ClonePath;
			}
		}

		byte ToolbarContext.RemoveMenuItem() {
			return this.RemoveMenuItem();
		}

		byte ToolbarContext.ResolveOptions() {
			return this.ResolveOptions();
		}

		short ToolbarContext.ConnectGroup() {
			return this.ConnectGroup();
		}

		int ToolbarContext.JoinEmulator() {
			return this.JoinEmulator();
		}

		int ToolbarContext.FindAssistant() {
			return this.FindAssistant();
		}

		long ToolbarContext.SaveSolution() {
			return this.SaveSolution();
		}

		long ToolbarContext.ReduceStore() {
			return this.ReduceStore();
		}

		double ToolbarContext.FreeProject() {
			return this.FreeProject();
		}

		double ToolbarContext.NavigateFile() {
			return this.NavigateFile();
		}

		int ToolbarContext.FindAddin(int count) {
			return this.FindAddin(count);
		}

		void ToolbarContext.OrderFile(int value) {
			this.OrderFile(value);
		}

		void ToolbarContext.SelectSelection(int value) {
			this.SelectSelection(value);
		}

		void ToolbarContext.DisableWindow(int value) {
			this.DisableWindow(value);
		}

		void ToolbarContext.BuildRegistry(long value) {
			this.BuildRegistry(value);
		}

		void ToolbarContext.SortDrive(double value) {
			this.SortDrive(value);
		}

		void ToolbarContext.DeleteFile(double value) {
			this.DeleteFile(value);
		}

		void ToolbarContext.PrintClient() {
			this.PrintClient();
		}

		void ToolbarContext.ToggleServer() {
			this.ToggleServer();
		}

		int ToolbarContext.FindView() {
			return this.FindView();
		}

		void ToolbarContext.CopyDeployment(int newPosition) {
			this.CopyDeployment(newPosition);
		}

		byte ToolbarContext.ListContext() {
			return this.ListContext();
		}

		void ToolbarContext.ToggleForm(byte[] destination, int offset, int count) {
			this.ToggleForm(destination, offset, count);
		}

		void ToolbarContext.AttachClient(byte value) {
			this.AttachClient(value);
		}

		internal virtual int ClonePath {
			get { return this.position; }
		}

		internal virtual int UpdateBookmark {
			get { return 0; }
		}

		/// <summary>
		/// Drops the buffer, and the stream if it has not yet ended; at the end CopyPath has
		/// already cleared the stream.
		/// </summary>
		internal virtual void ToggleServer() {
			this.buffer = null;
			if (!(this.endOfStream))
				this.stream = null;
		}

		/// <summary>
		/// Until the stream ends, any target is accepted, because later reads fill the buffer up to
		/// it. After the end, a target past length throws.
		/// </summary>
		internal virtual void CopyDeployment(int newPosition) {
			if (this.endOfStream) {
				if (newPosition > this.length)
					throw new EndOfStreamException();
			}
			this.position = newPosition;
		}

		internal virtual int FindView() {
			while (!(this.endOfStream))
				this.CopyPath();
			return this.length;
		}

		internal virtual byte RemoveMenuItem() {
			return this.ListContext();
		}

		/// <summary>
		/// Loads data until the byte at position is buffered or the stream ends. Position equal to
		/// length then means the data ran out. Position beyond length can only come from a seek
		/// past the end, and it gets an IOException.
		/// </summary>
		internal virtual byte ListContext() {
			while (!(this.endOfStream) && this.position >= this.length) this.CopyPath();
			{
				if (this.position == this.length)
					throw new EndOfStreamException();
				if (this.position > this.length)
					throw new IOException(StreamEditor.FindMemory(160737));
				return this.buffer[this.position++];
			}
		}

		/// <summary>
		/// The same rule for a whole block: if the block is incomplete it throws, and position
		/// stays where it was.
		/// </summary>
		internal virtual void ToggleForm(byte[] destination, int offset, int count) {
			while (!(this.endOfStream) && this.position + count > this.length) this.CopyPath();
			{
				if (this.position + count > this.length)
					throw new EndOfStreamException();
				Array.Copy((Array)this.buffer, this.position, (Array)destination, offset, count);
				this.position += count;
			}
		}

		internal virtual byte ResolveOptions() {
			if (this.position >= this.length) return this.ListContext();
			return this.buffer[this.position++];
		}

		internal virtual short ConnectGroup() {
			// Signed 16-bit big-endian read. The slow path runs when fewer than two bytes are
			// buffered. C# evaluates operands left to right, so the first ListContext call
			// supplies the high byte. Bytes 0xFF 0xFE give -2.
			if (this.position + 1 >= this.length) return (short)(this.ListContext() << 8 | this.ListContext());
			return (short)(this.buffer[this.position++] << 8 | this.buffer[this.position++] & 0xFF);
		}

		internal virtual int JoinEmulator() {
			// Both bytes are masked, so 0xFF 0xFE give 65534.
			if (this.position + 1 >= this.length) return (this.ListContext() << 8 | this.ListContext());
			return ((this.buffer[this.position++] & 0xFF) << 8 | this.buffer[this.position++] & 0xFF);
		}

		internal virtual int FindAssistant() {
			// The fast path needs position + 3 < length. With length 10 and position 6 it reads
			// bytes 6 to 9 directly; at position 7 it reads byte by byte.
			if (this.position + 3 >= this.length) return (this.ListContext() << 24 | this.ListContext() << 16 | this.ListContext() << 8 | this.ListContext());
			return (this.buffer[this.position++] << 24  | (this.buffer[this.position++] & 0xFF) << 16 | (this.buffer[this.position++] & 0xFF) << 8 | this.buffer[this.position++] & 0xFF);
		}

		internal virtual long SaveSolution() {
			// Masked to the low 32 bits in a long, so four 0xFF bytes give 4294967295 rather than
			// -1.
			if (this.position + 3 >= this.length) return ((this.ListContext() << 24 | this.ListContext() << 16 | this.ListContext() << 8 | this.ListContext()) & 0x00000000FFFFFFFFL);
			return ((this.buffer[this.position++] << 24  | (this.buffer[this.position++] & 0xFF) << 16 | (this.buffer[this.position++] & 0xFF) << 8 | this.buffer[this.position++] & 0xFF) & 0x00000000FFFFFFFFL);
		}

		internal virtual long ReduceStore() {
			// Each byte is widened to long before the shift, because an int shift by 56 would be
			// taken modulo 32.
			if ((this.position + 7 >= this.length)) return ((long)this.ListContext() << 56 | (long)this.ListContext() << 48 | (long)this.ListContext() << 40 | (long)this.ListContext() << 32 | (long)this.ListContext() << 24 | (long)this.ListContext() << 16 | (long)this.ListContext() << 8 | this.ListContext());
			return ((long)this.buffer[this.position++] << 56 | (long)this.buffer[this.position++] << 48 | (long)this.buffer[this.position++] << 40 | (long)this.buffer[this.position++] << 32 | (long)this.buffer[this.position++] << 24 | (long)this.buffer[this.position++] << 16 | (long)this.buffer[this.position++] << 8 | this.buffer[this.position++]);
		}

		internal virtual double FreeProject() {
			int bits;
			if (this.position + 3 >= this.length) bits = this.ListContext() << 24 | this.ListContext() << 16 |  this.ListContext() << 8 | this.ListContext();
			else
				bits = this.buffer[this.position++] << 24  | (this.buffer[this.position++] & 0xFF) << 16 | (this.buffer[this.position++] & 0xFF) << 8 | this.buffer[this.position++] & 0xFF;
			// GetBytes and ToSingle both use the machine's byte order, so the bit pattern
			// survives. For example, 0x3F800000 becomes 1.0.
			return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
		}

		internal virtual double NavigateFile() {
			long bits;
			if (this.position + 7 >= this.length) bits = (long)this.ListContext() << 56 | (long)this.ListContext() << 48 | (long)this.ListContext() << 40 | (long)this.ListContext() << 32 | (long)this.ListContext() << 24 | (long)this.ListContext() << 16 | (long)this.ListContext() << 8 | this.ListContext();		
			else
				bits = (long)this.buffer[this.position++] << 56 | (long)this.buffer[this.position++] << 48 | (long)this.buffer[this.position++] << 40 | (long)this.buffer[this.position++] << 32 | (long)this.buffer[this.position++] << 24  | (long)this.buffer[this.position++] << 16 | (long)this.buffer[this.position++] << 8 | this.buffer[this.position++];			
			return BitConverter.ToDouble(BitConverter.GetBytes(bits), 0);
		}

		/// <summary>
		/// Skips bytes without loading them. As in CopyDeployment, bounds are checked only after
		/// the stream has ended.
		/// </summary>
		internal virtual int FindAddin(int count) {
			if (this.endOfStream) {
				if (this.position + count > this.length)
					throw new EndOfStreamException();
			}
			this.position += count;
			return count;
		}

		internal virtual void PrintClient() {}

		/// <summary>
		/// Every write method throws IOException, so the reader is read-only.
		/// </summary>
		internal virtual void AttachClient(byte value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		internal virtual void OrderFile(int value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		internal virtual void SelectSelection(int value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		internal virtual void DisableWindow(int value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		internal virtual void BuildRegistry(long value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		internal virtual void SortDrive(double value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		internal virtual void DeleteFile(double value) {
			throw new IOException(StreamEditor.FindMemory(160776));
		}

		/// <summary>
		/// Grows by growSize, or by what is left under maxSize if that is smaller. It throws at the
		/// cap, and also when memory runs out. Only the first length bytes hold data, so only those
		/// are copied.
		/// </summary>
		private void BatchBuildDirectory() {
			int increment = this.growSize;
			if (this.buffer.Length + increment > this.maxSize) increment = this.maxSize - this.buffer.Length;
			if (increment <= 0)
				throw new IOException(StreamEditor.FindMemory(160795) + maxSize + StreamEditor.FindMemory(28257));
			byte[] innerArray;
			try
			{
				innerArray = new byte[this.buffer.Length + this.growSize];
			}
			catch (OutOfMemoryException) 
			{
				throw new IOException(StreamEditor.FindMemory(160852));
			}
			Array.Copy((Array)this.buffer, 0, (Array)innerArray, 0, this.length);
			this.buffer = innerArray;
		}

		private void CopyPath() {
			if (this.endOfStream)
				throw new ArgumentException(StreamEditor.FindMemory(160919));
			// Asks for every byte the stream reports as remaining, with a minimum of one, so an
			// exhausted stream still gets a Read that can return zero. A call that reads exactly
			// the remaining bytes leaves endOfStream false, so the end is detected on the next
			// call.
			long remaining = this.stream.Length - this.stream.Position;
			int loaded = (int)remaining;
			if (loaded == 0) loaded = 1;
			while ((this.length + loaded > this.buffer.Length)) BatchBuildDirectory();
			int read;
			do {
				read = this.stream.Read(this.buffer, this.length, loaded);
				if (read <= 0) continue;
				this.length += read;
				loaded -= read;
			}
			while (loaded > 0 && read > 0);
			if (read <= 0) {
				this.endOfStream = true;
				this.stream = null;
			}
		}
	}
}
