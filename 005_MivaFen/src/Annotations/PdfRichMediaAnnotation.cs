/*
 * Models a rich media annotation on top of its OrderMenu entries. The public constructor creates
 * new content and settings objects and stores their ResolveServer values under RichMediaContent
 * and RichMediaSettings. The internal constructor wraps a parsed dictionary, reading settings,
 * content and the MK icon stream when present. Property setters keep the wrapper fields and the
 * OrderMenu entries in step, creating settings or content when first needed. Setting Placeholder
 * switches the annotation to a generated appearance, which UpdateAssistant draws; a parsed
 * appearance only has its Matrix rebuilt.
 */
namespace MivaFen.Annotations
{
	using MivaFen.Graphics;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System;
	
	public class PdfRichMediaAnnotation : PdfAnnotation
	{
		private PdfRichMediaContent content;
		private PdfFormXObject placeholder;
		private PdfRichMediaSettings settings;
		public PdfRichMediaAnnotation()
		{
			OrderMenu[PdfNames.Subtype] = PdfNames.RichMedia;
			annotationType = PdfAnnotationType.RichMedia;
			content = new PdfRichMediaContent();
			OrderMenu[PdfNames.RichMediaContent] = content.ResolveServer;
			settings = new PdfRichMediaSettings();
			OrderMenu[PdfNames.RichMediaSettings] = settings.ResolveServer;
		}
		
		/// <summary>
		/// After this constructor, settings is never null, but content stays null when the
		/// dictionary has no RichMediaContent entry.
		/// </summary>
		internal PdfRichMediaAnnotation(PdfCosDictionary dictionary) : base(dictionary, true)
		{
			annotationType = PdfAnnotationType.RichMedia;
			PdfCosDictionary settingsDictionary = OrderMenu[PdfNames.RichMediaSettings] as PdfCosDictionary;
			if(settingsDictionary != null)
			{
				settings = new PdfRichMediaSettings(settingsDictionary);
			}
			else
			{
				settings = new PdfRichMediaSettings();
				OrderMenu[PdfNames.RichMediaSettings] = settings.ResolveServer;
			}
			PdfCosDictionary contentDictionary = OrderMenu[PdfNames.RichMediaContent] as PdfCosDictionary;
			if(contentDictionary != null)
			{
				content = new PdfRichMediaContent(contentDictionary);
			}
			// An icon stream under MK/I becomes the placeholder form, so a reopened file shows the
			// same Placeholder.
			PdfCosDictionary mkDictionary = OrderMenu[PdfNames.MK] as PdfCosDictionary;
			if(mkDictionary != null)
			{
				PdfCosStream iconStream = mkDictionary[PdfNames.I] as PdfCosStream;
				if(iconStream != null)
				{
					placeholder = new PdfFormXObject(iconStream);
				}
			}
			// A parsed appearance is kept as it is, so UpdateAssistant only rewrites its Matrix
			// instead of redrawing the placeholder.
			if(appearance != null)
			{
				hasStandardAppearance = false;
			}
		}
		
		public PdfRichMediaSettings Settings
		{
			get
			{
				return settings;
			}
			internal set
			{
				settings = value;
				// Assigning null also clears the RichMediaSettings entry, so the dictionary never
				// points at a stale settings object.
				OrderMenu[PdfNames.RichMediaSettings] = settings == null ? null : settings.ResolveServer;
			}
		}
		
		public PdfRichMediaContent RichMediaContent
		{
			get
			{
				return content;
			}
			// Unlike Settings, this setter does not update the RichMediaContent entry in
			// OrderMenu.
			internal set
			{
				content = value;
			}
		}
		
