/*
 * Base for measured and laid-out text, holding a string, a font and a direction that starts as
 * LeftToRight. Its hooks do nothing or return 0, false or null, so the behaviour comes from
 * subclasses. UpdateGroup is the factory that the text engine calls before measuring or wrapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class TextFileOptions
	{
		protected PdfTextDirection nodeInitialized;
		protected string nextData;
		protected PdfFont childId;

		protected TextFileOptions(string s, PdfFont font)
		{

			nextData = s;
			childId = font;
			nodeInitialized = PdfTextDirection.LeftToRight;
		}

		internal PdfTextDirection DisconnectPartition
		{
			get { return nodeInitialized; }
			set { nodeInitialized = value; }
		}

		internal string CloseMenuItem
		{
			get { return nextData; }
		}

		internal PdfFont BuildFile
		{
			get { return childId; }
		}

		internal virtual void EditAspect(char[] m)
		{
		}

        internal virtual void DeleteAddin(char[] m)
		{
		}

        internal virtual void BuildPage(TextFileQueue node)
		{
		}

		internal double SplitBookmark()
		{
			return SplitBookmark(null, true);
		}

		internal virtual double SplitBookmark(double[] dp, bool r)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection ReplaceFile(PdfStringLayoutOptions stringLayoutOptions)
		{
			return null;
		}

		internal virtual PdfTextLine BatchBuildTreeNode()
		{
			return null;
		}

		internal virtual bool UpdateOptions(Stream contentStream, byte[] colorHex, byte[] chunkBuffer, double wordSpacing)
		{
			return false;
		}

		internal virtual void DisableDrive(Stream contentStream, byte[] colorHex, byte[] chunkBuffer, string fontResource, Graphics.Text.PdfTextRenderingMode renderingMode, double fillWS, double[] dp, double hScaling, double size)
		{
		}

		/// <summary>
		/// A null font throws before the string is examined. When TextFileQueue.FreeAddin accepts
		/// the string and font, StoreTree shapes the string and its words go to an ActionSet with
		/// the requested direction; otherwise a FormCollection receives the string and font, and
		/// the direction is not passed on.
		/// </summary>
		internal static TextFileOptions UpdateGroup(string s, PdfFont font, PdfTextDirection direction)
		{
			if (font == null)
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(82284));

			if (TextFileQueue.FreeAddin(s, font))
			{
				StoreTree k = new StoreTree(s, font, direction);
				List<TextFileQueue> ol = k.SplitBookmark();
				return new ActionSet(ol, direction);
			}
			else
			{
				return new FormCollection(s, font);
			}
		}
	}
}
