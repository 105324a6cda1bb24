/*
 * Handles plain text runs. ProcessQueue holds one run of text with its font; it can trim the run,
 * measure it through the font, break it into lines, write its encoded bytes to a stream, and split
 * itself into word, space and newline pieces. AssemblyService keeps such runs in a list that
 * FormatAssembly reorders by direction as each run is added. Its Text, edge-index and width
 * members read that list back. DatabaseEventArgs holds bit-flag constants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
    internal class DatabaseEventArgs
    {
		internal const int rootSyncObject = 2;
		internal const int childReason = 4;
		internal const int uriLength = 8;
		internal const int timerList = 16;
		internal const int colorToken = 32;
		internal const int categoryID = 64;
		/// <summary>
		/// Combines 16, 32 and 64 into 112.
		/// </summary>
		internal const int logDisposed = timerList | colorToken | categoryID;
	}

	internal class ProcessQueue : IconStack
	{
		internal ProcessQueue(string rootSyncObject, PdfFont childReason)
			: base(rootSyncObject, childReason)
		{
			// Starts with the same tag Replace gives to word pieces, so CloseEditor treats a fresh
			// run as non-whitespace.
			timerList = ActivatorCollection.uriLength;
		}

		internal override void CloneDockingPane(char[] rootSyncObject)
		{
			categoryID = categoryID.TrimStart(rootSyncObject);
		}

		internal override void AttachControl(char[] rootSyncObject)
		{
			categoryID = categoryID.TrimEnd(rootSyncObject);
		}

		internal override double ShowControl(bool rootSyncObject)
		{
			// Width comes from the font's ResolveImage over the whole current text, so trimming
			// first changes the result; the flag argument is ignored.
			return logDisposed.ResolveImage(categoryID);
		}

		internal override PdfTextLineCollection FormatAssembly(PdfStringLayoutOptions rootSyncObject)
		{
			if (rootSyncObject == null) throw new System.ArgumentNullException(TemplateToken.ListMethod(81382));
			if (rootSyncObject.Width <= 0.0) throw new System.ArgumentOutOfRangeException(TemplateToken.ListMethod(81441));
			List<PdfTextLine> categoryID = new List<PdfTextLine>();
            // Each string returned for the text, font and options becomes a ViewAttribute whose
            // rectangle starts at the origin, takes its width from ResolveImage and its height
            // from the font's ShowMenu.
            List<string> logDisposed = ConfigList.CheckDatabase(this.categoryID, this.logDisposed, rootSyncObject);
			for (int i = 0; i < logDisposed.Count; i++)
			{
                PdfTextLine timerList = new ViewAttribute(logDisposed[i], this.logDisposed, new PdfVisualRectangle(0.0, 0.0, this.logDisposed.ResolveImage(logDisposed[i]), this.logDisposed.ShowMenu));
				categoryID.Add(timerList);
			}

            return new PdfTextLineCollection(categoryID);
		}

        internal override bool ReduceTreeNode(Stream rootSyncObject, byte[] childReason, byte[] uriLength, double timerList)
		{
			byte[] categoryID = null;

			// Trailing whitespace is removed only from the copy that is written; the stored text
			// is unchanged.
			string logDisposed = this.categoryID.TrimEnd();
			// A positive value takes the CloneLine path with that value; zero or a negative value
			// encodes through the font's ListServer instead.
			if (timerList > 0.0)
			{
                categoryID = this.logDisposed.CloneLine(logDisposed, timerList, this.logDisposed.ConnectCommand);
			}
			else
			{
                categoryID = this.logDisposed.ListServer(logDisposed, this.logDisposed.ConnectCommand);
			}

			Emulator.SaveStore(rootSyncObject, categoryID);

			return false;
		}

		/// <summary>
		/// Splitting "ab cd\n" yields "ab", " ", "cd", "\n". Only ' ' and '\n' act as separators,
		/// so tabs stay inside words. Letters are gathered by recording the start index in
		/// uriLength and counting them in timerList.
		/// </summary>
		internal override List<IconStack> Replace()
		{
			List<IconStack> rootSyncObject = new List<IconStack>();
			ProcessQueue childReason = null;
			int uriLength = 0;
			int timerList = 0;
			for (int i = 0; i < categoryID.Length; i++)
			{
				if (categoryID[i] == ' ' || categoryID[i] == '\n')
				{
					// Flushes the pending word before its separator so the pieces keep text order;
					// resetting the count lets the next letter record a new start.
					if (timerList > 0)
					{
                        childReason = new ProcessQueue(categoryID.Substring(uriLength, timerList), this.logDisposed);
						childReason.DeleteEditor = ActivatorCollection.uriLength;
						rootSyncObject.Add(childReason);
						timerList = 0;
					}

                    childReason = new ProcessQueue(categoryID.Substring(i, 1), this.logDisposed);
					childReason.DeleteEditor = categoryID[i] == ' ' ? ActivatorCollection.rootSyncObject : ActivatorCollection.childReason;
					rootSyncObject.Add(childReason);
				}
				else
				{
					if (timerList == 0)
					{
						uriLength = i;
					}
					timerList++;
				}
			}

			// Flushes a word that runs to the end of the text, since no separator follows it to
			// trigger the flush.
			if (timerList > 0)
			{
                childReason = new ProcessQueue(categoryID.Substring(uriLength, timerList), logDisposed);
				childReason.DeleteEditor = ActivatorCollection.uriLength;
				rootSyncObject.Add(childReason);
			}

			return rootSyncObject;
		}
	}

	internal class AssemblyService : ActivatorList
	{
		internal AssemblyService()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// Runs are stored in reverse display order, so the text is rebuilt from the end.
				// Consecutive left-to-right runs are kept in reading order, so each such group is appended forward.
				for (int i = childReason.Count - 1; i >= 0; i--)
				{
					if (childReason[i].ClearMenuItem == PdfTextDirection.RightToLeft)
					{
						sb.Append(childReason[i].AddAspect);
						continue;
					}
					// With stored runs [L1, L2, R], where R is right-to-left, R is appended first,
					// then the group L1..L2 is appended forward, giving R L1 L2.
					int j = i;
					while (j > 0 && childReason[j - 1].ClearMenuItem != PdfTextDirection.RightToLeft)
					{
						j--;
					}
					for (int k = j; k <= i; k++)
					{
						sb.Append(childReason[k].AddAspect);
					}
					i = j;
				}
				return sb.ToString();
			}
		}

		internal override bool CloneDockingPane
		{
			// True when the first stored run carries the tag that Replace assigns to newline
			// pieces.
			get { return childReason.Count > 0 && childReason[0].DeleteEditor == ActivatorCollection.childReason; }
		}

        /// <summary>
        /// Index of the first run that is not a space or newline piece; equals Count when every run
        /// is one.
        /// </summary>
        internal override int ReduceTreeNode
		{
			get
			{
				int i = 0;
				while (i < childReason.Count && childReason[i].CloseEditor)
				{
					i++;
				}
				return i;
			}
		}

        /// <summary>
        /// Index of the last run that is not a space or newline piece; -1 when the list is empty or
        /// holds only such pieces.
        /// </summary>
        internal override int FreeXmlFile
		{
			get
			{
				int i = childReason.Count - 1;
				while (i >= 0 && childReason[i].CloseEditor)
				{
					i--;
				}
				return i;
			}
		}

		internal override ActivatorList ShowControl()
		{
			return new AssemblyService();
		}

		/// <summary>
		/// Sums widths only between the two edge indices, so leading and trailing whitespace runs
		/// are excluded; if every run is whitespace the range is empty and the sum is 0.
		/// </summary>
		internal override double Replace
		{
			get
			{
				double rootSyncObject = 0.0;
                for (int i = FreeXmlFile, j = ReduceTreeNode; j <= i; j++)
				{
                    rootSyncObject += childReason[j].ShowControl(false);
				}
				return rootSyncObject;
			}
		}

		/// <summary>
		/// uriLength remembers the previously added run and timerList the slot after the front LTR
		/// group. Adding L1, L2, R, L3 gives [L1], then [L1,L2] with timerList 2, then [R,L1,L2],
		/// then [L3,R,L1,L2], which Text reads back as L1 L2 R L3.
		/// </summary>
		internal override void FormatAssembly(IconStack rootSyncObject)
		{
			if (rootSyncObject.ClearMenuItem == PdfTextDirection.RightToLeft)
			{
				// current run is an RTL run, always insert it at the beginning to keep RTL order
				childReason.Insert(0, rootSyncObject);
			}
			else if (uriLength == null || uriLength.ClearMenuItem == PdfTextDirection.RightToLeft)
			{
				// if last run is an RTL, insert this run at the beginning to keep RTL order
				childReason.Insert(0, rootSyncObject);
				timerList = 1;
			}
			else
			{
				// insert new run after the last LTR run
				childReason.Insert(timerList, rootSyncObject);
				timerList++;
			}

			uriLength = rootSyncObject;
		}
	}

}