		public byte[] FlashPayload
		{
			get
			{
				// Only the first asset is read; null is returned when any object along the chain
				// is missing.
				byte[] payload = null;
				if(content != null)
				{
					if(content.Assets != null)
					{
						if(content.Assets.Count > 0)
						{
							if(content.Assets[0].NavigateProcess != null && content.Assets[0].NavigateProcess.DeleteAddin != null)
							{
								payload = content.Assets[0].NavigateProcess.DeleteAddin.ResolveServer.DisconnectForm;
							}
						}
					}
				}
				return payload;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636016), MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636041));
				}
				// Content is created on first use and registered in OrderMenu, so a payload can be
				// set on a parsed annotation that had none.
				if(content == null)
				{
					content = new PdfRichMediaContent();
					OrderMenu[PdfNames.RichMediaContent] = content.ResolveServer;
				}
				PdfRichMediaAsset asset = new PdfRichMediaAsset(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636108), value);
				// The new asset becomes asset 0, either in a new collection or in place of the
				// existing first asset.
				if(content.Assets == null || content.Assets.Count == 0)
				{
					content.Assets = new PdfRichMediaAssetCollection();
					content.Assets.Add(asset);
				}
				else
				{
					content.Assets[0] = new PdfRichMediaAsset(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636108), value);
				}
				// Configuration 0 gets an instance whose Asset is the first asset, linking the
				// payload to a configuration.
				content.Configurations.Add(new PdfRichMediaConfiguration());
				content.Configurations[0].Instances.Add(new PdfRichMediaInstance());
				content.Configurations[0].Instances[0].Asset = content.Assets[0];
			}
		}
		
		public string FlashFile
		{
			get
			{
				// Returns an empty string, not null, when no first asset with a payload exists.
				string fileName = "";
				if(content != null)
				{
					if(content.Assets != null)
					{
						if(content.Assets.Count > 0)
						{
							if(content.Assets[0].NavigateProcess != null)
							{
								if(content.Assets[0].NavigateProcess.DeleteAddin != null)
								{
									fileName = content.Assets[0].NavigateProcess.ResolveServer;
								}
							}
						}
					}
				}
				return fileName;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636127), MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(636146));
				}
				// This setter expects FlashPayload to have been set first so Assets[0] exists.
				// Only the file-name part is stored, e.g. "/media/clip.swf" becomes "clip.swf".
				content.Assets[0].NavigateProcess.ResolveServer = System.IO.Path.GetFileName(value);
				content.Assets[0].AssetName = System.IO.Path.GetFileName(value);
			}
		}
		
		public PdfRichMediaActivationCondition ActivationCondition
		{
			get
			{
				// With no settings or no MediaActivation, the getter reports ExplicitActivation.
				PdfRichMediaActivationCondition condition = PdfRichMediaActivationCondition.ExplicitActivation;
				if(settings != null)
				{
					if(settings.MediaActivation != null)
					{
						condition = settings.MediaActivation.ActivationCondition;
					}
				}
				return condition;
			}
			set
			{
				if(settings == null)
				{
					settings = new PdfRichMediaSettings();
					OrderMenu[PdfNames.RichMediaSettings] = settings.ResolveServer;
				}
				settings.MediaActivation.ActivationCondition = value;
			}
		}
		
		public PdfRichMediaDeactivationCondition DeactivationCondition
		{
			get
			{
				PdfRichMediaDeactivationCondition condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;
				if(settings != null)
				{
					condition = settings.MediaDeactivation.DeactivationCondition;
				}
				return condition;
			}
			set
			{
				if(settings == null)
				{
					settings = new PdfRichMediaSettings();
					OrderMenu[PdfNames.RichMediaSettings] = settings.ResolveServer;
				}
				settings.MediaDeactivation.DeactivationCondition = value;
			}
		}
		
		public PdfFormXObject Placeholder
		{
			get
			{
				return placeholder;
			}
			set
			{
				// Assigning the same form does nothing; any real change switches to the standard
				// appearance and regenerates it.
				if(placeholder != value)
				{
					placeholder = value;
					if(placeholder != null)
					{
						PdfCosDictionary mkDictionary = OrderMenu[PdfNames.MK] as PdfCosDictionary;
						if(mkDictionary == null)
						{
							mkDictionary = new PdfCosDictionary();
							OrderMenu[PdfNames.MK] = mkDictionary;
						}
						mkDictionary[PdfNames.I] = placeholder.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary mkDictionary = OrderMenu[PdfNames.MK] as PdfCosDictionary;
						if(mkDictionary != null)
						{
							mkDictionary[PdfNames.I] = null;
							if(mkDictionary.Count == 0)
							{
								OrderMenu[PdfNames.MK] = null;
							}
						}
					}
					hasStandardAppearance = true;
					UpdateAssistant(true);
				}
			}
		}
		
		/// <summary>
		/// Draws the placeholder into a new normal appearance when the standard appearance is used;
		/// otherwise only the parsed appearance's Matrix is replaced with the array from TestForm.
		/// </summary>
		internal override void UpdateAssistant(bool force)
		{
			if(hasStandardAppearance)
			{
				if(placeholder != null)
				{
					double width = 0;
					double height = 0;
					// Size comes from InsertOptions first, then VisualRectangle, and stays 0 by 0
					// when neither is set.
					if(InsertOptions != null)
					{
						width = InsertOptions.Width;
						height = InsertOptions.Height;
					}
					else if(VisualRectangle != null)
					{
						width = VisualRectangle.Width;
						height = VisualRectangle.Height;
					}
					PdfAnnotationAppearance normal = new PdfAnnotationAppearance(width, height);
					// The placeholder is scaled to fill the appearance, e.g. a 200 by 100
					// annotation draws the form across the full 200 by 100 box.
					normal.Graphics.DrawFormXObject(placeholder, 0, 0, normal.Width, normal.Height);
					NormalAppearance = normal;
				}
				else
				{
					NormalAppearance = null;
				}
			}
			else
			{
				PdfCosArray matrix = TestForm();
				appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			}
		}
	}
}
