/*
 * Provides internal helpers for a WPF PDF viewer: a value-equal generic pair, document-bound
 * collections that skip duplicates, a rectangle-driven page selection tracker, a 64-bit packed key
 * holder with a pixel buffer, a small least-recently-used cache of render lists, and a work
 * record. ActionList's static constructor loads a manifest resource and hands it to
 * DeploymentCollection. DeploymentCollection skips a short header, optionally DES-decrypts and/or
 * inflates the rest, and returns a byte table. ActionList.ShowStub then reads length-prefixed
 * UTF-16 strings from that table by offset. SymbolContext.ToString gets its format string this
 * way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Immutable pair of values with value equality.
	/// </summary>
	internal sealed class SymbolContext<T0, T1> 
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T0 generator;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly T1 currentManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolContext{T0, T1}"/> class.
		/// </summary>
		[DebuggerHidden]
		public SymbolContext(T0 generator, T1 currentManager)
		{
			this.generator = generator;
			this.currentManager = currentManager;
		}

		public T0 Time
		{
			get { return this.generator; }
		}

		public T1 Index
		{
			get { return this.currentManager; }
		}

		/// <see cref="object.Equals(object)"/>
		[DebuggerHidden]
		public override bool Equals(object value)
		{
			// `as` yields null both for a null argument and for an object of another type, so both
			// reach the `return false` below.
			SymbolContext<T0, T1> other = value as SymbolContext<T0, T1>;

			// Reference equality (including the same instance) skips the component comparison and
			// returns true.
			if (other != this)
			{
				if (other == null)
				{
					return false;
				}

				// Each component is compared with the default comparer, so two null components
				// count as equal and a non-null component uses its own Equals.
				return (EqualityComparer<T0>.Default.Equals(this.generator, other.generator)
					&& EqualityComparer<T1>.Default.Equals(this.currentManager, other.currentManager));
			}

			return true;
		}

		/// <see cref="object.GetHashCode"/>
		[DebuggerHidden]
		public override int GetHashCode()
		{
			// Combines the component hashes in order: a fixed seed times the multiplier, plus the
			// first hash, times the multiplier again, plus the second hash. Swapping the two
			// values therefore generally changes the result.
			return ((unchecked(669825173 * -1521134295)
				+ EqualityComparer<T0>.Default.GetHashCode(this.generator)) * -1521134295
				+ EqualityComparer<T1>.Default.GetHashCode(this.currentManager));
		}

		/// <see cref="object.ToString"/>
		[DebuggerHidden]
		public override string ToString()
		{
			Object[] args = new Object[2];
			// Null components are passed as null arguments, which String.Format renders as empty
			// text.
			args[0] = this.generator == null ? null : this.generator.ToString();
			args[1] = this.currentManager == null ? null : this.currentManager.ToString();
			// The format string is the table entry at offset 1; the two arguments fill its {0} and
			// {1} placeholders.
			return String.Format(ActionList.ShowStub(1), args);
		}
	}
	
	internal class DiskSite
    {
        const string generator = "15.3.3";
	    internal const string currentManager = "15.3.3.0";
	    internal const string parentAddress = "15.3.3";
	}
	
	/// <summary>
	/// Collection of context stacks bound to one document.
	/// </summary>
	/// <remarks>
	/// The same ContextStack can't be added to the collection more than one time.
	/// </remarks>
	internal class TemplateManager : Collection<ContextStack>
	{
		private PdfVisualDocument generator;

		internal TemplateManager(PdfVisualDocument generator)
		{
			this.generator = generator;
		}

		/// <summary>
		/// Collection&lt;T&gt; routes Add and Insert through here, so every inserted stack is
		/// rebound to this document before the duplicate check. An item already present keeps its
		/// old position and is not added twice. A null item throws at the Document read.
		/// </summary>
		protected override void InsertItem(int index, ContextStack item)
		{
			if (this.generator != item.Document)
			{
				item.Document = this.generator;
			}

			if (this.IndexOf(item) == -1)
			{
				base.InsertItem(index, item);
			}
		}
	}
	
	internal class StubFactory
	{
		/// <summary>
		/// The other constants append to this base; the ones with {0}.{1} are meant as
		/// String.Format templates.
		/// </summary>
		internal const string generator = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";
		internal const string currentManager = generator + "loading.gif";
		internal const string parentAddress = generator + "{0}.{1}.raw";
		internal const string syncObjectLength = generator + "{0}.{1}.info";
		internal const string childName = generator + "AllContextMenus.xaml";
	}
	
	internal class ActionList
	{
	    /// <summary>
	    /// Filled once by the static constructor and then only read; ShowStub indexes it by byte
	    /// offset.
	    /// </summary>
	    internal static readonly byte[] generator;
	    
	    static ActionList()
		{
			if (generator == null)
			{
				string names;
				byte[] bytes;

				// The manifest resource name is kept as Base64 of its UTF-8 bytes and turned back
				// into text just before the lookup.
				names = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
				bytes = Convert.FromBase64String(names);
				names = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream stream;
				stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(names);
				// DeploymentCollection strips the header and undoes any encryption or compression,
				// returning the plain string table.
				generator = DeploymentCollection.HideCommand(97, stream);
			}
		}
		
		/// <summary>
		/// The entry at the given offset starts with a big-endian length prefix. A clear top bit
		/// means a 1-byte length (0–127). Bits 10 mean 2 bytes holding a 14-bit length, and bits 11
		/// mean 4 bytes holding a 30-bit length. For example, 0x81 0x02 gives (0x01 &lt;&lt; 8) |
		/// 0x02 = 258 bytes, starting two bytes later.
		/// </summary>
		internal static string ShowStub(int generator)
		{
			int length = 0;
			if ((ActionList.generator[generator] & 128) == 0)
			{
				length = ActionList.generator[generator];
				generator += 1;
			}
			else if ((ActionList.generator[generator] & 64) == 0)
			{
				length = (ActionList.generator[generator] & ~128) << 8;
				length |= ActionList.generator[generator + 1];
				generator += 2;
			}
			else
			{
				length = (ActionList.generator[generator] & ~192) << 24;
				length |= ActionList.generator[generator + 1] << 16;
				length |= ActionList.generator[generator + 2] << 8;
				length |= ActionList.generator[generator + 3];
				generator += 4;
			}
			// A zero length returns empty text without touching the table further.
			if (length < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, so 258 bytes decode to 129 UTF-16 characters. Interning
			// lets repeated lookups share one string instance.
			String resourceString = Encoding.Unicode.GetString(ActionList.generator, generator, length);
			return String.Intern(resourceString);
		}
	}
	
	/// <summary>
	/// currentManager holds the drag rectangle and parentAddress the indices of the pages currently
	/// marked as selected.
	/// </summary>
	internal class SelectionLoader
	{
		private PdfThumbnailsView generator;
		private Rect currentManager;
		private int[] parentAddress;

		internal SelectionLoader(PdfThumbnailsView generator)
		{
			this.generator = generator;
			this.currentManager = new Rect();
		}

		internal int[] SortImage
		{
			get
			{
				return this.parentAddress;
			}
		}

		internal int FindVector
		{
			get
			{
				if (this.parentAddress != null)
				{
					return this.parentAddress.Length;
				}
				return 0;
			}
		}

		internal bool OpenAssistant
		{
			get
			{
				// Only a rectangle with both width and height positive counts as a usable
				// selection.
				if (this.currentManager.Width > 0)
				{
					if (this.currentManager.Height > 0)
					{
						return true;
					}
				}
				return false;
			}
		}
		
		internal void RegisterSymbol()
		{
			this.currentManager.X = 0;
			this.currentManager.Y = 0;
			this.currentManager.Width = 0;
			this.currentManager.Height = 0;
		}

		/// <summary>
		/// Normalises two drag corners into a rectangle with non-negative size. For example,
		/// (10,50) and (4,20) give X=4, Width=6, Y=20, Height=30.
		/// </summary>
		internal void RemoveStream(Point generator, Point currentManager)
		{
			this.currentManager.X = generator.X;
			double width = currentManager.X - generator.X;
			if (width < 0)
			{
				this.currentManager.X = currentManager.X;
				width = -width;
			}
			this.currentManager.Width = width;

			this.currentManager.Y = generator.Y;
			double height = currentManager.Y - generator.Y;
			if (height < 0)
			{
				this.currentManager.Y = currentManager.Y;
				height = -height;
			}
			this.currentManager.Height = height;
		}
		
		internal void SearchGroup()
		{
			int[] indices;
			indices = this.ShowIcon();
			this.SearchGroup(indices);
		}

		/// <summary>
		/// Unmarks every visible page container, not only the selected ones, then drops both the
		/// index array and the rectangle.
		/// </summary>
		internal void HideCommand()
		{
			foreach (FormManager container in (HashSet<FormManager>)this.generator.VisiblePages)
			{
				container.SplitResource();
			}
			this.parentAddress = null;
			this.currentManager = new Rect();
		}
		
		/// <summary>
		/// Previous indices are unmarked before the new array replaces them, so no page keeps a
		/// stale mark. Each index is used as a position in the Pages list. Passing null also resets
		/// the rectangle.
		/// </summary>
		internal void SearchGroup(int[] generator)
		{
			List<FormManager> containers;
			containers = (List<FormManager>)this.generator.Pages;
			if (this.parentAddress != null)
			{
				for (int i = 0; i < this.parentAddress.Length; i++)
				{
					containers[this.parentAddress[i]].SplitResource();
				}
			}
			this.parentAddress = generator;
			if (this.parentAddress != null)
			{
				for (int i = 0; i < this.parentAddress.Length; i++)
				{
					containers[this.parentAddress[i]].InsertCommand(this.generator.SelectionRectangleAppearance);
				}
			}
			else
			{
				this.currentManager = new Rect();
			}
		}

		internal bool SplitAddin(FormManager generator)
		{
			int index;
			// A container missing from Pages gives -1, which is then looked up like any other
			// index.
			index = ((List<FormManager>)this.generator.Pages).IndexOf(generator);
			return (((this.parentAddress != null) && (Array.IndexOf(this.parentAddress, index) != -1)));
		}

		/// <summary>
		/// Builds each container's bounds with the Rect(x, y, width, height) constructor.
		/// Containers that overlap the selection rectangle contribute their page's index in the
		/// document's page list. The result is sorted ascending.
		/// </summary>
		internal int[] ShowIcon()
		{
			List<int> indices;

			indices = new List<int>();
			List<FormManager> containers;

			containers = (List<FormManager>)this.generator.Pages;
			for (int i = 0; i < containers.Count; i++)
			{
				Rect rect;
				rect = new Rect(containers[i].NavigateSymbol, containers[i].BuildAspect, containers[i].QuoteBitmap, containers[i].ToggleGroup);
				if (rect.IntersectsWith(this.currentManager))
				{
					indices.Add(this.generator.Document.Pages.IndexOf(containers[i].HideVector));
				}
			}
			indices.Sort();
			return indices.ToArray();
		}
	}
	
	internal class DeploymentCollection
	{
	    /// <summary>
	    /// Bit masks tested against the bitwise-inverted options byte read in SplitAddin.
	    /// </summary>
	    private const int EncryptedFlag = 2;
	    private const int CompressedFlag = 8;

	    /// <summary>
	    /// Lock object serialising SearchGroup's calls into SplitAddin.
	    /// </summary>
	    private static readonly object generator;
	    private static readonly int currentManager;
	    private static readonly int parentAddress;
	    /// <summary>
	    /// Output buffers reused by every decode call; only their Position is reset between calls.
	    /// ToArray hands callers a separate copy.
	    /// </summary>
	    private static readonly MemoryStream syncObjectLength;
	    private static readonly MemoryStream childName;
	    private static readonly byte keywordsHandle;
	    
	    static DeploymentCollection()
		{
			DeploymentCollection.syncObjectLength = null;
			DeploymentCollection.childName = null;
			DeploymentCollection.currentManager = Int32.MaxValue;
			DeploymentCollection.parentAddress = Int32.MinValue;
			DeploymentCollection.syncObjectLength = new MemoryStream(0);
			DeploymentCollection.childName = new MemoryStream(0);
			DeploymentCollection.generator = new Object();
		}

		/// <summary>
		/// Returns the simple name before the first comma of the assembly's full name, e.g. "Lib,
		/// Culture=neutral" gives "Lib".
		/// </summary>
		private static string RegisterSymbol(System.Reflection.Assembly generator)
		{
			string s;
			s = generator.FullName;
			int index;
			index = s.IndexOf(',');
			if (index >= 0)
			{
				s = s.Substring(0, index);
			}
			return s;
		}

		/// <summary>
		/// Takes the 16 hex digits after "PublicKeyToken=" as one Int64. Reversing the BitConverter
		/// bytes on a little-endian host restores their written order, so "0123456789abcdef"
		/// becomes 01 23 45 67 89 ab cd ef. A "null" token, a missing token or any parse failure
		/// yields null.
		/// </summary>
		private static byte[] RemoveStream(System.Reflection.Assembly generator)
		{
			try
			{
				string s;
				s = generator.FullName;
				int index;
				index = s.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = s.IndexOf("publickeytoken=");
				}
				if (index < 0)
				{
					return null;
				}
				index += 15;
				if ((s[index] == 'n') || (s[index] == 'N'))
				{
					return null;
				}
				string pkt;
				pkt = s.Substring(index, 16);
				long pk;
				pk = Int64.Parse(pkt, System.Globalization.NumberStyles.HexNumber);

				byte[] pktb;
				pktb = BitConverter.GetBytes(pk);
				Array.Reverse(pktb);
				return pktb;
			}

			catch
			{
			}

			return null;
		}

		internal static byte[] SearchGroup(Stream generator)
		{
			byte[] a;
			lock (DeploymentCollection.generator)
			{
				a = DeploymentCollection.SplitAddin(97, generator);
			}
			return a;
		}

		/// <summary>
		/// Tries the locked path first; if a HostProtectionException occurs, it decodes directly
		/// without the lock.
		/// </summary>
		internal static byte[] HideCommand(long generator, Stream currentManager)
		{
			try
			{
				return DeploymentCollection.SearchGroup(currentManager);
			}
			catch (System.Security.HostProtectionException)
			{
				return DeploymentCollection.SplitAddin(97, currentManager);
			}
		}

		internal static byte[] SplitAddin(long generator, Stream currentManager)
		{
			Stream enumerator;
			enumerator = currentManager;
			MemoryStream index;
			index = null;

			int j;
			// Skips the first three header bytes; the fourth is the options byte.
			for (j = 1; j < 4; j++)
			{
				currentManager.ReadByte();
			}

			UInt16 options;
			options = (UInt16)currentManager.ReadByte();
			// The options byte is stored inverted. For example, 0xF5 becomes 0xFF0A after the
			// inversion and UInt16 cast, so both the encrypted (2) and compressed (8) bits are
			// set. At end of stream ReadByte gives -1, which inverts to 0, so no flag is set.
			options = (UInt16)~options;

			if ((options & EncryptedFlag) != 0)
			{
				System.Security.Cryptography.DESCryptoServiceProvider cryptoServiceProvider;
				cryptoServiceProvider = new System.Security.Cryptography.DESCryptoServiceProvider();

				// The encrypted layout is an 8-byte IV, then an 8-byte key, then ciphertext.
				byte[] IV;
				IV = new byte[8];
				int totalBytesRead;
				totalBytesRead = currentManager.Read(IV, 0, 8);
				cryptoServiceProvider.IV = IV;

				byte[] key;
				key = new byte[8];
				totalBytesRead = currentManager.Read(key, 0, 8);
				bool ret;
				ret = true;
				foreach (byte b in key)
				{
					if (0 != b)
					{
						ret = false;
						break;
					}
				}
				// A key read as all zero bytes is replaced by the executing assembly's public key
				// token bytes from RemoveStream.
				if (ret)
				{
					key =  DeploymentCollection.RemoveStream(System.Reflection.Assembly.GetExecutingAssembly());
				}

				cryptoServiceProvider.Key = key;

				if (DeploymentCollection.syncObjectLength == null)
				{
					if (DeploymentCollection.currentManager == Int32.MaxValue)
					{
						DeploymentCollection.syncObjectLength.Capacity = (int)currentManager.Length;
					}
					else
					{
						DeploymentCollection.syncObjectLength.Capacity = DeploymentCollection.currentManager;
					}
				}
				DeploymentCollection.syncObjectLength.Position = 0;
				int outputBlockSize = 0;
				System.Security.Cryptography.ICryptoTransform transform;
				transform = cryptoServiceProvider.CreateDecryptor();
				{
					int inputBlockSize;
					inputBlockSize = transform.InputBlockSize;
					outputBlockSize = transform.OutputBlockSize;

					byte[] outputBuffer;
					outputBuffer = new byte[transform.OutputBlockSize];

					byte[] inputBuffer;
					inputBuffer = new byte[transform.InputBlockSize];

					int delimiter;
					delimiter = (int)currentManager.Position;
					int blockLength;
					// Full blocks are decrypted while more than one block remains. The last block,
					// even a full one, goes to TransformFinalBlock, which removes the padding.
					while ((delimiter + inputBlockSize) < currentManager.Length)
					{
						totalBytesRead = currentManager.Read(inputBuffer, 0, inputBlockSize);
						blockLength = transform.TransformBlock(inputBuffer, 0,
							inputBlockSize, outputBuffer, 0);
						DeploymentCollection.syncObjectLength.Write(outputBuffer, 0, blockLength);
						delimiter += inputBlockSize;
					}
					currentManager.Read(inputBuffer, 0, (int)(currentManager.Length - delimiter));
					byte[] outputBlock;
					outputBlock = transform.TransformFinalBlock(inputBuffer, 0, (int)(currentManager.Length - delimiter));
					DeploymentCollection.syncObjectLength.Write(outputBlock, 0, outputBlock.Length);
					// Repointing enumerator at the decrypted buffer from position 0 makes the
					// compressed step below read plaintext rather than the raw input.
					enumerator = DeploymentCollection.syncObjectLength;
					enumerator.Position = 0;
					index = DeploymentCollection.syncObjectLength;
				}
			}

			if ((options & CompressedFlag) != 0)
			{
				if (DeploymentCollection.childName == null)
				{
					if (DeploymentCollection.parentAddress == Int32.MinValue)
					{
						DeploymentCollection.childName.Capacity = (int)(enumerator.Length * 2);
					}
					else
					{
						DeploymentCollection.childName.Capacity = DeploymentCollection.parentAddress;
					}
				}
				DeploymentCollection.childName.Position = 0;
				System.IO.Compression.DeflateStream cStream;
				// Inflates from either the decrypted buffer or the original stream, whichever
				// enumerator currently refers to.
				cStream = new System.IO.Compression.DeflateStream(enumerator, System.IO.Compression.CompressionMode.Decompress);
				int l;
				int bufferSize;
				bufferSize = 1000;
				byte[] buffer;
				buffer = new byte[bufferSize];
				do
				{
					l = cStream.Read(buffer, 0, bufferSize);
					if (l > 0)
					{
						DeploymentCollection.childName.Write(buffer, 0, l);
					}
				}
				while (l >= bufferSize);
				index = DeploymentCollection.childName;
			}

			if (index != null)
			{
				return index.ToArray();
			}
			else
			{
				// With neither flag set, the bytes after the options byte are returned unchanged.
				byte[] bytes;
				bytes = new byte[currentManager.Length - currentManager.Position];
				int totalBytesRead;
				totalBytesRead = currentManager.Read(bytes, 0, bytes.Length);
				return bytes;
			}
		}
	}
	
	internal class SolutionStack : IDisposable
	{
		private ConnectionDictionary generator;
		private double currentManager;
		private bool parentAddress;
		internal const int childName = 0x200;
        private const int keywordsHandle = 0xFF;
        private const int rootGenerator = 8;
        private const int nodeInstance = 16;
        private const int syncObjectList = 0xFFFF;
        private const int wrapperCount = 32;
        private const int reasonAvailable = 0xFFFFFF;
        private const int namesHeader = 56;
        private const int versionPosition = 0x7F;
		internal const int valuesLength = 63;
		internal const int caption = 1;
		
		
        private bool urlList;
        private IntPtr syncObjectLength = IntPtr.Zero;
        private int parentWrapper;
        private long colorList;
        private int fontHandle;
        private int versionInitialized;
        private bool firstMessage;
        private int[] addressList;
        private bool optionsHeader;
        private bool firstLine;
        

		/// <summary>
		/// Packs the fields into one 64-bit key: bit 63 holds currentManager, bits 56–62 the
		/// document id and bits 32–55 the page value. Bits 16–31 hold parentAddress, bits 8–15
		/// syncObjectLength and bits 0–7 childName. Values are OR'ed in unmasked, so a value wider
		/// than its field spills into the neighbouring bits.
		/// </summary>
		internal SolutionStack(FormManager generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator)
		{
			this.urlList = true;
			this.fontHandle = keywordsHandle;
			this.versionInitialized = rootGenerator;
            this.firstMessage = true;
			this.colorList = ((((long)currentManager) << SolutionStack.valuesLength) | (((long)generator.CloseSymbol.DocumentID) << SolutionStack.namesHeader));
			this.colorList |= (((long)generator.HideVector.OpenAssistant) << SolutionStack.wrapperCount) | (((long)parentAddress) << SolutionStack.nodeInstance) | (((long)syncObjectLength) << 8) | childName;
			
			this.parentWrapper = generator.EnableToolbox;
		}

		/// <summary>
		/// Same packing as the other constructor, with values taken from a Deployment. urlList is
		/// false here, which ReduceDirectory reports.
		/// </summary>
		internal SolutionStack(Deployment generator, int currentManager, int parentAddress, int syncObjectLength, int childName, int keywordsHandle, int rootGenerator)
		{
			this.urlList = false;
			this.fontHandle = keywordsHandle;
			this.versionInitialized = rootGenerator;
            this.firstMessage = true;
			this.colorList = ((((long)currentManager) << SolutionStack.valuesLength) | (((long)generator.HideContext.CloseSymbol.DocumentID) << SolutionStack.namesHeader));
			this.colorList |= (((long)generator.OpenBitmap.ClosePage) << SolutionStack.wrapperCount) | (((long)parentAddress) << SolutionStack.nodeInstance) | (((long)syncObjectLength) << 8) | childName;
			
			this.parentWrapper = generator.EnableToolbox;
			this.firstMessage = true;
		}

        internal ConnectionDictionary SelectVector
		{
			get
			{
				return this.generator;
			}
		}
		
		/// <summary>
		/// Replaces the buffer with a new frozen ConnectionDictionary of fontHandle by
		/// versionInitialized at the given scale, then zeroes its array.
		/// </summary>
		internal void ClearPane(bool generator, double currentManager, PathSettings parentAddress)
		{
			this.parentAddress = generator;
			this.currentManager = currentManager;

			this.generator = new ConnectionDictionary(this.fontHandle, this.versionInitialized, currentManager);
			this.generator.Freeze();
			this.DetachDrive(this.generator, generator);
		}

		internal bool EditSolution
		{
			get
			{
				return (this.generator != null);
			}
		}

		internal void CleanPath()
		{
			if (this.addressList != null)
			{
				for (int i = 0; i < this.addressList.Length; i++)
				{
					// ~(255 << 8) is 0xFFFF00FF: every bit set except bits 8–15.
					this.addressList[i] = ~(255 << 8);
				}
			}
		}

		internal void ListBitmap()
		{
		}

		/// <summary>
		/// Copies versionInitialized rows of fontHandle ints from a source array with row stride
		/// syncObjectLength, starting at row parentAddress and column currentManager. Offsets are
		/// multiplied by 4 to give BlockCopy byte counts. For example, width 2, stride 10, column 3
		/// and row 1 copy source ints 13–14, then 23–24. ClearPane must run first so the target
		/// buffer exists.
		/// </summary>
		internal void UnregisterStore(int[] generator, int currentManager, int parentAddress, int syncObjectLength)
		{
			int length = this.fontHandle * 4;
			for (int i = 0; i < this.versionInitialized; i++)
			{
				Buffer.BlockCopy(generator, ((i + parentAddress) * syncObjectLength + currentManager) * 4, this.generator.OpenAssistant, i * length, length);
			}
		}
		
		/// <summary>
		/// Runs its body once; afterwards the buffer reference is gone and CheckMenu reports true.
		/// </summary>
		protected virtual void SelectImage(bool generator)
		{
			if (!this.optionsHeader)
			{
				if (this.generator != null)
				{
					this.generator = null;
					this.syncObjectLength = IntPtr.Zero;
				}
				this.optionsHeader = true;
			}
		}

		internal void DetachDrive(ConnectionDictionary generator, bool currentManager)
		{
			if (generator != null)
			{
				Array.Clear(generator.OpenAssistant, 0, generator.OpenAssistant.Length);
			}
		}

		internal bool ReduceDirectory
		{
			get
			{
				return this.urlList;
			}
		}

		internal int DisableGroup
		{
			get
			{
				return this.parentWrapper;
			}
			set
			{
				this.parentWrapper = value;
			}
		}

		internal long SaveConfig
		{
			get
			{
				return this.colorList;
			}
		}

		internal int JoinDisk
		{
			get
			{
				// Unpacks the fields written by the constructors. For example, inputs 1, 3, 5, 2,
				// 4, 7 give key 0x8300000500020407, and these getters return 1, 3, 5, 2, 4 and 7.
				return (int)((this.colorList >> SolutionStack.valuesLength) & 0x01);
			}
		}

		internal int SearchToolbox
		{
			get
			{
				return (int)((this.colorList >> SolutionStack.namesHeader) & SolutionStack.versionPosition);
			}
		}

		internal int ToggleAssistant
		{
			get
			{
				return (int)((this.colorList >> SolutionStack.wrapperCount) & SolutionStack.reasonAvailable);
			}
		}

		internal int AttachBuilder
		{
			get
			{
				return (int)((this.colorList >> SolutionStack.nodeInstance) & SolutionStack.syncObjectList);
			}
		}

		internal int SelectServer
		{
			get
			{
				return (int)((this.colorList >> 8) & keywordsHandle);
			}
		}

		internal int SaveBuilder
		{
			get
			{
				return (int)(this.colorList & keywordsHandle);
			}
		}

		internal int CloneXmlFile
		{
			get
			{
				// Scales the low byte by 0x200, e.g. 7 gives 3584.
				return this.SaveBuilder * SolutionStack.childName;
			}
		}

		internal int ExitDevice
		{
			get
			{
				return this.SelectServer * SolutionStack.childName;
			}
		}

		internal int PublishDomain
		{
			get
			{
				return this.fontHandle;
			}
		}

		internal int ReduceComponent
		{
			get
			{
				return this.versionInitialized;
			}
		}

		internal bool ViewBookmark
		{
			get
			{
				return this.firstMessage;
			}
			set
			{
				this.firstMessage = value;
			}
		}

		internal int[] FreeToolbox
		{
			get
			{
				return this.addressList;
			}
			set
			{
				this.addressList = value;
			}
		}

		internal bool CheckMenu
		{
			get
			{
				return this.optionsHeader;
			}
		}

		internal bool ShowForm
		{
			get
			{
				return this.firstLine;
			}
			set
			{
				this.firstLine = value;
			}
		}

		/// <summary>
		/// Copies the key, the dimensions and DisableGroup from another instance; the buffer, the
		/// flags and addressList stay as they were.
		/// </summary>
		internal void RebuildForm(SolutionStack generator)
		{
			this.colorList = generator.SaveConfig;
			this.fontHandle = generator.PublishDomain;
			this.versionInitialized = generator.ReduceComponent;
			this.parentWrapper = generator.DisableGroup;
		}
		
		public void Dispose()
		{
			this.SelectImage(true);
		}
	}
	
	internal class EditorList : System.Collections.ObjectModel.Collection<PdfDocumentView>
	{
		private PdfVisualDocument generator;


		internal EditorList(PdfVisualDocument generator)
		{
			this.generator = generator;
		}


		/// <summary>
		/// Same rebinding and duplicate skipping as TemplateManager, applied to document views.
		/// </summary>
		protected override void InsertItem(int index, PdfDocumentView item)
		{
			if (this.generator != item.Document)
			{
				item.Document = this.generator;
			}

			if (this.IndexOf(item) == -1)
			{
				base.InsertItem(index, item);
			}
		}
	}
	
	/// <summary>
	/// Least-recently-used cache of IconInvoker values per page, holding at most ConnectPath
	/// entries (4 by default). Each entry is stamped with DateTime ticks on every write and read.
	/// </summary>
	internal class SelectionOptions
	{
		private class StoreQueue
		{
			internal IconInvoker generator;
			internal long currentManager;

			
			internal StoreQueue(IconInvoker generator)
			{
				
				this.generator = generator;
			}
		}
		
		private int generator;
		private Dictionary<PdfPage, StoreQueue> currentManager;
		
		internal SelectionOptions()
		{
			
			this.generator = 4;
			this.currentManager = new Dictionary<PdfPage, StoreQueue>();
		}

		internal int ConnectPath
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}

		internal void SortImage(PdfPage generator, IconInvoker currentManager)
		{
			{
				if (this.currentManager.ContainsKey(generator))
				{
					StoreQueue queueItem = this.currentManager[generator];
					queueItem.generator = currentManager;
					queueItem.currentManager = DateTime.Now.Ticks;
				}
				else
				{
					StoreQueue queueItem = new StoreQueue(currentManager);
					queueItem.currentManager = DateTime.Now.Ticks;
					this.currentManager[generator] = queueItem;

					// Adding a new page beyond capacity evicts the entry with the smallest stamp.
					// Lowering ConnectPath removes nothing until the next new page, and then only
					// one entry.
					if (this.currentManager.Count > this.generator)
					{
						long size = Int64.MaxValue;
						PdfPage key = null;

						foreach (KeyValuePair<PdfPage, StoreQueue> item in this.currentManager)
						{
							if (item.Value.currentManager < size)
							{
								size = item.Value.currentManager;
								key = item.Key;
							}
						}

						if (key != null)
						{
							this.currentManager.Remove(key);
						}
					}
				}
			}
		}

		internal IconInvoker FindVector(PdfPage generator)
		{
			{
				IconInvoker result = null;
				if (this.currentManager.ContainsKey(generator))
				{
					StoreQueue StoreQueue = this.currentManager[generator];
					// A successful lookup refreshes the entry's stamp, so reads also keep an entry
					// from being evicted.
					StoreQueue.currentManager = DateTime.Now.Ticks;
					result = StoreQueue.generator;
				}
				return result;
			}
		}

		internal void OpenAssistant(PdfPage generator)
		{
			{
				if (this.currentManager.ContainsKey(generator))
				{
					this.currentManager.Remove(generator);
				}
			}
		}

		internal void RegisterSymbol()
		{
			{
				foreach (KeyValuePair<PdfPage, StoreQueue> item in this.currentManager)
				{
					// Each cached invoker's list and text fragments are cleared before the cache
					// itself is emptied.
					item.Value.generator.OpenAssistant.Clear();
					item.Value.generator.RegisterSymbol = null;
				}
				this.currentManager.Clear();
			}
		}
	}
	
	internal class IconInvoker
	{
		private global::MivaFen.Rendering.PdfRenderList generator;
		private List<global::MivaFen.Rendering.PdfRenderList> currentManager;
		private global::MivaFen.Content.PdfTextFragmentCollection parentAddress;
		/// <summary>
		/// volatile so a read of RemoveStream on another thread sees the value written by
		/// SearchGroup.
		/// </summary>
		private volatile bool syncObjectLength;

		internal IconInvoker(global::MivaFen.Rendering.PdfRenderList generator, int currentManager)
		{
			this.generator = generator;
			// The list's initial capacity is twice the given count.
			this.currentManager = new List<global::MivaFen.Rendering.PdfRenderList>(currentManager * 2);
		}

		internal global::MivaFen.Rendering.PdfRenderList FindVector
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}

		internal List<global::MivaFen.Rendering.PdfRenderList> OpenAssistant
		{
			get
			{
				return this.currentManager;
			}
		}

		internal global::MivaFen.Content.PdfTextFragmentCollection RegisterSymbol
		{
			get
			{
				return this.parentAddress;
			}
			set
			{
				this.parentAddress = value;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool RemoveStream
		{
			get
			{
				return this.syncObjectLength;
			}
		}

		/// <summary>
		/// Sets the flag, then appends a Stop node to the end of the main render list's node chain
		/// and of every non-null extra list. A second call appends another Stop after the first.
		/// Each Root must be non-null.
		/// </summary>
		internal void SearchGroup()
		{
			this.syncObjectLength = true;
			global::MivaFen.Rendering.Core.PdfRenderNode pdfRenderNode = this.generator.Root;
			while (pdfRenderNode.Next != null)
			{
				pdfRenderNode = pdfRenderNode.Next;
			}
			pdfRenderNode.Next = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.Stop);
			int i = 0;
			while (i < this.currentManager.Count)
			{
				if (this.currentManager[i] != null)
				{
					pdfRenderNode = this.currentManager[i].Root;
					while (pdfRenderNode.Next != null)
					{
						pdfRenderNode = pdfRenderNode.Next;
					}
					pdfRenderNode.Next = new global::MivaFen.Rendering.Core.PdfRenderNode(global::MivaFen.Rendering.Core.PdfRenderCommand.Stop);
				}
				i++;
			}
		}
	}

	
	internal class ServerCollection
	{
	    
		/// <summary>
		/// Bundles a synchronization context, page, annotation and render lists. ShowIcon starts
		/// true, and SplitAddin holds an exception stored after construction.
		/// </summary>
		internal ServerCollection(System.Threading.SynchronizationContext generator, PdfPage currentManager, global::MivaFen.Annotations.PdfAnnotation parentAddress, IconInvoker syncObjectLength)
		{
			this.generator = generator;
			this.currentManager = currentManager;
			this.parentAddress = parentAddress;
			this.syncObjectLength = syncObjectLength;
			this.keywordsHandle = true;
		}

		internal System.Threading.SynchronizationContext RegisterSymbol
		{
			get
			{
				return this.generator;
			}
		}

		internal PdfPage RemoveStream
		{
			get
			{
				return this.currentManager;
			}
		}

		internal global::MivaFen.Annotations.PdfAnnotation SearchGroup
		{
			get
			{
				return this.parentAddress;
			}
		}

		internal IconInvoker HideCommand
		{
			get
			{
				return this.syncObjectLength;
			}
		}
		private System.Threading.SynchronizationContext generator;
		private PdfPage currentManager;
		private global::MivaFen.Annotations.PdfAnnotation parentAddress;
		private IconInvoker syncObjectLength;
		private Exception childName;
		private bool keywordsHandle;


		internal Exception SplitAddin
		{
			get
			{
				return this.childName;
			}
			set
			{
				this.childName = value;
			}
		}

		internal bool ShowIcon
		{
			get
			{
				return this.keywordsHandle;
			}
			set
			{
				this.keywordsHandle = value;
			}
		}
	}
}
