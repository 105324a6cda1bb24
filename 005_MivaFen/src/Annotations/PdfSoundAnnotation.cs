/*
 * Wraps a PDF sound annotation as two objects: the annotation dictionary (OrderMenu) and a sound
 * stream stored under its Sound entry, which activeWrapper also holds. Both constructors make sure
 * that stream exists and is typed Sound, because the audio properties (rate, channels, bits,
 * encoding, payload) read and write its entries without null checks. Icon, colours, appearance and
 * rectangle go to the annotation dictionary instead. XFDF export writes the settings as attributes
 * and the stream's stored, still-filtered bytes as text inside a child element that also names the
 * filters. AddDirectory reverses this, sending each attribute through the same property setters
 * and rebuilding the stream from the child element's text.
 */
namespace MivaFen.Annotations
{
	using System;
	using System.IO;
	using System.Xml;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Core.Xml;
	using MivaFen.Core.Filters;
	using XmlNode = MivaFen.Core.Xml.XmlNode;

	/// <summary>
	/// Represents PDF sound annotation.
	/// </summary>
	public class PdfSoundAnnotation : PdfMarkupAnnotation
	{
		#region public methods

		/// <summary>
		/// Initializes a new instance of the PdfSoundAnnotation class.
		/// </summary>
		public PdfSoundAnnotation()
		{
			//create empty annotation
			//
			this.OrderMenu[PdfNames.Subtype] = PdfNames.Sound;
			// A new annotation starts with the Note icon name, a 20 by 20 rectangle at the page
			// origin and a three-component colour of all zeros, which the InteriorColor getter
			// reads back as black RGB.
			this.OrderMenu[PdfNames.Name] = PdfNames.Note;
			this.OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 20.0, 20.0 });
			this.OrderMenu[PdfNames.C] = new PdfCosArray(new double[] { 0.0, 0.0, 0.0 });

			// The same stream object is kept in the field and stored in the dictionary, so later
			// writes through activeWrapper change the stream that is saved with the annotation.
			this.activeWrapper = new PdfCosStream();
			this.OrderMenu[PdfNames.Sound] = activeWrapper;
			this.activeWrapper[PdfNames.Type] = PdfNames.Sound;

			// set flags
			//
			this.annotationType = PdfAnnotationType.Sound;
			// Sound icons keep their size and orientation when the page is zoomed or rotated, and
			// they are printed.
			this.NoZoom = true;
			this.NoRotate = true;
			this.Print = true;

