/*
 * Serializes an object's data into chunked output. PrintActivity writes a static prefix, then a
 * header chunk from HideDeployment, an optional extra chunk from UncheckServer, the compressed
 * data chunk from ReplaceStore, and an empty closing chunk, in that order. Each chunk written by
 * NavigateFunction is a four-byte length, the encoded key, the payload, and a four-byte Client
 * checksum over key and payload. ReplaceStore takes one block per index up to firstContainer,
 * either from windowList or from the valuesID stream, deflates each through one reused fixed-size
 * buffer, and keeps running s1 and s2 sums over the raw blocks. It then seeks back to patch its
 * length field, so the target stream must support seeking.
 */
using System.IO;
using System.IO.Compression;
using System.ComponentModel;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MenuItemInfo : MethodStream
	{
		/// <summary>
		/// Holds the data length that HideDeployment compares with logID times firstContainer to
		/// pick the mode byte.
		/// </summary>
		private long idCache;
		private byte[] lastFilter;
		/// <summary>
		/// Backs ShowMenu; HideDeployment casts it to int, and one value of it selects the second
		/// mode branch.
		/// </summary>
		private MenuTree lineLength;

		/// <summary>
		/// Shared by all instances, filled once by the static constructor, and written first by
		/// every PrintActivity call.
		/// </summary>
		private static byte[] cancelEnabled;

		/// <summary>
		/// Initializes new instance of the class.
		/// </summary>
		/// <param name="objectNumber">The object number.</param>
		/// <param name="generationNumber">The generation number.</param>
		/// <param name="document">The document.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MenuItemInfo(int objectNumber, int generationNumber, ClientScope document)
			: base(objectNumber, generationNumber, document)
		{
			this.nodeInstance = ConfigSetDomainLoader.ReplaceFile(1219666);
			// This constructor takes the data length from document.Length, while the other
			// constructor takes it from the caller through valuesID.
			this.idCache = document.Length;
		}

		/// <summary>
		/// Initializes new instance of the class.
		/// </summary>
		/// <param name="objectNumber">The object number.</param>
		/// <param name="generationNumber">The generation number.</param>
		/// <param name="document">The document.</param>
		/// <param name="valuesID">The data length.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MenuItemInfo(int objectNumber, int generationNumber, PaneLoader document, long valuesID)
			: base(objectNumber, generationNumber, document)
		{
			this.nodeInstance = ConfigSetDomainLoader.ReplaceFile(1219670);
			this.idCache = valuesID;
		}

		/// <summary>
		/// Initializes static members.
		/// </summary>
		static MenuItemInfo()
		{
			byte[] buffer = new byte[ConfigSetDomainLoader.ReplaceFile(1219674)];
			// The buffer is handed to ConfigSetDomainLoader.ClearFile before being stored, and the
			// static field is assigned nowhere else, so every instance writes the same prefix.
			ConfigSetDomainLoader.ClearFile(buffer, 1219678);
			MenuItemInfo.cancelEnabled = buffer;
		}

		/// <summary>
		/// Gets or sets additional chunk data.
		/// </summary>
		internal byte[] UncheckServer
		{
			// When this holds a non-null array, PrintActivity writes it as an extra chunk after
			// the header, and HideDeployment takes its first branch.
			get
			{
				return this.lastFilter;
			}

			set
			{
				this.lastFilter = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public MenuTree ShowMenu
		{
			get
			{
				return this.lineLength;
			}

			set
			{
				this.lineLength = value;
			}
		}

		/// <summary>
		/// Writes the encoded content to a stream.
		/// </summary>
		/// <param name="stream">The stream to write.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void PrintActivity(Stream stream)
		{
			stream.Write(MenuItemInfo.cancelEnabled, ConfigSetDomainLoader.ReplaceFile(1219101), MenuItemInfo.cancelEnabled.Length);

			// HideDeployment sets attrib by reference, and the same value goes to ReplaceStore,
			// where it scales the block size, so the header and the data blocks agree.
			int attrib = ConfigSetDomainLoader.ReplaceFile(1219105);
			byte[] numArray = this.HideDeployment(ref attrib);
			this.NavigateFunction(stream, TextFileTokenDomainLoader.CloneDialog(45446), numArray);

			if (this.lastFilter != null)
			{
				this.NavigateFunction(stream, TextFileTokenDomainLoader.CloneDialog(45455), this.lastFilter);
			}

			// ReplaceStore writes its chunk itself rather than through NavigateFunction, because
			// it streams the payload and patches the length afterwards.
			this.ReplaceStore(stream, attrib);

			// A null value gives a chunk with the looked-up length, no payload, and a checksum
			// over the key alone.
			this.NavigateFunction(stream, TextFileTokenDomainLoader.CloneDialog(45464), null);
		}

		/// <summary>
		/// Writes a chunk to a stream.
		/// </summary>
		/// <param name="stream">The stream to write.</param>
		/// <param name="key">The key name.</param>
		/// <param name="value">The value.</param>
		private void NavigateFunction(Stream stream, string key, byte[] value)
		{
			// A null value writes a looked-up length and no payload bytes; otherwise the length is
			// the value's byte count.
			int length = value != null ? value.Length : ConfigSetDomainLoader.ReplaceFile(1219109);
			// The length is split into four bytes by shifting and masking, one byte per WriteByte
			// call.
			stream.WriteByte((byte)((length >> ConfigSetDomainLoader.ReplaceFile(1219113)) & ConfigSetDomainLoader.ReplaceFile(1219117)));
			stream.WriteByte((byte)((length >> ConfigSetDomainLoader.ReplaceFile(1219121)) & ConfigSetDomainLoader.ReplaceFile(1219125)));
			stream.WriteByte((byte)((length >> ConfigSetDomainLoader.ReplaceFile(1219129)) & ConfigSetDomainLoader.ReplaceFile(1219133)));
			stream.WriteByte((byte)((length) & ConfigSetDomainLoader.ReplaceFile(1219137)));

			// The key bytes come from VectorEventArgs.GenerateEmulator.ReduceReference and sit
			// between the length and the payload, but they are not counted in the length field.
			byte[] keyData = VectorEventArgs.GenerateEmulator.ReduceReference(key);
			stream.Write(keyData, ConfigSetDomainLoader.ReplaceFile(1219141), keyData.Length);
			
			if (value != null)
			{
				stream.Write(value, ConfigSetDomainLoader.ReplaceFile(1219145), value.Length);
			}

			// A new Client per chunk means each checksum covers only this chunk's key and then its
			// value, fed in that order.
			Client adler = new Client();
			adler.UnregisterComponent(keyData, ConfigSetDomainLoader.ReplaceFile(1219149), keyData.Length);
			
			if (value != null)
			{
				adler.UnregisterComponent(value, ConfigSetDomainLoader.ReplaceFile(1219153), value.Length);
			}

			int checksum = adler.CopyDeployment;
			stream.WriteByte((byte)((checksum >> ConfigSetDomainLoader.ReplaceFile(1219157)) & ConfigSetDomainLoader.ReplaceFile(1219161)));
			stream.WriteByte((byte)((checksum >> ConfigSetDomainLoader.ReplaceFile(1219165)) & ConfigSetDomainLoader.ReplaceFile(1219169)));
			stream.WriteByte((byte)((checksum >> ConfigSetDomainLoader.ReplaceFile(1219173)) & ConfigSetDomainLoader.ReplaceFile(1219177)));
			stream.WriteByte((byte)((checksum) & ConfigSetDomainLoader.ReplaceFile(1219181)));
		}

		/// <summary>
		/// Writes stream data to a stream.
		/// </summary>
		/// <param name="stream">The stream to write.</param>
		/// <param name="roundTripId">The number of samples per pixel.</param>
		private void ReplaceStore(Stream stream, int roundTripId)
		{
			// compressedData only supplies placeholder bytes for the length field, which is
			// patched at the end.
			byte[] compressedData = new byte[ConfigSetDomainLoader.ReplaceFile(1219185)];
			Client adler = new Client();

			// The position before the placeholder is saved so the real length can be written there
			// once the payload size is known.
			long lengthPosition = stream.Position;
			stream.Write(compressedData, ConfigSetDomainLoader.ReplaceFile(1219189), ConfigSetDomainLoader.ReplaceFile(1219193));

			long length = ConfigSetDomainLoader.ReplaceFile(1219197);
			// These key bytes go to the stream and into the checksum, but not into length, which
			// counts only block output, the looked-up adjustment and the trailing sums.
			byte[] lengthKey = new byte[ConfigSetDomainLoader.ReplaceFile(1219201)];
			ConfigSetDomainLoader.ClearFile(lengthKey, 1219205);

			byte[] lengthKeyBuffer = lengthKey;
			stream.Write(lengthKeyBuffer, ConfigSetDomainLoader.ReplaceFile(1219210), lengthKeyBuffer.Length);
			adler.UnregisterComponent(lengthKeyBuffer, ConfigSetDomainLoader.ReplaceFile(1219214), lengthKeyBuffer.Length);

			// Only two positions of nameKeys are set; the rest stay zero, and the whole array is
			// written and checksummed.
			byte[] nameKeys = new byte[ConfigSetDomainLoader.ReplaceFile(1219218)];
			nameKeys[ConfigSetDomainLoader.ReplaceFile(1219222)] = (byte)ConfigSetDomainLoader.ReplaceFile(1219226);
			nameKeys[ConfigSetDomainLoader.ReplaceFile(1219230)] = (byte)ConfigSetDomainLoader.ReplaceFile(1219234);

			byte[] nameKeyBuffer = nameKeys;
			stream.Write(nameKeyBuffer, ConfigSetDomainLoader.ReplaceFile(1219238), nameKeyBuffer.Length);
			adler.UnregisterComponent(nameKeyBuffer, ConfigSetDomainLoader.ReplaceFile(1219242), nameKeyBuffer.Length);

			// s1 and s2 start at looked-up values, are updated over every raw byte of every block,
			// and are appended after the compressed data.
			uint s1 = (uint)ConfigSetDomainLoader.ReplaceFile(1219246);
			uint s2 = (uint)ConfigSetDomainLoader.ReplaceFile(1219250);

			// The per-block byte count is derived from logID, roundTripId and nodeInstance, then
			// offset and divided by looked-up values; for example, logID 100, roundTripId 3 and
			// nodeInstance 8 give a product of 2400 before that adjustment.
			int numSequentialBlocks = ((this.logID * roundTripId * this.nodeInstance + ConfigSetDomainLoader.ReplaceFile(1219254)) /
				ConfigSetDomainLoader.ReplaceFile(1219258));

			// The block buffer gets extra room beyond numSequentialBlocks; its full length is
			// deflated and summed for every block.
			byte[] stripeBuffer = new byte[numSequentialBlocks + ConfigSetDomainLoader.ReplaceFile(1219262)];

			int maxBlockSize = numSequentialBlocks * ConfigSetDomainLoader.ReplaceFile(1219266);
			// maxBlockSize is raised to a looked-up floor when the scaled block size is smaller.
			if (maxBlockSize < ConfigSetDomainLoader.ReplaceFile(1219270))
			{
				maxBlockSize = ConfigSetDomainLoader.ReplaceFile(1219274);
			}

			byte[] memoryBuffer = new byte[maxBlockSize];
			// The MemoryStream wraps the fixed array and cannot grow, so one block's compressed
			// output plus the four trailing sum bytes must fit in memoryBuffer, or writing throws
			// NotSupportedException.
			MemoryStream memoryStream = new MemoryStream(memoryBuffer);

			// When windowList is present it supplies blocks by index; otherwise blocks are read in
			// sequence from valuesID.
			if (this.windowList != null)
			{
				length = this.IncreaseAssistant(stream, stripeBuffer, memoryBuffer, memoryStream, adler, ref s1, ref s2);
			}
			else
			{
				length = this.ClearFunction(stream, stripeBuffer, memoryBuffer, memoryStream, adler, ref s1, ref s2);
			}

			// length now counts the compressed bytes already copied to stream, plus a looked-up
			// adjustment.
			length = length + ConfigSetDomainLoader.ReplaceFile(1219278);

			// The s2 and s1 bytes are appended at memoryStream.Position, after any output still
			// held in memoryBuffer.
			long copyOffset = memoryStream.Position;

			// s2 goes before s1, each as a shifted byte followed by its low byte.
			memoryBuffer[copyOffset] = (byte)(s2 >> ConfigSetDomainLoader.ReplaceFile(1219286));
			copyOffset += ConfigSetDomainLoader.ReplaceFile(1219282);
			memoryBuffer[copyOffset] = (byte)(s2);
			copyOffset += ConfigSetDomainLoader.ReplaceFile(1219290);

			memoryBuffer[copyOffset] = (byte)(s1 >> ConfigSetDomainLoader.ReplaceFile(1219298));
			copyOffset += ConfigSetDomainLoader.ReplaceFile(1219294);
			memoryBuffer[copyOffset] = (byte)(s1);
			copyOffset += ConfigSetDomainLoader.ReplaceFile(1219302);

			// The remaining buffer content and the sums go out in one write, are added to length,
			// and are fed to the checksum.
			stream.Write(memoryBuffer, ConfigSetDomainLoader.ReplaceFile(1219306), (int)copyOffset);

			length += copyOffset;

			adler.UnregisterComponent(memoryBuffer, ConfigSetDomainLoader.ReplaceFile(1219310), (int)copyOffset);
			int adlerChecksum = adler.CopyDeployment;

			stream.WriteByte((byte)(adlerChecksum >> ConfigSetDomainLoader.ReplaceFile(1219314) & ConfigSetDomainLoader.ReplaceFile(1219318)));
			stream.WriteByte((byte)(adlerChecksum >> ConfigSetDomainLoader.ReplaceFile(1219322) & ConfigSetDomainLoader.ReplaceFile(1219326)));
			stream.WriteByte((byte)(adlerChecksum >> ConfigSetDomainLoader.ReplaceFile(1219330) & ConfigSetDomainLoader.ReplaceFile(1219334)));
			stream.WriteByte((byte)(adlerChecksum & ConfigSetDomainLoader.ReplaceFile(1219338)));

			// The end position is saved, the length is written over the placeholder, and the
			// position is restored so later chunks follow the checksum; setting Position throws
			// NotSupportedException on a stream that cannot seek.
			copyOffset = stream.Position;

			stream.Position = lengthPosition;
			stream.WriteByte((byte)(length >> ConfigSetDomainLoader.ReplaceFile(1219342) & ConfigSetDomainLoader.ReplaceFile(1219346)));
			stream.WriteByte((byte)(length >> ConfigSetDomainLoader.ReplaceFile(1219350) & ConfigSetDomainLoader.ReplaceFile(1219354)));
			stream.WriteByte((byte)(length >> ConfigSetDomainLoader.ReplaceFile(1219358) & ConfigSetDomainLoader.ReplaceFile(1219362)));
			stream.WriteByte((byte)(length & ConfigSetDomainLoader.ReplaceFile(1219366)));

			stream.Position = copyOffset;
		}

		/// <summary>
		/// Reads firstContainer blocks in sequence from valuesID, deflates each, and returns how
		/// many compressed bytes it copied to stream.
		/// </summary>
		private long ClearFunction(Stream stream, byte[] stripeBuffer, byte[] buffer, MemoryStream memoryStream, Client adler, ref uint s1, ref uint s2)
		{
			long length = ConfigSetDomainLoader.ReplaceFile(1219370);
			using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress, ConfigSetDomainLoader.ReplaceFile(1219378) != 0))
			{
				for (int index = ConfigSetDomainLoader.ReplaceFile(1219382); index < this.firstContainer; index = index + ConfigSetDomainLoader.ReplaceFile(1219426))
				{
					int blockSize = this.valuesID.Read(stripeBuffer, ConfigSetDomainLoader.ReplaceFile(1219386), stripeBuffer.Length - ConfigSetDomainLoader.ReplaceFile(1219390));

					deflateStream.Write(stripeBuffer, ConfigSetDomainLoader.ReplaceFile(1219394), stripeBuffer.Length);

					// Only bytes that deflate has already pushed into memoryStream are copied out
					// and checksummed; the stream is then rewound so the same array serves the
					// next block.
					stream.Write(buffer, ConfigSetDomainLoader.ReplaceFile(1219398), (int)memoryStream.Position);
					length = length + memoryStream.Position;

					adler.UnregisterComponent(buffer, ConfigSetDomainLoader.ReplaceFile(1219402), (int)memoryStream.Position);

					memoryStream.Position = (long)ConfigSetDomainLoader.ReplaceFile(1219406);

					// s1 adds each raw byte and s2 adds each new s1, both reduced by a looked-up
					// modulus, so the sums cover uncompressed data while the Client checksum
					// covers compressed output.
					for (int i = ConfigSetDomainLoader.ReplaceFile(1219410); i < stripeBuffer.Length; i = i + ConfigSetDomainLoader.ReplaceFile(1219422))
					{
						s1 = (s1 + stripeBuffer[i]) % (uint)ConfigSetDomainLoader.ReplaceFile(1219414);
						s2 = (s2 + s1) % (uint)ConfigSetDomainLoader.ReplaceFile(1219418);
					}
					
				}
			}
			
			return length;
		}
		
		/// <summary>
		/// Same flow as ClearFunction, except that each block is fetched by index from windowList
		/// through SplitSymbol into the whole buffer.
		/// </summary>
		private long IncreaseAssistant(Stream stream, byte[] stripeBuffer, byte[] buffer, MemoryStream memoryStream, Client adler, ref uint s1, ref uint s2)
		{
			long length = ConfigSetDomainLoader.ReplaceFile(1219430);
			using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress, ConfigSetDomainLoader.ReplaceFile(1219438) != 0))
			{
				for (int index = ConfigSetDomainLoader.ReplaceFile(1219442); index < this.firstContainer; index = index + ConfigSetDomainLoader.ReplaceFile(1219482))
				{
					this.windowList.SplitSymbol(index, stripeBuffer, ConfigSetDomainLoader.ReplaceFile(1219446), stripeBuffer.Length);
					
					deflateStream.Write(stripeBuffer, ConfigSetDomainLoader.ReplaceFile(1219450), stripeBuffer.Length);

					stream.Write(buffer, ConfigSetDomainLoader.ReplaceFile(1219454), (int)memoryStream.Position);
					length = length + memoryStream.Position;

					adler.UnregisterComponent(buffer, ConfigSetDomainLoader.ReplaceFile(1219458), (int)memoryStream.Position);

					memoryStream.Position = (long)ConfigSetDomainLoader.ReplaceFile(1219462);

					for (int i = ConfigSetDomainLoader.ReplaceFile(1219466); i < stripeBuffer.Length; i = i + ConfigSetDomainLoader.ReplaceFile(1219478))
					{
						s1 = (s1 + stripeBuffer[i]) % (uint)ConfigSetDomainLoader.ReplaceFile(1219470);
						s2 = (s2 + s1) % (uint)ConfigSetDomainLoader.ReplaceFile(1219474);
					}
					
				}
			}
			
			return length;
		}

		/// <summary>
		/// Picks the mode byte m and the value returned through roundTripId, then builds the header
		/// payload.
		/// </summary>
		private byte[] HideDeployment(ref int roundTripId)
		{
			roundTripId = ConfigSetDomainLoader.ReplaceFile(1219486);
			byte m = (byte)ConfigSetDomainLoader.ReplaceFile(1219490);

			// Branches are tested in order: an extra chunk first; then a ShowMenu value, a data
			// length equal to logID times firstContainer, or a looked-up nodeInstance; then a
			// length equal to that product times a looked-up factor; otherwise a default. For
			// example, with logID 100 and firstContainer 50, an idCache of 5000 takes the second
			// branch.
			if (lastFilter != null)
			{
				m = (byte)ConfigSetDomainLoader.ReplaceFile(1219494);
				roundTripId = ConfigSetDomainLoader.ReplaceFile(1219498);
			}
			else if ((int)this.lineLength == ConfigSetDomainLoader.ReplaceFile(1219502) || this.idCache == (this.logID * this.firstContainer) ||
					this.nodeInstance == ConfigSetDomainLoader.ReplaceFile(1219506))
			{
				m = (byte)ConfigSetDomainLoader.ReplaceFile(1219514);
				roundTripId = ConfigSetDomainLoader.ReplaceFile(1219518);
			}
			else if (this.idCache == (long)this.logID * (long)this.firstContainer * ConfigSetDomainLoader.ReplaceFile(1219522))
			{
				m = (byte)ConfigSetDomainLoader.ReplaceFile(1219526);
				roundTripId = ConfigSetDomainLoader.ReplaceFile(1219530);
			}
			else
			{
				m = (byte)ConfigSetDomainLoader.ReplaceFile(1219534);
				roundTripId = ConfigSetDomainLoader.ReplaceFile(1219538);
			}

			// Each field goes to a looked-up index: logID and firstContainer as four shifted and
			// masked bytes each, then nodeInstance, m, and three looked-up bytes.
			byte[] value = new byte[ConfigSetDomainLoader.ReplaceFile(1219542)];
			value[ConfigSetDomainLoader.ReplaceFile(1219546)] = (byte)((this.logID >> ConfigSetDomainLoader.ReplaceFile(1219550)) & ConfigSetDomainLoader.ReplaceFile(1219554));
			value[ConfigSetDomainLoader.ReplaceFile(1219558)] = (byte)((this.logID >> ConfigSetDomainLoader.ReplaceFile(1219562)) & ConfigSetDomainLoader.ReplaceFile(1219566));
			value[ConfigSetDomainLoader.ReplaceFile(1219570)] = (byte)((this.logID >> ConfigSetDomainLoader.ReplaceFile(1219574)) & ConfigSetDomainLoader.ReplaceFile(1219578));
			value[ConfigSetDomainLoader.ReplaceFile(1219582)] = (byte)((this.logID) & ConfigSetDomainLoader.ReplaceFile(1219586));
			value[ConfigSetDomainLoader.ReplaceFile(1219590)] = (byte)((this.firstContainer >> ConfigSetDomainLoader.ReplaceFile(1219594)) & ConfigSetDomainLoader.ReplaceFile(1219598));
			value[ConfigSetDomainLoader.ReplaceFile(1219602)] = (byte)((this.firstContainer >> ConfigSetDomainLoader.ReplaceFile(1219606)) & ConfigSetDomainLoader.ReplaceFile(1219610));
			value[ConfigSetDomainLoader.ReplaceFile(1219614)] = (byte)((this.firstContainer >> ConfigSetDomainLoader.ReplaceFile(1219618)) & ConfigSetDomainLoader.ReplaceFile(1219622));
			value[ConfigSetDomainLoader.ReplaceFile(1219626)] = (byte)((this.firstContainer) & ConfigSetDomainLoader.ReplaceFile(1219630));
			// The cast keeps only the low byte of nodeInstance.
			value[ConfigSetDomainLoader.ReplaceFile(1219634)] = (byte)this.nodeInstance;
			value[ConfigSetDomainLoader.ReplaceFile(1219638)] = m;
			value[ConfigSetDomainLoader.ReplaceFile(1219642)] = (byte)ConfigSetDomainLoader.ReplaceFile(1219646);
			value[ConfigSetDomainLoader.ReplaceFile(1219650)] = (byte)ConfigSetDomainLoader.ReplaceFile(1219654);
			value[ConfigSetDomainLoader.ReplaceFile(1219658)] = (byte)ConfigSetDomainLoader.ReplaceFile(1219662);

			return value;
		}
	}
		
}
