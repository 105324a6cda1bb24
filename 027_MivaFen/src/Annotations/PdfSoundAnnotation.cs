/*
 * Models a PDF sound annotation as a view over its COS dictionary, with the audio data and format
 * entries held in a separate stream object kept in the sound field. Properties read and write
 * entries directly on either the annotation dictionary or that sound stream, so they hold no state
 * of their own. XFDF export writes the format as attributes and the still-encoded stream bytes as
 * Ascii85 text, along with the stream's filter names. AddNode reverses this: it pushes attributes
 * through the property setters, rebuilds the stream bytes from hex or Ascii85 text, and recreates
 * the Filter entry from the listed filter names.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Color.Conversion;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	public class PdfSoundAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Sound stream stored under the annotation's Sound entry; every format property and the
		/// payload read and write this stream, not the annotation dictionary.
		/// </summary>
		PdfCosStream sound;

		/// <summary>
		/// A new annotation gets a 20 by 20 rectangle at the origin, a black C entry made of three
		/// zero components, an empty sound stream, and the NoZoom, NoRotate and Print flags.
		/// </summary>
		public PdfSoundAnnotation()
		{
			annotationCosObject[PdfNames.Subtype] = PdfNames.Sound;
			annotationCosObject[PdfNames.Name] = PdfNames.Note;
			annotationCosObject[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });

			// default interior color is black
			annotationCosObject[PdfNames.C] = new PdfCosArray(new double[3]);

			sound = new PdfCosStream();
			annotationCosObject[PdfNames.Sound] = sound;
			sound[PdfNames.Type] = PdfNames.Sound;

			annotationType = PdfAnnotationType.Sound;

			NoZoom = true;
			NoRotate = true;
			Print = true;
			SetIsDirty(forceDirty: true);
		}

		/// <summary>
		/// Wraps an existing dictionary; a Sound entry that is missing or is not a stream is
		/// replaced with an empty stream, so the sound field is never null afterwards.
		/// </summary>
		internal PdfSoundAnnotation(PdfCosDictionary annotationCosObject)
			: base(annotationCosObject)
		{
			annotationType = PdfAnnotationType.Sound;
			sound = annotationCosObject[PdfNames.Sound] as PdfCosStream;
			if (sound == null)
			{
				sound = new PdfCosStream();
				annotationCosObject[PdfNames.Sound] = sound;
			}

			// Type is written on every load, so a wrapped stream always carries it even if the
			// source dictionary lacked it.
			sound[PdfNames.Type] = PdfNames.Sound;
		}

		public string IconName
		{
			get
			{
				PdfCosName cosName = annotationCosObject[PdfNames.Name] as PdfCosName;
				// With no Name entry the fallback "/" yields an empty string once the leading
				// slash is stripped below.
				string name = (cosName != null) ? cosName.Value : "/";
				return PdfTextAnnotationName.RestoreLowUnicodeGlyphName(name.Substring(1));
			}

			set
			{
				// Null and the empty string are both rejected with ArgumentNullException.
				if (value == null || value == "")
				{
					throw new ArgumentNullException("Icon name cannot null or empty");
				}

				// An unchanged value writes nothing; only names that PdfTextAnnotationName treats
				// as standard are stored verbatim, others pass through ReplaceLowUnicodGlyphName
				// first.
				if (value != IconName)
				{
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						annotationCosObject[PdfNames.Name] = new PdfCosName("/" + value);
						SetIsDirty(forceDirty: true);
					}
					else
					{
						annotationCosObject[PdfNames.Name] = new PdfCosName("/" + PdfTextAnnotationName.ReplaceLowUnicodGlyphName(value));
					}
				}
			}
		}

		// The Interior color shall be written to the C entry
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;
				PdfCosArray colorCosArray = annotationCosObject[PdfNames.C] as PdfCosArray;
				if (colorCosArray != null)
				{
					double[] components = colorCosArray.ToArray();

					// The component count selects the colour model: 1 gives gray, 3 gives RGB, 4
					// gives CMYK, and any other count returns null.
					switch (components.Length)
					{
						case 1:
							result = new PdfGrayColor(components[0]);
							break;
						case 3:
							// RGB components are scaled to bytes with rounding, so 0.5 becomes
							// (byte)(127.5 + 0.5) = 128.
							result = new PdfRgbColor((byte)((255.0 * components[0]) + 0.5),
								(byte)((255.0 * components[1]) + 0.5),
								(byte)((255.0 * components[2]) + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
					}
				}

				return result;
			}

			set
			{
				if (value != null)
				{
					// Only Gray, Rgb and Cmyk colours fit the 1, 3 or 4 component arrays the
					// getter understands; other colour spaces throw before anything is written.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
						value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
						value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be a Gray, Rgb or Cmyk color.");
					}

					double[] components = value.Components;
					annotationCosObject[PdfNames.C] = new PdfCosArray(components);
				}
				else
				{
					// Null assigns null to the C entry instead of leaving the previous colour in
					// place.
					annotationCosObject[PdfNames.C] = null;
				}

				SetIsDirty(forceDirty: true);
			}
		}

		public PdfColor OutlineColor
		{
			get
			{
				// Black RGB is returned when the entry is absent or its length is not 1, 3 or 4.
				PdfColor result = new PdfRgbColor(0, 0, 0);

				// try getting color (array must contain 1 value for gray, 3 for RGB and 4 for CMYK colors)
				PdfCosArray colorsList = annotationCosObject["Border.Rectangle.LongLineColors"] as PdfCosArray;
				if (colorsList != null)
				{
					double[] colorComponents = colorsList.ToArray();
					switch (colorComponents.Length)
					{
						case 1:
							result = new PdfGrayColor(colorComponents[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)((255.0 * colorComponents[0]) + 0.5),
													(byte)((255.0 * colorComponents[1]) + 0.5),
													(byte)((255.0 * colorComponents[2]) + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
							break;
					}
				}

				return result;
			}

			set
			{
				// Unlike InteriorColor, null is rejected here rather than clearing the entry.
				if (value == null)
					throw new ArgumentNullException("OutlineColor");

				if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
					value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
					value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException("OutlineColor", "OutlineColor must be a Gray, Rgb or Cmyk color.");
				}

				double[] colorComponents = value.Components;

				annotationCosObject["Border.Rectangle.LongLineColors"] = new PdfCosArray(colorComponents);
				SetIsDirty(forceDirty: true);
			}
		}

		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}

			set
			{
				// Reassigning the same appearance object does nothing, so the rectangle is not
				// recomputed.
				if (appearance != value)
				{
					appearance = value;
					if (appearance != null)
					{
						PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
						// The appearance's content stream becomes the N (normal) entry of a new AP
						// dictionary that replaces any previous one.
						appearanceDictionary[PdfNames.N] = appearance.ContentStreamContainer;

						annotationCosObject[PdfNames.AP] = appearanceDictionary;
						hasStandardAppearance = false;

						// visual rectangle
						PdfVisualRectangle visualRectangle = VisualRectangle;
						if (visualRectangle != null)
						{
							// set rectangle dimensions
							visualRectangle.Width = appearance.Width;
							// The visual rectangle is resized to the appearance size, and Rect is
							// recomputed from it only while the annotation belongs to a page.
							visualRectangle.Height = appearance.Height;

							if (page != null)
							{
								// set rectangle location
								PdfStandardRectangle rectangle = page.GetCalculatedRectangle(visualRectangle);

								annotationCosObject[PdfNames.Rect] = rectangle.CosObject;
							}
						}
					}
					else
					{
						annotationCosObject[PdfNames.AP] = null;
					}
				}
			}
		}

		/// <summary>
		/// SamplingRate value
		/// </summary>
		public double SamplingRate
		{
			get
			{
				// Returns 0 when the stream has no R entry.
				return sound.ToDouble("R", 0);
			}

			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("SamplingRate", "SamplingRate must be greater or equal to 0.");

				// Zero passes the check, so a cleared or failed value of 0 is accepted here.
				sound[PdfNames.R] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Number of SoundChannels  value
		/// </summary>
		public int SoundChannels
		{
			get
			{
				// This C entry is on the sound stream and holds the channel count; it is separate
				// from the annotation's C colour entry.
				return sound.ToInt("C", 0);
			}

			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("SoundChannels", "SoundChannels must be greater or equal to 1.");

				sound[PdfNames.C] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Number of BitsPerSample value
		/// </summary>
		public int BitsPerSample
		{
			get
			{
				return sound.ToInt("B", 0);
			}

			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("BitsPerSample", "BitsPerSample must be greater or equal to 1.");

				sound[PdfNames.B] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// SoundEncoding value
		/// </summary>
		public PdfSoundAnnotationDataEncoding SoundEncoding
		{
			get
			{
				// A missing or unrecognised E entry reads as Raw.
				PdfSoundAnnotationDataEncoding result = PdfSoundAnnotationDataEncoding.Raw;
				string encod = sound.ToPdfName("E", "");

				switch (encod)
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
				}

				return result;
			}

			set
			{
				// Any value not matched below is written as /Raw.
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
				}

				sound[PdfNames.E] = new PdfCosName(encoding);
			}
		}

		/// <summary>
		/// SoundPayload value
		/// </summary>
		public byte[] SoundPayload
		{
			get
			{
				// Returns the stream's decoded content, so filters such as FlateDecode are undone
				// before the bytes are handed back.
				PdfBlockStream dataStream = sound.DecodedStream as PdfBlockStream;
				return dataStream.ToArray();
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("SoundPayload", "SoundPayload cannot be null.");

				MemoryStream data = new MemoryStream(value);
				// The payload is always Flate-compressed, and Filter is set to the single
				// FlateDecode name, replacing any earlier filter list.
				sound.InternalStream = Filter.FlateEncode(data);
				sound[PdfNames.Filter] = PdfNames.FlateDecode;

				data.Dispose();
				data = null;
			}
		}

		internal override void SetIsDirty(bool forceDirty)
		{
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Emits the Sound element; the base class then writes attributes and child nodes into
			// it.
			xtw.WriteStartElement(XfdfNames.Sound);
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			// The interior colour is converted to RGB for XFDF whatever model it is stored in.
			if (InteriorColor != null)
			{
				xtw.WriteAttributeString(XfdfNames.InteriorColor, InteriorColor.ToRgbColor().ToStringCore());
			}

			xtw.WriteAttributeString(XfdfNames.Icon, IconName);
			xtw.WriteAttributeString(XfdfNames.SamplingRate, SamplingRate.ToString());
			xtw.WriteAttributeString(XfdfNames.BitsPerSample, BitsPerSample.ToString());
			xtw.WriteAttributeString(XfdfNames.SoundChannels, SoundChannels.ToString());
			xtw.WriteAttributeString(XfdfNames.SampleUnit, SoundEncoding.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// soundPayload
			byte[] soundPayload = sound.InternalStream.ToArray(); ;

			xtw.WriteStartElement(XfdfNames.SoundPayload);
			xtw.WriteAttributeString(XfdfNames.RelativeSrc, XfdfNames.True);
			xtw.WriteAttributeString(XfdfNames.SampleUnit, XfdfNames.Ascii85);
			xtw.WriteAttributeString(XfdfNames.SoundPayloadLength, soundPayload.Length.ToString());

			// A single filter name is written without its slash; for an array each name is
			// followed by ValueSeparator, e.g. a one-element FlateDecode array gives "FlateDecode"
			// plus a trailing separator.
			string filters = "";
			PdfCosName cosName = sound[PdfNames.Filter] as PdfCosName;
			if (cosName != null)
			{
				filters = cosName.Value.Substring(1);
			}
			else
			{
				PdfCosArray filtersArray = sound[PdfNames.Filter] as PdfCosArray;
				if (filtersArray != null)
				{
					for (int i = 0; i < filtersArray.Length; i++)
					{
						cosName = filtersArray[i] as PdfCosName;
						if (cosName != null)
						{
							filters += cosName.Value.Substring(1) + XfdfNames.ValueSeparator;
						}
					}
				}
			}

			xtw.WriteAttributeString(XfdfNames.CompressionFilters, filters);

			StringBuilder soundPayloadValuesString = new StringBuilder();

			// The encoded bytes go out as Ascii85 text, matching the sample-unit attribute written
			// above.
			Utils.BinaryToAscii85(soundPayload, 0, soundPayload.Length, soundPayloadValuesString);

			xtw.WriteString(soundPayloadValuesString.ToString());

			xtw.WriteEndElement();
		}

		internal override void AddNode(XmlNode node, XmlNameCache names)
		{
			// The base class handles the common markup attributes before the sound-specific ones
			// are read.
			base.AddNode(node, names);

			string interiorAtr;
			if (node.Attributes.TryGetValue(names.GetName(XfdfNames.InteriorColor), out interiorAtr))
			{
				// Going through the property setters applies their checks, so an invalid attribute
				// throws instead of being stored.
				InteriorColor = PdfRgbColor.ParseCore(interiorAtr);
			}

			string iconTypeAtr;
			if (node.Attributes.TryGetValue(names.GetName(XfdfNames.Icon), out iconTypeAtr))
			{
				IconName = iconTypeAtr;
			}

			// sound attrib
			string soundSamplingRateAtr;
			if (node.Attributes.TryGetValue(names.GetName(XfdfNames.SamplingRate), out soundSamplingRateAtr))
			{
				double sSR;
				// When parsing fails sSR stays 0, which the SamplingRate setter accepts.
				Double.TryParse(soundSamplingRateAtr, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out sSR);
				SamplingRate = sSR;

			}

			string bPSsoundAtr;
			if (node.Attributes.TryGetValue(names.GetName(XfdfNames.BitsPerSample), out bPSsoundAtr))
			{
				int bPSsound;
				// When parsing fails the value stays 0, and the BitsPerSample setter then throws
				// ArgumentOutOfRangeException; the same holds for SoundChannels below.
				Int32.TryParse(bPSsoundAtr, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out bPSsound);
				BitsPerSample = bPSsound;

			}

			string soundChannelsAtr;
			if (node.Attributes.TryGetValue(names.GetName(XfdfNames.SoundChannels), out soundChannelsAtr))
			{
				int soundChannels;
				Int32.TryParse(soundChannelsAtr, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out soundChannels);
				SoundChannels = soundChannels;
			}

			string soundUnitAtr;
			if (node.Attributes.TryGetValue(names.GetName(XfdfNames.SampleUnit), out soundUnitAtr))
			{
				// A value that matches none of these cases leaves the current E entry unchanged.
				switch (soundUnitAtr)
				{
					case XfdfNames.True:
						SoundEncoding = PdfSoundAnnotationDataEncoding.Raw;
						break;

					case XfdfNames.ALaw:
						SoundEncoding = PdfSoundAnnotationDataEncoding.ALaw;
						break;

					case XfdfNames.MuLaw:
						SoundEncoding = PdfSoundAnnotationDataEncoding.MuLaw;
						break;

					case XfdfNames.Signed:
						SoundEncoding = PdfSoundAnnotationDataEncoding.Signed;
						break;
				}
			}

			// soundPayload
			XmlNode soundPayloadNode = node.SelectSingleNode(XfdfNames.SoundPayload);
			if (soundPayloadNode != null)
			{
				// sound encoding unit
				string soundEncodingUnit;
				// If the attribute is missing, soundEncodingUnit is null and neither branch below
				// runs, so the payload stays null.
				soundPayloadNode.Attributes.TryGetValue(names.GetName(XfdfNames.SampleUnit), out soundEncodingUnit);

				// sound payload value
				string soundpayloadvaluesAsString = soundPayloadNode.Content;
				byte[] payload = null;
				string attributeValue;

				// normal-encoded sound data
				if (soundEncodingUnit == XfdfNames.RAW)
				{
					// All whitespace is removed so that characters pair up into hex bytes.
					soundpayloadvaluesAsString = soundpayloadvaluesAsString.Replace("\n", "");
					soundpayloadvaluesAsString = soundpayloadvaluesAsString.Replace(" ", "");
					soundpayloadvaluesAsString = soundpayloadvaluesAsString.Replace("\r", "");

					// Two hex characters make one byte, and an odd trailing character is dropped:
					// "0AFF1" gives 2 bytes, 0x0A and 0xFF.
					payload = new Byte[soundpayloadvaluesAsString.Length / 2];

					for (int i = 0; i < payload.Length; i++)
					{
						// A pair that fails to parse leaves a 0 byte in that position.
						Byte.TryParse(soundpayloadvaluesAsString.Substring(2 * i, 2), NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out payload[i]);
					}
				}
				// ascii85-encoded sound data
				else if (soundEncodingUnit == XfdfNames.Ascii85)
				{
					payload = Utils.AsciiToBinary85(soundpayloadvaluesAsString);
				}

				// The stream is replaced even when no payload was decoded, leaving it empty in
				// that case.
				sound.InternalStream = new PdfBlockStream();
				if (payload != null)
				{
					sound.InternalStream.Position = 0;
					sound.InternalStream.Write(payload, 0, payload.Length);
				}

				// filters to compose or not
				if (soundPayloadNode.Attributes.TryGetValue(names.GetName(XfdfNames.CompressionFilters), out attributeValue))
				{
					//0 = "FlateDecode"
					PdfCosArray filtersArray = new PdfCosArray();
					// "0" is mapped to FlateDecode; other non-empty entries are taken as filter
					// names, and empty entries are skipped.
					foreach (string filterString in attributeValue.Split(','))
					{
						if (filterString == "0")
						{
							filtersArray.Add(PdfNames.FlateDecode);
						}
						else if (filterString != "")
						{
							filtersArray.Add(new PdfCosName("/" + filterString));
						}
					}
					// The rebuilt list always replaces Filter as an array, even when it holds only
					// one name.
					sound[PdfNames.Filter] = filtersArray;

				}
			}
		}
	}
}
