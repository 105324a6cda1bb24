/*
 * Holds three internal helper classes. PackageFactory wraps a PDF portfolio collection dictionary
 * and writes typed sort, schema and folder objects back into it. CommandDictionary is a plain
 * holder for five values. AssemblyOptions reads a BMP stream into raw top-to-bottom pixel rows,
 * plus alpha bytes for 32 bpp, then wraps them in a FlateDecode PDF image stream. Its
 * QuoteFunction must run before GenerateGroup, because GenerateGroup reads the size, palette and
 * buffers that QuoteFunction fills.
 */
using System;
using System.IO;
using System.Xml.Xsl;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Portfolios;
using MivaFen.Imaging.Bmp;
namespace MivaFen.Mono
{
	/// <summary>
	/// Caches typed views of the collection dictionary in fields; each setter also writes the new
	/// value into the dictionary so both stay in step.
	/// </summary>
	class PackageFactory
	{
	
		/// <summary>
		/// Assigning through FormatControl rather than the field matters: rootFolder is still null,
		/// so the setter stores the new folder's dictionary under Folders.
		/// </summary>
		internal PackageFactory()
		{
			this.collection = new PdfCosDictionary();
			this.collection[PdfNames.Type] = PdfNames.Collection;
			this.FormatControl = new PdfPortfolioFolder();
		}
	
		/// <summary>
		/// Sort and schema entries are wrapped only when they are dictionaries; otherwise those
		/// fields stay null. A missing Folders entry gets an empty root folder, which the
		/// FormatControl setter writes into the passed dictionary, so the caller's dictionary is
		/// changed.
		/// </summary>
		internal PackageFactory(PdfCosDictionary collection)
		{
			this.collection = collection;
	
			PdfCosDictionary sort = collection[PdfNames.Sort] as PdfCosDictionary;
			if (sort != null)
			{
				this.sortInformation = new PdfPortfolioSortInformation(sort);
			}
	
			PdfCosDictionary schema = collection[PdfNames.Schema] as PdfCosDictionary;
			if (schema != null)
			{
				this.attributeDefinitions = new PdfPortfolioAttributeDefinitions(schema);
			}
	
			PdfCosDictionary folders = collection[PdfNames.Folders] as PdfCosDictionary;
			if (folders != null)
			{
				this.rootFolder = new PdfPortfolioFolder(folders);
			}
			else
			{
				this.FormatControl = new PdfPortfolioFolder();
			}
		}
	
	
	
		internal PdfCosDictionary OrderDeployment
		{
			get
			{
				return this.collection;
			}
		}
	
	
	
		/// <summary>
		/// An unrecognised View value falls back to Details, the same result as a missing entry.
		/// </summary>
		internal PdfPortfolioDisplayMode QuoteFunction
		{
			get
			{
				PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;
				string value = this.collection.DisposeReference(SolutionList.UncheckAction(26288), SolutionList.UncheckAction(24081));
				if (value == SolutionList.UncheckAction(24081))
				{
					displayMode = PdfPortfolioDisplayMode.Details;
				}
				else if (value == SolutionList.UncheckAction(24086))
				{
					displayMode = PdfPortfolioDisplayMode.Tile;
				}
				else if (value == SolutionList.UncheckAction(26299))
				{
					displayMode = PdfPortfolioDisplayMode.Hidden;
				}
	
				return displayMode;
			}
	
			set
			{
				// Appends only the first character of the enum member's name, so Tile contributes
				// "T" before the name is matched.
				string name = SolutionList.UncheckAction(131) + value.ToString().Substring(0, 1);
				this.collection[PdfNames.View] = PdfNames.GetMatchingName(name);
			}
		}
	
		/// <summary>
		/// Kept only in the field; unlike the other setters, nothing is written to the dictionary.
		/// </summary>
		internal PdfPortfolioItem GenerateGroup
		{
			get
			{
				return this.initialItem;
			}
			set
			{
				this.initialItem = value;
			}
	
		}
	
