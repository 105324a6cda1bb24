/*
 * Writes the base class's grid of rows to a stream as a signature followed by chunks, each holding
 * a length, an encoded name, an optional payload and a CRC-32 over name and payload. ReduceDialog
 * drives the whole write. DetachRegistry builds the header payload and sets the channel count, an
 * optional chunk carries CopyMethod's bytes, DetachVector writes the deflate-compressed rows, and
 * a chunk with no payload ends the stream. Rows come either from childVariable by row index or
 * from reading lastPropStore in order. DetachVector writes its data length only after the data
 * itself, so the output stream must allow getting and setting Position.
 */
namespace MivaFen.Inspector
{
	using System.ComponentModel;
	using System.IO;
	using System.IO.Compression;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ContextEventArgs : EditorSettings
  {
    /// <summary>
    /// Length of the source data, taken from the collection or passed in. DetachRegistry compares
    /// it with lineAvailable × managerInitialized and with a multiple of that product to pick the
    /// header case.
    /// </summary>
    private long lastError;
    /// <summary>
    /// Optional payload. When non-null it adds a chunk after the header and takes the first header
    /// case in DetachRegistry.
    /// </summary>
    private byte[] connectedEvent;
    /// <summary>
    /// Tested only for null in DetachRegistry. A null value makes the second header case depend on
    /// a fixed value instead of on activeMessage.
    /// </summary>
    private PaneLoader relatedSend;
    /// <summary>
    /// Bytes set once by the static constructor, shared by all instances and written first on each
    /// ReduceDialog call.
    /// </summary>
    private static byte[] remoteMethod;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ContextEventArgs(
      int width,
      int height,
      TeltanexManager collection)
      : base(width, height, collection)
    {
      // activeMessage is set from a fixed value here, not from a parameter. DetachVector
      // multiplies it into the row size, and DetachRegistry writes its low byte into the header.
      this.activeMessage = PaneManagerContextEditor.SaveLine(1234991);
      this.lastError = collection.Length;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ContextEventArgs(
      int width,
      int height,
      XmlFileCollection collection,
      long length)
      : base(width, height, collection)
    {
      // Same role as in the other constructor but with its own fixed value, and the caller gives
      // the data length instead of reading it from the collection.
      this.activeMessage = PaneManagerContextEditor.SaveLine(1234995);
      this.lastError = length;
    }

    static ContextEventArgs()
    {
      // Runs once before first use of the type, so every write reuses this one buffer, whose size
      // and content come from PaneManagerContextEditor.
      byte[] destination = new byte[PaneManagerContextEditor.SaveLine(1234999)];
      PaneManagerContextEditor.ToggleDatabase(destination, 1235003);
      ContextEventArgs.remoteMethod = destination;
    }

    /// <summary>
    /// Set before ReduceDialog to emit the extra chunk and change the header case. Leaving it null
    /// skips both.
    /// </summary>
    internal byte[] CopyMethod
    {
      get => this.connectedEvent;
      set
      {
        this.connectedEvent = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PaneLoader ShowConnection
    {
      get => this.relatedSend;
      set
      {
        this.relatedSend = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ReduceDialog(Stream parent)
    {
      parent.Write(ContextEventArgs.remoteMethod, PaneManagerContextEditor.SaveLine(1234426), ContextEventArgs.remoteMethod.Length);
      // Only a starting value, since DetachRegistry assigns channels in every branch.
      int channels = PaneManagerContextEditor.SaveLine(1234430);
      byte[] registryValue = this.DetachRegistry(ref channels);
      this.SelectProcess(parent, IconConverterContextEditor.NavigateXmlFile(51331), registryValue);
      if (this.connectedEvent != null)
        this.SelectProcess(parent, IconConverterContextEditor.NavigateXmlFile(51340), this.connectedEvent);
      this.DetachVector(parent, channels);
      // With a null payload, SelectProcess writes its fixed length and the name, and the CRC
      // covers the name alone.
      this.SelectProcess(parent, IconConverterContextEditor.NavigateXmlFile(51349), (byte[]) null);
    }

    /// <summary>
    /// Writes one chunk: four length bytes, the name encoded through TreeNodeQueue.AddAssembly, the
    /// payload if present, then four CRC bytes. Each chunk gets a fresh CRC that covers name and
    /// payload but not the length bytes.
    /// </summary>
    private void SelectProcess(Stream parent, string chars, byte[] bytes)
    {
      // A null payload uses a fixed length value, and no payload bytes follow the name.
      int length = bytes != null ? bytes.Length : PaneManagerContextEditor.SaveLine(1234434);
      parent.WriteByte((byte) (length >> PaneManagerContextEditor.SaveLine(1234438) & PaneManagerContextEditor.SaveLine(1234442)));
      parent.WriteByte((byte) (length >> PaneManagerContextEditor.SaveLine(1234446) & PaneManagerContextEditor.SaveLine(1234450)));
      parent.WriteByte((byte) (length >> PaneManagerContextEditor.SaveLine(1234454) & PaneManagerContextEditor.SaveLine(1234458)));
      parent.WriteByte((byte) (length & PaneManagerContextEditor.SaveLine(1234462)));
      byte[] buffer = TreeNodeQueue.AddAssembly.DetachStore(chars);
      parent.Write(buffer, PaneManagerContextEditor.SaveLine(1234466), buffer.Length);
      if (bytes != null)
        parent.Write(bytes, PaneManagerContextEditor.SaveLine(1234470), bytes.Length);
      Crc32 crc = new Crc32();
      crc.Update(buffer, PaneManagerContextEditor.SaveLine(1234474), buffer.Length);
      if (bytes != null)
        crc.Update(bytes, PaneManagerContextEditor.SaveLine(1234478), bytes.Length);
      int checksum = crc.Crc32Result;
      parent.WriteByte((byte) (checksum >> PaneManagerContextEditor.SaveLine(1234482) & PaneManagerContextEditor.SaveLine(1234486)));
      parent.WriteByte((byte) (checksum >> PaneManagerContextEditor.SaveLine(1234490) & PaneManagerContextEditor.SaveLine(1234494)));
      parent.WriteByte((byte) (checksum >> PaneManagerContextEditor.SaveLine(1234498) & PaneManagerContextEditor.SaveLine(1234502)));
      parent.WriteByte((byte) (checksum & PaneManagerContextEditor.SaveLine(1234506)));
    }

    /// <summary>
    /// The data chunk's length is known only after compression. So this records the position,
    /// writes placeholder bytes, writes marker, prefix and compressed rows, then seeks back to
    /// store the real length and returns to the end. A stream that cannot seek fails at the
    /// Position accesses.
    /// </summary>
    private void DetachVector(Stream parent, int channels)
    {
      byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1234510)];
      Crc32 crc = new Crc32();
      long position = parent.Position;
      parent.Write(buffer, PaneManagerContextEditor.SaveLine(1234514), PaneManagerContextEditor.SaveLine(1234518));
      // Only an initial value; the row writer's result replaces it.
      long num = (long) PaneManagerContextEditor.SaveLine(1234522);
      byte[] marker = new byte[PaneManagerContextEditor.SaveLine(1234526)];
      // These table-filled bytes take the place SelectProcess gives a chunk name, and the CRC
      // starts with them as it does with names.
      PaneManagerContextEditor.ToggleDatabase(marker, 1234530);
      parent.Write(marker, PaneManagerContextEditor.SaveLine(1234535), marker.Length);
      crc.Update(marker, PaneManagerContextEditor.SaveLine(1234539), marker.Length);
      byte[] header = new byte[PaneManagerContextEditor.SaveLine(1234543)];
      header[PaneManagerContextEditor.SaveLine(1234547)] = (byte) PaneManagerContextEditor.SaveLine(1234551);
      header[PaneManagerContextEditor.SaveLine(1234555)] = (byte) PaneManagerContextEditor.SaveLine(1234559);
      // This short fixed prefix goes into the payload ahead of the compressed rows and is included
      // in the CRC.
      parent.Write(header, PaneManagerContextEditor.SaveLine(1234563), header.Length);
      crc.Update(header, PaneManagerContextEditor.SaveLine(1234567), header.Length);
      // Starting values of the two running sums. The row writer updates them across all rows, and
      // they are appended after the compressed data.
      uint members1 = (uint) PaneManagerContextEditor.SaveLine(1234571);
      uint members2 = (uint) PaneManagerContextEditor.SaveLine(1234575);
      // Bytes per row: the product lineAvailable × channels × activeMessage is offset by a
      // constant and integer-divided. The row buffer then adds a fixed number of extra bytes.
      int num1 = (this.lineAvailable * channels * this.activeMessage + PaneManagerContextEditor.SaveLine(1234579)) / PaneManagerContextEditor.SaveLine(1234583);
      byte[] number = new byte[num1 + PaneManagerContextEditor.SaveLine(1234587)];
      // A MemoryStream over a fixed array cannot grow, and writing past its end throws. So the
      // scratch array scales with the row size and has a minimum, to hold one row's compressed
      // output plus the trailing sum bytes.
      int capacity = num1 * PaneManagerContextEditor.SaveLine(1234591);
      if (capacity < PaneManagerContextEditor.SaveLine(1234595))
        capacity = PaneManagerContextEditor.SaveLine(1234599);
      byte[] bytes = new byte[capacity];
      MemoryStream memoryStream = new MemoryStream(bytes);
      // A set childVariable supplies rows by index. Otherwise rows are read one after another from
      // lastPropStore.
      if (this.childVariable != null)
        num = this.CloneMenuItem(parent, number, bytes, memoryStream, crc, ref members1, ref members2);
      else
        num = this.BuildBitmap(parent, number, bytes, memoryStream, crc, ref members1, ref members2);
      // num counts the compressed bytes already written. The fixed addition here and the trailing
      // bytes added below complete the chunk length.
      long num2 = num + (long) PaneManagerContextEditor.SaveLine(1234603);
      // The compressor was disposed inside the row writer, and any bytes it flushed then are still
      // in the scratch buffer before this position, unwritten. The sums are appended after them,
      // and both go out in one write.
      long offset = memoryStream.Position;
      bytes[offset] = (byte) (members2 >> PaneManagerContextEditor.SaveLine(1234611));
      offset += PaneManagerContextEditor.SaveLine(1234607);
      bytes[offset] = (byte) members2;
      offset += PaneManagerContextEditor.SaveLine(1234615);
      bytes[offset] = (byte) (members1 >> PaneManagerContextEditor.SaveLine(1234623));
      offset += PaneManagerContextEditor.SaveLine(1234619);
      bytes[offset] = (byte) members1;
      offset += PaneManagerContextEditor.SaveLine(1234627);
      parent.Write(bytes, PaneManagerContextEditor.SaveLine(1234631), (int) offset);
      num2 += offset;
      crc.Update(bytes, PaneManagerContextEditor.SaveLine(1234635), (int) offset);
      // The finished CRC covers marker, prefix, every compressed byte and the sums, but not the
      // length placeholder.
      int editConfig = crc.Crc32Result;
      parent.WriteByte((byte) (editConfig >> PaneManagerContextEditor.SaveLine(1234639) & PaneManagerContextEditor.SaveLine(1234643)));
      parent.WriteByte((byte) (editConfig >> PaneManagerContextEditor.SaveLine(1234647) & PaneManagerContextEditor.SaveLine(1234651)));
      parent.WriteByte((byte) (editConfig >> PaneManagerContextEditor.SaveLine(1234655) & PaneManagerContextEditor.SaveLine(1234659)));
      parent.WriteByte((byte) (editConfig & PaneManagerContextEditor.SaveLine(1234663)));
      // Saves the end position, overwrites the placeholder with num2, then restores the end
      // position so the next chunk follows this one.
      offset = parent.Position;
      parent.Position = position;
      parent.WriteByte((byte) (num2 >> PaneManagerContextEditor.SaveLine(1234667) & PaneManagerContextEditor.SaveLine(1234671)));
      parent.WriteByte((byte) (num2 >> PaneManagerContextEditor.SaveLine(1234675) & PaneManagerContextEditor.SaveLine(1234679)));
      parent.WriteByte((byte) (num2 >> PaneManagerContextEditor.SaveLine(1234683) & PaneManagerContextEditor.SaveLine(1234687)));
      parent.WriteByte((byte) (num2 & PaneManagerContextEditor.SaveLine(1234691)));
      parent.Position = offset;
    }

    /// <summary>
    /// For each of managerInitialized rows, this reads the row into the buffer after a fixed
    /// leading area and compresses the whole buffer. It then writes whatever compressed bytes the
    /// MemoryStream holds, adds their count to the result and to the CRC, and rewinds the
    /// MemoryStream so the fixed scratch array is reused. The two sums walk the buffer from a fixed
    /// start with a fixed stride, and the ref parameters carry them across rows.
    /// </summary>
    private long BuildBitmap(
      Stream output,
      byte[] buffer,
      byte[] deflateBuffer,
      MemoryStream memoryStream,
      Crc32 crc,
      ref uint num1,
      ref uint num2)
    {
      long num = (long) PaneManagerContextEditor.SaveLine(1234695);
      using (DeflateStream deflateStream = new DeflateStream(memoryStream, (CompressionMode) PaneManagerContextEditor.SaveLine(1234699), PaneManagerContextEditor.SaveLine(1234703) != 0))
      {
        // When managerInitialized is zero or less no row is written, and only the bytes the
        // compressor flushes on disposal remain.
        for (int index = PaneManagerContextEditor.SaveLine(1234707); index < this.managerInitialized; index += PaneManagerContextEditor.SaveLine(1234751))
        {
          // Reading repeats until the whole row is filled, and data that ends early raises an
          // error.
          int num3 = this.lastPropStore.Read(buffer, PaneManagerContextEditor.SaveLine(1234711), buffer.Length - PaneManagerContextEditor.SaveLine(1234715));
          while (num3 < buffer.Length - PaneManagerContextEditor.SaveLine(1234715))
          {
            int read = this.lastPropStore.Read(buffer, PaneManagerContextEditor.SaveLine(1234711) + num3, buffer.Length - PaneManagerContextEditor.SaveLine(1234715) - num3);
            if (read <= 0)
              throw new EndOfStreamException();
            num3 += read;
          }
          deflateStream.Write(buffer, PaneManagerContextEditor.SaveLine(1234719), buffer.Length);
          // The compressor may hold data back, so a row can add zero bytes here. Its output then
          // appears after a later row or on disposal.
          output.Write(deflateBuffer, PaneManagerContextEditor.SaveLine(1234723), (int) memoryStream.Position);
          num += memoryStream.Position;
          crc.Update(deflateBuffer, PaneManagerContextEditor.SaveLine(1234727), (int) memoryStream.Position);
          memoryStream.Position = (long) PaneManagerContextEditor.SaveLine(1234731);
          for (int index2 = PaneManagerContextEditor.SaveLine(1234735); index2 < buffer.Length; index2 += PaneManagerContextEditor.SaveLine(1234747))
          {
            // Each step reduces both sums modulo a constant, so they stay within uint range
            // however many rows there are.
            num1 = (num1 + (uint) buffer[index2]) % (uint) PaneManagerContextEditor.SaveLine(1234739);
            num2 = (num2 + num1) % (uint) PaneManagerContextEditor.SaveLine(1234743);
          }
        }
      }
      return num;
    }

    /// <summary>
    /// Same loop as BuildBitmap, but childVariable.QuoteComponent fills each row from its row
    /// index, so no read loop or end-of-stream check is needed.
    /// </summary>
    private long CloneMenuItem(
      Stream output,
      byte[] buffer,
      byte[] deflateBuffer,
      MemoryStream memoryStream,
      Crc32 crc,
      ref uint num1,
      ref uint num2)
    {
      long num = (long) PaneManagerContextEditor.SaveLine(1234755);
      using (DeflateStream deflateStream = new DeflateStream(memoryStream, (CompressionMode) PaneManagerContextEditor.SaveLine(1234759), PaneManagerContextEditor.SaveLine(1234763) != 0))
      {
        for (int index1 = PaneManagerContextEditor.SaveLine(1234767); index1 < this.managerInitialized; index1 += PaneManagerContextEditor.SaveLine(1234807))
        {
          this.childVariable.QuoteComponent(index1, buffer, PaneManagerContextEditor.SaveLine(1234771), buffer.Length);
          deflateStream.Write(buffer, PaneManagerContextEditor.SaveLine(1234775), buffer.Length);
          output.Write(deflateBuffer, PaneManagerContextEditor.SaveLine(1234779), (int) memoryStream.Position);
          num += memoryStream.Position;
          crc.Update(deflateBuffer, PaneManagerContextEditor.SaveLine(1234783), (int) memoryStream.Position);
          memoryStream.Position = (long) PaneManagerContextEditor.SaveLine(1234787);
          for (int index2 = PaneManagerContextEditor.SaveLine(1234791); index2 < buffer.Length; index2 += PaneManagerContextEditor.SaveLine(1234803))
          {
            num1 = (num1 + (uint) buffer[index2]) % (uint) PaneManagerContextEditor.SaveLine(1234795);
            num2 = (num2 + num1) % (uint) PaneManagerContextEditor.SaveLine(1234799);
          }
        }
      }
      return num;
    }

    /// <summary>
    /// Picks a type byte and channel count from the first case that holds. First, CopyMethod is
    /// set. Second, a test that yields a fixed value when relatedSend is null or lastError equals
    /// lineAvailable × managerInitialized, and otherwise compares activeMessage with a constant.
    /// Third, lastError equals that product times a constant. Otherwise a default applies. Example:
    /// with CopyMethod null, relatedSend set and lastError matching neither product, a matching
    /// activeMessage picks the second case and any other value falls to the default.
    /// </summary>
    private byte[] DetachRegistry(ref int channels)
    {
      channels = PaneManagerContextEditor.SaveLine(1234811);
      byte num = (byte) PaneManagerContextEditor.SaveLine(1234815);
      if (this.connectedEvent != null)
      {
        num = (byte) PaneManagerContextEditor.SaveLine(1234819);
        channels = PaneManagerContextEditor.SaveLine(1234823);
      }
      else if ((this.relatedSend == null || this.lastError == this.lineAvailable * this.managerInitialized ? PaneManagerContextEditor.SaveLine(1234835) : (this.activeMessage == PaneManagerContextEditor.SaveLine(1234831) ? 1 : 0)) != 0)
      {
        num = (byte) PaneManagerContextEditor.SaveLine(1234839);
        channels = PaneManagerContextEditor.SaveLine(1234843);
      }
      else if (this.lastError == (long) this.lineAvailable * (long) this.managerInitialized * PaneManagerContextEditor.SaveLine(1234847))
      {
        num = (byte) PaneManagerContextEditor.SaveLine(1234851);
        channels = PaneManagerContextEditor.SaveLine(1234855);
      }
      else
      {
        num = (byte) PaneManagerContextEditor.SaveLine(1234859);
        channels = PaneManagerContextEditor.SaveLine(1234863);
      }
      byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1234867)];
      // The header payload stores lineAvailable and managerInitialized as four bytes each, then
      // activeMessage, the chosen byte and three fixed bytes.
      buffer[PaneManagerContextEditor.SaveLine(1234871)] = (byte) (this.lineAvailable >> PaneManagerContextEditor.SaveLine(1234875) & PaneManagerContextEditor.SaveLine(1234879));
      buffer[PaneManagerContextEditor.SaveLine(1234883)] = (byte) (this.lineAvailable >> PaneManagerContextEditor.SaveLine(1234887) & PaneManagerContextEditor.SaveLine(1234891));
      buffer[PaneManagerContextEditor.SaveLine(1234895)] = (byte) (this.lineAvailable >> PaneManagerContextEditor.SaveLine(1234899) & PaneManagerContextEditor.SaveLine(1234903));
      buffer[PaneManagerContextEditor.SaveLine(1234907)] = (byte) (this.lineAvailable & PaneManagerContextEditor.SaveLine(1234911));
      buffer[PaneManagerContextEditor.SaveLine(1234915)] = (byte) (this.managerInitialized >> PaneManagerContextEditor.SaveLine(1234919) & PaneManagerContextEditor.SaveLine(1234923));
      buffer[PaneManagerContextEditor.SaveLine(1234927)] = (byte) (this.managerInitialized >> PaneManagerContextEditor.SaveLine(1234931) & PaneManagerContextEditor.SaveLine(1234935));
      buffer[PaneManagerContextEditor.SaveLine(1234939)] = (byte) (this.managerInitialized >> PaneManagerContextEditor.SaveLine(1234943) & PaneManagerContextEditor.SaveLine(1234947));
      buffer[PaneManagerContextEditor.SaveLine(1234951)] = (byte) (this.managerInitialized & PaneManagerContextEditor.SaveLine(1234955));
      // The cast keeps only the low byte of activeMessage.
      buffer[PaneManagerContextEditor.SaveLine(1234959)] = (byte) this.activeMessage;
      buffer[PaneManagerContextEditor.SaveLine(1234963)] = num;
      buffer[PaneManagerContextEditor.SaveLine(1234967)] = (byte) PaneManagerContextEditor.SaveLine(1234971);
      buffer[PaneManagerContextEditor.SaveLine(1234975)] = (byte) PaneManagerContextEditor.SaveLine(1234979);
      buffer[PaneManagerContextEditor.SaveLine(1234983)] = (byte) PaneManagerContextEditor.SaveLine(1234987);
      return buffer;
    }
  }
}
