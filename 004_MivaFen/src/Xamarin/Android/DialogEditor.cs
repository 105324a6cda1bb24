/*
 * Splits each input entry's code points into consecutive runs that share one range category, and
 * tags each run with a category and a direction value. CopyBitmap walks the code points of every
 * entry in order and asks UnregisterIcon to classify each one, starting a new run whenever the
 * category changes. Code points that UnregisterIcon reports as PaneLoader.lastVariable never split
 * a run and join whichever run is open.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Android;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;
using Android.Util;
using Android.OS;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Splits text runs by unicode script range.
	/// </summary>
    internal class DialogEditor
    {
        #region Methods

        /// <summary>
        /// Runs never cross entries, because the category is reset after each entry. Example with
        /// LeftToRight input [0x41, 0x20, 0x5D0]: 0x41 and 0x20 map to activeSession and share one
        /// run, then 0x5D0 maps to lockCache and starts a second run. The result is two entries:
        /// [0x41, 0x20] tagged activeSession and [0x5D0] tagged lockCache.
        /// </summary>
        internal static List<ConnectionDictionary> CopyBitmap(List<ToolbarContext> CaptionText)
        {
            FunctionScope EndDocumentNotifier;
            AddinList WithCodeComments;
            ConnectionDictionary PopupWindow;
            List<ConnectionDictionary> sessionCache = new List<ConnectionDictionary>();
            // Category of the run being collected; lastVariable means no category has been seen
            // yet in this entry.
            PaneLoader textDirection = PaneLoader.lastVariable;
            // Code points of the open run, copied out with ToArray before each Clear so that
            // emitted runs keep their contents.
            List<int> commentFormat = new List<int>();
            for (int i = 0; i < CaptionText.Count; i++)
            {
                int[] characters = CaptionText[i].session;
                for (int j = 0; j < characters.Length; j++)
                {
                    // Classification depends on the entry's direction as well as the code point.
                    PaneLoader unicodeRange = UnregisterIcon(characters[j], CaptionText[i].activeSession);

                    // Same unicode range or no range.
                    if (unicodeRange == PaneLoader.lastVariable || textDirection == PaneLoader.lastVariable || unicodeRange == textDirection)
                    {
                        commentFormat.Add(characters[j]);
                    }
                    else
                    {
                        // Closes the open run under the category it had before this code point;
                        // the code point then starts the next run.
                        EndDocumentNotifier = CaptionText[i].activeSession == PdfTextDirection.RightToLeft ? FunctionScope.attributeNotifier : FunctionScope.inlineParserCache;
                        WithCodeComments = new AddinList(EndDocumentNotifier, textDirection, "");
                        PopupWindow = new ConnectionDictionary(commentFormat.ToArray(), WithCodeComments);
                        sessionCache.Add(PopupWindow);
                        commentFormat.Clear();
                        commentFormat.Add(characters[j]);
                    }

                    // Uncategorised code points leave the current category untouched, so a later
                    // categorised code point is still compared against the last real category.
                    if (unicodeRange != PaneLoader.lastVariable)
                    {
                        textDirection = unicodeRange;
                    }
                }

                // Flushes the last run of the entry. An entry with no code points still yields one
                // run with an empty array and category lastVariable.
                EndDocumentNotifier = CaptionText[i].activeSession == PdfTextDirection.RightToLeft ? FunctionScope.attributeNotifier : FunctionScope.inlineParserCache;
                WithCodeComments = new AddinList(EndDocumentNotifier, textDirection, "");
                PopupWindow = new ConnectionDictionary(commentFormat.ToArray(), WithCodeComments);
                sessionCache.Add(PopupWindow);
                commentFormat.Clear();
                // Resetting here keeps one entry's category from merging with the first run of the
                // next entry.
                textDirection = PaneLoader.lastVariable;
            }
            return sessionCache;
        }

        /// <summary>
        /// Maps one code point to a category by checking fixed inclusive hex ranges in order; the
        /// first match wins. Any value outside every range, including negative values, stays
        /// lastVariable.
        /// </summary>
        internal static PaneLoader UnregisterIcon(int CaptionText, PdfTextDirection commentControls)
        {
            PaneLoader contextContent = PaneLoader.lastVariable;
            // Only in this range does the direction matter. With RightToLeft, 0x41 returns
            // lastVariable, so it joins the surrounding run; with any other direction it returns
            // activeSession.
            if (CaptionText >= 0 && CaptionText <= 0x24f)
            {
                if (commentControls == PdfTextDirection.RightToLeft)
                {
                    contextContent = PaneLoader.lastVariable;
                }
                else
                {
                    contextContent = PaneLoader.activeSession;
                }
            }
            else if ((CaptionText >= 0x590 && CaptionText <= 0x5ff)
                || (CaptionText >= 0xfb00 && CaptionText <= 0xfb4f))
            {
                // Several categories cover more than one disjoint range, so code points from
                // separate blocks can share one run.
                contextContent = PaneLoader.lockCache;
            }
            else if ((CaptionText >= 0x600 && CaptionText <= 0x6ff)
                || (CaptionText >= 0x870 && CaptionText <= 0x89f)
                || (CaptionText >= 0x8a0 && CaptionText <= 0x8ff)
                || (CaptionText >= 0xfb50 && CaptionText <= 0xfdff)
                || (CaptionText >= 0xfe70 && CaptionText <= 0xfeff)
                || (CaptionText >= 0x10ec0 && CaptionText <= 0x10eff))
            {
                contextContent = PaneLoader.categoryCount;
            }
            else if ((CaptionText >= 0x900 && CaptionText <= 0x97f)
                || (CaptionText >= 0xa8e0 && CaptionText <= 0xa8ff)
                || (CaptionText >= 0x11b00 && CaptionText <= 0x11b5f))
            {
                contextContent = PaneLoader.containerDisposed;
            }
            else if (CaptionText >= 0x980 && CaptionText <= 0x9ff)
            {
                contextContent = PaneLoader.nodeDisposed;
            }
            else if (CaptionText >= 0xa00 && CaptionText <= 0xa7f)
            {
                contextContent = PaneLoader.activeReason;
            }
            else if (CaptionText >= 0xa80 && CaptionText <= 0xaff)
            {
                contextContent = PaneLoader.wrapperCount;
            }
            else if (CaptionText >= 0xb00 && CaptionText <= 0xb7f)
            {
                contextContent = PaneLoader.valuesMap;
            }
            else if (CaptionText >= 0xb80 && CaptionText <= 0xbff)
            {
                contextContent = PaneLoader.session;
            }
            else if (CaptionText >= 0xc00 && CaptionText <= 0xc7f)
            {
                contextContent = PaneLoader.activeTimer;
            }
            else if (CaptionText >= 0xc80 && CaptionText <= 0xcff)
            {
                contextContent = PaneLoader.managerHandle;
            }
            else if (CaptionText >= 0xd00 && CaptionText <= 0xd7f)
            {
                contextContent = PaneLoader.rootUrl;
            }
            else if (CaptionText >= 0xe00 && CaptionText <= 0xe7f)
            {
                contextContent = PaneLoader.nextManager;
            }
            else if (CaptionText >= 0xe80 && CaptionText <= 0xeff)
            {
                contextContent = PaneLoader.userDataDisposed;
            }
            else if ((CaptionText >= 0x1000 && CaptionText <= 0x109f)
                || (CaptionText >= 0xaa60 && CaptionText <= 0xaa7f)
                || (CaptionText >= 0xa9e0 && CaptionText <= 0xa9ff))
            {
                contextContent = PaneLoader.captionList;
            }
            else if ((CaptionText >= 0x1780 && CaptionText <= 0x17ff)
                || (CaptionText >= 0x19e0 && CaptionText <= 0x19ff))
            {
                contextContent = PaneLoader.lockDisposed;
            }
            // The result is lastVariable unless a branch above assigned a category.
            return contextContent;
        }

        #endregion
    }
}