		internal PdfPortfolioSortInformation ExitAssembly
		{
			get
			{
				return this.sortInformation;
			}
			set
			{
				// Assigning the value already held does nothing; null stores null under Sort.
				if (this.sortInformation != value)
				{
					this.sortInformation = value;
					if (this.sortInformation != null)
					{
						this.collection[PdfNames.Sort] = this.sortInformation.UncheckAction;
					}
					else
					{
						this.collection[PdfNames.Sort] = null;
					}
				}
			}
		}
	
		internal PdfPortfolioAttributeDefinitions ChangeRegistry
		{
			get
			{
				return this.attributeDefinitions;
			}
			set
			{
				// Same pattern as ExitAssembly, for the Schema entry.
				if (this.attributeDefinitions != value)
				{
					this.attributeDefinitions = value;
					if (this.attributeDefinitions != null)
					{
						this.collection[PdfNames.Schema] = this.attributeDefinitions.HidePackage;
					}
					else
					{
						this.collection[PdfNames.Schema] = null;
					}
				}
			}
		}
	
		internal PdfPortfolioFolder FormatControl
		{
			get
			{
				return this.rootFolder;
			}
			set
			{
				// Same pattern as ExitAssembly, for the Folders entry.
				if (this.rootFolder != value)
				{
					this.rootFolder = value;
					if (this.rootFolder != null)
					{
						this.collection[PdfNames.Folders] = this.rootFolder.OrderDeployment;
					}
					else
					{
						this.collection[PdfNames.Folders] = null;
					}
				}
			}
		}
	
		/// <summary>
		/// The dictionary that OrderDeployment exposes and every setter writes into.
		/// </summary>
		private PdfCosDictionary collection;
		private PdfPortfolioItem initialItem;
		private PdfPortfolioSortInformation sortInformation;
		private PdfPortfolioAttributeDefinitions attributeDefinitions;
		private PdfPortfolioFolder rootFolder;
	
	}
	/// <summary>
	/// Plain property bag with no checks or links between its values.
	/// </summary>
	class CommandDictionary
	{
		internal CommandDictionary()
		{
	
		}
	
		internal MenuItemProvider OrderDeployment
		{
			get
			{
				return menuItemProvider;
			}
			set
			{
				menuItemProvider = value;
			}
		}
	
		internal AddinLoader QuoteFunction
		{
			get
			{
				return addinLoader;
			}
			set
			{
				addinLoader = value;
			}
		}
	
		internal uint GenerateGroup
		{
			get
			{
				return unsignedValue;
			}
			set
			{
				unsignedValue = value;
			}
		}
	
		internal double ExitAssembly
		{
			get
			{
				return doubleValue;
			}
			set
			{
				doubleValue = value;
			}
		}
	
		internal Int32 ChangeRegistry
		{
			get
			{
				return intValue;
			}
			set
			{
				intValue = value;
			}
		}
	
		private MenuItemProvider menuItemProvider;
		private AddinLoader addinLoader;
		private uint unsignedValue;
		private double doubleValue;
		private Int32 intValue;
	
	}
	/// <summary>
	/// Output rows are always written top to bottom in imageData, with padding removed.
	/// </summary>
	class AssemblyOptions
	{
		internal AssemblyOptions()
		{
			this.imageData = new PdfBlockStream();
		}
	
