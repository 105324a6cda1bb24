/*
 * Builds and reads a PDF screen annotation that plays an embedded media clip through a rendition
 * action stored under /A. A new annotation creates the whole chain of action, media rendition,
 * clip data, file specification and embedded file stream, and the media properties read or write
 * the ends of that chain. A loaded annotation wraps /A only when it is a dictionary; without one,
 * each media property returns a default and ignores valid writes. The optional placeholder form
 * from /MK /I is stretched over the annotation as its normal appearance, while a loaded custom
 * appearance only gets its rotation matrix refreshed.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	// pdf 1.5
	public class PdfScreenAnnotation : PdfAnnotation
	{
		/// <summary>
		/// This is null only for a loaded annotation without an /A dictionary, and every media
		/// property checks it first.
		/// </summary>
		private PdfRenditionAction renditionActionPerformer;

		/// <summary>
		/// The placeholder form, whose content stream is mirrored under /MK /I in the annotation
		/// dictionary.
		/// </summary>
		private PdfFormXObject placeholderFormXObject;

		public PdfScreenAnnotation()
		{
			// initialize dictionary
			CosAnnotation[PdfNames.Subtype] = PdfNames.Screen;

			annotationType = PdfAnnotationType.Screen;

			// Each link of the chain is created before the next is assigned, because each later
			// line reaches through the objects already set.
			renditionActionPerformer = new PdfRenditionAction();

			renditionActionPerformer.Annotation = this;

			renditionActionPerformer.Rendition = new PdfMediaRendition();

			renditionActionPerformer.Rendition.MediaClipData = new PdfMediaClipData();

			renditionActionPerformer.Rendition.MediaClipData.Data = new FileSpecification();

			renditionActionPerformer.Rendition.MediaClipData.Data.EmbeddedFiles = new EmbeddedFileDictionary();

			renditionActionPerformer.Rendition.MediaClipData.Data.EmbeddedFiles.File = new EmbeddedFileStream();

			// Storing the action's dictionary in /A ties the annotation to the rendition it plays.
			CosAnnotation[PdfNames.A] = renditionActionPerformer.CosAction;
		}

		internal PdfScreenAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			PdfCosDictionary actionDictionary = annotationDictionary[PdfNames.A] as PdfCosDictionary;

			if (actionDictionary != null)
			{
				// Only the action is wrapped here; the rendition chain beneath it is read as found
				// in the file, and no missing parts are created.
				renditionActionPerformer = new PdfRenditionAction(actionDictionary);

				renditionActionPerformer.Annotation = this;
			}

			// retrieve placeholder form xobject
			PdfCosDictionary appCharacteristicsDictionary = annotationDictionary[PdfNames.MK] as PdfCosDictionary;

			if (appCharacteristicsDictionary != null)
			{
				// Only a stream under /I becomes the placeholder; any other value is ignored.
				PdfCosStream phObjectStream = appCharacteristicsDictionary[PdfNames.I] as PdfCosStream;

				if (phObjectStream != null)
				{
					placeholderFormXObject = new PdfFormXObject(phObjectStream);
				}
			}

			// if normal appearance stream dictionary exists it doesn't/mustn't contain standard entries.
			// therefore the entire screen annotation appearance is custom.
			// normal appearance dictionary may exist on the file if user opens an existing pdf containing screen annotations.
			if (appearance != null)
			{
				// A loaded appearance is treated as custom, so GenerateAppearance only refreshes its matrix
				// until a placeholder is assigned.
				isStandardAppearance = false;
			}
		}

		public string Title
		{
			get
			{
				// A missing /T reads as an empty string.
				return CosAnnotation.GetKeyValueAsString("/T", "");
			}

			set
			{
				// A null title removes /T from the dictionary.
				if (value != null)
				{
					CosAnnotation[PdfNames.T] = new PdfCosString(value);
				}
				else
				{
					CosAnnotation[PdfNames.T] = null;
				}
			}
		}

		public byte[] MoviePayload
		{
			get
			{
				byte[] moviePayload = null;

				if (renditionActionPerformer != null)
				{
					moviePayload = renditionActionPerformer.Rendition.MediaClipData.Data.EmbeddedFiles.File.Data;
				}

				return moviePayload;
			}

			set
			{
                // Null is rejected even when there is no rendition to store it in.
                if (value == null)
                {
                    throw new System.ArgumentNullException("MoviePayload", "MoviePayload cannot be null.");
                }

				if (renditionActionPerformer != null)
				{
					renditionActionPerformer.Rendition.MediaClipData.Data.EmbeddedFiles.File.Data = value;
				}
			}
		}

		public string MimeType
		{
			get
			{
				string mimeType = null;

				if (renditionActionPerformer != null)
				{
					mimeType = renditionActionPerformer.Rendition.MediaClipData.Data.EmbeddedFiles.File.MimeType;
				}

				return mimeType;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
				}

				if (renditionActionPerformer != null)
				{
					// The same type goes to the clip's content type and to the embedded file, so
					// both entries agree.
					renditionActionPerformer.Rendition.MediaClipData.ContentType = value;

					renditionActionPerformer.Rendition.MediaClipData.Data.EmbeddedFiles.File.MimeType = value;
				}
			}
		}

		public PdfFormXObject Placeholder
		{
			get { return this.placeholderFormXObject; }

			set
			{
				// Assigning the current placeholder again skips both the dictionary update and the
				// rebuild.
				if (this.placeholderFormXObject != value)
				{
					this.placeholderFormXObject = value;

					if (this.placeholderFormXObject != null)
					{
						PdfCosDictionary appCharacteristicsDictionary = CosAnnotation[PdfNames.MK] as PdfCosDictionary;

						if (appCharacteristicsDictionary == null)
						{
							appCharacteristicsDictionary = new PdfCosDictionary();

							CosAnnotation[PdfNames.MK] = appCharacteristicsDictionary;
						}

						// The form's content stream is stored under /MK /I, and /MK is created
						// first when absent.
						appCharacteristicsDictionary[PdfNames.I] = this.placeholderFormXObject.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary appCharacteristicsDictionary = CosAnnotation[PdfNames.MK] as PdfCosDictionary;

						if (appCharacteristicsDictionary != null)
						{
							appCharacteristicsDictionary[PdfNames.I] = null;

							// An /MK left empty is removed as well, so no empty dictionary stays
							// behind.
							if (appCharacteristicsDictionary.Count == 0)
							{
								CosAnnotation[PdfNames.MK] = null;
							}
						}
					}

					// Setting or clearing a placeholder switches back to a generated appearance,
					// which replaces a loaded custom one.
					isStandardAppearance = true;

					GenerateAppearance();
				}
			}
		}

		public bool ShowMoviePlayerUserInterface
		{
			get
			{
				bool play = false;

				if (renditionActionPerformer != null)
				{
					play = renditionActionPerformer.Rendition.ShowControls;
				}

				return play;
			}

			set
			{
				if (renditionActionPerformer != null)
				{
					renditionActionPerformer.Rendition.ShowControls = value;
				}
			}
		}

		public double Duration
		{
			get
			{
				// -1 is returned when there is no rendition to read a duration from.
				double duration = -1;

				if (renditionActionPerformer != null)
				{
					duration = renditionActionPerformer.Rendition.Duration;
				}

				return duration;
			}

			set
			{
				if (renditionActionPerformer != null)
				{
					renditionActionPerformer.Rendition.Duration = value;
				}
			}
		}

		// methods

		internal override void GenerateAppearance()
		{
			if (isStandardAppearance == true)
			{
				// The placeholder is drawn at (0, 0) with the appearance's own width and height,
				// e.g. 200 by 100 for a 200 by 100 rectangle.
				if (this.placeholderFormXObject != null)
				{
					// generate appearance

					double width = 0.0;

					double height = 0.0;

					// The size comes from StandardRectangle, else from VisualRectangle, else it is 0x0.
					if (this.StandardRectangle != null)
					{
						width = this.StandardRectangle.Width;

						height = this.StandardRectangle.Height;
					}
					else if (VisualRectangle != null)
					{
						width = this.VisualRectangle.Width;

						height = this.VisualRectangle.Height;
					}

					PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(width, height);

					appearance.Graphics.DrawFormXObject(this.placeholderFormXObject, 0, 0, appearance.Width, appearance.Height);

					this.NormalAppearance = appearance;
				}
				else
				{
					// Without a placeholder, the generated normal appearance is cleared.
					this.NormalAppearance = null;
				}
			}
			else
			{
				// A custom appearance keeps its content; only its /Matrix is replaced with the
				// current rotation matrix.
				PdfCosArray matrix = GetRotationMatrix();

				this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			}
		}

		public string MovieFile
		{
			get
			{
				string movieFile = "";

				if (renditionActionPerformer != null)
				{
					movieFile = renditionActionPerformer.Rendition.MediaClipData.Data.FileName;
				}

				return movieFile;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("MovieFile", "MovieFile cannot be null or empty.");
				}

				if (renditionActionPerformer != null)
				{
					// The same path becomes the file specification's file name, the rendition name
					// and the clip name.
					string movieFilePath = value;

					renditionActionPerformer.Rendition.MediaClipData.Data.FileName = movieFilePath;

					renditionActionPerformer.Rendition.Name = movieFilePath;

					renditionActionPerformer.Rendition.MediaClipData.Name = movieFilePath;
				}
			}
		}
	}
}
