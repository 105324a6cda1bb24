/*
 * A DialogManager that passes encoding tables, glyph names, char codes and glyph building to a
 * SelectionInvoker created by SelectServer. SelectServer must run first, since baseFont is null
 * until then.
 */
using UIKit;
using CoreGraphics;
using Foundation;
using MivaFen.Services;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class FormAttribute:DialogManager
	{
		SelectionInvoker
		baseFont;

		public FormAttribute()
		{}

		internal override OtfEncodingRecordTable[] DeleteQueue
		{
			get
			{
				return baseFont.DeleteQueue;
			}
		}

		internal override string[] TestMemory
		{
			get
			{
				return baseFont.TestMemory;
			}

			set
			{
				baseFont.TestMemory = value;
			}
		}

		/// <summary>
		/// Each call replaces the wrapped font and substitutes one fixed font name for another. It
		/// also resets TestMemory to 256 null entries and copies pathLength and outputInstance from
		/// the new font.
		/// </summary>
		internal void SelectServer(string fontName)
		{
			baseFont =
				new SelectionInvoker();

			if (fontName ==
				AddinLayout.EditConnection(44615))
			{
				baseFont.SelectServer(
					AddinLayout.EditConnection(44646));
			}
			else
			{
				baseFont.SelectServer(
					fontName);
			}

			baseFont.TestMemory =
				new string[256];

			pathLength =
				baseFont.ConnectTemplate;

			outputInstance =
				baseFont.EnableCondition;
		}

		internal StreamLayout ResolveMemory()
		{
			return null;
		}

		internal TextFileResolver CleanDeployment
		{
			get{ return TextFileResolver.activeLock; }
		}

		internal override int UpdateResource(string glyphName)
		{
			return baseFont.UpdateResource(glyphName);
		}

		internal override int GenerateRegistry(int charCode)
		{
			return baseFont.GenerateRegistry(charCode);
		}

		/// <summary>
		/// A new PaneCollection over the wrapped font is built for every glyph request.
		/// </summary>
		protected override GlyphDefinition ExitPackage(int glyphIndex,
			double fontSize, ExtensibleGraphicPath path)
		{
			PaneCollection
			glyphBuilder = new
				PaneCollection(baseFont);

			return glyphBuilder.EditConnection(glyphIndex, path);
		}
	}
}