		internal void QuoteFunction(Stream stream)
		{
			BinaryReader br = new BinaryReader(stream);
	
			// BinaryReader is little-endian, so 0x4d42 matches the leading bytes 'B','M' of a BMP
			// file.
			if (br.ReadInt16() != 0x4d42)
				throw new BmpDecodeException(SolutionList.UncheckAction(28060));
	
			// Skips the BMP file-size and reserved fields to reach the pixel-data offset.
			byte[] ae = br.ReadBytes(8);
	
			int offset = br.ReadInt32();
	
			int headerSize = br.ReadInt32();
	
			this.imageWidth = br.ReadInt32();
			this.imageHeight = br.ReadInt32();

			long absHeight = Math.Abs((long)this.imageHeight);
			// Long arithmetic avoids overflow. int.MinValue is rejected because it cannot be
			// negated. A 1-bpp row needs at least width/8 bytes, hence the factor 8.
			if (this.imageWidth < 0 || this.imageHeight == int.MinValue || absHeight > stream.Length || (long)this.imageWidth > stream.Length * 8)
				throw new BmpDecodeException(SolutionList.UncheckAction(28060));
	
			// Maps each output row to its stored row. A negative height means rows are stored
			// top-down. A positive height means bottom-up, so with height 3 the map is {2,1,0}.
			int[] reader = new int[Math.Abs(this.imageHeight)];
	
			if (this.imageHeight < 0)
			{
				this.imageHeight = -this.imageHeight;
	
				for (int rr = 0; rr < this.imageHeight; rr++)
					reader[rr] = rr;
			}
			else
			{
				for (int rr = 0; rr < this.imageHeight; rr++)
					reader[rr] = this.imageHeight - rr - 1;
			}
	
			short planes = br.ReadInt16();
			this.bitsPerPixel = br.ReadInt16();

			// Width*4 must fit an int for the 32-bpp buffers. The padded row size must not exceed
			// the stream; for example, width 10 at 24 bpp gives (240+31)/32*4 = 28 bytes.
			if ((long)this.imageWidth * 4 > int.MaxValue || ((long)this.imageWidth * this.bitsPerPixel + 31) / 32 * 4 > stream.Length)
				throw new BmpDecodeException(SolutionList.UncheckAction(28060));
	
			// Sixteen header bytes (size, width, height, planes, bpp) are already read. The rest
			// is skipped, so the reader lands on the palette; Max guards against a header size
			// below 16.
			byte[] remainingHeader = br.ReadBytes(Math.Max(0, headerSize - 16));
	
			// Reads 2^bpp palette entries of four bytes (blue, green, red, unused) and stores them
			// as RGB triples; 8 bpp gives 256 entries, 768 bytes.
			if (this.bitsPerPixel == 1 || this.bitsPerPixel == 4 || this.bitsPerPixel == 8)
			{
				int colorCount = (int)Math.Pow(2, this.bitsPerPixel);
	
				this.palette = new byte[colorCount * 3];
	
				for (int i = 0; i < colorCount; i++)
				{
					this.palette[i * 3 + 2] = br.ReadByte();
					this.palette[i * 3 + 1] = br.ReadByte();
					this.palette[i * 3] = br.ReadByte();
					br.ReadByte();
				}
			}
	
			// Each case below also seeks per row, using offset plus row index times padded row
			// length.
			stream.Seek(offset, SeekOrigin.Begin);
	
			byte[] buffer, buffer1;
			int buffLenght;
			int temp, i1, j;
			byte[] buffer2;
	
			switch (this.bitsPerPixel)
			{
				#region 24 bpp
	
				case 24:
					// Stored rows are padded to a multiple of 4: width 5 gives 15, padded to 16
					// bytes.
					buffLenght = this.imageWidth * 3;
					if (buffLenght % 4 != 0)
					{
						buffLenght = buffLenght + (4 - buffLenght % 4);
					}
	
					buffer = new byte[buffLenght];
	
					buffer1 = new byte[this.imageWidth * 3];
	
					foreach (int line in reader)
					{
						stream.Seek((long)offset + (long)line * buffLenght, SeekOrigin.Begin);
						int count = stream.Read(buffer, 0, buffLenght);
	
						for (int n = 0; n < this.imageWidth; n++)
						{
							i1 = n * 3;
							j = n * 3;
							// Swaps BGR to RGB; only width*3 bytes are written, so padding is
							// dropped.
							buffer1[j + 0] = buffer[i1 + 2];
							buffer1[j + 1] = buffer[i1 + 1];
							buffer1[j + 2] = buffer[i1 + 0];
						}
	
						this.imageData.Write(buffer1, 0, buffer1.Length);
					}
					break;
	
				#endregion
				#region 16 bpp
	
				case 16:
					buffLenght = this.imageWidth * 2;
					if (buffLenght % 4 != 0)
					{
						buffLenght = buffLenght + (4 - buffLenght % 4);
					}
	
					buffer = new byte[buffLenght];
	
					buffer1 = new byte[this.imageWidth * 3];
	
					foreach (int line in reader)
					{
						long length = stream.Seek((long)offset + (long)line * buffLenght, SeekOrigin.Begin);
						int count = stream.Read(buffer, 0, buffLenght);
	
						for (int n = 0; n < this.imageWidth; n++)
						{
							i1 = n * 2;
							j = n * 3;
							// Reads a little-endian 5-5-5 pixel and scales each channel from 0..31
							// to 0..255. The cast truncates, so 31 gives 255 and 16 gives 131. The
							// top bit is masked out.
							temp = (buffer[i1] + buffer[i1 + 1] * 256);
							buffer1[j + 0] = (byte)(((temp & 0x7C00) >> 10) / 31f * 255);
							buffer1[j + 1] = (byte)(((temp & 0x03E0) >> 5) / 31f * 255);
							buffer1[j + 2] = (byte)((temp & 0x1F) / 31f * 255);
						}
	
						this.imageData.Write(buffer1, 0, buffer1.Length);
					}
					break;
	
				#endregion
				#region 32 bpp
	
				// Four bytes per pixel keeps rows 4-aligned, so no padding step. A non-null
				// alphaMask is what makes GenerateGroup add an SMask.
				case 32:
					this.alphaMask = new PdfBlockStream();
	
					buffLenght = this.imageWidth * 4;
					buffer = new byte[buffLenght];
	
					buffer1 = new byte[this.imageWidth * 3];
					buffer2 = new byte[this.imageWidth];
	
					foreach (int line in reader)
					{
						long length = stream.Seek((long)offset + (long)line * buffLenght, SeekOrigin.Begin);
						int count = stream.Read(buffer, 0, buffLenght);
	
						for (int n = 0; n < this.imageWidth; n++)
						{
							i1 = n * 4;
							j = n * 3;
							// Splits BGRA into RGB in imageData and the alpha byte in alphaMask.
							buffer1[j + 0] = buffer[i1 + 2];
							buffer1[j + 1] = buffer[i1 + 1];
							buffer1[j + 2] = buffer[i1 + 0];
							buffer2[n] = buffer[i1 + 3];
						}
	
						this.imageData.Write(buffer1, 0, buffer1.Length);
						this.alphaMask.Write(buffer2, 0, buffer2.Length);
					}
	
					break;
	
				#endregion
				#region 08 bpp
	
				case 8:
					// Palette indices are copied unchanged; width 5 reads an 8-byte row and writes
					// 5 bytes.
					buffLenght = this.imageWidth;
					if (buffLenght % 4 != 0)
					{
						buffLenght = buffLenght + (4 - buffLenght % 4);
					}
	
					buffer = new byte[buffLenght];
	
					foreach (int line in reader)
					{
						long length = stream.Seek((long)offset + (long)line * buffLenght, SeekOrigin.Begin);
						int count = stream.Read(buffer, 0, buffLenght);
	
						this.imageData.Write(buffer, 0, this.imageWidth);
					}
					break;
	
				#endregion
				#region 04 bpp
	
				case 4:
					// Two pixels per byte: width 5 needs 3 bytes, read as a 4-byte padded row, and
					// 3 bytes are written.
					buffLenght = (this.imageWidth + 1) / 2;
					if (buffLenght % 4 != 0)
					{
						buffLenght = buffLenght + (4 - buffLenght % 4);
					}
	
					buffer = new byte[buffLenght];
	
					int t = (this.imageWidth + 1) / 2;
	
					foreach (int line in reader)
					{
						long length = stream.Seek((long)offset + (long)line * buffLenght, SeekOrigin.Begin);
						int count = stream.Read(buffer, 0, buffLenght);
	
						this.imageData.Write(buffer, 0, t);
					}
					break;
	
				#endregion
				#region 01 bpp
	
				case 1:
					// Eight pixels per byte: width 10 needs 2 bytes, read as 4, and 2 bytes are
					// written. Rows stay bit-packed, as PDF expects when BitsPerComponent is 1.
					buffLenght = (this.imageWidth + 7) / 8;
	
					int width = buffLenght;
					if (buffLenght % 4 != 0)
					{
						buffLenght = buffLenght + (4 - buffLenght % 4);
					}
	
					buffer = new byte[buffLenght];
	
					foreach (int line in reader)
					{
						long length = stream.Seek((long)offset + (long)line * buffLenght, SeekOrigin.Begin);
						int count = stream.Read(buffer, 0, buffLenght);
	
						this.imageData.Write(buffer, 0, width);
					}
					break;
	
				#endregion
			}
		}
	
