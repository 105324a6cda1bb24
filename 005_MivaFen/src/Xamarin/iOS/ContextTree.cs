/*
 * Wraps a string (handlerHandle) and a font (queryHeader), both held by its base, as one text run.
 * The run can be trimmed, measured, broken into lines, split into word and white-space tokens, and
 * written to a stream. HideView breaks the text with MethodSet.RemoveProject and wraps each piece
 * in a ProjectSerializer, which holds its own ContextTree. ReduceOptions turns the trimmed text
 * into bytes through the font and hands them to BitmapDesigner.PrintConfig.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal class ContextTree : ToolboxSet
	{
		internal ContextTree (string versionAvailable, PdfFont previousCancel) : base (versionAvailable, previousCancel)
		{
			this.addressAvailable = IconSet.valuesID;
		}

		internal override void ChangeIcon (char[] versionAvailable)
		{
			// The stored string is replaced, so later measuring, splitting and writing all see the
			// trimmed text.
			this.handlerHandle = this.handlerHandle.TrimStart (versionAvailable);
		}
        
		internal override void AttachControl (char[] versionAvailable)
        {
			this.handlerHandle = this.handlerHandle.TrimEnd (versionAvailable);
		}

		internal override double UncheckImage (bool versionAvailable)
		{
			// The flag argument is not used; the result is whatever the font's DeleteForm returns
			// for the full, untrimmed text.
			return queryHeader.DeleteForm (this.handlerHandle);
		}

		internal override PdfTextLineCollection HideView (PdfStringLayoutOptions versionAvailable)
		{
			if (versionAvailable == null) {
				throw new System.ArgumentNullException (ActivatorSettings.TestAction (81941));
			}
			// A zero or negative width is refused before any splitting is tried.
			if (versionAvailable.Width <= 0) {
				throw new System.ArgumentOutOfRangeException (ActivatorSettings.TestAction (82000));
			}
			List<PdfTextLine> lines = new List<PdfTextLine> ();
			List<string> tmp = MethodSet.RemoveProject (this.handlerHandle, queryHeader, versionAvailable);
			for (int i = 0; i < tmp.Count; i++) {
				// Each line gets a rectangle at the origin; its width is DeleteForm of that line
				// and its height is the font's BatchBuildProcess value.
				PdfTextLine line = new ProjectSerializer (tmp [i], queryHeader, new PdfVisualRectangle (0, 0, queryHeader.DeleteForm (tmp [i]), queryHeader.BatchBuildProcess));
				lines.Add (line);
			}
			return new PdfTextLineCollection (lines);
		}

		internal override bool ReduceOptions (Stream versionAvailable, byte[] previousCancel, byte[] valuesID, double addressAvailable)
		{
			byte[] hihgEncoded = null;
			// Only trailing white space is dropped, so leading spaces still reach the bytes.
			string tmp = this.handlerHandle.TrimEnd ();
			// A positive value selects DeployTreeNode, which receives it; zero or a negative value
			// falls back to UncheckPlugin without it.
			if (addressAvailable > 0) {
				hihgEncoded = queryHeader.DeployTreeNode (tmp, addressAvailable, queryHeader.DisconnectToolbox);
			} else {
				hihgEncoded = queryHeader.UncheckPlugin (tmp, queryHeader.DisconnectToolbox);
			}
			BitmapDesigner.PrintConfig (versionAvailable, hihgEncoded);
			// The result is always false, so callers cannot tell from it whether anything was
			// written.
			return false;
		}

		internal override List<ToolboxSet> EnableComponent ()
		{
			// Each run of characters other than space and line feed becomes one token marked
			// IconSet.valuesID, and each space or line feed becomes its own token marked 0 or 1.
			// "ab c\n" gives "ab", " ", "c", "\n". Tabs stay inside word runs, and empty text
			// gives an empty list.
			List<ToolboxSet> newTokens = new List<ToolboxSet> ();
			ContextTree token = null;
			// followingTokenStr is the start index of the open word run and streamAlreadyInUse is
			// its length; a length of zero means no run is open.
			int followingTokenStr = 0;
			int streamAlreadyInUse = 0;
			for (int messageFromIndex = 0; messageFromIndex < this.handlerHandle.Length; messageFromIndex++) {
				if (this.handlerHandle [messageFromIndex] == ' ' || this.handlerHandle [messageFromIndex] == '\n') {
					// The pending word is emitted before the separator so the tokens keep their
					// order.
					if (streamAlreadyInUse > 0) {
						token = new ContextTree (this.handlerHandle.Substring (followingTokenStr, streamAlreadyInUse), queryHeader);
						token.ResolveLine = IconSet.valuesID;
						newTokens.Add (token);
						streamAlreadyInUse = 0;
					}
					token = new ContextTree (this.handlerHandle.Substring (messageFromIndex, 1), queryHeader);
					token.ResolveLine = (IconSet)(this.handlerHandle [messageFromIndex] == ' ' ? 0 : 1);
					newTokens.Add (token);
				}
				else {
					if (streamAlreadyInUse == 0) {
						followingTokenStr = messageFromIndex;
					}
					streamAlreadyInUse ++;
				}
			}
			// Flushes a word that runs to the end of the text with no separator after it.
			if (streamAlreadyInUse > 0) {
				token = new ContextTree (this.handlerHandle.Substring (followingTokenStr, streamAlreadyInUse), queryHeader);
				token.ResolveLine = IconSet.valuesID;
				newTokens.Add (token);
			}
			return newTokens;
		}
	}
}
