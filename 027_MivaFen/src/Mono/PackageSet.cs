/*
 * Base for a piece of text bound to a font, with a DatabaseLayout tag and a text direction that
 * starts as left-to-right. Its virtual hooks do nothing by default and return zero, null or false,
 * so subclasses override the ones they support. ExitActivity picks the subclass from the font.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class PackageSet
	{
		protected DatabaseLayout handlerID;
		protected PdfTextDirection nodeID;
		protected string lastCaption;
		protected PdfFont optionsLength;

		protected PackageSet(string text, PdfFont font)
		{
			this.lastCaption = text;
			this.optionsLength = font;
			this.nodeID = PdfTextDirection.LeftToRight;
		}

		internal DatabaseLayout ResolveActivity
		{
			get
			{
				return this.handlerID;
			}
			set
			{
				this.handlerID = value;
			}
		}

		internal bool UncheckGroup
		{
			get
			{
				// True for tokens tagged ServerOperation, as OptionsToken tags spaces, or tagged
				// firstNode.
				return this.handlerID == DatabaseLayout.ServerOperation || this.handlerID == DatabaseLayout.firstNode;
			}
		}

		internal PdfTextDirection FindPlugin
		{
			get
			{
				return this.nodeID;
			}
			set
			{
				this.nodeID = value;
			}
		}

		internal string DisableDevice
		{
			get
			{
				return this.lastCaption;
			}
		}

		internal PdfFont NavigateLine
		{
			get
			{
				return this.optionsLength;
			}
		}

		internal virtual void DisposeMethod(char[] trimChars)
		{

		}

		internal virtual void SelectTreeNode(char[] trimChars)
		{

		}

		internal virtual double UncheckNode(bool flag)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection DeleteNode(PdfStringLayoutOptions layoutOptions)
		{
			return null;
		}

		internal virtual bool CloneTextFile(System.IO.Stream stream, byte[] startBytes, byte[] endBytes, double spacing)
		{
			return false;
		}

		internal virtual List<PackageSet> DisconnectFile()
		{
			return null;
		}

		internal static PackageSet ExitActivity(string text, PdfFont font, PdfTextDirection direction)
		{
			// Checked first because the branch below reads a property of the font.
			if(font == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(81518));
			}

			// The choice depends only on the font's SortBuilder flag. The direction reaches only
			// PaneContext; an OptionsToken keeps left-to-right.
			if(PackageSet.CloneReference(text, font))
			{
				return new PaneContext(text, font, direction);
			}
			return new OptionsToken(text, font);
		}

		internal static bool CloneReference(string text, PdfFont font)
		{
			return font.SortBuilder;
		}

		public override string ToString()
		{
			return this.DisableDevice;
		}
	}
}