		internal PdfCosStream GenerateGroup()
		{
			PdfCosStream cosImage = new PdfCosStream();
	
			cosImage[PdfNames.Subtype] = PdfNames.Image;
			cosImage[PdfNames.Width] = new PdfCosNumber(this.imageWidth);
			cosImage[PdfNames.Height] = new PdfCosNumber(this.imageHeight);
			// Formats above 8 bpp were expanded to 8-bit RGB, so they report 8.
			cosImage[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerPixel <= 8 ? this.bitsPerPixel : 8);
	
			// Rewinds the data written by QuoteFunction so it is read from the start.
			this.imageData.Position = 0;
			switch (this.bitsPerPixel)
			{
				case 16:
				case 24:
				case 32:
					cosImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case 8:
				case 4:
					MivaFen.Graphics.PdfIndexedColorSpace colorSpace;
					colorSpace = new MivaFen.Graphics.PdfIndexedColorSpace();
					colorSpace.BaseColorSpace = MivaFen.Graphics.PdfRgbColorSpace.Instance;
					// Gives 256 colors for 8 bpp and 16 for 4 bpp, matching the palette read
					// earlier.
					colorSpace.ColorCount = 1 << (int)this.bitsPerPixel;
					colorSpace.ColorTable = this.palette;
					cosImage[PdfNames.ColorSpace] = colorSpace.CosObject;
					break;
	
				case 1:
					PdfCosArray cosArray = new PdfCosArray();
					cosArray.Add(PdfNames.Indexed);
					cosArray.Add(PdfNames.DeviceRGB);
					// In a PDF Indexed array the third element is the highest index, so 1 means
					// two colors.
					cosArray.Add(new PdfCosNumber(1));
					cosArray.Add(new PdfCosBinaryString(this.palette));
					cosImage[PdfNames.ColorSpace] = cosArray;
					break;
			}
			
			cosImage[PdfNames.Filter] = PdfNames.FlateDecode;
			// The stream's data is whatever Filter.ChangeRegistry returns for imageData; the
			// FlateDecode entry tells readers how to decode it.
			cosImage.InternalStream = Filter.ChangeRegistry(this.imageData);
	
			if (this.alphaMask != null)
			{
				// One 8-bit gray sample per pixel, with the same width and height as the image.
				PdfCosStream sMask = new PdfCosStream();
	
				sMask[PdfNames.Width] = new PdfCosNumber(this.imageWidth);
				sMask[PdfNames.Height] = new PdfCosNumber(this.imageHeight);
				sMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				sMask[PdfNames.Subtype] = PdfNames.Image;
				sMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				sMask[PdfNames.Filter] = PdfNames.FlateDecode;
	
				sMask.InternalStream = Filter.ChangeRegistry(this.alphaMask);
	
				cosImage[PdfNames.SMask] = sMask;
			}
	
			return cosImage;
		}
	
		/// <summary>
		/// Compares the first eight bytes with the PNG file signature. The stream is left advanced.
		/// A short read leaves zeros in the buffer, so it returns false.
		/// </summary>
		internal static bool ExitAssembly(Stream stream)
		{
			byte[] buffer = new byte[8];
			stream.Read(buffer, 0, 8);
	
			if (buffer[0] == 0x89)
			{
				if (buffer[1] == 0x50 && buffer[2] == 0x4e && buffer[3] == 0x47 && buffer[4] == 0xd && buffer[5] == 0xa && buffer[6] == 0x1a && buffer[7] == 0xa)
				{
					return true;
				}
			}
			return false;
		}
	
		#region private fields
	
		private int imageWidth;
		/// <summary>
		/// Always positive once QuoteFunction has flipped a top-down height.
		/// </summary>
		private int imageHeight;
		private int bitsPerPixel;
		/// <summary>
		/// Set only for 1, 4 and 8 bpp.
		/// </summary>
		byte[] palette;
		/// <summary>
		/// Created only for 32 bpp.
		/// </summary>
		PdfBlockStream alphaMask;
		PdfBlockStream imageData;
		#endregion
	}
}
