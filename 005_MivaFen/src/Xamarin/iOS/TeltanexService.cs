/*
 * Reorders glyphs inside each segment of a MenuResolver's SortContext array, then marks one glyph
 * per segment. DisconnectForm records whether FunctionLayout.BatchBuildLine succeeds and walks the
 * segments, each ending at the index QuoteCondition returns for its start, handing each one to
 * ResolveServer. ResolveServer moves entries within the array in place, calling ListActivator over
 * each affected range first. A second walk over the reordered segments sets one glyph's
 * SortContext.
 */
using MivaFen.FormServices.Xfa.Presentation;
using MivaFen.FormServices.Xfa.Template;
using MivaFen.FormServices.Xfa.Template.Elements;
using MivaFen.FormServices.Xfa.Template.Scripting;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.Layout;
using MivaFen.Graphics.Fonts.Otf.Layout.Base;
using MivaFen.Graphics.Pattern;
using Mivoza.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    internal class TeltanexService : PathStream
    {
        // public constructor
        public TeltanexService()
        {
        }

        /// <summary>
        /// Bitmask built once by OR-ing ReplaceFile results; ResolveServer tests SplitBookmark of a
        /// glyph's SortContext against it to decide where the leading glyph stops.
        /// </summary>
        private static long nodeInitialized =
            ActivityQueue.ReplaceFile(24) | ActivityQueue.ReplaceFile(25) | ActivityQueue.ReplaceFile(26) | ActivityQueue.ReplaceFile(45) | ActivityQueue.ReplaceFile(46) | ActivityQueue.ReplaceFile(47) | ActivityQueue.ReplaceFile(27) | ActivityQueue.ReplaceFile(28) | ActivityQueue.ReplaceFile(29) | ActivityQueue.ReplaceFile(30) | ActivityQueue.ReplaceFile(33) | ActivityQueue.ReplaceFile(34) | ActivityQueue.ReplaceFile(35) | ActivityQueue.ReplaceFile(22) | ActivityQueue.ReplaceFile(37) | ActivityQueue.ReplaceFile(38) | ActivityQueue.ReplaceFile(39) | ActivityQueue.ReplaceFile(23);

        /// <summary>
        /// Returns only the BatchBuildLine result; the reordering and marking passes change the
        /// array but not the return value.
        /// </summary>
        public bool DisconnectForm(FileInfo notifyFeed, MivaFen.Graphics.Fonts.Otf.OtfFont config, MenuResolver glyphStream)
        {
            bool hasPosChanges = false;
            int column = 0;
            if (FunctionLayout.BatchBuildLine(config, glyphStream, 7, 1, 18, column))
            {
                hasPosChanges = true;
            }

            int glyphEndCacheIndex = glyphStream.ReduceOutline;
            int currentGlyphIndex = 0;
            // With zero glyphs both bounds stay 0 and the loop never runs; otherwise
            // QuoteCondition(i) gives the exclusive end of the segment starting at i.
            int nextGlyphIndex = glyphEndCacheIndex != 0 ? glyphStream.QuoteCondition(0) : 0;
            while (currentGlyphIndex < glyphEndCacheIndex)
            {
                ResolveServer(glyphStream, currentGlyphIndex, nextGlyphIndex);
                currentGlyphIndex = nextGlyphIndex;
                nextGlyphIndex = glyphStream.QuoteCondition(currentGlyphIndex);
            }

            SelectionTable[] glyphInfos = glyphStream.SortContext;
            int glyphCount = glyphStream.ReduceOutline;
            int syllableStart = 0;
            int syllableEnd = glyphCount != 0 ? glyphStream.QuoteCondition(0) : 0;
            while (syllableStart < glyphCount)
            {
                for (int i = syllableStart; i < syllableEnd; i++)
                {
                    if (glyphInfos[i].UncheckGroup())
                    {
                        glyphInfos[i].SortContext = 22;
                        // Only the first glyph in a segment whose UncheckGroup is true is changed.
                        break;
                    }
                }
                syllableStart = syllableEnd;
                syllableEnd = glyphStream.QuoteCondition(syllableStart);
            }

            return hasPosChanges;
        }

        void ResolveServer(MenuResolver resolver, int startIndex
            , int endIndex
            )
        {
            // Segments whose first glyph's NavigateForm low four bits map outside this flag set
            // are left unchanged.
            if ((ActivityQueue.EditAspect(resolver.SortContext[startIndex].NavigateForm & 15) & (ActivityQueue.DeleteAddin(0) | ActivityQueue.DeleteAddin(1) | ActivityQueue.DeleteAddin(2) | ActivityQueue.DeleteAddin(5) | ActivityQueue.DeleteAddin(7) | 0)) == 0)
            {
                // little or no reordering required
                return;
            }

            SelectionTable[] glyphInfos = resolver.SortContext;
            // Example: segment 0..4 with glyph 2 combining: markInfo reaches 2 and steps back to
            // 1, ListActivator(0,2) runs, and glyphs 0 and 1 swap, so the first glyph sits just
            // before the combining one. With no combining glyph, it moves to index 3.
            if (glyphInfos[startIndex].SortContext == 18 && endIndex - startIndex > 1)
            {
                for (int markInfo = startIndex + 1; markInfo < endIndex; markInfo++)
                {
                    bool isCombining = (ActivityQueue.SplitBookmark(glyphInfos[markInfo].SortContext) & nodeInitialized) != 0L || EditAspect(glyphInfos[markInfo]);
                    if (isCombining || markInfo == endIndex - 1)
                    {
                        if (isCombining)
                            markInfo--;

                        resolver.ListActivator(startIndex, markInfo + 1);
                        SelectionTable mark = glyphInfos[startIndex];
                        for (int i = 0; i < markInfo - startIndex; i++)
                            glyphInfos[startIndex + i] = glyphInfos[startIndex + 1 + i];
                        glyphInfos[markInfo] = mark;
                        break;
                    }
                }
            }

            // startOfMarkSet restarts after each glyph EditAspect accepts and is not advanced
            // after a move, so a later qualifying glyph lands before an earlier moved one.
            int startOfMarkSet = startIndex;
            for (int i = startIndex; i < endIndex; i++)
            {
                int combineClass = ActivityQueue.EditAspect(glyphInfos[i].SortContext);
                if (EditAspect(glyphInfos[i]))
                {
                    startOfMarkSet = i + 1;
                    continue;
                }
                if ((combineClass & (ActivityQueue.DeleteAddin(22) | ActivityQueue.DeleteAddin(23))) != 0)
                {
                    if (glyphInfos[i].ReplaceStore() == 0 && startOfMarkSet < i)
                    {
                        resolver.ListActivator(startOfMarkSet, i + 1);
                        SelectionTable mark = glyphInfos[i];
                        // Copying from the high end down keeps each entry from being overwritten
                        // before it moves; for startOfMarkSet 1 and i 3, slot 3 takes 2, slot 2
                        // takes 1, then the saved glyph goes to 1.
                        for (int j = i - startOfMarkSet - 1; j >= 0; j--)
                            glyphInfos[startOfMarkSet + 1 + j] = glyphInfos[startOfMarkSet + j];
                        glyphInfos[startOfMarkSet] = mark;
                    }
                }
            }
        }

        /// <summary>
        /// True only when SortContext is 12, 53 or 44 and JoinQueue() returns false.
        /// </summary>
        private bool EditAspect(SelectionTable previousChar)
        {
            if (previousChar.SortContext == 12 || previousChar.SortContext == 53 || previousChar.SortContext == 44)
                return !previousChar.JoinQueue();
            return false;
        }
    }
}
