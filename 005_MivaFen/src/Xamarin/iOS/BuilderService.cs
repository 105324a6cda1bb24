/*
 * Groups a list of text elements (words, spaces and line breaks) and measures, trims, lays out and
 * writes them as text lines. The text direction passed in picks both the line type and the
 * enumerator: left-to-right uses ActivityDictionary with elements in list order, and anything else
 * uses MenuStream with a reversed enumerator that keeps runs of left-to-right elements in their
 * own order. FindClient wraps elements into lines against a width, and OpenAddin puts them all on
 * one line. NavigateNode writes the text state from the first element's font, then EnableForm
 * hands every element to a SolutionList, which writes them to the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics;
	using System.IO;

	internal class BuilderService : ReferenceEditor
	{
		/// <summary>
		/// Shared with the caller: BatchBuildAction appends to it and the trim methods remove from
		/// it, so every change shows in the list that was passed in.
		/// </summary>
		private List<MenuElement> mElementList;

		internal BuilderService(List<MenuElement> pElementList, PdfTextDirection pTextDirection)
			: base("", null)
		{
			mElementList = pElementList;
			// Stored in the base field and read by FindClient and OpenAddin to choose the line
			// type and the enumeration order.
			sessionCount = pTextDirection;
		}
		internal List<MenuElement> ResolveReference
		{
			get
			{
				return mElementList;
			}
		}

		internal override void BatchBuildAction(MenuElement pElement)
		{
			mElementList.Add(pElement);
		}
		internal override void EnableToolbar(char[] pTrimChars)
		{
			// Removes elements from the front while they are spaces or line breaks and stops at
			// the first word, so a list holding only whitespace ends up empty.
			while (mElementList.Count > 0) 
			{
				if (mElementList[0].FindReference == BuilderSerializer.Space || mElementList[0].FindReference == BuilderSerializer.LineBreak)
				{
					mElementList.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
		}
		internal override void DisposeDialog(char[] pTrimChars)
		{
			// Same as EnableToolbar but from the end: trailing spaces and line breaks are dropped
			// until the last element is a word.
			while(mElementList.Count > 0)
			{
				if (mElementList[mElementList.Count - 1].FindReference == BuilderSerializer.Space || mElementList[mElementList.Count - 1].FindReference == BuilderSerializer.LineBreak)
				{
					mElementList.RemoveAt(mElementList.Count-1);
				}
				else
				{
					break;
				}
			}
		}

		internal override double LoadDialog(double[] pPositionOffset, bool pRTLDirection)
		{
			double x = 0;
			int y = 0;

			while (y < mElementList.Count)
			{
				// Total width is the plain sum of every element's width, whitespace included; an
				// empty list gives 0.
				x = x + mElementList[y++].EnableForm(pRTLDirection);
			}

			return x;
		}

		internal override PdfTextLineCollection FindClient(PdfStringLayoutOptions pLayoutOptions)
		{
			List<PdfTextLine> result = new List<PdfTextLine>();
			SolutionList strList;

			SolutionDesigner mElemEnum;
			
			if (sessionCount == PdfTextDirection.LeftToRight)
			{
				strList = new ActivityDictionary();
				mElemEnum = new BuilderService.IconScope(mElementList);
			}
			else
			{
				strList = new MenuStream();
				mElemEnum = new BuilderService.FunctionCollection(mElementList);
			}

			result.Add(strList);

			double x = pLayoutOptions.Width;

			bool empty = true;

			MenuElement strElement;

			// x holds the width still free on the current line; it starts at pLayoutOptions.Width
			// and resets whenever a new line is started.
			while ((strElement = mElemEnum.UncheckTemplate()) != null)
			{
				double w = strElement.EnableForm(true);

				// Spaces and line breaks are always added to the current line, even past the
				// width, so whitespace never forces a wrap; a line break then closes the line.
				if (strElement.BatchBuildAction)
				{
					empty = false;

					strList.NavigateNode(strElement);

					x -= w;

					if (strElement.FindReference == BuilderSerializer.LineBreak)
					{
						// The current line supplies the next line object, and the new line is
						// added to the result before any element goes into it.
						strList = strList.EnableForm();
						result.Add(strList);
						x = pLayoutOptions.Width;
						empty = true;
					}
				}
				else
				{
					// A word wraps only when it is wider than the space left and the line already
					// holds something, so a word wider than the whole width still gets a line of
					// its own. With a width of 100, words of 60 and 50 give x = 40 after the
					// first; 50 > 40 starts a new line, and x becomes 100 - 50 = 50.
					if (w > x && empty == false)
					{
						strList = strList.EnableForm();
						result.Add(strList);

						x = pLayoutOptions.Width;
					}

					strList.NavigateNode(strElement);

					x -= w;

					empty = false;
				}

			}
			return new PdfTextLineCollection(result);
		}

		internal override PdfTextLine OpenAddin()
		{
			SolutionList strList;

			SolutionDesigner mElemEnum;

			if (sessionCount == PdfTextDirection.LeftToRight)
			{
				strList = new ActivityDictionary();
				mElemEnum = new BuilderService.IconScope(mElementList);
			}
			else
			{
				strList = new MenuStream();
				mElemEnum = new BuilderService.FunctionCollection(mElementList);
			}

			MenuElement strElement;

			// Puts every element on a single line in enumeration order, with no width check and no
			// wrapping.
			while ((strElement = mElemEnum.UncheckTemplate()) != null)
			{
				strList.NavigateNode(strElement);
			}

			return strList;
		}

		internal override bool EnableForm(Stream stream, byte[] fontIndex, byte[] pGlyphIds, double pExtraSpacing)
		{
			// A plain SolutionList keeps the elements in list order and writes them with the given
			// extra spacing; the result is always false.
			SolutionList mElemCollection = new SolutionList();

			for (int i = 0; i < mElementList.Count; i++)
			{
				mElemCollection.NavigateNode(mElementList[i]);
			}

			mElemCollection.OpenAddin(stream, fontIndex, pGlyphIds, pExtraSpacing);

			return false;
		}

		internal override void NavigateNode(Stream stream, byte[] fontIndex, byte[] pGlyphIds, string pEditorText, PdfTextRenderingMode pRenderingMode, double pTextScaling, double[] pMatrix, double pOriginX, double pOriginY)
		{
			// Takes character spacing, horizontal scaling and size from the first element's font,
			// so the list must hold at least one element.
			SymbolManager.FormatSelection(stream, (int)pRenderingMode, mElementList[0].SplitLine.CharacterSpacing, mElementList[0].SplitLine.HorizontalScaling, pTextScaling, pOriginX, pOriginY);
			SymbolManager.NavigateDrive(stream, pEditorText, mElementList[0].SplitLine.Size);

			EnableForm(stream, fontIndex, pGlyphIds, 0);

			SymbolManager.HideActivity(stream);
		}

		/// <summary>
		/// Forward cursor over a list: each UncheckTemplate call returns the next element and
		/// returns null once the list is exhausted.
		/// </summary>
		private class SolutionDesigner
		{
			protected List<MenuElement> mElementList;
			protected int mElementCounter;
			internal SolutionDesigner(List<MenuElement> pElementList)
			{
				mElementList = pElementList;
				mElementCounter = 0;
			}
			
			internal virtual MenuElement UncheckTemplate()
			{
				MenuElement handle = null;

				if (mElementCounter < mElementList.Count)
				{
					handle = mElementList[mElementCounter];
					mElementCounter++;
				}

				return handle; 
			}
		}

		/// <summary>
		/// Walks the shared list in its original order.
		/// </summary>
		private class IconScope : SolutionDesigner
		{
			internal IconScope(List<MenuElement> pElementList)
				: base(pElementList)
			{
				
			}

		}

		private class FunctionCollection : SolutionDesigner
		{
			internal FunctionCollection(List<MenuElement> pElementList)
				: base(pElementList)
			{

				// Copies the list before reversing it, so the reordering never touches the
				// caller's list.
				mElementList = new List<MenuElement>();
				mElementList.AddRange(pElementList);

				mElementList.Reverse();

				int i = 0;

				while (i < mElementList.Count)
				{
					// After the full reversal, each run of left-to-right elements is reversed
					// back. [L1, L2, R1, L3] becomes [L3, R1, L2, L1], and then the run L2, L1
					// becomes L1, L2, giving [L3, R1, L1, L2].
					if (mElementList[i].ResolveReference == PdfTextDirection.LeftToRight)
					{
						int j = i + 1;

						while (j < mElementList.Count && mElementList[j].ResolveReference == PdfTextDirection.LeftToRight)
						{
							j++;
						}
						int c = j - i;

						if (c > 1)
						{
							mElementList.Reverse(i, c);
						}

						// Moves i to the end of the run; the i++ below then steps past it.
						i = i + c - 1;
					}

					i++;
				}
			}

		}


	}
}
