/*
 * Holds 32-bit images in two shapes: TeltanexToken keeps one packed int per pixel, and
 * RegistryScope<T0> hands most work to an inner BitmapType (byte pixels) or TreeNodeToken (int
 * pixels) chosen by T0. Every constructor path sets the pixel array and records the origin and the
 * origin plus the size in lockMap. Cropping, row export and stream writing all measure rows
 * through lockMap or SelectIcon. SelectProcess reorders the bytes inside each packed pixel and can
 * first blend translucent pixels toward white. DetachVector, FormatTeltanex and QuoteComponent
 * turn pixels into bytes, each with its own byte reordering.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents a C layout bitmap with 32 bits per pixel.
	/// </summary>
	public class TeltanexToken :
		ControlSerializer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TeltanexToken"/> class.
		/// </summary>
		/// <param name="lineAvailable">Width of the bitmap.</param>
		/// <param name="managerInitialized">Height of the bitmap.</param>
		public TeltanexToken(int lineAvailable, int managerInitialized) : this(0, 0, lineAvailable, managerInitialized)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public TeltanexToken()
			: this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Uses the given array as pixel storage as passed, followed by origin and then width and
		/// height; a null array makes TestSelection allocate width times height ints instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TeltanexToken(int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
		{
			TestSelection(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);
		}

		/// <summary>
		/// Takes origin first, then width and height, and gets a fresh zeroed buffer through
		/// BuildBitmap.
		/// </summary>
		internal TeltanexToken(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}

		internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			// The argument order shifts here: the new array goes first and the origin after it. A
			// 3 by 2 bitmap gets 6 zeroed ints.
			TestSelection(new int[activeMessage * lastPropStore], lineAvailable, managerInitialized, activeMessage, lastPropStore);
		}

		internal void TestSelection(int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
		{
			// currentName becomes true, since byte.MaxValue is 255.
			currentName = byte.MaxValue != 0;
			this.lineAvailable = lineAvailable;
			// A null array from the public constructor is replaced by width times height zeroed
			// ints.
			if(lineAvailable == null)
			{
				this.lineAvailable = new int[lastPropStore * childVariable];
			}
			addressAvailable = byte.MaxValue;
			activeManager = (ImageResolver) byte.MaxValue;
			// Stores the origin and the far corner: origin (2,3) with size 4 by 5 gives (2,3,6,8).
			// DetachRegistry subtracts the first two values from crop coordinates.
			lockMap = new PartitionAttribute(managerInitialized, activeMessage, managerInitialized + lastPropStore, activeMessage + childVariable);
		}

		internal override void SelectProcess()
		{
			// Locks on the instance so two callers cannot rewrite the buffer at the same time. A
			// second call permutes the bytes again, because nothing in this method records that
			// the buffer was converted.
			lock(this)
			{
				if(ExtractStub)
				{
					for(int i = 0; i < lineAvailable.Length; i += 1)
					{
						// Reads alpha from the top byte, green from bits 16-23, red from bits 8-15
						// and blue from the low byte. The signed shift for alpha does no harm,
						// because the byte cast keeps only the low 8 bits.
						byte red = (byte) ((lineAvailable[i] >> 8) & 0xff);
						byte green = (byte) ((lineAvailable[i] >> 16) & 0xff);
						byte blue = (byte) (lineAvailable[i] & 0xff);
						byte alpha = (byte) (lineAvailable[i] >> 24);

						if(alpha < 255)
						{
							// A fully transparent pixel becomes opaque white.
							if(alpha == 0)
							{
								alpha = blue = green = red = 255;
							}
							else
							{
								// Blends toward white: with alpha 128 and a channel of 0, (0 +
								// 127*255) >> 8 gives 126.
								int invColor = (255 - alpha) * 255;

								red = (byte) ((alpha * red + invColor) >> 8);
								green = (byte) ((alpha * green + invColor) >> 8);
								blue = (byte) ((alpha * blue + invColor) >> 8);
							}
						}

						// Repacks with blue in the top byte and alpha in the low byte, so
						// 0xFF102030 becomes 0x301020FF. A blended pixel keeps its original alpha.
						lineAvailable[i] = (red << 8) + (green << 16) + (blue << 24) + alpha;
					}
				}
				else
				{
					// Without the flag the same repacking happens, with no blending.
					for(int i = 0; i < lineAvailable.Length; i += 1)
					{
						byte alpha = (byte) ((lineAvailable[i] >> 24) & 0xff);
						byte red = (byte) ((lineAvailable[i] >> 8) & 0xff);
						byte green = (byte) ((lineAvailable[i] >> 16) & 0xff);
						byte blue = (byte) (lineAvailable[i] & 0xff);

						lineAvailable[i] = (red << 8) + (green << 16) + (blue << 24) + alpha;
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
		{
			// Crop coordinates are in the same space as lockMap. The new bitmap stays zeroed
			// unless the last argument asks for a copy.
			TeltanexToken newOption = new TeltanexToken(lineAvailable, managerInitialized, activeMessage, lastPropStore);

			if(childVariable)
			{
				for(int i = 0; i < lastPropStore; i += 1)
				{
					// Copies one row per pass. With lockMap origin (0,0), SelectIcon 10, x=2 and
					// y=3, row 0 starts at 3*10+2 = 32 and its width's worth of ints goes to
					// offset 0.
					Array.Copy(this.lineAvailable, (((managerInitialized - lockMap.managerInitialized + i) * SelectIcon) + (lineAvailable - lockMap.lineAvailable)), newOption.lineAvailable, i * activeMessage, activeMessage);
				}
			}

			return newOption;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
		{
			// Puts the fourth byte on top, then the first, second and third: bytes (1,2,3,4) give
			// 0x04010203, and every pixel gets that value.
			int color = (lastPropStore << 24) + (lineAvailable << 16) + (managerInitialized << 8) + (activeMessage << 0);

			for(int i = 0; i < this.lineAvailable.Length; i += 1)
			{
				this.lineAvailable[i] = color;
			}
		}

		internal override void DetachVector(Stream lineAvailable)
		{
			// Writes in chunks of at most 8192 pixels, so the scratch array is 32 KB at most. An
			// empty buffer skips the loop.
			int dataBlockLength = Math.Min(8192, this.lineAvailable.Length);
			int inputstride = this.lineAvailable.Length;
			int numberOfBytes;
			int dataSeat = 0;
			byte[] memblock = new byte[4 * dataBlockLength];

			while(inputstride > 0)
			{
				numberOfBytes = 0;

				for(int i = 0; i < dataBlockLength; i += 1)
				{
					// Each int goes out low byte first, so 0x301020FF is written as FF 20 10 30.
					memblock[0 + (numberOfBytes * 4)] = (byte)((this.lineAvailable[dataSeat] >> 0) & 255);
					memblock[1 + (numberOfBytes * 4)] = (byte)((this.lineAvailable[dataSeat] >> 8) & 255);
					memblock[2 + (numberOfBytes * 4)] = (byte)((this.lineAvailable[dataSeat] >> 16) & 255);
					memblock[3 + (numberOfBytes * 4)] = (byte)((this.lineAvailable[dataSeat] >> 24) & 255);

					dataSeat += 1;
					numberOfBytes += 1;
				}

				// Only the bytes filled in this pass are written.
				lineAvailable.Write(memblock, 0, numberOfBytes * 4);

				inputstride -= dataBlockLength;
				// 20000 pixels go out as chunks of 8192, 8192 and 3616. The loop ends when the
				// remaining count reaches 0.
				dataBlockLength = Math.Min(8192, inputstride);
			}
		}

		internal override bool ViewVector(int lineAvailable, int managerInitialized)
		{
			// True when width times height pixels fit in the current buffer, which makes it a
			// capacity check rather than an exact-size check.
			return (lineAvailable * managerInitialized > this.lineAvailable.Length) == false;
		}

		internal override void LoadReference(object lineAvailable)
		{
			// Replaces the buffer outright. The cast throws if the object is not an int[].
			this.lineAvailable = (int[])lineAvailable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
		{
			// Reads one row of lockMap.ReplaceComponent pixels, 4 bytes each, starting at the row
			// index times the stride, and writes it into the array at the given offset.
			int dataRelStride = lockMap.ReplaceComponent * 4;
			Buffer.BlockCopy(TestOutline, lineAvailable * dataRelStride, managerInitialized, activeMessage, dataRelStride);

			for(int i = activeMessage; i < dataRelStride + activeMessage; i += 4)
			{
				// Within each 4-byte group, swaps bytes 0 and 2 and bytes 1 and 3, so [a,b,c,d]
				// becomes [c,d,a,b].
				byte temp = managerInitialized[i + 2];
				managerInitialized[i + 2] = managerInitialized[i + 0];
				managerInitialized[i + 0] = temp;

				temp = managerInitialized[i + 3];
				managerInitialized[i + 3] = managerInitialized[i + 1];
				managerInitialized[i + 1] = temp;
			}
		}


	}

	#region RegistryScope<T0>
	/// <summary>
	/// Represents a C layout bitmap backed by a byte or an int pixel buffer.
	/// </summary>
	public class RegistryScope<T0> : FormAttribute where T0 : struct
	{
		/// <summary>
		/// Caches the inner bitmap's pixel array so TestOutline can hand it out without going
		/// through sessionEnabled.
		/// </summary>
		private object lineAvailable;

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryScope{T0}"/> class.
		/// </summary>
		/// <param name="lineAvailable">Width of the bitmap.</param>
		/// <param name="managerInitialized">Height of the bitmap.</param>
		public RegistryScope(int lineAvailable, int managerInitialized) : this(0, 0, lineAvailable, managerInitialized)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public RegistryScope()
			: this(0, 0, 0, 0)
		{
		}

		internal RegistryScope(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
			: this(null, lineAvailable, managerInitialized, activeMessage, lastPropStore)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RegistryScope(T0[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
		{
			currentName = byte.MaxValue != 0;

			// In the byte case the passed array is ignored and the inner BitmapType gets its own
			// storage.
			if(typeof(T0) == typeof(byte))
			{
				sessionEnabled = new BitmapType(managerInitialized, activeMessage, lastPropStore, childVariable);
				this.lineAvailable = (sessionEnabled as BitmapType).TestOutline;
			}
			else if(typeof(T0) == typeof(int))
			{
				int[] backup = lineAvailable as int[];
				// In the int case a passed int[] reaches TreeNodeToken, and a null array is
				// forwarded as null.
				sessionEnabled = new TreeNodeToken(backup, managerInitialized, activeMessage, lastPropStore, childVariable);
				this.lineAvailable = (sessionEnabled as TreeNodeToken).TestOutline;
			}
			else
			{
				// Any T0 other than byte or int fails here, so later type checks never see a third
				// case.
				throw new ArgumentOutOfRangeException(nameof(T0));
			}

			// Copies these settings from the inner bitmap so this wrapper reports the same values.
			activeManager = sessionEnabled.PublishPane;
			addressAvailable = sessionEnabled.NavigateAssembly;
		}

		/// <summary>
		/// Gets the width of the bitmap.
		/// </summary>
		public override int SelectIcon
		{
			get
			{
				return sessionEnabled.SelectIcon;
			}
		}

		/// <summary>
		/// Gets the height of the bitmap.
		/// </summary>
		public override int SaveDevice
		{
			get
			{
				return sessionEnabled.SaveDevice;
			}
		}

		/// <summary>
		/// Gets the image bits that correspond to the image pixels.
		/// </summary>
		public T0[] TestOutline
		{
			get
			{
				// Returns null if the cached array is not a T0[].
				return lineAvailable as T0[];
			}
		}

		internal override bool ExtractStub
		{
			get
			{
				return sessionEnabled.ExtractStub;
			}
			set
			{
				sessionEnabled.ExtractStub = value;
			}
		}

		internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			sessionEnabled.BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);

			// Refreshes the cached reference after the inner bitmap rebuilds, so TestOutline
			// follows whatever array the inner bitmap now holds.
			if(typeof(T0) == typeof(byte))
			{
				this.lineAvailable = (sessionEnabled as BitmapType).TestOutline;
			}
			else if(typeof(T0) == typeof(int))
			{
				this.lineAvailable = (sessionEnabled as TreeNodeToken).TestOutline;
			}
		}

		internal override ImageBufferStream CreateStream()
		{
			return sessionEnabled.CreateStream();
		}

		internal override bool ViewVector(int lineAvailable, int managerInitialized)
		{
			return sessionEnabled.ViewVector(lineAvailable, managerInitialized);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override MenuItemTable ClearResource(bool lineAvailable)
		{
			return sessionEnabled.ClearResource(lineAvailable);
		}

		internal override void FormatTeltanex(Stream lineAvailable, int[] managerInitialized, int[] activeMessage)
		{
			// Writes lockMap.AttachDrive rows of lockMap.ReplaceComponent pixels, one row at a
			// time, through a single reused row buffer.
			int width = lockMap.ReplaceComponent;
			int height = lockMap.AttachDrive;
			int dataRelStride = width * 4;
			byte[] memblock = new byte[dataRelStride];

			if(typeof(T0) == typeof(byte))
			{
				byte[] data = TestOutline as byte[];

				for(int j = 0; j < height; j += 1)
				{
					Buffer.BlockCopy(data, j * dataRelStride, memblock, 0, dataRelStride);

					for(int i = 0; i < dataRelStride; i += 4)
					{
						// Reorders each byte pixel [a,b,c,d] to [b,d,a,c] before writing.
						byte temp = memblock[i + 2];
						memblock[i + 2] = memblock[i + 0];
						memblock[i + 0] = memblock[i + 1];
						memblock[i + 1] = memblock[i + 3];
						memblock[i + 3] = temp;
					}

					lineAvailable.Write(memblock, 0, dataRelStride);
				}
			}
			else
			{
				int[] data = TestOutline as int[];

				for(int j = 0; j < height; j += 1)
				{
					Buffer.BlockCopy(data, j * dataRelStride, memblock, 0, dataRelStride);

					for(int i = 0; i < memblock.Length; i += 4)
					{
						// Int pixels only swap bytes 0 and 2 in memory order, so [a,b,c,d] becomes
						// [c,b,a,d].
						byte temp = memblock[i + 2];
						memblock[i + 2] = memblock[i + 0];
						memblock[i + 0] = temp;
					}

					lineAvailable.Write(memblock, 0, dataRelStride);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
		{
			int dataRelStride = lockMap.ReplaceComponent * 4;

			if(typeof(T0) == typeof(byte))
			{
				byte[] data = TestOutline as byte[];
				// Copies a single row, chosen by row index times stride, into the array at the
				// given offset.
				Buffer.BlockCopy(data, lineAvailable * dataRelStride, managerInitialized, activeMessage, dataRelStride);

				for(int i = activeMessage; i < dataRelStride + activeMessage; i += 4)
				{
					// Reorders byte pixels [a,b,c,d] to [c,a,d,b]. This is not the order
					// FormatTeltanex writes.
					byte temp = managerInitialized[i];
					managerInitialized[i] = managerInitialized[i + 2];
					managerInitialized[i + 2] = managerInitialized[i + 3];
					managerInitialized[i + 3] = managerInitialized[i + 1];
					managerInitialized[i + 1] = temp;
				}
			}
			else
			{
				int[] data = TestOutline as int[];
				Buffer.BlockCopy(data, lineAvailable * dataRelStride, managerInitialized, activeMessage, dataRelStride);

				for(int i = activeMessage; i < dataRelStride + activeMessage; i += 4)
				{
					// Int pixels swap bytes 0 and 2, the same as in FormatTeltanex.
					byte temp = managerInitialized[i + 0];
					managerInitialized[i + 0] = managerInitialized[i + 2];
					managerInitialized[i + 2] = temp;
				}
			}
		}


	}
	#endregion

}
