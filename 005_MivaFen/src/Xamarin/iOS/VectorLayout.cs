/*
 * Turns an image's parsed tag table into a PDF image XObject, with an optional soft mask, reading
 * the image's strips from a FileContext. Callers fill the dictionary exposed by JoinVector, then
 * run DeleteBookmark, GenerateDeployment and GeneratePlugin to load the per-sample bit widths, the
 * extra samples and the palette, and ListAddin to load strip bytes into memory. AllocateTreeNode
 * then builds the XObject. When save is false, the strips are decoded, split from alpha and
 * re-encoded right away. When save is true, a MenuTree is returned and WriteImageData and
 * WriteSoftMaskData stream the strips from the source later, when its namesSet event fires. Those
 * callbacks rely on compression, photometric and rowsPerStrip, which only AllocateTreeNode sets,
 * so it must run first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Holds all state for one image. The tag-reading methods fill fields that AllocateTreeNode and
	/// the write callbacks read later, so one instance serves one image from start to end.
	/// </summary>
	internal class VectorLayout
	{
		/// <summary>
		/// Chooses the output mode: false builds the image data in memory inside AllocateTreeNode;
		/// true defers it to the namesSet callbacks, which read the source stream again.
		/// </summary>
		bool save;

		#region TIFF specific variable

		/// <summary>
		/// Set only by AllocateTreeNode; WriteImageData and WriteSoftMaskData switch on these
		/// values, so they are stale until it has run.
		/// </summary>
		TiffCompression compression;
		ImageConverter photometric;
		/// <summary>
		/// Read from the categoryPosition tag (default 1); the value 2 is what turns on the
		/// predictor handling in both LZW paths.
		/// </summary>
		int rowsPerStrip;

		/// <summary>
		/// Source of every seek and read; its ReplaceToolbar stream is the one measured by
		/// ValuesFit and StripFits.
		/// </summary>
		FileContext stream;
		/// <summary>
		/// Keyed by tag id; nothing in this class adds entries, so callers must fill it through
		/// JoinVector before any reading method runs.
		/// </summary>
		Dictionary<ResourceEditor, CommandTable> tags;
		/// <summary>
		/// Filled by ReadStripLayout together with stripOffsets and indexed in parallel with it.
		/// </summary>
		uint[] stripByteCounts;

		/// <summary>
		/// In-memory strip bytes filled by ReadStrips; this list, not the fonts list, feeds the
		/// non-save encoding in CreateImageXObject.
		/// </summary>
		List<byte[]> strings;
		/// <summary>
		/// Strip bytes filled by RemoveTemplate from the urlAvailable/optionsCache tag pair, stored
		/// as read with no byte swapping.
		/// </summary>
		List<byte[]> fonts;

		/// <summary>
		/// Interleaved 8-bit RGB triples built by GeneratePlugin; null means no palette, and
		/// AllocateTreeNode then falls back to DeviceGray for the versionSet case.
		/// </summary>
		byte[] colorPalette;

		/// <summary>
		/// Per-sample bit widths; element 0 sets BitsPerComponent, and its length gives the LZW
		/// predictor's Colors count and tells SplitAlpha how many bands there are.
		/// </summary>
		uint[] bitsPerSample;
		/// <summary>
		/// Null whenever ReadStripLayout found the tags missing, out of range or of unequal
		/// lengths; the write callbacks return early in that case.
		/// </summary>
		uint[] stripOffsets;
		/// <summary>
		/// Non-null means the pixels carry an alpha sample, which switches on alpha splitting and
		/// soft-mask creation everywhere below.
		/// </summary>
		uint[] extraSamples;

		#endregion TIFF specific variable

		#region Internals

		/// <summary>
		/// Only allocates the collections; no tag is read until the loader methods are called.
		/// </summary>
		internal VectorLayout(FileContext stream, bool save)
		{
			this.stream = stream;
			this.save = save;
			this.tags = new Dictionary<ResourceEditor, CommandTable>();

			this.strings = new List<byte[]>();
			this.fonts = new List<byte[]>();
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so entries the caller adds are what
		/// every method here sees.
		/// </summary>
		internal Dictionary<ResourceEditor, CommandTable> JoinVector
		{
			get { return this.tags; }
		}

		internal List<byte[]> EditIcon
		{
			get { return this.strings; }
		}

		internal List<byte[]> PublishTreeNode
		{
			get { return this.fonts; }
		}

		internal byte[] ExtractDeployment
		{
			get { return this.colorPalette; }
			set { this.colorPalette = value; }
		}

		internal uint[] CheckTextFile
		{
			get { return this.bitsPerSample; }
			set { this.bitsPerSample = value; }
		}

		internal uint[] SearchActivity
		{
			get { return this.extraSamples; }
			set { this.extraSamples = value; }
		}

		/// <summary>
		/// Used as the image width everywhere below (Width, Columns, pixels per row in SplitAlpha);
		/// -1 when the keywordsMap tag is absent.
		/// </summary>
		internal int IncreaseTextFile
		{
			get
			{
				int ret = -1;
				if (this.tags.ContainsKey(ResourceEditor.keywordsMap))
					ret = (int)this.tags[ResourceEditor.keywordsMap].ReplaceToolbar;

				return ret;
			}
		}

		/// <summary>
		/// Used as the image height (Height and the encoder's row count); -1 when the versionSet
		/// tag is absent.
		/// </summary>
		internal int SaveProcess
		{
			get
			{
				int ret = -1;
				if (this.tags.ContainsKey(ResourceEditor.versionSet))
					ret = (int)this.tags[ResourceEditor.versionSet].ReplaceToolbar;

				return ret;
			}
		}

		/// <summary>
		/// Takes OpenContext through an int cast, so any fraction is dropped before widening to
		/// double; 0.0 when the tag is absent. JoinLine below does the same for rootSession.
		/// </summary>
		internal double BatchBuildEditor
		{
			get
			{
				double ret = 0.0;
				if (this.tags.ContainsKey(ResourceEditor.session))
					ret = (int)this.tags[ResourceEditor.session].OpenContext;

				return ret;
			}
		}

		internal double JoinLine
		{
			get
			{
				double ret = 0.0;
				if (this.tags.ContainsKey(ResourceEditor.rootSession))
					ret = (int)this.tags[ResourceEditor.rootSession].OpenContext;

				return ret;
			}
		}

		internal int HideServer
		{
			get
			{
				int ret = -1;
				if (this.tags.ContainsKey(ResourceEditor.previousColor))
					ret = (int)this.tags[ResourceEditor.previousColor].ReplaceToolbar;

				return ret;
			}
		}

		internal int ClearConfig
		{
			get
			{
				int ret = -1;
				if (this.tags.ContainsKey(ResourceEditor.optionsMap))
					ret = (int)this.tags[ResourceEditor.optionsMap].ReplaceToolbar;

				return ret;
			}
		}

		/// <summary>
		/// Picks one of two strip sources: the urlAvailable/optionsCache pair wins and loads into
		/// the fonts list; only if that pair is incomplete are queryInstance/previousReason read,
		/// and only when both exist, into the strings list.
		/// </summary>
		internal void ListAddin()
		{
			if (this.tags.ContainsKey(ResourceEditor.urlAvailable) && this.tags.ContainsKey(ResourceEditor.optionsCache))
			{
				this.RemoveTemplate();
			}
			else if (this.tags.ContainsKey(ResourceEditor.queryInstance))
			{
				if (this.tags.ContainsKey(ResourceEditor.previousReason))
				{
					this.ReadStrips();
				}
			}
		}

		/// <summary>
		/// Reads a list of offsets and a list of byte counts, then copies each strip into the fonts
		/// list. Any failed check returns at once, so the strips read before the failure stay in
		/// the list.
		/// </summary>
		internal void RemoveTemplate()
		{
			if (this.tags.ContainsKey(ResourceEditor.urlAvailable) && this.tags.ContainsKey(ResourceEditor.optionsCache))
			{
				CommandTable stripOffsetsTag = this.tags[ResourceEditor.urlAvailable];
				// A count of 1 never needs the check because the value sits in the tag itself;
				// larger counts point at an array that must lie inside the stream.
				if (stripOffsetsTag.RemoveDirectory != 1 && !this.ValuesFit(stripOffsetsTag))
					return;

				uint[] stripOffsets = new uint[stripOffsetsTag.RemoveDirectory];
				// With exactly one value, ReplaceToolbar is the value itself; otherwise it is the
				// file offset of the value array read below.
				if (stripOffsets.Length == 1)
				{
					stripOffsets[0] = stripOffsetsTag.ReplaceToolbar;
				}
				else
				{
					// Seeks to the value array, then reads the values in order; the width of each
					// read is chosen by the tag's OpenPlugin type.
					long pos = this.stream.ReplaceToolbar.Seek(stripOffsetsTag.ReplaceToolbar, SeekOrigin.Begin);
					for (int i = 0; i < stripOffsets.Length; i++)
					{
						if (stripOffsetsTag.OpenPlugin == PageType.keywordsMap)
						{
							stripOffsets[i] = this.stream.TestIcon();
						}
						else
						{
							stripOffsets[i] = this.stream.CopyPackage();
						}
					}
				}

				CommandTable stripByteCountTag = this.tags[ResourceEditor.optionsCache];
				if (stripByteCountTag.RemoveDirectory != 1 && !this.ValuesFit(stripByteCountTag))
					return;

				uint[] stripByteCount = new uint[stripByteCountTag.RemoveDirectory];

				if (stripByteCount.Length == 1)
				{
					stripByteCount[0] = stripByteCountTag.ReplaceToolbar;
				}
				else
				{
					long pos = this.stream.ReplaceToolbar.Seek(stripByteCountTag.ReplaceToolbar, SeekOrigin.Begin);
					for (int i = 0; i < stripByteCount.Length; i++)
					{
						if (stripByteCountTag.OpenPlugin == PageType.keywordsMap)
						{
							stripByteCount[i] = this.stream.TestIcon();
						}
						else
						{
							stripByteCount[i] = this.stream.CopyPackage();
						}
					}
				}

				// Offsets and counts must pair up one to one, or no strip is read at all.
				if (stripByteCount.Length != stripOffsets.Length)
					return;

				for (int a = 0; a < stripOffsets.Length; a++)
				{
					// Stops at the first strip whose end lies past the stream, keeping only the
					// earlier strips.
					if (!StripFits(this.stream.ReplaceToolbar, stripOffsets[a], stripByteCount[a]))
						return;

					byte[] strip = new byte[stripByteCount[a]];
					long pos = this.stream.ReplaceToolbar.Seek(stripOffsets[a], SeekOrigin.Begin);
					// A short read means the stream ended early, so the partial strip is dropped
					// and reading stops.
					if (this.stream.ReplaceToolbar.Read(strip, 0, strip.Length) != strip.Length)
						return;

					this.fonts.Add(strip);
				}
			}
		}

		/// <summary>
		/// Loads stripOffsets and stripByteCounts from the queryInstance/previousReason pair
		/// without reading strip data, so both ReadStrips and the deferred write callbacks can
		/// share it. Failure is signalled by leaving stripOffsets null.
		/// </summary>
		private void ReadStripLayout()
		{
			if (this.tags.ContainsKey(ResourceEditor.queryInstance))
			{
				if (this.tags.ContainsKey(ResourceEditor.previousReason))
				{
					CommandTable stripOffsetsTag = this.tags[ResourceEditor.queryInstance];
					if (stripOffsetsTag.RemoveDirectory != 1 && !this.ValuesFit(stripOffsetsTag))
					{
						// Clearing stripOffsets is the only failure signal callers test, so it
						// must be reset here rather than left from an earlier call.
						this.stripOffsets = null;
						return;
					}

					this.stripOffsets = new uint[stripOffsetsTag.RemoveDirectory];
					if (this.stripOffsets.Length == 1)
					{
						this.stripOffsets[0] = stripOffsetsTag.ReplaceToolbar;
					}
					else
					{
						long pos = this.stream.ReplaceToolbar.Seek(stripOffsetsTag.ReplaceToolbar, SeekOrigin.Begin);
						for (int i = 0; i < this.stripOffsets.Length; i++)
						{
							if (stripOffsetsTag.OpenPlugin == PageType.keywordsMap)
							{
								this.stripOffsets[i] = this.stream.TestIcon();
							}
							else
							{
								this.stripOffsets[i] = this.stream.CopyPackage();
							}
						}
					}

					CommandTable stripByteCountTag = this.tags[ResourceEditor.previousReason];
					if (stripByteCountTag.RemoveDirectory != 1 && !this.ValuesFit(stripByteCountTag))
					{
						this.stripOffsets = null;
						return;
					}

					this.stripByteCounts = new uint[stripByteCountTag.RemoveDirectory];

					if (this.stripByteCounts.Length == 1)
					{
						this.stripByteCounts[0] = stripByteCountTag.ReplaceToolbar;
					}
					else
					{
						long pos = this.stream.ReplaceToolbar.Seek(stripByteCountTag.ReplaceToolbar, SeekOrigin.Begin);
						for (int i = 0; i < this.stripByteCounts.Length; i++)
						{
							if (stripByteCountTag.OpenPlugin == PageType.keywordsMap)
							{
								this.stripByteCounts[i] = this.stream.TestIcon();
							}
							else
							{
								this.stripByteCounts[i] = this.stream.CopyPackage();
							}
						}
					}

					// Only stripOffsets is cleared on a length mismatch, and that alone stops
					// every consumer from pairing the arrays.
					if (this.stripByteCounts.Length != this.stripOffsets.Length)
						this.stripOffsets = null;
				}
			}
		}

		/// <summary>
		/// Reads every strip into the strings list after ReadStripLayout succeeds, stopping at the
		/// first strip that lies out of range or reads short.
		/// </summary>
		private void ReadStrips()
		{
			this.ReadStripLayout();

			if (this.stripOffsets != null)
			{
				for (int a = 0; a < this.stripOffsets.Length; a++)
				{
					if (!StripFits(this.stream.ReplaceToolbar, this.stripOffsets[a], this.stripByteCounts[a]))
						return;

					byte[] strip = new byte[this.stripByteCounts[a]];
					long pos = this.stream.ReplaceToolbar.Seek(this.stripOffsets[a], SeekOrigin.Begin);
					if (this.stream.ReplaceToolbar.Read(strip, 0, strip.Length) != strip.Length)
						return;

					// When samples are 16 bits wide and the stream is a DomainConverter, each byte
					// pair is swapped in place: 0x12 0x34 becomes 0x34 0x12. An odd trailing byte
					// is left alone. bitsPerSample must already be loaded by DeleteBookmark for
					// this to happen.
					if ((this.bitsPerSample != null) && (16 == this.bitsPerSample[0]) && (this.stream is DomainConverter))
					{
						int halfLength = strip.Length / 2;
						for (int i = 0; i < halfLength; i++)
						{
							byte tpm = strip[i * 2];
							strip[i * 2] = strip[i * 2 + 1];
							strip[i * 2 + 1] = tpm;
						}
					}

					this.strings.Add(strip);
				}
			}
		}

		/// <summary>
		/// Builds colorPalette from a color-map tag holding three consecutive planar blocks of
		/// 16-bit values, one block per channel, and interleaves them into RGB triples.
		/// </summary>
		internal void GeneratePlugin()
		{
			// Color map:
			if (this.tags.ContainsKey(ResourceEditor.variableToken))
			{
				CommandTable colorMap = this.tags[ResourceEditor.variableToken];
				if (!this.ValuesFit(colorMap))
					return;

				// The palette has one byte per tag value, and each of the three blocks holds
				// count/3 entries: a count of 768 gives 256 triples.
				this.colorPalette = new byte[colorMap.RemoveDirectory];
				int halfLength = colorMap.RemoveDirectory / 3;

				long cmpos = this.stream.ReplaceToolbar.Seek(colorMap.ReplaceToolbar, SeekOrigin.Begin);
				byte[] bts = new byte[2];

				for (int a = 0; a < halfLength; a++)
				{
					int br = this.stream.ReplaceToolbar.Read(bts, 0, bts.Length);
					// Combines two bytes high byte first. Values above 255 are scaled to 0–255
					// with rounding (65535 gives 255; 32768 gives 127.50 + 0.5, which is 128);
					// values up to 255 are kept as they are.
					int val = 256 * bts[0] + bts[1];
					if (val > 255)
						this.colorPalette[3 * a] = (byte)(255 * val / 65535.0 + 0.5);
					else
						this.colorPalette[3 * a] = (byte)val;
				}

				// The second block fills the middle byte of each triple and the third block the
				// last, so the read order must match the block order in the file.
				for (int a = 0; a < halfLength; a++)
				{
					int br = this.stream.ReplaceToolbar.Read(bts, 0, bts.Length);
					int val = 256 * bts[0] + bts[1];
					if (val > 255)
						this.colorPalette[3 * a + 1] = (byte)(255 * val / 65535.0 + 0.5);
					else
						this.colorPalette[3 * a + 1] = (byte)val;
				}

				for (int a = 0; a < halfLength; a++)
				{
					int br = this.stream.ReplaceToolbar.Read(bts, 0, bts.Length);
					int val = 256 * bts[0] + bts[1];
					if (val > 255)
						this.colorPalette[3 * a + 2] = (byte)(255 * val / 65535.0 + 0.5);
					else
						this.colorPalette[3 * a + 2] = (byte)val;
				}
			}
		}

		/// <summary>
		/// Loads bitsPerSample. A single value is taken from the tag itself; several are read from
		/// the array at the tag's offset, with the read width chosen by OpenPlugin.
		/// </summary>
		internal void DeleteBookmark()
		{
			if (this.tags.ContainsKey(ResourceEditor.valuesLength))
			{
				CommandTable bitsPerSampleTag = this.tags[ResourceEditor.valuesLength];
				if (bitsPerSampleTag.RemoveDirectory == 1)
				{
					this.bitsPerSample = new uint[1];
					this.bitsPerSample[0] = bitsPerSampleTag.ReplaceToolbar;
					return;
				}

				// On a failed range check bitsPerSample keeps its old value, which may be null,
				// and AllocateTreeNode later throws unless the compression is a fax type.
				if (!this.ValuesFit(bitsPerSampleTag))
					return;

				long pos = this.stream.ReplaceToolbar.Seek(bitsPerSampleTag.ReplaceToolbar, SeekOrigin.Begin);
				this.bitsPerSample = new uint[bitsPerSampleTag.RemoveDirectory];
				for (int i = 0; i < bitsPerSampleTag.RemoveDirectory; i++)
				{
					if (bitsPerSampleTag.OpenPlugin == PageType.urlDisposed)
					{
						this.bitsPerSample[i] = this.stream.CopyPackage();
					}
					else
					{
						this.bitsPerSample[i] = this.stream.TestIcon();
					}
				}
			}
		}

		/// <summary>
		/// Loads extraSamples in the same way DeleteBookmark loads bit widths; any non-null result
		/// makes the rest of the class treat the pixels as carrying alpha.
		/// </summary>
		internal void GenerateDeployment()
		{
			if (this.tags.ContainsKey(ResourceEditor.syncObjectList))
			{
				CommandTable sampleFormatTag = this.tags[ResourceEditor.syncObjectList];
				if (sampleFormatTag.RemoveDirectory == 1)
				{
					this.extraSamples = new uint[1];
					this.extraSamples[0] = sampleFormatTag.ReplaceToolbar;
					return;
				}

				if (!this.ValuesFit(sampleFormatTag))
					return;

				long pos = this.stream.ReplaceToolbar.Seek(sampleFormatTag.ReplaceToolbar, SeekOrigin.Begin);
				this.extraSamples = new uint[sampleFormatTag.RemoveDirectory];
				for (int i = 0; i < sampleFormatTag.RemoveDirectory; i++)
				{
					if (sampleFormatTag.OpenPlugin == PageType.urlDisposed)
					{
						this.extraSamples[i] = this.stream.CopyPackage();
					}
					else
					{
						this.extraSamples[i] = this.stream.TestIcon();
					}
				}
			}
		}

		/// <summary>
		/// Checks that count values of two bytes each, starting at the tag's offset, lie inside the
		/// stream: offset 100 and count 3 need a length of at least 106.
		/// </summary>
		private bool ValuesFit(CommandTable tag)
		{
			return (long)tag.ReplaceToolbar + 2L * tag.RemoveDirectory <= this.stream.ReplaceToolbar.Length;
		}

		/// <summary>
		/// Widens to long before adding so that two large uint values cannot wrap: offset
		/// 4000000000 plus 500000000 stays a true sum and is compared correctly.
		/// </summary>
		private static bool StripFits(Stream source, uint offset, uint byteCount)
		{
			return (long)offset + byteCount <= source.Length;
		}

		#endregion Internals

		/// <summary>
		/// Reads the colour model, compression and rowsPerStrip tags into fields, builds the
		/// XObject, then sets ColorSpace from the colour model. The fields must be set here because
		/// the deferred write callbacks read them later.
		/// </summary>
		internal PdfCosStream AllocateTreeNode(bool recode)
		{
			CommandTable tag = null;

			// Photometric interpretation.
			this.photometric = ImageConverter.activeValues;

			// Without this tag there is no colour model at all, so conversion stops with a decode
			// exception.
			if (!this.tags.ContainsKey(ResourceEditor.variable))
				throw new TiffDecodeException(SolutionQueue.TestLine(27545));

			tag = this.tags[ResourceEditor.variable];
			this.photometric = (ImageConverter)tag.ReplaceToolbar;

			// Missing tags fall back to Uncompressed here and to a rowsPerStrip of 1 below, so the
			// predictor paths stay off by default.
			this.compression = TiffCompression.Uncompressed;
			if (this.tags.ContainsKey(ResourceEditor.nextData))
			{
				CommandTable compressionTag = this.tags[ResourceEditor.nextData];
				this.compression = (TiffCompression)compressionTag.ReplaceToolbar;
			}
			
			this.rowsPerStrip = 1;
			if (this.tags.ContainsKey(ResourceEditor.categoryPosition))
			{
				CommandTable rowsPerStripTag = this.tags[ResourceEditor.categoryPosition];
				this.rowsPerStrip = (int)rowsPerStripTag.ReplaceToolbar;
			}

			// Built before ColorSpace is set because CreateImageXObject may replace the data
			// stream and attach a soft mask, while the colour space entry only goes on the outer
			// dictionary.
			PdfCosStream imageXObject = this.CreateImageXObject(this.compression, this.rowsPerStrip, this.photometric, recode);

			switch (this.photometric)
			{
				case ImageConverter.activeValues:
				case ImageConverter.urlDisposed:
					imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case ImageConverter.keywordsMap:
					imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case ImageConverter.versionSet:
					// A palette becomes an Indexed space over DeviceRGB whose lookup table is a
					// separate Flate-marked stream; without a palette the image is treated as
					// gray.
					if (this.colorPalette != null)
					{
						PdfCosStream colorTable = new PdfCosStream();
						colorTable[PdfNames.Filter] = PdfNames.FlateDecode;
						colorTable.InternalStream = Filter.RemoveDirectory(new MemoryStream(this.colorPalette));

						PdfCosArray colorSpace = new PdfCosArray();
						colorSpace.Add(PdfNames.Indexed);
						colorSpace.Add(PdfNames.DeviceRGB);
						// Gives the highest valid index: a 768-byte palette holds 256 entries, so
						// the value is 255.
						colorSpace.Add(new PdfCosNumber((this.colorPalette.Length / 3 - 1)));
						colorSpace.Add(colorTable);

						imageXObject[PdfNames.ColorSpace] = colorSpace;
					}
					else
					{
						imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}

					break;
				case ImageConverter.nextData:
					imageXObject[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}

			return imageXObject;
		}

		/// <summary>
		/// Creates the XObject dictionary and, when save is false, its encoded data; when save is
		/// true, data writing is left to the namesSet callbacks. A soft mask is added when alpha is
		/// present.
		/// </summary>
		private PdfCosStream CreateImageXObject(TiffCompression compression, int rowsPerStrip, ImageConverter photometric, bool recode)
		{
			PdfCosStream imageXObject = null;

			if (!this.save)
			{
				imageXObject = new PdfCosStream();
			}
			else
			{
				// Recode is passed on only when there is no alpha; WriteImageData is hooked to
				// namesSet so data is produced when the MenuTree asks for it.
				MenuTree res = new MenuTree(this.stream.ReplaceToolbar, (this.extraSamples == null) && recode);
				res.namesSet += this.WriteImageData;
				imageXObject = res;
			}

			imageXObject[PdfNames.Subtype] = PdfNames.Image;
			imageXObject[PdfNames.Width] = new PdfCosNumber(this.IncreaseTextFile);
			imageXObject[PdfNames.Height] = new PdfCosNumber(this.SaveProcess);

			// Bit depth comes from the first sample width; fax images without one default to 1
			// bit, and any other case is refused.
			if (this.bitsPerSample != null)
			{
				imageXObject[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerSample[0]);
			}
			else if ((compression == TiffCompression.Group3Fax) || (compression == TiffCompression.Group4Fax))
			{
				imageXObject[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
			}
			else
			{
				throw new TiffDecodeException(SolutionQueue.TestLine(27624));
			}

			// hasTransparency collects across strips whether any alpha byte was not 0xFF; smask
			// exists only when extraSamples is non-null.
			bool hasTransparency = false;
			bool curHasTransparency = false;
			PdfBlockStream smask = null;
			if (this.extraSamples != null)
				smask = new PdfBlockStream();

			PdfBlockStream decodedStrips = new PdfBlockStream();

			switch (compression)
			{
				#region Uncompressed:
				case TiffCompression.Uncompressed:
					// Can output as is, but using flate compression because it may be worth it.
					imageXObject[PdfNames.Filter] = PdfNames.FlateDecode;

					// In save mode this case only sets the filter; the data is written later by
					// WriteImageData.
					if (!this.save)
					{
						if (this.extraSamples == null)
						{
							for (int a = 0; a < this.strings.Count; a++)
							{
								decodedStrips.Write(this.strings[a], 0, this.strings[a].Length);
							}
						}
						else
						{
							for (int a = 0; a < this.strings.Count; a++)
							{
								SplitAlpha(new MemoryStream(this.strings[a]), photometric, smask, out curHasTransparency).WriteTo(decodedStrips);
								hasTransparency |= curHasTransparency;
							}
						}

						// An alpha channel that is fully opaque empties the mask, which stops the
						// SMask from being created at the end.
						if (!hasTransparency && smask != null)
							smask.SetLength(0);

						decodedStrips.Position = 0;

						// One-bit images are re-encoded with CcittEncoder and described as K -1
						// with BlackIs1 false; other depths are Flate encoded from the joined
						// strips.
						if (this.bitsPerSample[0] == 1)
						{
							CcittEncoder enc = new CcittEncoder(this.IncreaseTextFile, this.SaveProcess, decodedStrips, photometric == ImageConverter.activeValues);
							imageXObject.InternalStream = enc.Encode();

							PdfCosDictionary decodeParms = new PdfCosDictionary();

							decodeParms[PdfNames.Columns] = new PdfCosNumber(this.IncreaseTextFile);
							decodeParms[PdfNames.K] = new PdfCosNumber(-1);
							decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

							imageXObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							imageXObject[PdfNames.DecodeParms] = decodeParms;
						}
						else
						{
							imageXObject.InternalStream = Filter.RemoveDirectory(decodedStrips);
						}
					}
					break;
				#endregion Uncompressed.
				#region Zip:
				// Similar to Flate.
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					// Each strip is turned into a stream by Filter.OpenContext, has its alpha
					// split off if present, then is appended before one Flate pass over the whole
					// image.
					if (!this.save)
					{
						for (int a = 0; a < this.strings.Count; a++)
						{
							PdfBlockStream decoded = Filter.OpenContext(new MemoryStream(this.strings[a]));
							if (this.extraSamples != null)
							{
								decoded = this.SplitAlpha(decoded, photometric, smask, out curHasTransparency);
							}

							// curHasTransparency stays false when there is no alpha, so OR-ing it
							// in unconditionally is harmless.
							hasTransparency |= curHasTransparency;

							decoded.WriteTo(decodedStrips);
						}

						if (!hasTransparency && smask != null)
							smask.SetLength(0);

						decodedStrips.Position = 0;
						imageXObject.InternalStream = Filter.RemoveDirectory(decodedStrips);
					}

					imageXObject[PdfNames.Filter] = PdfNames.FlateDecode;

					break;
				#endregion Zip.
				#region LZW:
				// LZW strips are decoded one by one; predictor-2 data is then undone with
				// decodeParms before the alpha split and the final encoding.
				case TiffCompression.LZW:
					imageXObject[PdfNames.Filter] = PdfNames.FlateDecode;

					if (!this.save)
					{
						PdfCosDictionary decodeParms = new PdfCosDictionary();
						// Colors is the number of samples per pixel and Columns reuses the Width
						// value already set, so the predictor steps through one row at a time.
						decodeParms[PdfNames.Colors] = new PdfCosNumber(this.bitsPerSample.Length);
						decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerSample[0]);
						decodeParms[PdfNames.Columns] = imageXObject[PdfNames.Width];
						decodeParms[PdfNames.Predictor] = new PdfCosNumber(2);

						LzwFilter lzw = new LzwFilter(null);

						for (int a = 0; a < this.strings.Count; a++)
						{
							// Resets the LZW filter for each strip, because every strip starts its
							// own code stream.
							lzw.RemoveDirectory(null, false);
							PdfBlockStream tFlate1 = lzw.FindXmlFile(new MemoryStream(this.strings[a]));

							// Only a rowsPerStrip value of 2 routes the decoded bytes through
							// Filter.ShowActivity with the predictor parameters into a fresh
							// stream.
							if (rowsPerStrip == 2)
							{
								PdfBlockStream tLZW = new PdfBlockStream();
								Filter.ShowActivity(tFlate1, decodeParms, tLZW, true);
								tFlate1 = tLZW;
							}

							if (this.extraSamples != null)
							{
								tFlate1 = this.SplitAlpha(tFlate1, photometric, smask, out curHasTransparency);
							}

							hasTransparency |= curHasTransparency;

							tFlate1.WriteTo(decodedStrips);
						}

						if (!hasTransparency && smask != null)
							smask.SetLength(0);

						decodedStrips.Position = 0;

						if (this.bitsPerSample[0] == 1)
						{
							CcittEncoder enc = new CcittEncoder(this.IncreaseTextFile, this.SaveProcess, decodedStrips, photometric == ImageConverter.activeValues);
							imageXObject.InternalStream = enc.Encode();

							PdfCosDictionary decodeParms1 = new PdfCosDictionary();
							decodeParms1[PdfNames.Columns] = new PdfCosNumber(this.IncreaseTextFile);
							decodeParms1[PdfNames.K] = new PdfCosNumber(-1);
							decodeParms1[PdfNames.BlackIs1] = new PdfCosBoolean(false);

							imageXObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							imageXObject[PdfNames.DecodeParms] = decodeParms1;
						}
						else
						{
							imageXObject.InternalStream = Filter.RemoveDirectory(decodedStrips);
						}
					}
					break;
				#endregion LZW.
				#region CCITT1D, Group3Fax, Group4Fax:
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					PdfCosDictionary decodeParms2 = new PdfCosDictionary();
					decodeParms2[PdfNames.Columns] = new PdfCosNumber(this.IncreaseTextFile);

					// Sets K for the source data: Group3Fax 0, CCITT1D 1, and Group4Fax -1 through
					// the default branch.
					int k = 0;
					switch (compression)
					{
						case TiffCompression.Group3Fax:
							k = 0;
							break;
						case TiffCompression.CCITT1D:
							k = 1;
							break;
						default:
							k = -1;
							break;
					}

					decodeParms2[PdfNames.K] = new PdfCosNumber(k);

					// BlackIs1 is true only for the activeValues colour model, the same model that
					// AllocateTreeNode maps to DeviceGray.
					if (photometric == ImageConverter.activeValues)
					{
						decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					}
					else
					{
						decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(false);
					}

					if (!this.save)
					{
						CcittEncoder enc;

						// Group4Fax and CCITT1D are decoded by SolutionInfo over all strips at
						// once, with the keywordsID tag (default 0) and variableAvailable tag
						// (default 1) as extra inputs.
						if ((compression == TiffCompression.Group4Fax) || (compression == TiffCompression.CCITT1D))
						{
							int imRows = 0;
							int imColumns = 1;

							if (this.tags.ContainsKey(ResourceEditor.keywordsID))
								imRows = (int)this.tags[ResourceEditor.keywordsID].ReplaceToolbar;

							if (this.tags.ContainsKey(ResourceEditor.variableAvailable))
								imColumns = (int)this.tags[ResourceEditor.variableAvailable].ReplaceToolbar;

							SolutionInfo sin = new SolutionInfo(compression, this.IncreaseTextFile, this.SaveProcess, imRows, this.strings, imColumns);
							decodedStrips = sin.TestDrive();
						}
						else
						{
							if (this.tags.ContainsKey(ResourceEditor.keywordsID))
							{
								decodeParms2[PdfNames.Rows] = new PdfCosNumber(this.tags[ResourceEditor.keywordsID].ReplaceToolbar);
							}

							// Group3Fax strips go through one QueueSite decoder built from
							// decodeParms2, so the Rows entry set just above is part of its input.
							QueueSite decoder = new QueueSite(decodeParms2);

							for (int stripNumber = 0; stripNumber < this.strings.Count; stripNumber++)
							{
								PdfBlockStream decodedStrip = new PdfBlockStream();
								decoder.BuildServer(new PdfMemoryStream(this.strings[stripNumber]), decodedStrip);
								decodedStrip.WriteTo(decodedStrips);
								// TestDrive runs after each strip so that the next strip is
								// decoded on its own.
								decoder.TestDrive();
							}

							// Rows was only needed by the decoder, so it is cleared before these
							// parameters are attached to the output.
							decodeParms2[PdfNames.Rows] = null;
						}

						decodedStrips.Position = 0;
						enc = new CcittEncoder(this.IncreaseTextFile, this.SaveProcess, decodedStrips, false);
						imageXObject.InternalStream = enc.Encode();
					}

					imageXObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					// Both modes end up with CcittEncoder output, so the final DecodeParms always
					// describe K -1 whatever the source compression was.
					decodeParms2[PdfNames.K] = new PdfCosNumber(-1);
					imageXObject[PdfNames.DecodeParms] = decodeParms2;

					break;
				#endregion CCITT1D, Group3Fax, Group4Fax.
				#region JPEG, JPEG2000:
				case TiffCompression.JPEG:
					break;

				case TiffCompression.JPEG2:
					break;
				#endregion JPEG, JPEG2000.
			}

			// A mask is added when the non-save path found transparency, or in save mode whenever
			// alpha exists, because the deferred path cannot know in advance whether the alpha is
			// all opaque.
			if (((smask != null) && (smask.Length > 0)) || (this.save && (this.extraSamples != null)))
			{
				PdfCosStream sMaskXObject = null;
				if (this.save)
				{
					MenuTree res = new MenuTree(this.stream.ReplaceToolbar, recode);
					res.namesSet += this.WriteSoftMaskData;
					sMaskXObject = res;
				}
				else
				{
					sMaskXObject = new PdfCosStream();
				}

				sMaskXObject[PdfNames.Width] = new PdfCosNumber(this.IncreaseTextFile);
				sMaskXObject[PdfNames.Height] = new PdfCosNumber(this.SaveProcess);
				// The mask takes the image's first sample width as its bit depth and is always
				// one-channel DeviceGray with Flate.
				sMaskXObject[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerSample[0]);
				sMaskXObject[PdfNames.Subtype] = PdfNames.Image;
				sMaskXObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				sMaskXObject[PdfNames.Filter] = PdfNames.FlateDecode;
				if (!this.save)
					sMaskXObject.InternalStream = Filter.RemoveDirectory(smask);

				imageXObject[PdfNames.SMask] = sMaskXObject;
			}

			return imageXObject;
		}

		/// <summary>
		/// Splits interleaved pixels into a colour stream it returns and alpha bytes it appends to
		/// smask, reading one row of pixCount pixels at a time. It reports through hasTransparency
		/// whether any alpha byte was below 0xFF.
		/// </summary>
		private PdfBlockStream SplitAlpha(Stream inStream, ImageConverter photometric, Stream smask, out bool hasTransparency)
		{
			PdfBlockStream target = new PdfBlockStream();

			int inLen = 0;
			int outLen = 0;
			// Defaults describe gray plus alpha: two input bytes per pixel, one colour byte and
			// one mask byte. Only the keywordsMap colour model changes them.
			int inBpp = 2;
			int outBpp = 1;
			int maskBpp = 1;
			int pixCount = this.IncreaseTextFile;
			hasTransparency = false;

			if (photometric == ImageConverter.keywordsMap)
			{
				// Assuming Alpha is last band.
				if (this.bitsPerSample.Length >= 4)
				{
					inBpp = 0;
					for (int i = 0; i < this.bitsPerSample.Length; i++)
					{
						inBpp += (int)this.bitsPerSample[i];
					}

					inBpp /= 8;
					// Bit widths are summed and turned into bytes: {8,8,8,8} gives inBpp 4 and
					// outBpp 3, so a 100-pixel row reads 400 bytes and writes 300.
					outBpp = (int)(this.bitsPerSample[0] + this.bitsPerSample[1] + this.bitsPerSample[2]) / 8;
					maskBpp = 1;
				}
				else
				{
					inBpp = 4;
					outBpp = 3;
					maskBpp = 1;
				}
			}

			inLen = inBpp * pixCount;
			outLen = outBpp * pixCount;

			byte[] inBuf = new byte[inLen];
			byte[] outBuf = new byte[outLen];

			// Each pass handles one full row; the first outBpp bytes of each pixel are copied out,
			// and the mask bytes right after them go to smask.
			while (inStream.Read(inBuf, 0, inBuf.Length) > 0)
			{
				for (int b = 0; b < pixCount; b++)
				{
					Array.Copy(inBuf, inBpp * b, outBuf, outBpp * b, outBpp);
				}

				if (smask != null)
				{
					for (int b = 0; b < pixCount; b++)
					{
						smask.Write(inBuf, inBpp * b + outBpp, maskBpp);
						for (int ch = 0; ch < maskBpp; ch++)
						{
							// A single alpha byte below 0xFF anywhere marks the image as
							// transparent, so the caller keeps the mask.
							if (inBuf[inBpp * b + outBpp + ch] != 0xFF)
							{
								hasTransparency = true;
							}
						}
					}
				}

				target.Write(outBuf, 0, outBuf.Length);
			}

			return target;
		}

		/// <summary>
		/// Callback fired through namesSet in save mode. It reads the strip layout again, then
		/// streams each strip from sourceStream, removes alpha, compresses and hands the output to
		/// printDocumentProperties.ShowActivity chunk by chunk. The fax case decodes, re-encodes
		/// and writes the result in one piece.
		/// </summary>
		private void WriteImageData(Stream sourceStream, BuilderCollection printDocumentProperties, long stage)
		{
			this.ReadStripLayout();

			if (this.stripOffsets == null)
				return;

			// Source chunks are read 1 MB at a time; outFlate writes into the fixed 5 MB
			// destMemBuf, so each chunk's output must fit there before it is handed on.
			byte[] sourceBuf = new byte[1024 * 1024];
			byte[] destBuf = new byte[1024 * 1024];

			byte[] destMemBuf = new byte[5 * 1024 * 1024];
			MemoryStream memOutStream = new MemoryStream(destMemBuf);

			// One outFlate is shared by all strips, so the whole image becomes a single compressed
			// stream; it is flushed once after the last strip.
			FileStack outFlate = new FileStack(memOutStream, ActionHelper.activeValues, ToolbarAttribute.namesSet);
			int destBufLen = 0;
			int numBytes = 0;

			switch (this.compression)
			{
				#region Uncompressed:
				case TiffCompression.Uncompressed:
					// InsertOutline opens the output for this stage before any data is handed to
					// GeneratePlugin, and DeleteBookmark closes it after the final flush.
					printDocumentProperties.ShowActivity.InsertOutline((int)stage, 0);
					for (int a = 0; a < this.stripOffsets.Length; a++)
					{
						long pos = sourceStream.Seek(this.stripOffsets[a], SeekOrigin.Begin);
						MenuStream src = new MenuStream(sourceStream, this.stripByteCounts[a]);

						numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						while (numBytes > 0)
						{
							// Fix up alpha.
							if (this.extraSamples != null)
							{
								destBufLen = 0;
								// Keeps three of every four bytes, dropping the fourth: R G B A R
								// G B A becomes R G B R G B. This assumes four bytes per pixel.
								for (int i = 0; i < numBytes; i += 4)
								{
									destBuf[destBufLen++] = sourceBuf[i];
									destBuf[destBufLen++] = sourceBuf[i + 1];
									destBuf[destBufLen++] = sourceBuf[i + 2];
								}

								memOutStream.Position = 0;
								outFlate.ExtractImage(destBuf, 0, destBufLen);
								// Resetting memOutStream to 0 before each call means destMemBuf
								// holds only the bytes this call produced, and Position gives how
								// many to hand on.
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}
							else
							{
								memOutStream.Position = 0;
								outFlate.ExtractImage(sourceBuf, 0, numBytes);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}

							numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						}
					}

					// JoinVector and EditIcon push out the compressor's buffered tail, which is
					// handed on in the same way before DeleteBookmark.
					memOutStream.Position = 0;
					outFlate.JoinVector();
					outFlate.EditIcon();

					printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
					printDocumentProperties.ShowActivity.DeleteBookmark(printDocumentProperties.RemoveDirectory);
					break;
				#endregion Uncompressed.
				#region Zip:
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					byte[] buf = null;
					long bufLen = 0;
					PdfMemoryStream zOutStream = new PdfMemoryStream(8 * 1024 * 1024);
					// zFlate turns each strip's raw bytes into decoded bytes in zOutStream; that
					// output is then cut down and passed to the shared outFlate.
					FileStack zFlate = new FileStack(zOutStream, ActionHelper.urlDisposed, ToolbarAttribute.namesSet);

					printDocumentProperties.ShowActivity.InsertOutline((int)stage, 0);
					for (int a = 0; a < this.stripOffsets.Length; a++)
					{
						long pos = sourceStream.Seek(this.stripOffsets[a], SeekOrigin.Begin);
						MenuStream src = new MenuStream(sourceStream, this.stripByteCounts[a]);

						numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						while (numBytes > 0)
						{
							// zOutStream is rewound before each chunk, so its Buffer up to
							// Position holds only this chunk's decoded bytes.
							zOutStream.Position = 0;
							int br = zFlate.ExtractImage(sourceBuf, 0, numBytes);
							buf = zOutStream.Buffer;
							bufLen = zOutStream.Position;

							// Fix up alpha.
							if (this.extraSamples != null)
							{
								if (destBuf.Length < bufLen) destBuf = new byte[bufLen];
								destBufLen = 0;

								// The guards keep reads inside the decoded chunk when its length
								// is not a multiple of four: a 10-byte chunk yields bytes 0–2, 4–6
								// and 8–9.
								for (int i = 0; i < bufLen; i += 4)
								{
									destBuf[destBufLen++] = buf[i];
									if (i + 1 < bufLen)
									{
										destBuf[destBufLen++] = buf[i + 1];
									}

									if (i + 2 < bufLen)
									{
										destBuf[destBufLen++] = buf[i + 2];
									}
								}

								memOutStream.Position = 0;
								int wr = outFlate.ExtractImage(destBuf, 0, destBufLen);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}
							else
							{
								memOutStream.Position = 0;
								int wr = outFlate.ExtractImage(buf, 0, (int)bufLen);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}

							numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						}

						// Flush discards everything which was previously written.
						zOutStream.Position = 0;
						zFlate.JoinVector();
						zFlate.EditIcon();

						// Remainder.
						buf = zOutStream.Buffer;
						// Whatever zFlate held back until its flush goes through the same alpha
						// handling, so no tail of a strip is lost.
						bufLen = zOutStream.Position;

						if (bufLen > 0)
						{
							// Fix up alpha.
							if (this.extraSamples != null)
							{
								if (destBuf.Length < bufLen) destBuf = new byte[bufLen];
								destBufLen = 0;

								for (int i = 0; i < bufLen; i += 4)
								{
									destBuf[destBufLen++] = buf[i];
									if (i + 1 < bufLen)
									{
										destBuf[destBufLen++] = buf[i + 1];
									}

									if (i + 2 < bufLen)
									{
										destBuf[destBufLen++] = buf[i + 2];
									}
								}

								memOutStream.Position = 0;
								int wr = outFlate.ExtractImage(destBuf, 0, destBufLen);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}
							else
							{
								memOutStream.Position = 0;
								int wr = outFlate.ExtractImage(buf, 0, (int)bufLen);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}
						}
					}

					memOutStream.Position = 0;
					outFlate.JoinVector();
					outFlate.EditIcon();

					printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
					printDocumentProperties.ShowActivity.DeleteBookmark(printDocumentProperties.RemoveDirectory);
					break;
				#endregion Zip.
				#region LZW:
				case TiffCompression.LZW:
					// curStrip wraps sourceBuf directly, so each chunk read into sourceBuf is what
					// the LZW decoder sees after curStrip is rewound.
					MemoryStream curStrip = new MemoryStream(sourceBuf);
					PdfMemoryStream tFlate = new PdfMemoryStream(8 * 1024 * 1024);
					LzwFilter lzwF = new LzwFilter(null, true);

					int[] hpa = new int[4];
					int hpaCntr = 0;
					int hpaIndex = 0;

					int bytesPerSample = 0;

					// Bytes per pixel for predictor undo: 3 for keywordsMap, 4 for nextData, 1
					// otherwise, plus one for alpha.
					switch (this.photometric)
					{
						case ImageConverter.keywordsMap:
							bytesPerSample = 3;
							break;
						case ImageConverter.nextData:
							bytesPerSample = 4;
							break;
						default:
							bytesPerSample = 1;
							break;
					}

					if (this.extraSamples != null) // Add alpha.
					{
						bytesPerSample++;
					}

					int xSize = this.IncreaseTextFile;
					printDocumentProperties.ShowActivity.InsertOutline((int)stage, 0);
					for (int a = 0; a < this.stripOffsets.Length; a++)
					{
						// Predictor state and the LZW decoder are reset for every strip, since
						// each strip starts a fresh row and a fresh code stream.
						hpa[0] = hpa[1] = hpa[2] = hpa[3] = 0;
						hpaCntr = 0;
						hpaIndex = 0;

						lzwF.RemoveDirectory(null, true);
						lzwF.BeginDecode();

						long pos = sourceStream.Seek(this.stripOffsets[a], SeekOrigin.Begin);
						MenuStream src = new MenuStream(sourceStream, this.stripByteCounts[a]);

						numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						while (numBytes > 0)
						{
							curStrip.Position = 0;
							tFlate.Position = 0;

							lzwF.ShowActivity();
							lzwF.Decode(curStrip, tFlate);

							buf = tFlate.Buffer; bufLen = tFlate.Position;

							// Undoes horizontal differencing by adding the previous byte of the
							// same channel: with 3 bytes per pixel, 10 20 30 5 5 5 becomes 10 20
							// 30 15 25 35.
							if (this.rowsPerStrip == 2)
							{
								for (long i = 0; i < bufLen; i++)
								{
									hpaIndex = (int)(i % bytesPerSample);
									buf[i] = (byte)((buf[i] + hpa[hpaIndex]) % 256);
									hpa[hpaIndex] = buf[i];
									hpaCntr++;
									// After width × bytesPerSample bytes a row ends, and the
									// running sums return to zero so the next row starts fresh.
									hpaCntr %= (xSize * bytesPerSample);
									if (hpaCntr == 0)
									{
										hpa[0] = hpa[1] = hpa[2] = hpa[3] = 0;
										hpaCntr = 0;
										hpaIndex = 0;
									}
								}
							}

							// Fix up alpha.
							if (this.extraSamples != null)
							{
								if (destBuf.Length < bufLen) destBuf = new byte[bufLen];
								destBufLen = 0;

								for (int i = 0; i < bufLen; i += 4)
								{
									destBuf[destBufLen++] = buf[i];
									if (i + 1 < bufLen)
									{
										destBuf[destBufLen++] = buf[i + 1];
									}

									if (i + 2 < bufLen)
									{
										destBuf[destBufLen++] = buf[i + 2];
									}
								}

								memOutStream.Position = 0;
								int wr = outFlate.ExtractImage(destBuf, 0, destBufLen);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}
							else
							{
								memOutStream.Position = 0;
								int wr = outFlate.ExtractImage(buf, 0, (int)bufLen);
								printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
							}

							numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						}
					}

					memOutStream.Position = 0;
					outFlate.JoinVector();
					outFlate.EditIcon();

					printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
					printDocumentProperties.ShowActivity.DeleteBookmark(printDocumentProperties.RemoveDirectory);
					break;
				#endregion LZW.
				#region CCITT1D, Group3Fax, Group4Fax:
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					PdfCosDictionary decodeParms2 = new PdfCosDictionary();
					decodeParms2[PdfNames.Columns] = new PdfCosNumber(this.IncreaseTextFile);

					// Same K choice as the in-memory path: CCITT1D 1, Group3Fax 0, anything else
					// -1.
					int k = this.compression == TiffCompression.CCITT1D ? 1 : this.compression == TiffCompression.Group3Fax ? 0 : -1;

					decodeParms2[PdfNames.K] = new PdfCosNumber(k);

					if (this.photometric == ImageConverter.activeValues)
					{
						decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					}
					else
					{
						decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(false);
					}

					// Taken from the keywordsID and variableAvailable tags with defaults 0 and 1;
					// a zero imRows leaves every strip at the full image height.
					int imRows = 0;
					int imColumns = 1;

					if (this.tags.ContainsKey(ResourceEditor.keywordsID))
						imRows = (int)this.tags[ResourceEditor.keywordsID].ReplaceToolbar;

					if (this.tags.ContainsKey(ResourceEditor.variableAvailable))
						imColumns = (int)this.tags[ResourceEditor.variableAvailable].ReplaceToolbar;

					PdfBlockStream decodedStrips = new PdfBlockStream();

					if ((this.compression == TiffCompression.Group4Fax) || (this.compression == TiffCompression.CCITT1D))
					{
						List<byte[]> singleStrip = new List<byte[]>();
						// rowsLeft tracks the rows still to decode so that the last strip is not
						// given more rows than remain.
						int rowsLeft = this.SaveProcess;
						int stripHeight = this.SaveProcess;

						for (int stripNumber = 0; stripNumber < this.stripOffsets.Length; stripNumber++)
						{
							// A strip past the end of the stream stops the loop, so only the
							// earlier strips are decoded.
							if (!StripFits(sourceStream, this.stripOffsets[stripNumber], this.stripByteCounts[stripNumber]))
								break;

							long pos = sourceStream.Seek(this.stripOffsets[stripNumber], SeekOrigin.Begin);
							byte[] strip = new byte[this.stripByteCounts[stripNumber]];
							int sr = sourceStream.Read(strip, 0, strip.Length);
							singleStrip.Clear();
							singleStrip.Add(strip);

							// With a height of 100 and imRows 40, strips get heights 40, 40 and
							// 20, as rowsLeft goes 100, 60, 20.
							if (imRows != 0)
								stripHeight = Math.Min(rowsLeft, imRows);
							SolutionInfo sin = new SolutionInfo(this.compression, this.IncreaseTextFile, stripHeight, imRows, singleStrip, imColumns);
							PdfBlockStream tmpStream = sin.TestDrive();
							tmpStream.WriteTo(decodedStrips);

							rowsLeft -= imRows;
						}
					}
					else
					{
						if (imRows != 0)
						{
							decodeParms2[PdfNames.Rows] = new PdfCosNumber(imRows);
						}

						// Group3Fax strips are read straight from sourceStream through MenuStream
						// windows and share one decoder, reset by TestDrive after each strip.
						QueueSite decoder = new QueueSite(decodeParms2);

						for (int stripNumber = 0; stripNumber < this.strings.Count; stripNumber++)
						{
							long pos = sourceStream.Seek(this.stripOffsets[stripNumber], SeekOrigin.Begin);
							MenuStream curStrip1 = new MenuStream(sourceStream, this.stripByteCounts[stripNumber]);

							PdfBlockStream decodedStrip = new PdfBlockStream();
							decoder.BuildServer(curStrip1, decodedStrip);
							decodedStrip.WriteTo(decodedStrips);

							decoder.TestDrive();
						}

						decodeParms2[PdfNames.Rows] = null;
					}

					// The whole decoded image is encoded at once and written in a single step, so
					// this case never uses InsertOutline or DeleteBookmark.
					decodedStrips.Position = 0;
					CcittEncoder enc = new CcittEncoder(this.IncreaseTextFile, this.SaveProcess, decodedStrips, false);
					decodedStrips = (PdfBlockStream)enc.Encode();
					// RemoveTemplate receives the encoded stream with the stage, and its result is
					// what gets written to the target.
					decodedStrips = (PdfBlockStream)printDocumentProperties.ShowActivity.RemoveTemplate(decodedStrips, (int)stage, 0);
					decodedStrips.WriteTo(printDocumentProperties.RemoveDirectory);
					break;
				#endregion CCITT1D, Group3Fax, Group4Fax.
				#region JPEG, JPEG2000:
				case TiffCompression.JPEG:
					break;

				case TiffCompression.JPEG2:
					break;
					#endregion JPEG, JPEG2000.
			}
		}

		/// <summary>
		/// Soft-mask counterpart of WriteImageData: same strip reading and compression, but it
		/// keeps only the fourth byte of each four-byte pixel. It reuses the strip layout when
		/// WriteImageData has already loaded it.
		/// </summary>
		private void WriteSoftMaskData(Stream sourceStream, BuilderCollection printDocumentProperties, long stage)
		{
			// stripOffsets is left filled by an earlier WriteImageData call, so the layout is read
			// again only when it is missing.
			if (this.stripOffsets == null)
			{
				this.ReadStripLayout();
			}

			if (this.stripOffsets == null)
				return;

			byte[] sourceBuf = new byte[1024 * 1024];
			byte[] destBuf = new byte[1024 * 1024];

			int destBufLen = 0;

			byte[] destMemBuf = new byte[5 * 1024 * 1024];
			MemoryStream memOutStream = new MemoryStream(destMemBuf);

			FileStack outFlate = new FileStack(memOutStream, ActionHelper.activeValues, ToolbarAttribute.namesSet);
			int numBytes = 0;

			switch (this.compression)
			{
				#region Uncompressed:
				case TiffCompression.Uncompressed:
					printDocumentProperties.ShowActivity.InsertOutline((int)stage, 0);
					for (int a = 0; a < this.stripOffsets.Length; a++)
					{
						long pos = sourceStream.Seek(this.stripOffsets[a], SeekOrigin.Begin);
						MenuStream src = new MenuStream(sourceStream, this.stripByteCounts[a]);

						numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						while (numBytes > 0)
						{
							// Fix up alpha.
							destBufLen = 0;

							// Takes the fourth byte of each pixel: R G B A R G B A yields A A.
							for (int i = 0; i < numBytes; i += 4)
							{
								destBuf[destBufLen++] = sourceBuf[i + 3];
							}

							memOutStream.Position = 0;
							outFlate.ExtractImage(destBuf, 0, destBufLen);
							printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);

							numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						}
					}

					memOutStream.Position = 0;
					outFlate.JoinVector();
					outFlate.EditIcon();

					printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
					printDocumentProperties.ShowActivity.DeleteBookmark(printDocumentProperties.RemoveDirectory);
					break;
				#endregion Uncompressed.
				#region Zip:
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					byte[] buf = null;
					long bufLen = 0;
					PdfMemoryStream zOutStream = new PdfMemoryStream(8 * 1024 * 1024);
					FileStack zFlate = new FileStack(zOutStream, ActionHelper.urlDisposed, ToolbarAttribute.namesSet);

					printDocumentProperties.ShowActivity.InsertOutline((int)stage, 0);
					for (int a = 0; a < this.stripOffsets.Length; a++)
					{
						long pos = sourceStream.Seek(this.stripOffsets[a], SeekOrigin.Begin);
						MenuStream src = new MenuStream(sourceStream, this.stripByteCounts[a]);

						numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						while (numBytes > 0)
						{
							zOutStream.Position = 0;
							int br = zFlate.ExtractImage(sourceBuf, 0, numBytes);
							buf = zOutStream.Buffer;
							bufLen = zOutStream.Position;

							// Fix up alpha.
							destBufLen = 0;

							// Only whole four-byte groups give an alpha byte; a partial group at
							// the end of the chunk is skipped.
							for (int i = 0; i < bufLen; i += 4)
							{
								if (i + 3 < bufLen)
								{
									destBuf[destBufLen++] = buf[i + 3];
								}
							}

							memOutStream.Position = 0;
							int wr = outFlate.ExtractImage(destBuf, 0, destBufLen);
							printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);

							numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						}

						// Flush discards everything which was previously written.
						zOutStream.Position = 0;
						zFlate.JoinVector();
						zFlate.EditIcon();

						// Remainder.
						buf = zOutStream.Buffer;
						bufLen = zOutStream.Position;

						if (bufLen > 0)
						{
							// Fix up alpha.
							destBufLen = 0;

							for (int i = 0; i < bufLen; i += 4)
							{
								if (i + 3 < bufLen)
								{
									destBuf[destBufLen++] = buf[i + 3];
								}
							}

							memOutStream.Position = 0;
							int wr = outFlate.ExtractImage(destBuf, 0, destBufLen);
							printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
						}
					}

					memOutStream.Position = 0;
					outFlate.JoinVector();
					outFlate.EditIcon();

					printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
					printDocumentProperties.ShowActivity.DeleteBookmark(printDocumentProperties.RemoveDirectory);
					break;
				#endregion Zip.
				#region LZW:
				case TiffCompression.LZW:
					MemoryStream curStrip = new MemoryStream(sourceBuf);
					PdfMemoryStream tFlate = new PdfMemoryStream(8 * 1024 * 1024);
					LzwFilter lzwF = new LzwFilter(null, true);

					int[] hpa = new int[4];
					int hpaCntr = 0;
					int hpaIndex = 0;

					// The mask path assumes three colour bytes, or four with alpha, whatever the
					// colour model, which sets the predictor step here.
					int bytesPerSample = 3;

					if (this.extraSamples != null) // Add alpha.
					{
						bytesPerSample = 4;
					}

					int xSize = this.IncreaseTextFile;
					printDocumentProperties.ShowActivity.InsertOutline((int)stage, 0);
					for (int a = 0; a < this.stripOffsets.Length; a++)
					{
						hpa[0] = hpa[1] = hpa[2] = hpa[3] = 0;
						hpaCntr = 0;
						hpaIndex = 0;

						lzwF.RemoveDirectory(null, true);
						lzwF.BeginDecode();

						long pos = sourceStream.Seek(this.stripOffsets[a], SeekOrigin.Begin);
						MenuStream src = new MenuStream(sourceStream, this.stripByteCounts[a]);

						numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						while (numBytes > 0)
						{
							curStrip.Position = 0;
							tFlate.Position = 0;

							lzwF.Decode(curStrip, tFlate);

							buf = tFlate.Buffer; bufLen = tFlate.Position;

							// Same running-sum undo as in WriteImageData, applied before alpha
							// bytes are picked so the mask values are the real ones.
							if (this.rowsPerStrip == 2)
							{
								for (long i = 0; i < bufLen; i++)
								{
									hpaIndex = (int)(i % bytesPerSample);
									buf[i] = (byte)((buf[i] + hpa[hpaIndex]) % 256);
									hpa[hpaIndex] = buf[i];
									hpaCntr++;
									hpaCntr %= (xSize * bytesPerSample);
									if (hpaCntr == 0)
									{
										hpa[0] = hpa[1] = hpa[2] = hpa[3] = 0;
										hpaCntr = 0;
										hpaIndex = 0;
									}
								}
							}

							// Fix up alpha.
							destBufLen = 0;

							// Picks every fourth byte from the decoded, predictor-corrected chunk,
							// again skipping any partial group at its end.
							for (int i = 0; i < bufLen; i += 4)
							{
								if (i + 3 < bufLen)
								{
									destBuf[destBufLen++] = buf[i + 3];
								}
							}

							memOutStream.Position = 0;
							outFlate.ExtractImage(destBuf, 0, destBufLen);
							printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);

							numBytes = src.Read(sourceBuf, 0, sourceBuf.Length);
						}
					}

					memOutStream.Position = 0;
					outFlate.JoinVector();
					outFlate.EditIcon();

					printDocumentProperties.ShowActivity.GeneratePlugin(destMemBuf, 0, (int)memOutStream.Position, printDocumentProperties.RemoveDirectory);
					printDocumentProperties.ShowActivity.DeleteBookmark(printDocumentProperties.RemoveDirectory);
					break;
					#endregion LZW.
			}
		}
	}
}
