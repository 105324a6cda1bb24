/*
 * Wraps a PDF sound annotation dictionary and the sound stream stored under its Sound key,
 * exposing icon, colors, appearance, sample format and sample data as properties. Every
 * sample-format property and the payload read and write the same cached stream object, so the
 * constructors must bind that stream before any property is used. Color and icon setters write
 * straight into the annotation dictionary. For XFDF, the writer methods emit a sound element whose
 * attributes come from those properties and a data child holding the stored stream bytes in hex.
 * SplitPartition reads those back through the same setters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents sound annotation.
	/// </summary>
	public class PdfSoundAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// The stream object held under the annotation's Sound key; sampling rate (R), channels
		/// (C), bits (B), encoding (E), Filter and the sample bytes all live here, separate from
		/// the annotation dictionary's own C entry.
		/// </summary>
		PdfCosStream optionsCache;

		/// <summary>
		/// Initializes a new instance of a PdfSoundAnnotation class.
		/// </summary>
		public PdfSoundAnnotation() : base()
		{
			Dictionary[PdfNames.Subtype] = PdfNames.Sound;
			Dictionary[PdfNames.Name] = PdfNames.Note;
			// Default 20 by 20 rectangle at the origin.
			Dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
			// Three zero components, so InteriorColor reads back as RGB black until changed.
			Dictionary[PdfNames.C] = new PdfCosArray(new double[3]);
			optionsCache = new PdfCosStream();
			Dictionary[PdfNames.Sound] = optionsCache;
			optionsCache[PdfNames.Type] = PdfNames.Sound;
			annotationType = PdfAnnotationType.Sound;
			NoZoom = true;
			NoRotate = true;
			Print = true;

			ShowNode(true);
		}

		internal PdfSoundAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			annotationType = PdfAnnotationType.Sound;
			// Reuses a sound stream already in the dictionary; only when none is there is an empty
			// one created and linked in, and Type is set in both cases.
			optionsCache = Dictionary[PdfNames.Sound] as PdfCosStream;
			if (optionsCache == null)
			{
				optionsCache = new PdfCosStream();
				Dictionary[PdfNames.Sound] = optionsCache;
			}
			optionsCache[PdfNames.Type] = PdfNames.Sound;
		}
		/// <summary>
		/// Gets or sets the name of a predefined icon to be used in displaying the annotation. Standard names are "Speaker" and "Microphone", custom names can be used as well.
		/// </summary>
		public string IconName
		{
			// A missing Name falls back to "/", so Substring(1) strips the leading slash in either
			// case before the value goes through PathSite.SelectActivator.
			get { return PathSite.SelectActivator(Dictionary.DetachIcon(PdfNames.Name, "/").Substring(1)); }
			set
			{
				if (value == null || value == "")
				{
					throw new ArgumentNullException("value");
				}
				// Assigning the current name is a no-op, so no dictionary write happens.
				if (value != IconName)
				{
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						Dictionary[PdfNames.Name] = new PdfCosName("/" + value);
						ShowNode(true);
					}
					else
					{
						// Non-standard names pass through PathSite.ConnectPath before being
						// stored, while standard names are stored as given.
						Dictionary[PdfNames.Name] = new PdfCosName("/" + PathSite.ConnectPath(value));
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the annotation's interior color.
		/// Color space must be gray, rgb or cmyk.
		/// Set it null to remove interior color from the annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;

				// Interior color is read from the annotation's C entry; the component count picks
				// the color space, and any count other than 1, 3 or 4 yields null.
				PdfCosArray icArray = Dictionary[PdfNames.C] as PdfCosArray;
				if (icArray != null)
				{
					double[] components = icArray.CloneView();
					switch (components.Length)
					{
						case 1:
							result = new PdfGrayColor(components[0]);
							break;
						case 3:
							// Each RGB component in 0..1 is scaled to a byte with rounding, e.g.
							// 0.5 gives 255*0.5+0.5 = 128 and 1.0 gives 255.5, truncated to 255.
							result = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
						default:
							break;
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("value", "Can not set annotation color using current color space. Only device colors supported, not a device-independent");
					}
					double[] icArray = value.HideDialog;
					Dictionary[PdfNames.C] = new PdfCosArray(icArray);
				}
				else
				{
					// Null removes the C entry instead of storing an empty array.
					Dictionary[PdfNames.C] = null;
				}
				ShowNode(true);
			}
		}

		/// <summary>
		/// Gets or sets the annotation's outline color.
		/// Color space must be gray, rgb or cmyk.
		/// </summary>
		public PdfColor OutlineColor
		{
			get
			{
				// Unlike InteriorColor, this getter never returns null; without an IC array, or
				// with an unexpected component count, it yields RGB black.
				PdfColor result = new PdfRgbColor(0, 0, 0);

				PdfCosArray cArray = Dictionary["IC"] as PdfCosArray;
				if (cArray != null)
				{
					double[] components = cArray.CloneView();
					switch (components.Length)
					{
						case 1:
							result = new PdfGrayColor(components[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
						default:
							break;
					}
				}

				return result;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException("value", "Can not set annotation color using current color space. Only device colors supported, not a device-independent");
				}
				double[] cArray = value.HideDialog;
				Dictionary["IC"] = new PdfCosArray(cArray);
				ShowNode(true);
			}
		}
		/// <summary>
		/// Gets or sets normal appearance of the annotation.
		/// </summary>
		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// Reassigning the same instance skips the dictionary rebuild and rectangle resize.
				if (!object.ReferenceEquals(appearance, value))
				{
					appearance = value;
					if (appearance != null)
					{
						// A fresh AP dictionary with only an N entry replaces any existing
						// appearance dictionary, and hasStandardAppearance is cleared.
						PdfCosDictionary apDict = new PdfCosDictionary();

						apDict[PdfNames.N] = appearance.ContentStreamContainer;
						Dictionary[PdfNames.AP] = apDict;

						hasStandardAppearance = false;

						// The visual rectangle takes the appearance's size; the Rect entry is
						// recomputed from it only when the annotation is attached to a page.
						PdfVisualRectangle vr = VisualRectangle;
						if (vr != null)
						{
							vr.Width = appearance.Width;
							vr.Height = appearance.Height;

							if (page != null)
							{
								PdfStandardRectangle srect = ControlStack.AttachEmulator(vr, page);
								Dictionary[PdfNames.Rect] = srect.BatchBuildMethod;
							}
						}
					}
					else
					{
						Dictionary[PdfNames.AP] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the sound's sample rate, in samples per second.
		/// </summary>
		public double SamplingRate
		{
			get
			{
				// Returns 0 when the sound stream has no R entry.
				return optionsCache.OrderView(PdfNames.R, default(double));
			}
			set
			{
				// Only negative rates are rejected, so zero is accepted.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value", "Sampling rate must be positive number");
				}
				optionsCache[PdfNames.R] = new PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Gets or sets the number of sound channels in the sound data.
		/// 1 indicates monaural sound; 2 indicates stereo
		/// The only values permitted by PDF are 1 and 2. A greater number of channels might be supported by the PDF implementation.
		/// If this value is other than 1 or 2, interpretation of the sound data is implementation-dependent.
		/// </summary>
		public int SoundChannels
		{
			get
			{
				// Reads the sound stream's C entry, not the annotation dictionary's color array;
				// an absent entry gives 0, a value the setter itself would reject.
				return optionsCache.AddQueue(PdfNames.C, 0);
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value", "Sound channels count must be at least one");
				}
				optionsCache[PdfNames.C] = new PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Gets or sets the number of bits per sound sample.
		/// The only values permitted by PDF are 8 and 16. A greater number of bits per sample might be supported by the PDF implementation.
		/// </summary>
		public int BitsPerSample
		{
			get
			{
				return optionsCache.AddQueue(PdfNames.B, 0);
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value", "Bits per sample count must be at least one");
				}
				optionsCache[PdfNames.B] = new PdfCosNumber(value);
			}
		}
		/// <summary>
		/// Gets or sets the sound sample data encoding.
		/// </summary>
		public PdfSoundAnnotationDataEncoding SoundEncoding
		{
			get
			{
				// An absent E entry or an unrecognised name both read as Raw.
				PdfSoundAnnotationDataEncoding result = PdfSoundAnnotationDataEncoding.Raw;

				string soundEncodingValue = optionsCache.DetachIcon(PdfNames.E, "");

				switch (soundEncodingValue)
				{
					case "/Raw":
						result = PdfSoundAnnotationDataEncoding.Raw;
						break;
					case "/Signed":
						result = PdfSoundAnnotationDataEncoding.Signed;
						break;
					case "/muLaw":
						result = PdfSoundAnnotationDataEncoding.MuLaw;
						break;
					case "/ALaw":
						result = PdfSoundAnnotationDataEncoding.ALaw;
						break;
					default:
						break;
				}

				return result;
			}
			set
			{
				// Raw and any value outside the three listed cases are written as /Raw; the mu-law
				// name is stored with a lowercase m.
				string encoding = "/Raw";
				switch (value)
				{
					case PdfSoundAnnotationDataEncoding.ALaw:
						encoding = "/ALaw";
						break;
					case PdfSoundAnnotationDataEncoding.Signed:
						encoding = "/Signed";
						break;
					case PdfSoundAnnotationDataEncoding.MuLaw:
						encoding = "/muLaw";
						break;
					default:
						break;
				}
				optionsCache[PdfNames.E] = new PdfCosName(encoding);
			}
		}

		/// <summary>
		/// Gets or sets the sound data.
		/// </summary>
		public byte[] SoundPayload
		{
			get
			{
				// Returns the bytes after the stream's filters are decoded, whereas the XFDF
				// writer exports the still-encoded stored bytes.
				return (optionsCache.DecodedStream as PdfBlockStream).ToArray();
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Sound data can not be null");
				}
				MemoryStream soundStream = new MemoryStream(value);
				// The raw bytes go through Filter.SelectAssistant into the stream's stored data,
				// and the Filter entry is set to FlateDecode so readers decode it.
				optionsCache.InternalStream = Filter.SelectAssistant(soundStream);
				optionsCache[PdfNames.Filter] = PdfNames.FlateDecode;
				soundStream.Dispose();
				soundStream = null;
			}
		}

		internal override void ShowNode(bool force)
		{
			if (isInitialization)
			{
				return;
			}
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("sound");

			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			// The color attribute is written only when an interior color exists, always converted
			// to RGB first.
			if (InteriorColor != null)
			{
				xtw.WriteAttributeString("color", InteriorColor.ToRgbColor().ToggleQueue());
			}

			xtw.WriteAttributeString("icon", IconName);
			xtw.WriteAttributeString("rate", SamplingRate.ToString());
			xtw.WriteAttributeString("bits", BitsPerSample.ToString());
			xtw.WriteAttributeString("channels", SoundChannels.ToString());
			// The encoding is written as the enum member name, e.g. MuLaw, which SplitPartition
			// accepts alongside muLaw.
			xtw.WriteAttributeString("encoding", SoundEncoding.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// Exports the stored, still-filtered bytes, so length counts encoded bytes and the
			// filter attribute tells the reader how to decode them.
			byte[] soundPayloadArray = optionsCache.InternalStream.ToArray();

			xtw.WriteStartElement("data");
			xtw.WriteAttributeString("mime-type", "Raw");
			xtw.WriteAttributeString("encoding", "Hex");
			xtw.WriteAttributeString("length", soundPayloadArray.Length.ToString());

			string filterString = "";
			PdfCosName appliedFilterName = optionsCache[PdfNames.Filter] as PdfCosName;
			PdfCosArray appliedFiltersNames;

			if (appliedFilterName != null)
			{
				// A single filter name is written without its leading slash, e.g. /FlateDecode
				// becomes FlateDecode.
				filterString = appliedFilterName.Value.Substring(1);
			}
			else
			{
				appliedFiltersNames = optionsCache[PdfNames.Filter] as PdfCosArray;
				if (appliedFiltersNames != null)
				{
					for (int index = 0; index < appliedFiltersNames.Length; index++)
					{
						appliedFilterName = appliedFiltersNames[index] as PdfCosName;
						if (appliedFilterName != null)
						{
							// For a filter array every name gets a trailing comma, e.g.
							// [/FlateDecode] becomes "FlateDecode,"; the reader's split yields an
							// empty final piece that it ignores.
							filterString += appliedFilterName.Value.Substring(1) + ",";
						}
					}
				}
			}
			xtw.WriteAttributeString("filter", filterString);

			StringBuilder soundPayloadString = new StringBuilder();
			TextFileCollection.SelectActivator(soundPayloadArray, 0, soundPayloadArray.Length, soundPayloadString);

			xtw.WriteString(soundPayloadString.ToString());

			xtw.WriteEndElement();
		}

		internal override void SplitPartition(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
		{
			base.SplitPartition(node, nameCache);

			string colorValue;
			// Each attribute is optional; a missing one leaves the matching property unchanged.
			if (node.Attributes.TryGetValue(nameCache.GetName("color"), out colorValue))
			{
				InteriorColor = PdfRgbColor.EnableContext(colorValue);
			}
			string iconValue;
			if (node.Attributes.TryGetValue(nameCache.GetName("icon"), out iconValue))
			{
				IconName = iconValue;
			}
			string samplingRateValue;
			double samplingRate;
			if (node.Attributes.TryGetValue(nameCache.GetName("rate"), out samplingRateValue))
			{
				// If parsing fails samplingRate stays 0, which is still assigned and accepted by
				// the setter.
				Double.TryParse(samplingRateValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out samplingRate);
				SamplingRate = samplingRate;
			}
			string soundBitesValue;
			int soundBites;
			if (node.Attributes.TryGetValue(nameCache.GetName("bits"), out soundBitesValue))
			{
				// An unparsable bits value leaves soundBites at 0, which the BitsPerSample setter
				// rejects with ArgumentOutOfRangeException; the channels attribute below behaves
				// the same way.
				Int32.TryParse(soundBitesValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out soundBites);
				BitsPerSample = soundBites;
			}
			string channelsValue;
			int channels;
			if (node.Attributes.TryGetValue(nameCache.GetName("channels"), out channelsValue))
			{
				Int32.TryParse(channelsValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out channels);
				SoundChannels = channels;
			}
			string encodingType;
			// With no encoding attribute encodingType is null and matches no case, so
			// SoundEncoding is left as it was.
			node.Attributes.TryGetValue(nameCache.GetName("encoding"), out encodingType);
			switch (encodingType)
			{
				case "Raw":
					SoundEncoding = PdfSoundAnnotationDataEncoding.Raw;
					break;
				case "ALaw":
					SoundEncoding = PdfSoundAnnotationDataEncoding.ALaw;
					break;
				case "muLaw":
				// Both spellings map to MuLaw: muLaw matches the PDF name, MuLaw the enum name
				// that WriteXFDFAttributes emits.
				case "MuLaw":
					SoundEncoding = PdfSoundAnnotationDataEncoding.MuLaw;
					break;
				case "Signed":
					SoundEncoding = PdfSoundAnnotationDataEncoding.Signed;
					break;
			}
			MivaFen.Core.Xml.XmlNode dataNode = node.SelectSingleNode(new string[] { "data" });
			if (dataNode != null)
			{
				string mimeType;
				if (!dataNode.Attributes.TryGetValue(nameCache.GetName("mime-type"), out mimeType))
				{
					// Older data nodes may carry the type in a mode attribute, tried only when
					// mime-type is absent.
					dataNode.Attributes.TryGetValue(nameCache.GetName("mode"), out mimeType);
				}
				string encoding;
				dataNode.Attributes.TryGetValue(nameCache.GetName("encoding"), out encoding);
				string dataString = dataNode.Content;
				byte[] data = null;
				if (encoding == "Hex")
				{
					// Only tabs and line breaks are stripped, so spaces or other characters
					// between hex pairs shift the pairing.
					dataString = dataString.Replace("\t", "");
					dataString = dataString.Replace("\n", "");
					dataString = dataString.Replace("\r", "");
					// Two hex digits per byte; an odd trailing digit is dropped, e.g. "0A1" gives
					// one byte 0x0A, and a pair that fails to parse leaves that byte 0.
					data = new byte[dataString.Length / 2];
					for (int byteIndex = 0; byteIndex < data.Length; byteIndex++)
					{
						Byte.TryParse(dataString.Substring(2 * byteIndex, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out data[byteIndex]);
					}
				}
				else if (encoding == "Base64")
				{
					data = TextFileCollection.AttachEmulator(dataString);
				}
				// The stored data is replaced by an empty stream even when the encoding is neither
				// Hex nor Base64, in which case it stays empty.
				optionsCache.InternalStream = new PdfBlockStream();
				if (data != null)
				{
					optionsCache.InternalStream.Position = 0;
					optionsCache.InternalStream.Write(data, 0, data.Length);
				}
				string filter;
				if (dataNode.Attributes.TryGetValue(nameCache.GetName("filter"), out filter))
				{
					// Only FlateDecode survives from the comma-separated list, so other filter
					// names are dropped; without a filter attribute the existing Filter entry is
					// kept alongside the newly loaded bytes.
					PdfCosArray filterValue = new PdfCosArray();
					foreach (string filterSubValue in filter.Split(','))
					{
						if (filterSubValue == "FlateDecode")
						{
							filterValue.Add(PdfNames.FlateDecode);
						}
					}
					optionsCache[PdfNames.Filter] = filterValue;
				}
			}
		}
	}
}
