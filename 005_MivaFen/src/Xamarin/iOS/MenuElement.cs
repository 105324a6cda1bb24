/*
 * Base text element holding a string, its font, its kind (word, space or line break) and a
 * direction that starts as left-to-right. Its virtual members return neutral results (no-op trims,
 * zero width, null layout, false) for subclasses to override. ResolveRemove is the factory: it
 * picks the subclass from the font alone and passes the direction only to TeltanexSet.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics;
	using System.IO;

	internal class MenuElement
	{
		protected BuilderSerializer mFindReference;
		protected PdfTextDirection mTextDirection;

		protected string mSearchQuery;
		protected PdfFont mSplitLine;
		protected MenuElement(string pText, PdfFont pFont)
		{

			mSearchQuery = pText;
			mSplitLine = pFont;
			mTextDirection = PdfTextDirection.LeftToRight;
		}

		internal BuilderSerializer FindReference
		{
			get
			{
				return mFindReference;
			}
			set
			{
				mFindReference = value;
			}
		}
		/// <summary>
		/// True for spaces and line breaks; layout and justification use this to treat an element
		/// as whitespace instead of a word.
		/// </summary>
		internal bool BatchBuildAction
		{
			get
			{
				return mFindReference == BuilderSerializer.Space || mFindReference == BuilderSerializer.LineBreak;
			}
		}
		internal PdfTextDirection ResolveReference
		{
			get
			{
				return mTextDirection;
			}
			set
			{
				mTextDirection = value;
			}
		}
		internal string DetachQueue
		{
			get
			{
				return mSearchQuery;
			}
		}
		internal PdfFont SplitLine
		{
			get
			{
				return mSplitLine;
			}
		}
		internal virtual void FindClient(char[] pTrimChars)
		{

		}
		internal virtual void OpenAddin(char[] pTrimChars)
		{
		}

		/// <summary>
		/// The base width is 0, so an element that does not override this adds nothing to line
		/// widths.
		/// </summary>
		internal virtual double EnableForm(bool pRTLDirection)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection NavigateNode(PdfStringLayoutOptions pLayoutOptions)
		{
			return null;
		}

		internal virtual bool CheckActivator(Stream stream, byte[] pFontIndex, byte[] pGlyphIds, double pExtraSpacing)
		{
			return false;
		}

		internal virtual List<MenuElement> LoadDialog()
		{
			return null;
		}

		internal static MenuElement ResolveRemove(string pText, PdfFont pFont, PdfTextDirection pTextDirection)
		{
			// Checked first because EnableAction reads a property of the font.
			if (pFont == null)
			{
				throw new ArgumentNullException("MivaFen.iOS.PdfFont");
			}

			if (EnableAction(pText, pFont))
			{
				return new TeltanexSet(pText, pFont, pTextDirection);
			}
			else
			{
				return new ServerTree(pText, pFont);
			}
		}

		internal static bool EnableAction(string pText, PdfFont pFont)
		{
			// Only the font's EditDevice flag decides; the text argument is not consulted.
			return pFont.EditDevice;
		}

		public override string ToString()
		{
			return DetachQueue;
		}

	}
}
