using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents RichMedia annotation.
	/// </summary>
	public class PdfRichMediaAnnotation : PdfAnnotation
	{
		PdfRichMediaSettings _richMediaSettings;
		PdfRichMediaContent _richMediaContent;
		PdfFormXObject _placeholder;

		/// <summary>
		/// Initializes an instance of <see cref="MivaFen.Annotations.PdfRichMediaAnnotation" />.
		/// </summary>
		public PdfRichMediaAnnotation()
		{
			// A new annotation creates and attaches both the content and settings dictionaries, so
			// neither property starts null.
			Dict[Core.PdfNames.Subtype] = Core.PdfNames.RichMedia;
			_annotationType = PdfAnnotationType.RichMedia;

			_richMediaContent = new PdfRichMediaContent();
			Dict[Core.PdfNames.RichMediaContent] = _richMediaContent.Dict;

			_richMediaSettings = new PdfRichMediaSettings();
			Dict[Core.PdfNames.RichMediaSettings] = _richMediaSettings.Dict;
		}

		/// <summary>
		/// Initializes an instance of <see cref="MivaFen.Annotations.PdfRichMediaAnnotation" />.
		/// </summary>
		/// <param name="dict">Dictionary that represents Rich Media annotation.</param>
		internal PdfRichMediaAnnotation(PdfCosDictionary dict)
			: base(dict, true)
		{
			_annotationType = PdfAnnotationType.RichMedia;

			PdfCosDictionary richMediaSettings = Dict[Core.PdfNames.RichMediaSettings] as PdfCosDictionary;

			if (richMediaSettings != null)
			{
				_richMediaSettings = new PdfRichMediaSettings(richMediaSettings);
			}
			else
			{
				// A missing settings dictionary is created and attached, so Settings is non-null
				// after loading. Content may still be null here.
				_richMediaSettings = new PdfRichMediaSettings();
				Dict[Core.PdfNames.RichMediaSettings] = _richMediaSettings.Dict;
			}

			PdfCosDictionary pdfRichMediaContent = Dict[Core.PdfNames.RichMediaContent] as PdfCosDictionary;

			if (pdfRichMediaContent != null)
			{
				_richMediaContent = new PdfRichMediaContent(pdfRichMediaContent);
			}

			PdfCosDictionary mk = Dict[Core.PdfNames.MK] as PdfCosDictionary;

			if (mk != null)
			{
				PdfCosStream placeholder = mk[Core.PdfNames.I] as PdfCosStream;

				if (placeholder != null)
				{
					_placeholder = new PdfFormXObject(placeholder);
				}
			}

			// A loaded annotation that already has an appearance keeps it. PublishPartition then
			// only refreshes that appearance's Matrix and never rebuilds it from the placeholder.
			if (_appearance != null)
			{
				_hasStandardAppearance = false;
			}
		}

		/// <summary>
		/// Gets or sets the activation and deactivation characteristics for the annotation.
		/// </summary>
		public PdfRichMediaSettings Settings
		{
			get
			{
				return _richMediaSettings;
			}
			internal set
			{
				_richMediaSettings = value;
				Dict[Core.PdfNames.RichMediaSettings] = (_richMediaSettings == null) ? null : _richMediaSettings.Dict;
			}
		}

		/// <summary>
		/// Gets or sets the rich media includes all of the data that must be displayed.
		/// </summary>
		public PdfRichMediaContent RichMediaContent
		{
			get
			{
				return _richMediaContent;
			}

			internal set
			{
				_richMediaContent = value;
			}
		}

		/// <summary>
		/// Gets or sets the Flash content as a array of bytes.
		/// </summary>
		public byte[] FlashPayload
		{
			get
			{
				// This stays null when there is no content, no asset, or no embedded file.
				byte[] content = null;

				if (_richMediaContent != null)
				{
					if (_richMediaContent.Assets != null)
					{
						if (_richMediaContent.Assets.Count > 0)
						{
							if (_richMediaContent.Assets[0].File.EmbeddedFile != null)
							{
								content = _richMediaContent.Assets[0].File.EmbeddedFile.ContentStream.RawStreamContent;
							}
						}
					}
				}

				return content;
			}

			set
			{
				if (value == null) throw new ArgumentNullException("FlashPayload");

				if (_richMediaContent == null)
				{
					_richMediaContent = new PdfRichMediaContent();
					Dict[Core.PdfNames.RichMediaContent] = _richMediaContent.Dict;
				}

				PdfRichMediaAsset asset = new PdfRichMediaAsset("Flash", value);

				if (_richMediaContent.Assets == null || _richMediaContent.Assets.Count == 0)
				{
					_richMediaContent.Assets = new PdfRichMediaAssetCollection();
					_richMediaContent.Assets.Add(asset);
				}
				else
				{
					// Only asset 0 is replaced. Any further assets stay.
					_richMediaContent.Assets[0] = new PdfRichMediaAsset("Flash", value);
				}

				// Only the first instance of the first configuration is linked to asset 0.
				_richMediaContent.Configurations.Add(new PdfRichMediaConfiguration());
				_richMediaContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
				_richMediaContent.Configurations[0].Instances[0].Asset = _richMediaContent.Assets[0];
			}
		}

		/// <summary>
		/// Gets or sets the Flash file.
		/// </summary>
		public string FlashFile
		{
			get
			{
				// With no embedded file this returns an empty string, not null.
				string file = "";

				if (_richMediaContent != null)
				{
					if (_richMediaContent.Assets != null)
					{
						if (_richMediaContent.Assets.Count > 0)
						{
							if (_richMediaContent.Assets[0].File != null)
							{
								if (_richMediaContent.Assets[0].File.EmbeddedFile != null)
								{
									file = _richMediaContent.Assets[0].File.FileName;
								}
							}
						}
					}
				}

				return file;
			}

			set
			{
				// Empty strings are rejected as well as null.
				if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("FlashFile");

				// Assets[0] must already exist, so FlashPayload has to be set first. Only the file
				// name is kept, for example "media/clip.swf" becomes "clip.swf".
				_richMediaContent.Assets[0].File.FileName = Path.GetFileName(value);
				_richMediaContent.Assets[0].AssetName = Path.GetFileName(value);
			}
		}

		/// <summary>
		/// Gets or sets the Flash activation condition.
		/// </summary>
		/// <value>
		/// This object expresses the circumstances in which the associated rich media content is intended to be activated in the conforming PDF reader.
		/// </value>
		public PdfRichMediaActivationCondition ActivationCondition
		{
			get
			{
				// ExplicitActivation is reported when no settings or activation dictionary exist.
				PdfRichMediaActivationCondition activationCondition = PdfRichMediaActivationCondition.ExplicitActivation;

				if (_richMediaSettings != null)
				{
					if (_richMediaSettings.MediaActivation != null)
					{
						activationCondition = _richMediaSettings.MediaActivation.ActivationCondition;
					}
				}

				return activationCondition;
			}

			set
			{
				if (_richMediaSettings == null)
				{
					_richMediaSettings = new PdfRichMediaSettings();
					Dict[Core.PdfNames.RichMediaSettings] = _richMediaSettings.Dict;
				}

				_richMediaSettings.MediaActivation.ActivationCondition = value;
			}
		}

		/// <summary>
		/// Gets or sets the Flash deactivation condition.
		/// </summary>
		/// <value>
		/// This object expresses the circumstances under which presentation shall be ceased and the annotation shall be put into its deactivated state.
		/// </value>        
		public PdfRichMediaDeactivationCondition DeactivationCondition
		{
			get
			{
				PdfRichMediaDeactivationCondition deactivationCondition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

				if (_richMediaSettings != null)
				{
					deactivationCondition = _richMediaSettings.MediaDeactivation.DeactivationCondition;
				}

				return deactivationCondition;
			}

			set
			{
				if (_richMediaSettings == null)
				{
					_richMediaSettings = new PdfRichMediaSettings();
					Dict[Core.PdfNames.RichMediaSettings] = _richMediaSettings.Dict;
				}

				_richMediaSettings.MediaDeactivation.DeactivationCondition = value;
			}
		}

		/// <summary>
		/// Gets or sets the Flash placeholder.
		/// </summary>
		/// <value>
		/// The form XObject that represents placeholder.
		/// </value>
		public PdfFormXObject Placeholder
		{
			get
			{
				return _placeholder;
			}

			set
			{
				// This compares references, so assigning the same object again does not trigger
				// republishing.
				if ((object)_placeholder != (object)value)
				{
					_placeholder = value;

					if (_placeholder != null)
					{
						PdfCosDictionary mk = Dict[Core.PdfNames.MK] as PdfCosDictionary;

						if (mk == null)
						{
							mk = new PdfCosDictionary();
							Dict[Core.PdfNames.MK] = mk;
						}

						mk[Core.PdfNames.I] = _placeholder.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary mk = Dict[Core.PdfNames.MK] as PdfCosDictionary;

						if (mk != null)
						{
							mk[Core.PdfNames.I] = null;

							// Remove MK once it is empty, so no empty dictionary is written.
							if (mk.Count == 0)
							{
								Dict[Core.PdfNames.MK] = null;
							}
						}
					}

					// Any real change of placeholder switches to the generated appearance, so a
					// loaded appearance is replaced when publishing runs right after.
					_hasStandardAppearance = true;

					PublishPartition(true);
				}
			}
		}

		internal override void PublishPartition(bool forVersion)
		{
			if (_hasStandardAppearance)
			{
				if (_placeholder != null)
				{
					double width = 0.0;
					double height = 0.0;

					// RichMediaRectangle takes precedence over Rectangle. If both are null, the
					// appearance is built at 0 by 0.
					if (RichMediaRectangle != null)
					{
						width = RichMediaRectangle.Width;
						height = RichMediaRectangle.Height;
					}
					else if (Rectangle != null)
					{
						width = Rectangle.Width;
						height = Rectangle.Height;
					}

					PdfAnnotationAppearance annotationAppearance = new PdfAnnotationAppearance(width, height);
					// The placeholder is stretched over the whole area. For a 200 by 100 area it
					// is drawn at origin 0,0 with width 200 and height 100.
					annotationAppearance.Graphics.DrawFormXObject(_placeholder, 0.0, 0.0, annotationAppearance.Width, annotationAppearance.Height);
					this.NormalAppearance = annotationAppearance;
				}
				else
				{
					this.NormalAppearance = null;
				}
			}
			else
			{
				// This branch requires _appearance to be set, which the loading constructor
				// guarantees when it clears _hasStandardAppearance.
				PdfCosArray matrix = PrintDevice();
				_appearance.ContentStreamContainer[Core.PdfNames.Matrix] = matrix;
			}
		}
	}
}