			// This dispatches to the empty override below, so it does no work when building this
			// class.
			this.UpdateAssistant(true);
		}
		#endregion

		#region internal / protected methods

		/// <summary>
		/// Initializes a new instance of the PdfSoundAnnotation class.
		/// Used only internally from the document loader. This constructor does not recreate any objects, instead uses already created.
		/// </summary>
		internal PdfSoundAnnotation(PdfCosDictionary nodeInitialized) : base(nodeInitialized)
		{
			// set flags
			//
			this.annotationType = PdfAnnotationType.Sound;

			// The loader may hand over a dictionary whose Sound entry is missing or is not a
			// stream; the cast then yields null.
			this.activeWrapper = OrderMenu[PdfNames.Sound] as PdfCosStream;

			// Creating a stream here keeps activeWrapper non-null, which every audio property and
			// the XFDF writer rely on.
			if (activeWrapper == null)
			{
				activeWrapper = new PdfCosStream();

				OrderMenu[PdfNames.Sound] = activeWrapper;
			}

			// Type is forced to Sound whether the stream was loaded or just created.
			this.activeWrapper[PdfNames.Type] = PdfNames.Sound;
		}
		#endregion
		#region public properties

		/// <summary>
		/// Gets or sets the icon name for this annotation.
		/// </summary>
		public string IconName
		{
			get
			{
				// Reads the Name entry (the value from NavigateProcess(131) is passed as the
				// default) and drops its first character, the prefix that the setter puts in front
				// of every name.
				return global::MivaFen.Xamarin.iOS.ImageSettings.BuildPage(OrderMenu.ReplaceContext(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24452), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131)).Substring(1));
			}

			set
			{
				// An empty string is rejected with the same exception as null.
				if (value == null || value == String.Empty)
				{
					throw new ArgumentNullException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14332));
				}

				// Assigning the current name writes nothing.
				if (value != this.IconName)
				{
					// Standard names are stored as given with the prefix; any other name passes
					// through ImageSettings.DeleteAddin first, and only the standard branch calls
					// UpdateAssistant.
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						OrderMenu[PdfNames.Name] = new PdfCosName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) + value);
						this.UpdateAssistant(true);
					}
					else
					{
						OrderMenu[PdfNames.Name] = new PdfCosName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) + global::MivaFen.Xamarin.iOS.ImageSettings.DeleteAddin(value));
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the interior color of this annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;

				// The colour is taken from the annotation dictionary's C array, not from the sound
				// stream.
				PdfCosArray colorArray = OrderMenu[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					double[] components = colorArray.PublishToolbox();

					// The number of components selects the colour type; an array of any other
					// length (0, 2, 5 or more) leaves color null.
					switch (components.Length)
					{
						case 1:
							{
								color = new PdfGrayColor(components[0]);
								break;
							}

						// RGB components in 0..1 are scaled to bytes with rounding, for example
						// 0.5 gives 255 * 0.5 + 0.5 = 128.0, so 128.
						case 3:
							{
								color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
								break;
							}

						case 4:
							{
								color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
								break;
							}
					}
				}

				// Null means there is no C array, or its component count matches none of the cases
				// above.
				return color;
			}

			set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK colours can be stored, because only 1-, 3- and
					// 4-component arrays can be read back.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
						value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
						value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626482), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626509));
					}

					// The colour's component values are copied into a new C array that replaces
					// the old one.
					double[] components = value.ViewTreeNode;
					OrderMenu[PdfNames.C] = new PdfCosArray(components);
				}
				else
				{
					// A null colour assigns null to the C entry, which the getter then reports as
					// null.
					OrderMenu[PdfNames.C] = null;
				}

				this.UpdateAssistant(true);
			}
		}

		/// <summary>
		/// Gets or sets the border color of this annotation.
		/// </summary>
		public PdfColor OutlineColor
		{
			get
			{
				// Black RGB is returned when the entry is missing or its component count is not 1,
				// 3 or 4, so this getter never returns null.
				PdfColor foregroundColor = new PdfRgbColor(0x00, 0x00, 0x00);

				// The outline colour is stored under its own dictionary key, separate from the C
				// entry that InteriorColor uses.
				PdfCosArray color = OrderMenu[global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626905)] as PdfCosArray;

				if (color != null)
				{
					double[] components = color.PublishToolbox();

					switch (components.Length)
					{
						case 1:
							{
								foregroundColor = new PdfGrayColor(components[0]);
								break;
							}

						case 3:
							{
								foregroundColor = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5));
								break;
							}

						case 4:
							{
								foregroundColor = new PdfCmykColor(components[0], components[1], components[2], components[3]);
								break;
							}
					}
				}

				return foregroundColor;
			}

			set
			{
				// Unlike InteriorColor, the outline colour cannot be cleared; null throws.
				if (value == null)
				{
					throw new ArgumentNullException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626924));
				}

				if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
					value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
					value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626924), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626949));
				}

				// The components are copied into a new array stored under the same key the getter
				// reads.
				double[] components = value.ViewTreeNode;
				OrderMenu[global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626905)] = new PdfCosArray(components);

				this.UpdateAssistant(true);
			}
		}

		/// <summary>
		/// Gets or sets the appearance for this annotation in the normal view mode.
		/// </summary>
		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}

			set
			{
				// Assigning the same appearance again changes nothing, including the rectangle.
				if (this.appearance != value)
				{
					appearance = value;

					if (appearance != null)
					{
						// The appearance's content stream becomes the N (normal) entry of a new AP
						// dictionary, which replaces any existing AP entry.
						PdfCosDictionary aDictionary = new PdfCosDictionary();
						aDictionary[PdfNames.N] = appearance.ContentStreamContainer;

						OrderMenu[PdfNames.AP] = aDictionary;

						//clear standard appearance
						//
						this.hasStandardAppearance = false;

						// The visual rectangle takes the appearance's width and height, so the
						// annotation's size follows its custom appearance.
						PdfVisualRectangle rectangle = this.VisualRectangle;

						if (rectangle != null)
						{
							rectangle.Width = appearance.Width;
							rectangle.Height = appearance.Height;

							// Rect is rewritten only when the annotation is on a page, because
							// FormProvider.ResolveServer needs the page to convert the visual
							// rectangle into the stored Rect array.
							if (this.page != null)
							{
								PdfStandardRectangle standardRect = global::MivaFen.Xamarin.iOS.FormProvider.ResolveServer(rectangle, page);

								OrderMenu[PdfNames.Rect] = standardRect.NavigateProcess;
							}
						}
					}
					else
					{
						// Setting null removes the appearance stream reference, but the Rect entry
						// and hasStandardAppearance are left as they are.
						OrderMenu[PdfNames.AP] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the sampling rate of the sound data contained in this sound annotation.
		/// </summary>
		public double SamplingRate
		{
			get
			{
				// Reads the rate from the sound stream and returns 0 when it is absent.
				return activeWrapper.UpdateAssistant(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(13133), 0);
			}

			set
			{
				// Zero is accepted; only negative rates throw.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637143), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637168));
				}

				// Stored under R in the sound stream.
				activeWrapper[PdfNames.R] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets the number of sound channels, ie mono or stereo.
		/// </summary>
		public int SoundChannels
		{
			get
			{
				// Returns 0 when the stream has no channel count, even though the setter never
				// accepts values below 1.
				return this.activeWrapper.ListActivator(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(12792), 0);
			}

			set
			{
				// Both this and BitsPerSample reject values below 1, so a failed parse in
				// AddDirectory, which yields 0, throws here.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637245), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637272));
				}

				activeWrapper[PdfNames.C] = new PdfCosNumber((double)value);
			}
		}

		/// <summary>
		/// Gets the number of bits used to encode each audio sample, either 8 or 16.
		/// </summary>
		public int BitsPerSample
		{
			get
			{
				// Returns 0 when absent.
				return this.activeWrapper.ListActivator(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(135272), 0);
			}

			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637345), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637372));
				}

				activeWrapper[PdfNames.B] = new PdfCosNumber((double)value);
			}
		}
		
		/// <summary>
		/// Gets or sets the level encoding format of the sound data contained in this sound annotation.
		/// </summary>
		public PdfSoundAnnotationDataEncoding SoundEncoding
		{
			get
			{
				// Raw is the fallback for a missing E entry and for any name that matches none of
				// the four comparisons.
				PdfSoundAnnotationDataEncoding soundEncoding = PdfSoundAnnotationDataEncoding.Raw;

				string encodingName = activeWrapper.ReplaceContext(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(26688), "");

				// The getter compares against the same four strings that the setter writes, so
				// each enum value survives a set followed by a get.
				if (encodingName == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637445))
				{
					soundEncoding = PdfSoundAnnotationDataEncoding.Raw;
				}
				else if (encodingName == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637454))
				{
					soundEncoding = PdfSoundAnnotationDataEncoding.Signed;
				}
				else if (encodingName == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637469))
				{
					soundEncoding = PdfSoundAnnotationDataEncoding.MuLaw;
				}
				else if (encodingName == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637482))
				{
					soundEncoding = PdfSoundAnnotationDataEncoding.ALaw;
				}

				return soundEncoding;
			}

			set
			{
				// Starts as the name that the getter maps to Raw, so Raw and any enum value not
				// listed below write that name.
				string encodingName = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637445);

				switch (value)
				{
					case PdfSoundAnnotationDataEncoding.ALaw:
					{
						encodingName = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637482);
						break;
					}

					case PdfSoundAnnotationDataEncoding.Signed:
					{
						encodingName = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637454);
						break;
					}

					case PdfSoundAnnotationDataEncoding.MuLaw:
					{
						encodingName = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637469);
						break;
					}
				}

				// The encoding is written as a name object under E in the sound stream.
				activeWrapper[PdfNames.E] = new PdfCosName(encodingName);
			}
		}

		/// <summary>
		/// Gets or sets thepayload, the actual sound data.
		/// </summary>
		public byte[] SoundPayload
		{
			get
			{
				// The payload is read through the stream's decoded view, so the bytes come back
				// with the Filter entry's filters undone.
				PdfBlockStream blockStream = activeWrapper.DecodedStream as PdfBlockStream;

				byte[] array = blockStream.ToArray();

				return array;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637493), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637518));
				}

				 // The caller's array is wrapped rather than copied before it is handed to the
				 // filter.
				 MemoryStream memoryStream = new MemoryStream(value);

				 // The result of Filter.BatchBuildTreeNode becomes the stream's stored bytes.
				 activeWrapper.InternalStream = Filter.BatchBuildTreeNode(memoryStream);

				 // A single FlateDecode name replaces any earlier Filter entry, including an array
				 // read from XFDF.
				 activeWrapper[PdfNames.Filter] = PdfNames.FlateDecode;

				 memoryStream.Dispose();
				 memoryStream = null;
			}
		}

		#endregion

		#region internal / protected methods

		/// <summary>
		/// The body is empty, so the UpdateAssistant(true) calls in this class's constructor and
		/// setters do no work.
		/// </summary>
		internal override void UpdateAssistant(bool nodeInitialized)
		{
		}

		#endregion

		#region internal / protected methods

		/// <summary>
		/// When overridden, writes 'start element' element of the XFDF file.
		/// </summary>
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Returning true tells the base writer that a start element was opened.
			xtw.WriteStartElement(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626369));
			return true;
		}

		/// <summary>
		/// Writes annotation attributes to XFDF file.
		/// </summary>
		/// <param name="xtw">A XmlTextWriter where annotation custom attributes are written.</param>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			// The common annotation attributes are written first; the sound-specific ones follow.
			base.WriteXFDFAttributes(xtw);

			// The colour attribute is left out when there is no colour, and a gray or CMYK colour
			// is converted to RGB before it is formatted.
			if (this.InteriorColor != null)
			{
				xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626663), this.InteriorColor.ToRgbColor().FreeAddin());
			}

			// IconName is written without the stored name prefix, which is the form its setter
			// expects when AddDirectory reads it back.
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627073), this.IconName);
			// SamplingRate.ToString() uses the current culture, while AddDirectory parses with the
			// invariant culture and integer style, so a rate such as 44100.5 does not parse back
			// and becomes 0.
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(508007), this.SamplingRate.ToString());
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637575), this.BitsPerSample.ToString());
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637584), this.SoundChannels.ToString());
			// The encoding is written as its enum member name, which AddDirectory compares against
			// four fixed strings.
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627159), this.SoundEncoding.ToString());
		}

		/// <summary>
		/// Writes either inner text or child nodes to XFDF file.
		/// </summary>
		/// <param name="xtw">A XmlTextWriter where annotation inner text or child nodes are written.</param>
		/// <param name="pageNumber">XFDF page number.</param>
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// InternalStream holds the stored bytes, so compressed data is written still
			// compressed, and the filter attribute below tells the reader how it is encoded.
			byte[] data = this.activeWrapper.InternalStream.ToArray();

			xtw.WriteStartElement(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(85345));
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627150), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(487131));
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627159), global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627176));
			// The length written is the count of stored bytes, not of decoded audio.
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627183), data.Length.ToString());

			// Stays empty when the stream has no Filter entry.
			string filter = "";

			PdfCosName cosName = this.activeWrapper[PdfNames.Filter] as PdfCosName;

			// PDF names keep a leading character in Value, which Substring(1) removes.
			if (cosName != null)
			{
				filter = cosName.Value.Substring(1);
			}
			else
			{
				PdfCosArray cosArray = this.activeWrapper[PdfNames.Filter] as PdfCosArray;

				if (cosArray != null)
				{
					// Array entries that are not names are skipped.
					for (int index = 0; index < cosArray.Length; index++)
					{
						cosName = cosArray[index] as PdfCosName;

						if (cosName != null)
						{
							// A separator is appended after every name, so the joined list also
							// ends with one.
							filter = filter + cosName.Value.Substring(1) + global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(68811);
						}
					}
				}
			}

			// The filter list is written as an attribute of the sound element.
			xtw.WriteAttributeString(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627196), filter);

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// ConditionTable.BuildPage turns the byte range into text in sb; the encoding
			// attribute written above is the value AddDirectory sends to its hex branch.
			global::MivaFen.Xamarin.iOS.ConditionTable.BuildPage(data, 0, data.Length, sb);

			xtw.WriteString(sb.ToString());

			xtw.WriteEndElement();
		}

		/// <summary>
		/// Reads annotation custom attributes from the specified data object.
		/// </summary>
		/// <param name="nodeInitialized">A XfdfNode object where annotation custom attributes are stored.</param>
		internal override void AddDirectory(XmlNode nodeInitialized, XmlNameCache nextData)
		{
			// The base reads the common attributes first, then each sound attribute below is
			// applied only if present.
			base.AddDirectory(nodeInitialized, nextData);

			string value;

			// The colour is parsed as RGB, matching the writer, which always converts to RGB.
			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(626663)), out value))
			{
				this.InteriorColor = PdfRgbColor.InsertWindow(value);
			}

			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627073)), out value))
			{
				// Goes through the IconName setter, so an empty attribute throws.
				IconName = value;
			}

			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(508007)), out value))
			{
				double doubleValue;
				// The parse result is ignored; a failed parse leaves 0, which the setter accepts,
				// so "44100" gives 44100 but "44100.5" gives 0.
				double.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out doubleValue);
				SamplingRate = doubleValue;
			}

			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637575)), out value))
			{
				int intValue;
				// Float style lets "16.0" parse to 16, but "16.5" fails and the resulting 0 makes
				// the setter throw.
				int.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out intValue);
				BitsPerSample = intValue;
			}

			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637584)), out value))
			{
				int intValue;
				int.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out intValue);
				SoundChannels = intValue;
			}

			// An encoding value that matches none of the four strings leaves the current encoding
			// unchanged.
			if (nodeInitialized.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627159)), out value))
			{
				if (value == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(487131))
				{
					 SoundEncoding = PdfSoundAnnotationDataEncoding.Raw;
				}
				else if (value == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637601))
				{
					 SoundEncoding = PdfSoundAnnotationDataEncoding.ALaw;
				}
				else if (value == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637610))
				{
					 SoundEncoding = PdfSoundAnnotationDataEncoding.MuLaw;
				}
				else if (value == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(637621))
				{
					 SoundEncoding = PdfSoundAnnotationDataEncoding.Signed;
				}
			}

			// Only the first sound child element is read; without one, the stream and its Filter
			// entry are left alone.
			XmlNode soundNode = nodeInitialized.SelectSingleNode(new string[] { global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(85345) });

			if (soundNode != null)
			{
				string fileName;
				// The file name is looked up under a second attribute name when the first is
				// missing.
				if (!soundNode.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627150)), out fileName))
				{
					soundNode.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627209)), out fileName);
				}

				string dataType;
				soundNode.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627159)), out dataType);

				// The element's text holds the encoded sound bytes.
				string hexData = soundNode.Content;

				byte[] data = null;

				// The hex branch strips three substrings from the text and then reads two
				// characters per byte.
				if (dataType == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627176))
				{
					hexData = hexData.Replace(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(25235), "");
					hexData = hexData.Replace(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(75000), "");
					hexData = hexData.Replace(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(18973), "");

					// An odd character count drops the last character, and a pair that does not
					// parse gives 0, so "0A1F" gives the two bytes 0x0A and 0x1F.
					data = new byte[hexData.Length / 2];

					for (int index = 0; index < data.Length; index++)
					{
						byte byteVal;
						byte.TryParse(hexData.Substring(2 * index, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out byteVal);
						data[index] = byteVal;
					}
				}
				else if (dataType == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627218))
				{
					// The other recognised data type is decoded by ConditionTable.ResolveServer.
					data = global::MivaFen.Xamarin.iOS.ConditionTable.ResolveServer(hexData);
				}

				// The stream is replaced even when data stays null (unknown or missing type),
				// which leaves an empty payload.
				this.activeWrapper.InternalStream = new PdfBlockStream();

				if (data != null)
				{
					// The bytes go in as stored, without filtering; the Filter entry set below
					// must describe them for SoundPayload to decode them.
					this.activeWrapper.InternalStream.Position = 0;
					this.activeWrapper.InternalStream.Write(data, 0, data.Length);
				}

				string filter;

				// When the attribute is missing, any Filter entry already on the stream is kept.
				if (soundNode.Attributes.TryGetValue(nextData.GetName(global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627196)), out filter))
				{
					PdfCosArray cosArray = new PdfCosArray();

					// The list is split on commas, and empty pieces such as the one after a
					// trailing separator match nothing.
					string[] filters =  filter.Split(',');  

					foreach (string filterStr in filters)
					{
						// Only the one recognised filter string becomes FlateDecode; any other
						// name is dropped, so the array may end up empty.
						if (filterStr == global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(627229))
						{
							cosArray.Add(PdfNames.FlateDecode);
						}
					}

					// An array replaces whatever Filter value the stream had before.
					this.activeWrapper[PdfNames.Filter] = cosArray;
				}
			}
		}

		#endregion
		#region private fields

		/// <summary>
		/// The sound stream, set by both constructors and shared with the dictionary's Sound entry,
		/// so it is never null once construction ends.
		/// </summary>
		private PdfCosStream activeWrapper;

		#endregion
	}
}
