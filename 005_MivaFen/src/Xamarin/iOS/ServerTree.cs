/*
 * Word-level text element for fonts whose EditDevice flag is off. It measures text with the font's
 * OpenView, wraps it into lines through AddinFactory.EnableToolbar, encodes it with the font and
 * writes the bytes through SymbolManager.CloseView. LoadDialog splits the text into separate word,
 * space and line-break elements that share this font.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics;
	using System.IO;

	internal class ServerTree : MenuElement
	{
		internal ServerTree(string pText, PdfFont pFont)
			: base(pText, pFont)
		{

			// Every new instance is a word; LoadDialog sets its space and line-break pieces
			// afterwards.
			mFindReference = BuilderSerializer.Word;
		}

		internal override void FindClient(char[] pTrimChars)
		{
			mSearchQuery = mSearchQuery.TrimStart(pTrimChars);
		}
		internal override void OpenAddin(char[] pTrimChars)
		{
			mSearchQuery = mSearchQuery.TrimEnd(pTrimChars);
		}

		internal override double EnableForm(bool pRTLDirection)
		{
			return mSplitLine.OpenView(mSearchQuery);
		}

		internal override PdfTextLineCollection NavigateNode(PdfStringLayoutOptions pLayoutOptions)
		{
			if (pLayoutOptions == null)
			{
				throw new ArgumentNullException("pLayoutOptions");
			}

			// A zero or negative width is rejected before any wrapping is attempted.
			if (pLayoutOptions.Width <= 0)
			{
				throw new ArgumentOutOfRangeException("pLayoutOptions.Width");
			}

			List<PdfTextLine> returnStr = new List<PdfTextLine>();

			List<string> lines = AddinFactory.EnableToolbar(mSearchQuery, mSplitLine, pLayoutOptions);

			for (int i = 0; i < lines.Count; i++)
			{
				// Each wrapped line is sized at its measured width and the font's SplitLine
				// height, placed at the origin.
				PdfTextLine strLine = new AssistantDesigner(lines[i], mSplitLine, new PdfVisualRectangle(0, 0, mSplitLine.OpenView(lines[i]), mSplitLine.SplitLine));

				returnStr.Add(strLine);
			}

			return new PdfTextLineCollection(returnStr);
		}

		internal override bool CheckActivator(Stream stream, byte[] pFontIndex, byte[] pGlyphIds, double pExtraSpacing)
		{
			byte[] buffer = null;

            // Trailing whitespace is not encoded; TrimEnd with no arguments removes all trailing
            // whitespace characters, not only spaces.
            string s = mSearchQuery.TrimEnd();
            
            // A positive extra spacing uses the font's EditVector encoding; zero or less uses the
            // plain EnableAction encoding.
            if (pExtraSpacing > 0)
			{
				buffer = mSplitLine.EditVector(s, pExtraSpacing, mSplitLine.ShowBitmap);
			}
			else
			{
				buffer = mSplitLine.EnableAction(s, mSplitLine.ShowBitmap);
			}
                
			SymbolManager.CloseView(stream, buffer);

			return false;
		
		}

		internal override List<MenuElement> LoadDialog()
		{
			List<MenuElement> result = new List<MenuElement>();

			string s;
			
            int iStart = 0;
			int iEnd = 0;

			// Only ' ' and '\n' split the text; tabs, '\r' and other characters stay inside words.
			// Each separator becomes its own element, so consecutive spaces give consecutive space
			// elements.
			for (int i = 0; i < mSearchQuery.Length; i++)
			{
				if (mSearchQuery[i] == ' ' || mSearchQuery[i] == '\n')
				{
					if (iEnd > 0)
					{
						// iEnd is the word's length, not its end index. "ab  c\n" yields "ab", "
						// ", " ", "c", "\n".
						s = mSearchQuery.Substring(iStart, iEnd);

                        MenuElement str = new ServerTree(s, mSplitLine);

						str.FindReference = BuilderSerializer.Word;

						result.Add(str);

						iEnd = 0;
					}

					s = mSearchQuery.Substring(i, 1);

					MenuElement strSpace = new ServerTree(s, mSplitLine);
					strSpace.FindReference = mSearchQuery[i] == ' ' ? BuilderSerializer.Space : BuilderSerializer.LineBreak;
                    result.Add(strSpace);
					
				}
				else
				{
					if (iEnd == 0)
					{
						iStart = i;
					}
					
					iEnd++;

				}
			}

			// Emits the word that runs to the end of the text, which no separator has closed.
			if (iEnd > 0)
			{
				s = mSearchQuery.Substring(iStart, iEnd);
				 
				MenuElement str = new ServerTree(s, mSplitLine);
				str.FindReference = BuilderSerializer.Word;
                result.Add(str);
			}

			

			return result;
		}


	}
}
