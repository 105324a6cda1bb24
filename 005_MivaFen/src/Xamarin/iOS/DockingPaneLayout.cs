/*
 * Converts one TIFF image, described by tag entries keyed by ProcessContext, into a PDF image
 * stream with its color space, filter, decode parameters and, for images with an extra sample, a
 * soft mask. The caller fills Entries, then calls ReadBitsPerSample, ReadExtraSamples,
 * ReadColorMap and ReadImageData, and finally CreatePdfImageObject, because building the image
 * reads the sample layout and strip bytes that those calls leave in fields. In immediate mode the
 * strips are read into memory and re-encoded at once. In delayed mode the returned streams carry
 * WriteDelayedImageData and WriteDelayedMaskData as event handlers; these reread the strips from a
 * source stream when the event fires. The compression, photometric and predictor values chosen by
 * CreatePdfImageObject are kept in fields because those handlers depend on them, so
 * CreatePdfImageObject must run before either event fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// One instance serves one image. The strip offset and byte count arrays are filled together by
	/// ReadStripParameters, and a null offset array is the only failure signal that callers check.
	/// </summary>
	internal class DockingPaneLayout
	{
		/// <summary>
		/// When true, ReadStripPdfImage reads no pixel data and returns TemplateService objects
		/// whose event handlers write the data later.
		/// </summary>
		private bool m_delayed;
		/// <summary>
		/// Set by CreatePdfImageObject and read again by the delayed handlers, which take no
		/// compression argument.
		/// </summary>
		private TiffCompression compression;
		private DriveSite photometricInterpretation;
		/// <summary>
		/// Holds 2 when strips were written with horizontal differencing. Any other value leaves
		/// decoded bytes unchanged.
		/// </summary>
		private int predictor;
		/// <summary>
		/// Its SplitBookmark is the stream that gets seeked and read. DeleteAddin is used for
		/// entries whose BuildPage is UInt32, and ResolveServer for the narrower values.
		/// </summary>
		private FormHelper m_stream;
		private Dictionary<ProcessContext, AspectCollection> m_entries;
		/// <summary>
		/// Parallel to m_stripByteCounts, with the same length after a successful
		/// ReadStripParameters. It is null after a failed one.
		/// </summary>
		private uint[] m_stripOffsets;
		private uint[] m_stripByteCounts;
		/// <summary>
		/// One array per strip, holding the bytes exactly as stored. For LZW, Deflate and fax
		/// compression they are still encoded, and ReadStripPdfImage decodes them.
		/// </summary>
		private List<byte[]> m_uncopressedData;
		/// <summary>
		/// Filled only by ReadUnsortedData, with one array per offset/count pair, in the order the
		/// tables list them.
		/// </summary>
		private List<byte[]> m_unsortedData;
		/// <summary>
		/// Interleaved 8-bit red, green and blue triples, one per palette index, as built by
		/// ReadColorMap.
		/// </summary>
		private byte[] m_colorMapData;
		/// <summary>
		/// One value per sample. Element 0 becomes BitsPerComponent for both the image and the
		/// mask.
		/// </summary>
		private uint[] m_bitsPerSample;
		/// <summary>
		/// Non-null means each pixel carries a fourth byte. That byte is split off into the soft
		/// mask instead of staying in the color data.
		/// </summary>
		private uint[] m_extraSamples;

		/// <summary>
		/// The stream must be non-null, because every read seeks its SplitBookmark. The lists start
		/// empty and only grow.
		/// </summary>
		internal DockingPaneLayout(FormHelper stream, bool delayed)
		{
			m_stream = stream;
			m_delayed = delayed;
			m_entries = new Dictionary<ProcessContext, AspectCollection>();
			m_uncopressedData = new List<byte[]>();
			m_unsortedData = new List<byte[]>();
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Entries added here are what every later read
		/// and property consults.
		/// </summary>
		internal Dictionary<ProcessContext, AspectCollection> Entries
		{
			get { return m_entries; }
		}

		internal List<byte[]> UncompressedData
		{
			get { return m_uncopressedData; }
		}

		internal List<byte[]> UnsortedData
		{
			get { return m_unsortedData; }
		}

		internal byte[] ColorMapData
		{
			get { return m_colorMapData; }
			set { m_colorMapData = value; }
		}

		internal uint[] BitsPerSample
		{
			get { return m_bitsPerSample; }
			set { m_bitsPerSample = value; }
		}

		internal uint[] ExtraSamples
		{
			get { return m_extraSamples; }
			set { m_extraSamples = value; }
		}

		/// <summary>
		/// Returns -1 when the entry is absent, and that -1 would then reach the PDF Width and the
		/// encoders unchanged.
		/// </summary>
		internal int ImageWidth
		{
			get
			{
				int width = -1;
				if (m_entries.ContainsKey(ProcessContext.ImageWidth))
				{
					width = (int)m_entries[ProcessContext.ImageWidth].SplitBookmark;
				}
				return width;
			}
		}

		internal int ImageLength
		{
			get
			{
				int height = -1;
				if (m_entries.ContainsKey(ProcessContext.ImageLength))
				{
					height = (int)m_entries[ProcessContext.ImageLength].SplitBookmark;
				}
				return height;
			}
		}

		/// <summary>
		/// Returns 0 when absent. The value comes from ReplaceFile rather than SplitBookmark and
		/// passes through an int cast, so the result is always a whole number.
		/// </summary>
		internal double XResolution
		{
			get
			{
				double xResolution = 0;
				if (m_entries.ContainsKey(ProcessContext.XResolution))
				{
					xResolution = (int)m_entries[ProcessContext.XResolution].ReplaceFile;
				}
				return xResolution;
			}
		}

		internal double YResolution
		{
			get
			{
				double yResolution = 0;
				if (m_entries.ContainsKey(ProcessContext.YResolution))
				{
					yResolution = (int)m_entries[ProcessContext.YResolution].ReplaceFile;
				}
				return yResolution;
			}
		}

		/// <summary>
		/// Returns -1 when the entry is absent.
		/// </summary>
		internal int SamplesPerPixel
		{
			get
			{
				int samplesPerPixel = -1;
				if (m_entries.ContainsKey(ProcessContext.SamplesPerPixel))
				{
					samplesPerPixel = (int)m_entries[ProcessContext.SamplesPerPixel].SplitBookmark;
				}

				return samplesPerPixel;
			}
		}

		/// <summary>
		/// Returns -1 when the entry is absent.
		/// </summary>
		internal int PlanarConfiguration
		{
			get
			{
				int planarConfiguration = -1;
				if (m_entries.ContainsKey(ProcessContext.PlanarConfiguration))
				{
					planarConfiguration = (int)m_entries[ProcessContext.PlanarConfiguration].SplitBookmark;
				}

				return planarConfiguration;
			}
		}

		/// <summary>
		/// Tiles take priority: when both tile entries exist, only ReadUnsortedData runs. Otherwise
		/// strips are read only if both the offset and byte count entries are present, and with
		/// neither layout both lists stay empty.
		/// </summary>
		internal void ReadImageData()
		{
			if (m_entries.ContainsKey(ProcessContext.TileWidth))
			{
				if (m_entries.ContainsKey(ProcessContext.TileLength))
				{
					ReadUnsortedData();
					return;
				}
			}

			if (m_entries.ContainsKey(ProcessContext.StripOffsets))
			{
				if (m_entries.ContainsKey(ProcessContext.StripByteCounts))
				{
					ReadRawData();
				}
			}
		}

		/// <summary>
		/// The tiled path still takes its positions and lengths from the StripOffsets and
		/// StripByteCounts entries. It stops at the first bad pair, so pairs already added stay in
		/// m_unsortedData.
		/// </summary>
		internal void ReadUnsortedData()
		{
			if (m_entries.ContainsKey(ProcessContext.TileWidth))
			{
				if (m_entries.ContainsKey(ProcessContext.TileLength) && m_entries.ContainsKey(ProcessContext.StripOffsets) && m_entries.ContainsKey(ProcessContext.StripByteCounts))
				{
					AspectCollection stripOffsetsEntry = m_entries[ProcessContext.StripOffsets];
					// Table values take 4 bytes for UInt32 entries and 2 for any other type. The
					// whole table must fit in the stream before any seek.
					if (!ValuesFitInStream(stripOffsetsEntry, stripOffsetsEntry.BuildPage == DiskOptions.UInt32 ? 4 : 2))
					{
						return;
					}
					uint[] stripOffsets = new uint[stripOffsetsEntry.BatchBuildTreeNode];

					// A single value is held in the entry itself, so nothing is read. With a count
					// of 8, the code instead seeks to SplitBookmark and reads 8 values in a row.
					if (stripOffsets.Length == 1)
					{
						stripOffsets[0] = stripOffsetsEntry.SplitBookmark;
					}
					else
					{
						m_stream.SplitBookmark.Seek(stripOffsetsEntry.SplitBookmark, SeekOrigin.Begin);

						for (int i = 0; i < stripOffsets.Length; i++)
						{
							if (stripOffsetsEntry.BuildPage == DiskOptions.UInt32)
							{
								stripOffsets[i] = m_stream.DeleteAddin();
							}
							else
							{
								stripOffsets[i] = m_stream.ResolveServer();
							}
						}
					}

					AspectCollection stripByteCountsEntry = m_entries[ProcessContext.StripByteCounts];
					if (!ValuesFitInStream(stripByteCountsEntry, stripByteCountsEntry.BuildPage == DiskOptions.UInt32 ? 4 : 2))
					{
						return;
					}
					uint[] stripByteCounts = new uint[stripByteCountsEntry.BatchBuildTreeNode];

					if (stripByteCounts.Length == 1)
					{
						stripByteCounts[0] = stripByteCountsEntry.SplitBookmark;
					}
					else
					{
						m_stream.SplitBookmark.Seek(stripByteCountsEntry.SplitBookmark, SeekOrigin.Begin);

						for (int i = 0; i < stripByteCounts.Length; i++)
						{
							if (stripByteCountsEntry.BuildPage == DiskOptions.UInt32)
							{
								stripByteCounts[i] = m_stream.DeleteAddin();
							}
							else
							{
								stripByteCounts[i] = m_stream.ResolveServer();
							}
						}
					}

					// A count mismatch aborts before any strip is read, so nothing is added.
					if (stripByteCounts.Length != stripOffsets.Length)
					{
						return;
					}

					for (int i = 0; i < stripOffsets.Length; i++)
					{
						// With a 1000-byte stream, offset 900 and count 200 fail, because only 100
						// bytes remain after the offset.
						if (!FitsInStream(stripOffsets[i], stripByteCounts[i]))
						{
							return;
						}

						byte[] stripData = new byte[stripByteCounts[i]];
						m_stream.SplitBookmark.Seek(stripOffsets[i], SeekOrigin.Begin);

						// A short read ends the loop, and later pairs are skipped.
						if (m_stream.SplitBookmark.Read(stripData, 0, stripData.Length) != stripData.Length)
						{
							return;
						}

						m_unsortedData.Add(stripData);
					}
				}
			}
		}

		/// <summary>
		/// Does the same table reading as ReadUnsortedData but keeps the results in fields. Every
		/// pair is validated before any strip is read. Any failure leaves m_stripOffsets null,
		/// while m_stripByteCounts may still hold the new values. When either entry is missing,
		/// both fields keep whatever they held before.
		/// </summary>
		private void ReadStripParameters()
		{
			if (m_entries.ContainsKey(ProcessContext.StripOffsets))
			{
				if (m_entries.ContainsKey(ProcessContext.StripByteCounts))
				{
					AspectCollection stripOffsetsEntry = m_entries[ProcessContext.StripOffsets];
					// Checks that the whole table fits in the stream before seeking to it, using 4
					// bytes per value for UInt32 and 2 otherwise.
					if (!ValuesFitInStream(stripOffsetsEntry, stripOffsetsEntry.BuildPage == DiskOptions.UInt32 ? 4 : 2))
					{
						m_stripOffsets = null;
						return;
					}
					m_stripOffsets = new uint[stripOffsetsEntry.BatchBuildTreeNode];

					if (m_stripOffsets.Length == 1)
					{
						m_stripOffsets[0] = stripOffsetsEntry.SplitBookmark;
					}
					else
					{
						m_stream.SplitBookmark.Seek(stripOffsetsEntry.SplitBookmark, SeekOrigin.Begin);

						for (int i = 0; i < m_stripOffsets.Length; i++)
						{
							if (stripOffsetsEntry.BuildPage == DiskOptions.UInt32)
							{
								m_stripOffsets[i] = m_stream.DeleteAddin();
							}
							else
							{
								m_stripOffsets[i] = m_stream.ResolveServer();
							}
						}
					}

					AspectCollection stripByteCountsEntry = m_entries[ProcessContext.StripByteCounts];
					if (!ValuesFitInStream(stripByteCountsEntry, stripByteCountsEntry.BuildPage == DiskOptions.UInt32 ? 4 : 2))
					{
						m_stripOffsets = null;
						return;
					}
					m_stripByteCounts = new uint[stripByteCountsEntry.BatchBuildTreeNode];

					if (m_stripByteCounts.Length == 1)
					{
						m_stripByteCounts[0] = stripByteCountsEntry.SplitBookmark;
					}
					else
					{
						m_stream.SplitBookmark.Seek(stripByteCountsEntry.SplitBookmark, SeekOrigin.Begin);

						for (int i = 0; i < m_stripByteCounts.Length; i++)
						{
							if (stripByteCountsEntry.BuildPage == DiskOptions.UInt32)
							{
								m_stripByteCounts[i] = m_stream.DeleteAddin();
							}
							else
							{
								m_stripByteCounts[i] = m_stream.ResolveServer();
							}
						}
					}

					// Differing lengths would let the loops below index past the shorter array.
					if (m_stripByteCounts.Length != m_stripOffsets.Length)
					{
						m_stripOffsets = null;
						return;
					}

					for (int i = 0; i < m_stripOffsets.Length; i++)
					{
						if (!FitsInStream(m_stripOffsets[i], m_stripByteCounts[i]))
						{
							m_stripOffsets = null;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads every strip into m_uncopressedData. A short read stops the loop, and the strips
		/// already read are kept.
		/// </summary>
		private void ReadRawData()
		{
			ReadStripParameters();

			if (m_stripOffsets != null)
			{
				for (int i = 0; i < m_stripOffsets.Length; i++)
				{
					byte[] rawData = new byte[m_stripByteCounts[i]];
					m_stream.SplitBookmark.Seek(m_stripOffsets[i], SeekOrigin.Begin);

					if (m_stream.SplitBookmark.Read(rawData, 0, rawData.Length) != rawData.Length)
					{
						return;
					}

					// Needs ReadBitsPerSample to have run first. For 16-bit samples from an
					// EditorProvider stream, each byte pair is swapped: 12 34 becomes 34 12. With
					// an odd length the last byte is left alone, because the half-length count
					// rounds down.
					if (m_bitsPerSample != null && m_bitsPerSample[0] == 16 && m_stream is EditorProvider)
					{
						int rawDataLength = rawData.Length / 2;

						for (int j = 0; j < rawDataLength; j++)
						{
							byte b = rawData[j * 2];
							rawData[j * 2] = rawData[j * 2 + 1];
							rawData[j * 2 + 1] = b;
						}
					}

					m_uncopressedData.Add(rawData);
				}
			}
		}

		/// <summary>
		/// The table stores all red values, then all greens, then all blues, each as 2 bytes. They
		/// are regrouped here into triples. A count of 768 gives 256 entries per plane and a
		/// 1536-byte table.
		/// </summary>
		internal void ReadColorMap()
		{
			if (m_entries.ContainsKey(ProcessContext.ColorMap))
			{
				AspectCollection colorMapEntry = m_entries[ProcessContext.ColorMap];
				long tableSize = (long)(colorMapEntry.BatchBuildTreeNode / 3) * 6;
				// With fewer than 3 values the size is 0, so the fit check is skipped and the
				// loops read nothing.
				if (tableSize != 0 && !FitsInStream(colorMapEntry.SplitBookmark, tableSize))
				{
					return;
				}
				m_colorMapData = new byte[colorMapEntry.BatchBuildTreeNode];

				// Entries per plane. When the count is not a multiple of 3, the trailing bytes
				// stay 0: a count of 10 gives 3 entries, and index 9 is never written.
				int pos = m_colorMapData.Length / 3;
				m_stream.SplitBookmark.Seek(colorMapEntry.SplitBookmark, SeekOrigin.Begin);
				byte[] buffer = new byte[2];

				for (int i = 0; i < pos; i++)
				{
					m_stream.SplitBookmark.Read(buffer, 0, buffer.Length);
					// The high byte comes first, so 12 34 gives 4660. Values above 255 are
					// rescaled to 0–255 and rounded: 4660 gives 18 and 65535 gives 255. Values of
					// 255 or less are kept as they are.
					int val = System.Convert.ToInt32(256 * buffer[0] + buffer[1]);
					m_colorMapData[3 * i + 0] = val > 255 ? (byte)(255 * val / 65535.0 + 0.5) : (byte)val;
				}

				for (int i = 0; i < pos; i++)
				{
					m_stream.SplitBookmark.Read(buffer, 0, buffer.Length);
					int val = System.Convert.ToInt32(256 * buffer[0] + buffer[1]);
					m_colorMapData[3 * i + 1] = val > 255 ? (byte)(255 * val / 65535.0 + 0.5) : (byte)val;
				}

				for (int i = 0; i < pos; i++)
				{
					m_stream.SplitBookmark.Read(buffer, 0, buffer.Length);
					int val = System.Convert.ToInt32(256 * buffer[0] + buffer[1]);
					m_colorMapData[3 * i + 2] = val > 255 ? (byte)(255 * val / 65535.0 + 0.5) : (byte)val;
				}
			}
		}

		/// <summary>
		/// Unlike the strip tables, this test is against UInt16. Here every type other than UInt16
		/// is read as 4-byte values. If the fit check fails, m_bitsPerSample keeps its earlier
		/// value.
		/// </summary>
		internal void ReadBitsPerSample()
		{
			if (m_entries.ContainsKey(ProcessContext.BitsPerSample))
			{
				AspectCollection bitsPerSampleEntry = m_entries[ProcessContext.BitsPerSample];

				if (bitsPerSampleEntry.BatchBuildTreeNode == 1)
				{
					m_bitsPerSample = new uint[1];
					m_bitsPerSample[0] = bitsPerSampleEntry.SplitBookmark;
					return;
				}
				else
				{
					if (!ValuesFitInStream(bitsPerSampleEntry, bitsPerSampleEntry.BuildPage == DiskOptions.UInt16 ? 2 : 4))
					{
						return;
					}
					m_stream.SplitBookmark.Seek(bitsPerSampleEntry.SplitBookmark, SeekOrigin.Begin);
					m_bitsPerSample = new uint[bitsPerSampleEntry.BatchBuildTreeNode];

					for (int i = 0; i < bitsPerSampleEntry.BatchBuildTreeNode; i++)
					{
						if (bitsPerSampleEntry.BuildPage == DiskOptions.UInt16)
						{
							m_bitsPerSample[i] = m_stream.ResolveServer();
						}
						else
						{
							m_bitsPerSample[i] = m_stream.DeleteAddin();
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same single-value and table rules as ReadBitsPerSample. Any non-null result
		/// here makes the later steps treat the image as having a fourth byte per pixel.
		/// </summary>
		internal void ReadExtraSamples()
		{
			if (m_entries.ContainsKey(ProcessContext.ExtraSamples))
			{
				AspectCollection extraSamplesEntry = m_entries[ProcessContext.ExtraSamples];

				if (extraSamplesEntry.BatchBuildTreeNode == 1)
				{
					m_extraSamples = new uint[1];
					m_extraSamples[0] = extraSamplesEntry.SplitBookmark;
					return;
				}
				else
				{
					if (!ValuesFitInStream(extraSamplesEntry, extraSamplesEntry.BuildPage == DiskOptions.UInt16 ? 2 : 4))
					{
						return;
					}
					m_stream.SplitBookmark.Seek(extraSamplesEntry.SplitBookmark, SeekOrigin.Begin);
					m_extraSamples = new uint[extraSamplesEntry.BatchBuildTreeNode];

					for (int i = 0; i < extraSamplesEntry.BatchBuildTreeNode; i++)
					{
						if (extraSamplesEntry.BuildPage == DiskOptions.UInt16)
						{
							m_extraSamples[i] = m_stream.ResolveServer();
						}
						else
						{
							m_extraSamples[i] = m_stream.DeleteAddin();
						}
					}
				}
			}
		}

		/// <summary>
		/// A missing Photometric entry throws. Compression defaults to Uncompressed and the
		/// predictor to 1. All three values are stored in fields before the image is built, because
		/// the delayed handlers read them later. Photometric values other than those in the switch
		/// leave ColorSpace unset.
		/// </summary>
		internal PdfCosStream CreatePdfImageObject(bool hasMask)
		{
			AspectCollection photometricEntry = null;

			//Photometric
			photometricInterpretation = DriveSite.WhiteIsZero;
			if (!m_entries.ContainsKey(ProcessContext.Photometric))
			{
				throw new TiffDecodeException(SelectionResolver.NavigateProcess(27545));
			}
			else
			{
				photometricEntry = m_entries[ProcessContext.Photometric];
				photometricInterpretation = (DriveSite)(int)photometricEntry.SplitBookmark;
			}

			//Compression
			compression = TiffCompression.Uncompressed;
			if (m_entries.ContainsKey(ProcessContext.Compression))
			{
				AspectCollection compressionEntry = m_entries[ProcessContext.Compression];
				compression = (TiffCompression)(int)compressionEntry.SplitBookmark;
			}

			//Predictor
			predictor = 1;
			if (m_entries.ContainsKey(ProcessContext.Predictor))
			{
				AspectCollection entry = m_entries[ProcessContext.Predictor];
				predictor = (int)entry.SplitBookmark;
			}

			// Builds the image dictionary and data first. The color space is then added on top, so
			// it replaces nothing that ReadStripPdfImage set.
			PdfCosStream image = ReadStripPdfImage(compression, predictor, photometricInterpretation, hasMask);

			switch (photometricInterpretation)
			{
				case DriveSite.WhiteIsZero:
				case DriveSite.BlackIsZero:
					image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case DriveSite.RGB:
					image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case DriveSite.Palette:
					if (m_colorMapData != null)
					{
						// Builds an Indexed color space over DeviceRGB, with the palette bytes as
						// its lookup stream. Without a color map, a palette image falls back to
						// DeviceGray.
						PdfCosStream lookup = new PdfCosStream();
						lookup[PdfNames.Filter] = PdfNames.FlateDecode;
						// Tagged FlateDecode, with its content produced by
						// Filter.BatchBuildTreeNode, the same call used below for image data under
						// the same filter.
						lookup.InternalStream = Filter.BatchBuildTreeNode(new MemoryStream(m_colorMapData));

						PdfCosArray array = new PdfCosArray();
						array.Add(PdfNames.Indexed);
						array.Add(PdfNames.DeviceRGB);
						array.Add(new PdfCosNumber((m_colorMapData.Length / 3) - 1)); //The highest number of palette index
						array.Add(lookup);
						image[PdfNames.ColorSpace] = array;
					}
					else
					{
						image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}
					break;
				case DriveSite.Separated:
					image[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}

			return image;
		}

		/// <summary>
		/// In delayed mode this returns a TemplateService with WriteDelayedImageData attached to
		/// its parentCancel event. That service is told about a mask only when there is no extra
		/// sample and hasMask is set. In either mode the dictionary entries are set here, and pixel
		/// data is set only when not delayed.
		/// </summary>
		private PdfCosStream ReadStripPdfImage(TiffCompression compression, int predictor, DriveSite photometricInterpretation, bool hasMask)
		{
			PdfCosStream image = null;

			if (!m_delayed)
			{
				image = new PdfCosStream();
			}
			else
			{
				TemplateService delayedImage = new TemplateService(m_stream.SplitBookmark, m_extraSamples == null && hasMask);
				delayedImage.parentCancel += new NetworkTree(WriteDelayedImageData);
				image = delayedImage;
			}

			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(ImageWidth);
			image[PdfNames.Height] = new PdfCosNumber(ImageLength);

			// Bits per sample may be missing only for Group 3 and Group 4 fax, which are taken as
			// 1 bit. Any other compression throws.
			if (m_bitsPerSample != null)
			{
				image[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerSample[0]);
			}
			else
			{
				if (compression == TiffCompression.Group3Fax || compression == TiffCompression.Group4Fax)
				{
					image[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
				}
				else
				{
					throw new TiffDecodeException(SelectionResolver.NavigateProcess(27624));
				}
			}

			bool hasTransparency = false;
			bool transparencyFound = false;
			PdfBlockStream smaskStream = null;

			// A soft-mask buffer exists only for images with an extra sample. Its length decides
			// later whether an SMask is added.
			if (m_extraSamples != null)
			{
				smaskStream = new PdfBlockStream();
			}

			PdfBlockStream imageStream = new PdfBlockStream();

			switch (compression)
			{
				case TiffCompression.Uncompressed:
					{
						image[PdfNames.Filter] = PdfNames.FlateDecode;

						// The Filter entry set above is changed to CCITTFaxDecode below when the
						// data is 1-bit.
						if (!m_delayed)
						{
							if (m_extraSamples != null)
							{
								for (int i = 0; i < m_uncopressedData.Count; i++)
								{
									PdfBlockStream data = ProcessFourthChannelData(new MemoryStream(m_uncopressedData[i]), photometricInterpretation, smaskStream, out transparencyFound);
									data.WriteTo(imageStream);
									hasTransparency |= transparencyFound;
								}
							}
							else
							{
								for (int i = 0; i < m_uncopressedData.Count; i++)
								{
									imageStream.Write(m_uncopressedData[i], 0, m_uncopressedData[i].Length);
								}
							}

							// When every alpha byte was 255, the mask is emptied, so no SMask
							// entry is created below.
							if (!hasTransparency && smaskStream != null)
							{
								smaskStream.SetLength(0);
							}

							imageStream.Position = 0;

							// 1-bit data is re-encoded with CcittEncoder, and the entry is set to
							// K -1 and BlackIs1 false. Whether the photometric value is
							// WhiteIsZero is passed to the encoder.
							if (m_bitsPerSample[0] == 1)
							{
								CcittEncoder encoder = new CcittEncoder(ImageWidth, ImageLength, imageStream, photometricInterpretation == DriveSite.WhiteIsZero);
								image.InternalStream = encoder.Encode();
								PdfCosDictionary ccittParams = new PdfCosDictionary();
								ccittParams[PdfNames.Columns] = new PdfCosNumber(ImageWidth);
								ccittParams[PdfNames.K] = new PdfCosNumber(-1);
								ccittParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
								image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
								image[PdfNames.DecodeParms] = ccittParams;
							}
							else
							{
								image.InternalStream = Filter.BatchBuildTreeNode(imageStream);
							}
						}
					}
					break;
				// Each strip goes through Filter.ReplaceFile separately and is split into color
				// and alpha when needed. The results are joined and then re-encoded as one
				// FlateDecode stream.
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					{
						if (!m_delayed)
						{
							for (int i = 0; i < m_uncopressedData.Count; i++)
							{
								PdfBlockStream data = Filter.ReplaceFile(new MemoryStream(m_uncopressedData[i]));

								if (m_extraSamples != null)
								{
									data = ProcessFourthChannelData(data, photometricInterpretation, smaskStream, out transparencyFound);
								}
								hasTransparency |= transparencyFound;
								data.WriteTo(imageStream);
							}

							if (!hasTransparency && smaskStream != null)
							{
								smaskStream.SetLength(0);
							}

							imageStream.Position = 0;
							image.InternalStream = Filter.BatchBuildTreeNode(imageStream);
						}

						image[PdfNames.Filter] = PdfNames.FlateDecode;
					}
					break;
				// Each strip is decoded by the same LzwFilter, with UpdateOptions resetting it
				// between strips. The dictionary describes predictor 2 with one color per
				// bits-per-sample element, so it can undo horizontal differencing after decoding.
				case TiffCompression.LZW:
					{
						image[PdfNames.Filter] = PdfNames.FlateDecode;

						if (!m_delayed)
						{
							PdfCosDictionary predictorParams = new PdfCosDictionary();
							predictorParams[PdfNames.Colors] = new PdfCosNumber(m_bitsPerSample.Length);
							predictorParams[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerSample[0]);
							predictorParams[PdfNames.Columns] = image[PdfNames.Width];
							predictorParams[PdfNames.Predictor] = new PdfCosNumber(2);

							LzwFilter filter = new LzwFilter((PdfCosDictionary)null);

							for (int i = 0; i < m_uncopressedData.Count; i++)
							{
								filter.UpdateOptions(null, false);
								PdfBlockStream data = filter.DisconnectPartition(new MemoryStream(m_uncopressedData[i]));

								// Undoes the predictor per strip, before the alpha split, so the
								// differencing still sees all the channels together.
								if (predictor == 2)
								{
									PdfBlockStream temp = new PdfBlockStream();
									Filter.UpdateOptions(data, predictorParams, temp, true);
									data = temp;
								}

								if (m_extraSamples != null)
								{
									data = ProcessFourthChannelData(data, photometricInterpretation, smaskStream, out transparencyFound);
								}

								hasTransparency |= transparencyFound;
								data.WriteTo(imageStream);
							}

							if (!hasTransparency && smaskStream != null)
							{
								smaskStream.SetLength(0);
							}

							imageStream.Position = 0;

							if (m_bitsPerSample[0] == 1)
							{
								CcittEncoder encoder = new CcittEncoder(ImageWidth, ImageLength, imageStream, photometricInterpretation == DriveSite.WhiteIsZero);
								image.InternalStream = encoder.Encode();
								PdfCosDictionary ccittParams = new PdfCosDictionary();
								ccittParams[PdfNames.Columns] = new PdfCosNumber(ImageWidth);
								ccittParams[PdfNames.K] = new PdfCosNumber(-1);
								ccittParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
								image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
								image[PdfNames.DecodeParms] = ccittParams;
							}
							else
							{
								image.InternalStream = Filter.BatchBuildTreeNode(imageStream);
							}
						}
					}
					break;
				// K is 1 for CCITT1D, 0 for Group3Fax and -1 for Group4Fax. BlackIs1 is true only
				// for WhiteIsZero.
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					{
						PdfCosDictionary ccittParams = new PdfCosDictionary();
						ccittParams[PdfNames.Columns] = new PdfCosNumber(ImageWidth);
						int K;
						switch (compression)
						{
							case TiffCompression.CCITT1D:
								K = 1;
								break;
							case TiffCompression.Group3Fax:
								K = 0;
								break;
							default:
								K = -1;
								break;
						}
						ccittParams[PdfNames.K] = new PdfCosNumber(K);
						if (photometricInterpretation == DriveSite.WhiteIsZero)
						{
							ccittParams[PdfNames.BlackIs1] = new PdfCosBoolean(true);
						}
						else
						{
							ccittParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);
						}

						if (!m_delayed)
						{
							// Group 4 and CCITT1D strips are decoded together by EditorTree.
							// RowsPerStrip defaults to 0 and FillOrder to 1 when absent.
							if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
							{
								int rowsPerStrip = 0;
								int fillBits = 1;

								if (m_entries.ContainsKey(ProcessContext.RowsPerStrip))
								{
									rowsPerStrip = (int)m_entries[ProcessContext.RowsPerStrip].SplitBookmark;
								}

								if (m_entries.ContainsKey(ProcessContext.FillOrder))
								{
									fillBits = (int)m_entries[ProcessContext.FillOrder].SplitBookmark;
								}

								EditorTree decoder = new EditorTree(compression, ImageWidth, ImageLength, rowsPerStrip, m_uncopressedData, fillBits);
								imageStream = decoder.Deploy();
							}
							else
							{
								// Group 3 strips are decoded one at a time with a per-strip Rows
								// value, and Deploy is called after each strip. Rows is cleared
								// afterwards so it does not reach the image's DecodeParms.
								if (m_entries.ContainsKey(ProcessContext.RowsPerStrip))
								{
									ccittParams[PdfNames.Rows] = new PdfCosNumber(m_entries[ProcessContext.RowsPerStrip].SplitBookmark);
								}

								ConditionManager manager = new ConditionManager(ccittParams);

								for (int i = 0; i < m_uncopressedData.Count; i++)
								{
									PdfBlockStream decodedStream = new PdfBlockStream();
									manager.SortCondition(new PdfMemoryStream(m_uncopressedData[i]), decodedStream);
									decodedStream.WriteTo(imageStream);
									manager.Deploy();
								}

								ccittParams[PdfNames.Rows] = null;
							}

							imageStream.Position = 0;
							CcittEncoder ccittEncoder = new CcittEncoder(ImageWidth, ImageLength, imageStream, false);
							image.InternalStream = ccittEncoder.Encode();
						}

						image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						// K is forced to -1 because the stream written is CcittEncoder output, not
						// the original strips. The delayed fax path also ends with CcittEncoder.
						ccittParams[PdfNames.K] = new PdfCosNumber(-1);
						image[PdfNames.DecodeParms] = ccittParams;
					}
					break;
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:
					break;
				default:
					break;
			}

			// In immediate mode an SMask is added only if some alpha byte was not 255. In delayed
			// mode the alpha has not been read yet, so any image with an extra sample gets one.
			if ((smaskStream != null && smaskStream.Length > 0) || (m_delayed && m_extraSamples != null))
			{
				PdfCosStream smaskImage = null;

				// The delayed mask writes its data through WriteDelayedMaskData. It shares width,
				// height and bit depth with the image and is always DeviceGray with FlateDecode.
				if (m_delayed)
				{
					TemplateService delayedMask = new TemplateService(m_stream.SplitBookmark, hasMask);
					delayedMask.parentCancel += new NetworkTree(WriteDelayedMaskData);
					smaskImage = delayedMask;
				}
				else
				{
					smaskImage = new PdfCosStream();
				}

				smaskImage[PdfNames.Width] = new PdfCosNumber(ImageWidth);
				smaskImage[PdfNames.Height] = new PdfCosNumber(ImageLength);
				smaskImage[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerSample[0]);
				smaskImage[PdfNames.Subtype] = PdfNames.Image;
				smaskImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				smaskImage[PdfNames.Filter] = PdfNames.FlateDecode;

				if (!m_delayed)
				{
					smaskImage.InternalStream = Filter.BatchBuildTreeNode(smaskStream);
				}

				image[PdfNames.SMask] = smaskImage;
			}

			return image;
		}

		/// <summary>
		/// Works one row at a time. For RGB, with four or more bits-per-sample values, the pixel
		/// size is their sum divided by 8 and the color size is the first three divided by 8.
		/// Otherwise the sizes are 4 and 3. With 8,8,8,8 and a width of 100, each 400-byte row
		/// yields 300 color bytes and 100 alpha bytes. For any other photometric value, both
		/// buffers have length zero.
		/// </summary>
		private PdfBlockStream ProcessFourthChannelData(Stream stream, DriveSite photometric, Stream channelStream, out bool hasTransparency)
		{
			PdfBlockStream imageStream = new PdfBlockStream();

			int outBufferLength = 0;
			int temp = 0;
			int munusSize = 2;
			int addSize = 1;
			int transferSize = 1;
			int byteCount = ImageWidth;
			hasTransparency = false;

			if (photometric == DriveSite.RGB)
			{
				if (m_bitsPerSample.Length >= 4)
				{
					munusSize = 0;

					for (int i = 0; i < m_bitsPerSample.Length; i++)
					{
						munusSize += (int)m_bitsPerSample[i];
					}

					munusSize /= 8;

					addSize = (int)(m_bitsPerSample[0] + m_bitsPerSample[1] + m_bitsPerSample[2]) / 8;
					transferSize = 1;
				}
				else
				{
					munusSize = 4;
					addSize = 3;
					transferSize = 1;
				}
				outBufferLength = munusSize * byteCount;
				temp = addSize * byteCount;
			}

			byte[] buffer = new byte[outBufferLength];
			byte[] outResult = new byte[temp];

			while (stream.Read(buffer, 0, buffer.Length) > 0)
			{

				for (int col = 0; col < byteCount; col++)
				{
					System.Array.Copy(buffer, munusSize * col, outResult, addSize * col, addSize);
				}

				// Only one alpha byte per pixel is copied. Any byte other than 255 marks the strip
				// as transparent.
				if (channelStream != null)
				{
					for (int col = 0; col < byteCount; col++)
					{
						channelStream.Write(buffer, munusSize * col + addSize, transferSize);
						for (int i = 0; i < transferSize; i++)
						{
							if (buffer[munusSize * col + addSize + i] != 255)
							{
								hasTransparency = true;
							}
						}
					}
				}

				imageStream.Write(outResult, 0, outResult.Length);
			}

			return imageStream;
		}

		/// <summary>
		/// Runs in delayed mode and rereads the strip tables from the image's entries. It returns
		/// without writing anything if they fail validation. Every branch calls ReduceOutline with
		/// the object number once before its first chunk, compresses chunks through a shared
		/// compressor into a fixed 5 MiB buffer, and calls FinishCompressedData once at the end.
		/// </summary>
		private void WriteDelayedImageData(Stream source, NodeInvoker writer, long objectNumber)
		{
			ReadStripParameters();
			if (m_stripOffsets == null)
			{
				return;
			}

			byte[] readBuffer = new byte[1048576];
			byte[] colorBuffer = new byte[1048576];
			byte[] outputBuffer = new byte[5242880];
			MemoryStream outputStream = new MemoryStream(outputBuffer);
			TreeNodeScope compressor = new TreeNodeScope(outputStream, ConnectionSite.Compress, TreeNodeHelper.Default);

			switch (compression)
			{
				case TiffCompression.Uncompressed:
					{
						writer.UpdateOptions.ReduceOutline((int)objectNumber, 0);

						for (int strip = 0; strip < m_stripOffsets.Length; strip++)
						{
							source.Seek(m_stripOffsets[strip], SeekOrigin.Begin);
							OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[strip]);

							int readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							while (readCount > 0)
							{
								// Assumes 4 bytes per pixel and keeps bytes 0 to 2 of each group,
								// so 8 bytes read give 6 color bytes. The 1 MiB read size is a
								// multiple of 4, so whole reads keep pixel alignment.
								if (m_extraSamples != null)
								{
									int colorLength = 0;
									for (int i = 0; i < readCount; i += 4)
									{
										colorBuffer[colorLength++] = readBuffer[i];
										colorBuffer[colorLength++] = readBuffer[i + 1];
										colorBuffer[colorLength++] = readBuffer[i + 2];
									}
									WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, colorBuffer, colorLength);
								}
								else
								{
									WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, readBuffer, readCount);
								}

								readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							}
						}

						FinishCompressedData(writer, compressor, outputStream, outputBuffer);
					}
					break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					{
						PdfMemoryStream inflated = new PdfMemoryStream(8388608);
						TreeNodeScope decompressor = new TreeNodeScope(inflated, ConnectionSite.Decompress, TreeNodeHelper.Default);
						writer.UpdateOptions.ReduceOutline((int)objectNumber, 0);

						for (int strip = 0; strip < m_stripOffsets.Length; strip++)
						{
							source.Seek(m_stripOffsets[strip], SeekOrigin.Begin);
							OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[strip]);

							int readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							while (readCount > 0)
							{
								// Resetting Position makes the first Position bytes of
								// inflated.Buffer exactly this chunk's output. The same reset
								// comes before the flush after each strip, which picks up any
								// output still held.
								inflated.Position = 0;
								decompressor.CloseMenuItem(readBuffer, 0, readCount);
								WriteColorData(writer, compressor, outputStream, outputBuffer, inflated.Buffer, inflated.Position, colorBuffer);

								readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							}

							inflated.Position = 0;
							decompressor.BuildFile();
							decompressor.UpdateGroup();
							if (inflated.Position > 0)
							{
								WriteColorData(writer, compressor, outputStream, outputBuffer, inflated.Buffer, inflated.Position, colorBuffer);
							}
						}

						FinishCompressedData(writer, compressor, outputStream, outputBuffer);
					}
					break;
				case TiffCompression.LZW:
					{
						MemoryStream encodedStream = new MemoryStream(readBuffer);
						PdfMemoryStream decoded = new PdfMemoryStream(8388608);
						LzwFilter lzwFilter = new LzwFilter((PdfCosDictionary)null, true);
						int[] previous = new int[5];

						// One channel by default, 3 for RGB, 4 for Separated, plus one with an
						// extra sample. This caps the count at 5, which is the size of previous.
						int channels = 1;
						switch (photometricInterpretation)
						{
							case DriveSite.RGB:
								channels = 3;
								break;
							case DriveSite.Separated:
								channels = 4;
								break;
						}
						if (m_extraSamples != null)
						{
							channels++;
						}
						int rowWidth = ImageWidth;

						writer.UpdateOptions.ReduceOutline((int)objectNumber, 0);

						for (int strip = 0; strip < m_stripOffsets.Length; strip++)
						{
							// The predictor state, row position and LZW state are reset at every
							// strip, but carry across the reads within one strip.
							Array.Clear(previous, 0, previous.Length);
							int position = 0;
							lzwFilter.UpdateOptions(null, true);
							lzwFilter.BeginDecode();

							source.Seek(m_stripOffsets[strip], SeekOrigin.Begin);
							OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[strip]);

							int readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							while (readCount > 0)
							{
								encodedStream.Position = 0;
								decoded.Position = 0;
								lzwFilter.DisableDrive();
								lzwFilter.Decode(encodedStream, decoded);

								if (predictor == 2)
								{
									UndoHorizontalPredictor(decoded.Buffer, decoded.Position, previous, ref position, channels, rowWidth);
								}

								WriteColorData(writer, compressor, outputStream, outputBuffer, decoded.Buffer, decoded.Position, colorBuffer);

								readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							}
						}

						FinishCompressedData(writer, compressor, outputStream, outputBuffer);
					}
					break;
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					WriteDelayedFaxData(source, writer, objectNumber);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Rebuilds the same K and BlackIs1 choices as ReadStripPdfImage. The dictionary is used
		/// only for Group 3 decoding here, since the image already holds its DecodeParms. The
		/// decoded strips are joined, re-encoded with CcittEncoder, passed through HideTextFile
		/// with the object number, and written to writer.BatchBuildTreeNode.
		/// </summary>
		private void WriteDelayedFaxData(Stream source, NodeInvoker writer, long objectNumber)
		{
			PdfCosDictionary ccittParams = new PdfCosDictionary();
			ccittParams[PdfNames.Columns] = new PdfCosNumber(ImageWidth);

			int K;
			if (compression == TiffCompression.CCITT1D)
			{
				K = 1;
			}
			else if (compression == TiffCompression.Group3Fax)
			{
				K = 0;
			}
			else
			{
				K = -1;
			}
			ccittParams[PdfNames.K] = new PdfCosNumber(K);
			ccittParams[PdfNames.BlackIs1] = new PdfCosBoolean(photometricInterpretation == DriveSite.WhiteIsZero);

			int rowsPerStrip = 0;
			int fillBits = 1;

			if (m_entries.ContainsKey(ProcessContext.RowsPerStrip))
			{
				rowsPerStrip = (int)m_entries[ProcessContext.RowsPerStrip].SplitBookmark;
			}

			if (m_entries.ContainsKey(ProcessContext.FillOrder))
			{
				fillBits = (int)m_entries[ProcessContext.FillOrder].SplitBookmark;
			}

			PdfBlockStream decodedStream = new PdfBlockStream();

			// Each strip is decoded alone with its own height: 100 rows at 32 per strip give 32,
			// 32, 32 and 4. With RowsPerStrip 0, every strip is decoded at the full image height.
			if (compression == TiffCompression.Group4Fax || compression == TiffCompression.CCITT1D)
			{
				List<byte[]> stripsData = new List<byte[]>();
				int remainingRows = ImageLength;
				int currentRowsPerStrip = ImageLength;

				for (int i = 0; i < m_stripOffsets.Length; i++)
				{
					source.Seek(m_stripOffsets[i], SeekOrigin.Begin);
					byte[] stripData = new byte[m_stripByteCounts[i]];
					source.Read(stripData, 0, stripData.Length);

					stripsData.Clear();
					stripsData.Add(stripData);

					if (rowsPerStrip != 0)
					{
						currentRowsPerStrip = Math.Min(remainingRows, rowsPerStrip);
					}

					EditorTree decoder = new EditorTree(compression, ImageWidth, currentRowsPerStrip, rowsPerStrip, stripsData, fillBits);
					decoder.Deploy().WriteTo(decodedStream);

					remainingRows -= rowsPerStrip;
				}
			}
			else
			{
				if (rowsPerStrip != 0)
				{
					ccittParams[PdfNames.Rows] = new PdfCosNumber(rowsPerStrip);
				}

				ConditionManager manager = new ConditionManager(ccittParams);

				// The strip count comes from m_uncopressedData.Count. Each strip's bytes are read
				// from source through the stored offsets and counts.
				for (int i = 0; i < m_uncopressedData.Count; i++)
				{
					source.Seek(m_stripOffsets[i], SeekOrigin.Begin);
					OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[i]);
					PdfBlockStream stripDecoded = new PdfBlockStream();
					manager.SortCondition(stripStream, stripDecoded);
					stripDecoded.WriteTo(decodedStream);
					manager.Deploy();
				}

				ccittParams[PdfNames.Rows] = null;
			}

			decodedStream.Position = 0;
			CcittEncoder ccittEncoder = new CcittEncoder(ImageWidth, ImageLength, decodedStream, false);
			PdfBlockStream encodedStream = (PdfBlockStream)(object)ccittEncoder.Encode();
			encodedStream = (PdfBlockStream)(object)writer.UpdateOptions.HideTextFile(encodedStream, (int)objectNumber, 0);
			encodedStream.WriteTo(writer.BatchBuildTreeNode);
		}

		/// <summary>
		/// Reuses the strip tables if WriteDelayedImageData already read them. Only Uncompressed,
		/// Deflate and LZW strips produce mask data; any other compression writes nothing.
		/// </summary>
		private void WriteDelayedMaskData(Stream source, NodeInvoker writer, long objectNumber)
		{
			if (m_stripOffsets == null)
			{
				ReadStripParameters();
			}
			if (m_stripOffsets == null)
			{
				return;
			}

			byte[] readBuffer = new byte[1048576];
			byte[] alphaBuffer = new byte[1048576];
			byte[] outputBuffer = new byte[5242880];
			MemoryStream outputStream = new MemoryStream(outputBuffer);
			TreeNodeScope compressor = new TreeNodeScope(outputStream, ConnectionSite.Compress, TreeNodeHelper.Default);

			switch (compression)
			{
				case TiffCompression.Uncompressed:
					{
						writer.UpdateOptions.ReduceOutline((int)objectNumber, 0);

						for (int strip = 0; strip < m_stripOffsets.Length; strip++)
						{
							source.Seek(m_stripOffsets[strip], SeekOrigin.Begin);
							OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[strip]);

							int readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							while (readCount > 0)
							{
								int alphaLength = 0;
								// Keeps byte 3 of every 4-byte pixel, so 8 bytes read give 2 alpha
								// bytes.
								for (int i = 0; i < readCount; i += 4)
								{
									alphaBuffer[alphaLength++] = readBuffer[i + 3];
								}
								WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, alphaBuffer, alphaLength);

								readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							}
						}

						FinishCompressedData(writer, compressor, outputStream, outputBuffer);
					}
					break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					{
						PdfMemoryStream inflated = new PdfMemoryStream(8388608);
						TreeNodeScope decompressor = new TreeNodeScope(inflated, ConnectionSite.Decompress, TreeNodeHelper.Default);
						writer.UpdateOptions.ReduceOutline((int)objectNumber, 0);

						for (int strip = 0; strip < m_stripOffsets.Length; strip++)
						{
							source.Seek(m_stripOffsets[strip], SeekOrigin.Begin);
							OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[strip]);

							int readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							while (readCount > 0)
							{
								inflated.Position = 0;
								decompressor.CloseMenuItem(readBuffer, 0, readCount);
								int alphaLength = CopyAlphaChannel(inflated.Buffer, inflated.Position, alphaBuffer);
								WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, alphaBuffer, alphaLength);

								readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							}

							inflated.Position = 0;
							decompressor.BuildFile();
							decompressor.UpdateGroup();
							if (inflated.Position > 0)
							{
								int alphaLength = CopyAlphaChannel(inflated.Buffer, inflated.Position, alphaBuffer);
								WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, alphaBuffer, alphaLength);
							}
						}

						FinishCompressedData(writer, compressor, outputStream, outputBuffer);
					}
					break;
				case TiffCompression.LZW:
					{
						MemoryStream encodedStream = new MemoryStream(readBuffer);
						PdfMemoryStream decoded = new PdfMemoryStream(8388608);
						LzwFilter lzwFilter = new LzwFilter((PdfCosDictionary)null, true);
						int[] previous = new int[4];

						// 3 color channels, plus one for the extra sample. This path assumes
						// RGB-based data, which matches the 4-slot previous array.
						int channels = 3;
						if (m_extraSamples != null)
						{
							channels = 4;
						}
						int rowWidth = ImageWidth;

						writer.UpdateOptions.ReduceOutline((int)objectNumber, 0);

						for (int strip = 0; strip < m_stripOffsets.Length; strip++)
						{
							previous[0] = previous[1] = previous[2] = previous[3] = 0;
							int position = 0;
							lzwFilter.UpdateOptions(null, true);
							lzwFilter.BeginDecode();

							source.Seek(m_stripOffsets[strip], SeekOrigin.Begin);
							OptionsToken stripStream = new OptionsToken(source, m_stripByteCounts[strip]);

							int readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							while (readCount > 0)
							{
								encodedStream.Position = 0;
								decoded.Position = 0;
								lzwFilter.Decode(encodedStream, decoded);

								if (predictor == 2)
								{
									UndoHorizontalPredictor(decoded.Buffer, decoded.Position, previous, ref position, channels, rowWidth);
								}

								int alphaLength = CopyAlphaChannel(decoded.Buffer, decoded.Position, alphaBuffer);
								WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, alphaBuffer, alphaLength);

								readCount = stripStream.Read(readBuffer, 0, readBuffer.Length);
							}
						}

						FinishCompressedData(writer, compressor, outputStream, outputBuffer);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Drops the fourth byte of each pixel when an extra sample exists. Otherwise the bytes are
		/// compressed as they are.
		/// </summary>
		private void WriteColorData(NodeInvoker writer, TreeNodeScope compressor, MemoryStream outputStream, byte[] outputBuffer, byte[] data, long length, byte[] colorBuffer)
		{
			if (m_extraSamples != null)
			{
				int colorLength = CopyColorChannels(data, length, colorBuffer);
				WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, colorBuffer, colorLength);
			}
			else
			{
				WriteCompressedChunk(writer, compressor, outputStream, outputBuffer, data, (int)length);
			}
		}

		/// <summary>
		/// Rewinds the output stream so that the first Position bytes of outputBuffer hold only
		/// this chunk's compressed output, which is then written through OpenPath. A MemoryStream
		/// built over a fixed array cannot grow, so one chunk's output must fit in that buffer.
		/// </summary>
		private static void WriteCompressedChunk(NodeInvoker writer, TreeNodeScope compressor, MemoryStream outputStream, byte[] outputBuffer, byte[] data, int length)
		{
			outputStream.Position = 0;
			compressor.CloseMenuItem(data, 0, length);
			writer.UpdateOptions.OpenPath(outputBuffer, 0, (int)outputStream.Position, writer.BatchBuildTreeNode);
		}

		/// <summary>
		/// Must be called once after the last chunk. BuildFile and UpdateGroup flush the
		/// compressor's remaining output, which is written before RemoveCommand.
		/// </summary>
		private static void FinishCompressedData(NodeInvoker writer, TreeNodeScope compressor, MemoryStream outputStream, byte[] outputBuffer)
		{
			outputStream.Position = 0;
			compressor.BuildFile();
			compressor.UpdateGroup();
			writer.UpdateOptions.OpenPath(outputBuffer, 0, (int)outputStream.Position, writer.BatchBuildTreeNode);
			writer.UpdateOptions.RemoveCommand(writer.BatchBuildTreeNode);
		}

		private bool FitsInStream(long offset, long count)
		{
			long length = m_stream.SplitBookmark.Length;
			// Comparing count against length minus offset avoids the overflow that offset plus
			// count could cause. With a length of 1000 and offset 900, a count of 100 passes and
			// 101 fails.
			return offset >= 0 && count >= 0 && offset <= length && count <= length - offset;
		}

		private bool ValuesFitInStream(AspectCollection entry, int valueSize)
		{
			// A single value is held inline and always passes. A count of 3 with 2-byte values
			// checks 6 bytes from SplitBookmark. The product is taken in long to avoid overflow.
			return entry.BatchBuildTreeNode == 1 || FitsInStream(entry.SplitBookmark, (long)entry.BatchBuildTreeNode * valueSize);
		}

		/// <summary>
		/// Copies the first three bytes of each 4-byte group. A partial final group copies what
		/// exists: a length of 6 gives bytes 0, 1, 2, 4 and 5, so 5 in all.
		/// </summary>
		private static int CopyColorChannels(byte[] source, long length, byte[] target)
		{
			int count = 0;
			for (int i = 0; i < length; i += 4)
			{
				target[count++] = source[i];
				if (i + 1 < length)
				{
					target[count++] = source[i + 1];
				}
				if (i + 2 < length)
				{
					target[count++] = source[i + 2];
				}
			}
			return count;
		}

		/// <summary>
		/// Copies byte 3 of each group. A partial final group contributes nothing: a length of 6
		/// gives 1 byte.
		/// </summary>
		private static int CopyAlphaChannel(byte[] source, long length, byte[] target)
		{
			int count = 0;
			for (int i = 0; i < length; i += 4)
			{
				if (i + 3 < length)
				{
					target[count++] = source[i + 3];
				}
			}
			return count;
		}

		/// <summary>
		/// Adds the previous reconstructed byte of the same channel to each byte, modulo 256. With
		/// 3 channels, 10 20 30 5 5 5 becomes 10 20 30 15 25 35. Position counts bytes within the
		/// row and persists across calls by ref. At rowWidth times channels it wraps to 0 and
		/// clears previous, so each row starts from zero.
		/// </summary>
		private static void UndoHorizontalPredictor(byte[] data, long length, int[] previous, ref int position, int channels, int rowWidth)
		{
			for (int i = 0; i < length; i++)
			{
				int channel = i % channels;
				data[i] = (byte)((data[i] + previous[channel]) % 256);
				previous[channel] = data[i];
				position++;
				position %= rowWidth * channels;
				if (position == 0)
				{
					Array.Clear(previous, 0, previous.Length);
				}
			}
		}
	}
}
