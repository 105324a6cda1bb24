using System;
using System.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents annotation that specifies a region of a page upon which media clips may be played.
	/// </summary>
	public class PdfScreenAnnotation : PdfAnnotation
	{
		private PdfHyperlinkStartPageTrigger _actionTrigger;
		private PdfFormXObject _appearancePlaceholder;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfScreenAnnotation"/> class.
		/// </summary>
		public PdfScreenAnnotation()
		{
			CosObject[PdfNames.Subtype] = PdfNames.Screen;

			annotationType = PdfAnnotationType.Screen;

			// Builds the whole chain of rendition action, rendition, clip, data media and embedded
			// file up front, so the movie properties can reach each link without null checks on a
			// new annotation.
			_actionTrigger = new PdfHyperlinkStartPageTrigger();
			_actionTrigger.UpdateOptions = this;

			_actionTrigger.BatchBuildTreeNode = new PdfMediaRenditionAction();
			_actionTrigger.BatchBuildTreeNode.EditAspect = new PdfMediaRendition();
			_actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin = new PdfMediaClip();
			_actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.DeleteAddin = new PdfExternalDataMedia();
			_actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.DeleteAddin.ResolveServer = new PdfMediaEmbeddedFile();

			// The action dictionary is attached under A so the chain built above is written with
			// the annotation.
			CosObject[PdfNames.A] = _actionTrigger.CosAction;
		}

		internal PdfScreenAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary, true)
		{
			var cosAction = cosDictionary[PdfNames.A] as PdfCosDictionary;

			if (cosAction != null)
			{
				// When loaded from a dictionary without an A entry the trigger stays null, and
				// every movie property below then reads its default and ignores writes.
				_actionTrigger = new PdfHyperlinkStartPageTrigger(cosAction);
				_actionTrigger.UpdateOptions = this;
			}

			var cosAppearanceCharacteristics = cosDictionary[PdfNames.MK] as PdfCosDictionary;

			if (cosAppearanceCharacteristics != null)
			{
				var playerAppearanceIconStream = cosAppearanceCharacteristics[PdfNames.I] as PdfCosStream;

				if (playerAppearanceIconStream != null)
				{
					_appearancePlaceholder = new PdfFormXObject(playerAppearanceIconStream);
				}
			}

			// An appearance already present in the loaded dictionary is kept as-is instead of
			// being regenerated from the placeholder.
			if (appearance != null)
			{
				hasStandardAppearance = false;
			}
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public string Title
		{
			get
			{
				// A missing title reads as an empty string rather than null.
				return CosObject.ReplaceContext(PdfNames.T, "") as string;
			}
			set
			{
				if (value != null)
				{
					CosObject[PdfNames.T] = new PdfCosString(value);
				}
				else
				{
					CosObject[PdfNames.T] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the movie payload.
		/// </summary>
		/// <value>
		/// The movie payload.
		/// </value>
		/// <exception cref="System.ArgumentNullException">MoviePayload</exception>
		public byte[] MoviePayload
		{
			get
			{
				byte[] moviePayload = null;

				if (_actionTrigger != null)
				{
					moviePayload = _actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.DeleteAddin.ResolveServer.DisconnectForm;
				}

				return moviePayload;
			}
			set
			{
				if (value == null)
				{
					// Only null is rejected; an empty array is accepted and stored.
					throw new ArgumentNullException("MoviePayload", "Movie payload cannot be null.");
				}

				if (_actionTrigger != null)
				{
					_actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.DeleteAddin.ResolveServer.DisconnectForm = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the movie file.
		/// </summary>
		/// <value>
		/// The name of the movie file.
		/// </value>
		/// <exception cref="System.ArgumentNullException">MovieFile</exception>
		public string MovieFile
		{
			get
			{
				var result = "";

				if (_actionTrigger != null)
				{
					// Reads the name from the clip level only, although the setter writes it to
					// three levels.
					result = _actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.ResolveServer as string;
				}

				return result;
			}
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("MovieFile", "Movie file name cannot be null or empty.");
				}

				if (_actionTrigger != null)
				{
					// Only the file name part is stored, so "movies/intro.mp4" is kept as
					// "intro.mp4".
					var fileName = System.IO.Path.GetFileName(value);

					_actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.ResolveServer = fileName;
					_actionTrigger.BatchBuildTreeNode.ResolveServer = fileName;
					_actionTrigger.BatchBuildTreeNode.EditAspect.ResolveServer = fileName;
				}
			}
		}

		/// <summary>
		/// Gets or sets the movie file MIME type.
		/// </summary>
		/// <value>
		/// The MIME type.
		/// </value>
		/// <exception cref="System.ArgumentNullException">MimeType</exception>
		public string MimeType
		{
			get
			{
				string mimeType = null;

				if (_actionTrigger != null)
				{
					mimeType = _actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.DeleteAddin.ResolveServer.ResolveServer as string;
				}

				return mimeType;
			}
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("MimeType", "Movie MimeType cannot be null or empty");
				}

				if (_actionTrigger != null)
				{
					// The MIME type is written at two levels of the chain; the getter reads only
					// the embedded-file one, so both must be set together.
					_actionTrigger.BatchBuildTreeNode.EditAspect.EditAspect = value;
					_actionTrigger.BatchBuildTreeNode.EditAspect.DeleteAddin.DeleteAddin.ResolveServer.ResolveServer = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the placeholder displayed before the media is played.
		/// </summary>
		/// <value>
		/// The placeholder.
		/// </value>
		public PdfFormXObject Placeholder
		{
			get
			{
				return _appearancePlaceholder;
			}
			set
			{
				if (_appearancePlaceholder != value)
				{
					_appearancePlaceholder = value;

					if (_appearancePlaceholder != null)
					{
						var contentAppearance = CosObject[PdfNames.MK] as PdfCosDictionary;

						if (contentAppearance == null)
						{
							contentAppearance = new PdfCosDictionary();
							CosObject[PdfNames.MK] = contentAppearance;
						}

						contentAppearance[PdfNames.I] = _appearancePlaceholder.ContentStreamContainer;
					}
					else
					{
						var cosAppearanceCharacteristics = CosObject[PdfNames.MK] as PdfCosDictionary;

						if (cosAppearanceCharacteristics != null)
						{
							cosAppearanceCharacteristics[PdfNames.I] = null;

							// MK is removed once it is left empty, so clearing the placeholder
							// does not leave an empty dictionary behind.
							if (cosAppearanceCharacteristics.Count == 0)
							{
								CosObject[PdfNames.MK] = null;
							}
						}
					}

					// Any placeholder change switches back to the generated appearance and
					// rebuilds it at once, discarding an appearance that came from the loaded
					// file.
					hasStandardAppearance = true;
					UpdateAssistant(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether show movie player user interface.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if show movie player user interface; otherwise, <c>false</c>.
		/// </value>
		public bool ShowMoviePlayerUserInterface
		{
			get
			{
				bool showUserInterface = false;

				if (_actionTrigger != null)
				{
					showUserInterface = _actionTrigger.BatchBuildTreeNode.DeleteAddin;
				}

				return showUserInterface;
			}
			set
			{
				if (_actionTrigger != null)
				{
					_actionTrigger.BatchBuildTreeNode.DeleteAddin = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the duration in seconds that the sound or movie should be played.
		/// </summary>
		/// <value>
		/// The duration in seconds.
		/// </value>
		public double Duration
		{
			get
			{
				// -1 is returned when there is no action to hold a duration.
				double duration = -1;

				if (_actionTrigger != null)
				{
					duration = _actionTrigger.BatchBuildTreeNode.BuildPage;
				}

				return duration;
			}
			set
			{
				if (_actionTrigger != null)
				{
					_actionTrigger.BatchBuildTreeNode.BuildPage = value;
				}
			}
		}
		internal override void UpdateAssistant(bool forceUpdate)
		{
			if (hasStandardAppearance == true)
			{
				if (_appearancePlaceholder != null)
				{
					var width = 0.0;
					var height = 0.0;

					// Size comes from InsertOptions first and falls back to the visible rectangle;
					// with neither, the appearance is built at zero width and height.
					if (InsertOptions != null)
					{
						width = InsertOptions.Width;
						height = InsertOptions.Height;
					}
					else if (VisualRectangle != null)
					{
						width = VisualRectangle.Width;
						height = VisualRectangle.Height;
					}

					var appearance = new PdfAnnotationAppearance(width, height);

					// The placeholder is stretched to fill the whole appearance box, so its aspect
					// ratio is not kept.
					appearance.Graphics.DrawFormXObject(_appearancePlaceholder, 0, 0, appearance.Width, appearance.Height);

					NormalAppearance = appearance;
				}
				else
				{
					// With no placeholder the generated appearance is dropped entirely.
					NormalAppearance = null;
				}
			}
			else
			{
				// For an appearance taken from the file, only its Matrix entry is refreshed and
				// its content is left untouched.
				var matrix = TestForm();

				appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			}
		}
	}
}
