/*
 * Scans the glyphs of the context's SymbolLayout forward or backward from a current position. A
 * DialogConverter matcher classifies each glyph, and the scan stops at the first match or hard
 * stop. BatchBuildAction must run first, because it stores the context and configures the matcher,
 * and the other members read those fields. NavigateAction folds the matcher's two answers into a
 * three-way DatabaseStream result, which ResolveReference and DetachQueue turn into a loop
 * decision. An optional array of lookup indices, with its own cursor, supplies the value used in
 * each match, and the cursor moves on after every successful match.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class MemoryConverter
    {
        internal void BatchBuildAction(AssistantConverter context, bool backward)
        {
            this.context = context;
            this.glyphCount = this.context.EnableAction.RebuildSelection;
            this.lookupIndices = null;
            this.matcher = new DialogConverter();
            this.matcher.NavigateAction(null, null);
            this.matcher.NavigateNode(this.context.DisableTreeNode);
            // When backward is true, the OpenAddin option can be switched on through
            // ExtractDockingPane, EnableForm is switched on, and CheckActivator gets -1 instead of
            // the context mask.
            this.matcher.OpenAddin(this.context.EditGroup == 1 || (backward && this.context.ExtractDockingPane));
            this.matcher.EnableForm(backward || this.context.ExitEditor);
            this.matcher.CheckActivator((!backward) ? this.context.RebuildSelection : -1);
            this.matcher.ReduceMenu(this.context.EditGroup == 0 && this.context.NavigateToolbar);
            this.matcher.NavigateEditor(0);
        }

        internal int LoadDialog
        {
            get
            {
                return this.position;
            }
        }

        internal void FindClient(int value)
        {
            this.matcher.NavigateNode(value);
        }

        internal void OpenAddin(DialogConverter.ContextToken token, object data)
        {
            this.matcher.NavigateAction(token, data);
        }

        internal void EnableForm(int[] indices, int start)
        {
            this.lookupIndices = indices;
            this.lookupPosition = start;
        }

        internal void NavigateNode(int index)
        {
            this.position = index;
            this.glyphCount = this.context.EnableAction.RebuildSelection;
            // Only the glyph at the buffer's NavigateToolbar position passes its
            // ReplaceWindow().EnableAction value to the matcher; any other index passes 0.
            this.matcher.NavigateEditor((index != this.context.EnableAction.NavigateToolbar) ? (byte)0 : this.context.EnableAction.ReplaceWindow().EnableAction);
        }

        internal void CheckActivator(int index)
        {
            this.position = index;
        }

        internal void ReduceMenu()
        {
            this.EnableAction();
        }

        internal DialogConverter.DeploymentQueue NavigateEditor(SelectionList glyph)
        {
            return this.matcher.DetachQueue(this.context, glyph);
        }

        /// <summary>
        /// The queue check runs first, and its activePath answer skips the glyph without calling
        /// ResolveReference. A match answer of activePath, or of filterInitialized while the queue
        /// said sessionCount, yields sessionCount. Otherwise a queue sessionCount yields
        /// activePath, and anything else yields filterInitialized.
        /// </summary>
        internal MemoryConverter.DatabaseStream NavigateAction(SelectionList glyph)
        {
            DialogConverter.DeploymentQueue queueResult = this.matcher.DetachQueue(this.context, glyph);
            if (queueResult == DialogConverter.DeploymentQueue.activePath)
            {
                return MemoryConverter.DatabaseStream.filterInitialized;
            }
            DialogConverter.SelectionDictionary matchResult = this.matcher.ResolveReference(glyph, this.SplitLine());
            if (matchResult == DialogConverter.SelectionDictionary.activePath || (matchResult == DialogConverter.SelectionDictionary.filterInitialized && queueResult == DialogConverter.DeploymentQueue.sessionCount))
            {
                return MemoryConverter.DatabaseStream.sessionCount;
            }
            if (queueResult == DialogConverter.DeploymentQueue.sessionCount)
            {
                return MemoryConverter.DatabaseStream.activePath;
            }
            return MemoryConverter.DatabaseStream.filterInitialized;
        }

        /// <summary>
        /// Scans forward from position+1 through BuildSymbol. sessionCount is a match: the lookup
        /// cursor moves on and the method returns true. activePath is a stop that writes the
        /// following index to result[0]. With glyphCount 5 and position 1 it tests 2, 3 and 4; a
        /// stop at 3 writes 4, and running out writes 5.
        /// </summary>
        internal bool ResolveReference(int[] result)
        {
            int last = this.glyphCount - 1;
            while (this.position < last)
            {
                this.position++;
                switch (this.NavigateAction(this.context.EnableAction.BuildSymbol[this.position]))
                {
                    case MemoryConverter.DatabaseStream.sessionCount:
                        this.BatchBuildReference();
                        return true;
                    case MemoryConverter.DatabaseStream.activePath:
                        if (result != null)
                        {
                            result[0] = this.position + 1;
                        }
                        return false;
                }
            }
            if (result != null)
            {
                result[0] = this.glyphCount;
            }
            return false;
        }

        /// <summary>
        /// Mirrors ResolveReference over ExtractDockingPane, stepping down to index 0. A stop at
        /// position 2 writes 1, a stop at 0 writes Max(1, 0) - 1 = 0, and running out writes 0.
        /// </summary>
        internal bool DetachQueue(int[] result)
        {
            int first = 0;
            while (this.position > first)
            {
                this.position--;
                switch (this.NavigateAction(this.context.EnableAction.ExtractDockingPane[this.position]))
                {
                    case MemoryConverter.DatabaseStream.sessionCount:
                        this.BatchBuildReference();
                        return true;
                    case MemoryConverter.DatabaseStream.activePath:
                        if (result != null)
                        {
                            result[0] = Math.Max(1, this.position) - 1;
                        }
                        return false;
                }
            }
            if (result != null)
            {
                result[0] = 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the lookup index under the cursor, or 0 when no array was set. The cursor is not
        /// range-checked.
        /// </summary>
        internal int SplitLine()
        {
            if (this.lookupIndices == null)
            {
                return 0;
            }
            return this.lookupIndices[this.lookupPosition];
        }

        internal void BatchBuildReference()
        {
            if (this.lookupIndices == null)
            {
                return;
            }
            this.lookupPosition++;
        }

        /// <summary>
        /// Steps the lookup cursor back by one; ReduceMenu calls this, which reverses one
        /// BatchBuildReference advance.
        /// </summary>
        internal void EnableAction()
        {
            if (this.lookupIndices == null)
            {
                return;
            }
            this.lookupPosition--;
        }

        private AssistantConverter context;

        private DialogConverter matcher;

        private int[] lookupIndices;

        private int lookupPosition;

        private int glyphCount;

        private int position;

        /// <summary>
        /// The scan loops read these as follows: sessionCount means matched, activePath means stop,
        /// and filterInitialized means skip the glyph and continue.
        /// </summary>
        internal enum DatabaseStream
        {
            sessionCount,
            activePath,
            filterInitialized
        }
    }
}
