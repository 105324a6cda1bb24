using MivaFen.Graphics.Text;
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides list with extra parameters needed by attribute value in the tokenizer document.
    /// </summary>
    internal class TemplateFactory : ProjectAttribute
    {
        /// <summary>
        /// Tokenized options page property value.
        /// </summary>
        private System.Collections.Generic.List<BuilderList> lastPropStore;

        #region Constructors

        /// <summary>
        /// Initializes an instance of the TemplateFactory class.
        /// </summary>
        /// <param name="tokens">Tokenized options page property value.</param>
        /// <param name="definitionList">Contains resulting page Control.</param>
        internal TemplateFactory(System.Collections.Generic.List<BuilderList> tokens, PdfTextDirection definitionList)
            : base(string.Empty, null)
        {
            // The list is kept by reference, so adding and trimming tokens changes the caller's
            // list too.
            lastPropStore = tokens;
            lineAvailable = definitionList;
        }

        #endregion

        /// <summary>
        /// Returns the tokens.
        /// </summary>
        internal System.Collections.Generic.List<BuilderList> CopyLine
        {
            get { return lastPropStore; }
        }

        /// <summary>
        /// Adds the specified token to the tokens.
        /// </summary>
        /// <param name="token">The token.</param>
        internal override void ToggleDatabase(BuilderList token)
        {
            lastPropStore.Add(token);
        }

        /// <summary>
        /// Removes matching tokens from the beginning of the tokens.
        /// </summary>
        /// <param name="value">The char array.</param>
        internal override void ReplaceComponent(char[] value)
        {
            // Trims from the front until a token fails the test, and stops on an empty list. The
            // value argument is not used. SceneTemplate tokens are always removed, but whether
            // PublicationWindow tokens are removed depends on one stored value that is the same
            // for every token.
            while (lastPropStore.Count > 0)
            {
                if ((lastPropStore[0].JoinEmulator == PackageTree.managerInitialized)
                    ? (PaneManagerContextEditor.SaveLine(1400222) != 0)
                    : (lastPropStore[0].JoinEmulator == PackageTree.activeMessage))
                    lastPropStore.RemoveAt(0);
                else
                    break;
            }
        }

        /// <summary>
        /// Removes matching tokens from the end of the tokens.
        /// </summary>
        /// <param name="value">The char array.</param>
        internal override void AttachDrive(char[] value)
        {
            // This is the same test as the front trim, applied from the end of the list.
            while (lastPropStore.Count > 0)
            {
                if ((lastPropStore[lastPropStore.Count - 1].JoinEmulator == PackageTree.managerInitialized)
                    ? (PaneManagerContextEditor.SaveLine(1400246) != 0)
                    : (lastPropStore[lastPropStore.Count - 1].JoinEmulator == PackageTree.activeMessage))
                    lastPropStore.RemoveAt(lastPropStore.Count - 1);
                else
                    break;
            }
        }

        /// <summary>
        /// Returns the total length of the tokens.
        /// </summary>
        internal override double EditConfig(double[] buffer, bool openlength)
        {
            double length = PaneManagerContextEditor.AttachDrive(1400258);
            // All tokens count here, with no range limit as in MemoryTree.
            for (int i = 0; i < lastPropStore.Count; i++)
            {
                length += lastPropStore[i].ExitAssistant(openlength);
            }
            return length;
        }

        /// <summary>
        /// Splits the tokens into node sets so that each set fits the available length.
        /// </summary>
        /// <param name="option">Options page property value.</param>
        /// <returns>Tree holding the resulting node sets.</returns>
        internal override BuilderTree RemoveProcess(OptionsLoader option)
        {
            System.Collections.Generic.List<PaneQueue> routings = new System.Collections.Generic.List<PaneQueue>();
            NodeSet node = null;
            TemplateFactory.VectorInfo info = null;
            // The options page keeps the tokens in source order in AssemblyToken sets. Every other
            // definition uses a reversed copy in MemoryTree sets.
            if (lineAvailable == PdfTextDirection.LeftToRight)
            {
                node = new AssemblyToken();
                info = new TemplateFactory.OptionsList(lastPropStore);
            }
            else
            {
                node = new MemoryTree();
                info = new TemplateFactory.PageEditor(lastPropStore);
            }
            // The first set is added before any token is read, so the tree has at least one set
            // even when there are no tokens.
            routings.Add(node);
            // Remaining room in the current set; it is reset to option.ReplaceTextFile for each
            // new set. For example, with room 100 and tokens of length 60 and 50, 40 is left after
            // the first, so the second can open a new set and leave 50.
            double documentLength = option.ReplaceTextFile;
            bool hideTag = PaneManagerContextEditor.SaveLine(1400278) != 0;
            BuilderList loadNode = null;
            while ((loadNode = info.SaveLine()) != null)
            {
                double nodeLength = loadNode.ExitAssistant(PaneManagerContextEditor.SaveLine(1400282) != 0);
                // Tokens with CopyLine set are always added to the current set, even past the
                // limit, so the remaining room can go negative.
                if (loadNode.CopyLine == true)
                {
                    hideTag = PaneManagerContextEditor.SaveLine(1400286) != 0;
                    node.RemoveProcess(loadNode);
                    documentLength -= nodeLength;
                    // A PublicationWindow token stays as the last member of its set, and the
                    // tokens after it start a fresh set.
                    if (loadNode.JoinEmulator == PackageTree.managerInitialized)
                    {
                        node = node.EditConfig();
                        routings.Add(node);
                        documentLength = option.ReplaceTextFile;
                        hideTag = PaneManagerContextEditor.SaveLine(1400294) != 0;
                    }
                }
                else
                {
                    // An oversized token opens a new set only when hideTag matches the stored
                    // value; otherwise it joins the current set over the limit. Tokens are never
                    // split, so a token longer than the full room still fills a set alone.
                    if ((nodeLength > documentLength) && ((hideTag ? 1 : 0) == PaneManagerContextEditor.SaveLine(1400298)))
                    {
                        node = node.EditConfig();
                        routings.Add(node);
                        documentLength = option.ReplaceTextFile;
                    }
                    node.RemoveProcess(loadNode);
                    documentLength -= nodeLength;
                    hideTag = PaneManagerContextEditor.SaveLine(1400306) != 0;
                }
            }
            return new BuilderTree(routings);
        }

        /// <summary>
        /// Writes the specified options page property value to the stream for serialization.
        /// </summary>
        internal override bool DisposeMethod(System.IO.Stream stream, byte[] media, byte[] note, double severity)
        {
            // Tokens are copied in list order into a plain NodeSet and written in one call; the
            // result does not depend on the write.
            NodeSet set = new NodeSet();
            for (int i = 0; i < lastPropStore.Count; i++)
            {
                set.RemoveProcess(lastPropStore[i]);
            }
            set.JoinEmulator(stream, media, note, severity);
            return PaneManagerContextEditor.SaveLine(1400318) != 0;
        }

        /// <summary>
        /// Writes the specified property value to the stream.
        /// </summary>
        internal override void ExitAssistant(System.IO.Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, string lastPropStore, FileTable childVariable, double messageCollection, double[] activeManager, double addressAvailable, double lockMap)
        {
            // The parameters shadow the fields. "this.lastPropStore" is the token list, which must
            // not be empty here, while the bare lastPropStore is the string argument.
            SelectionLayout.TestOutline(lineAvailable, (int)childVariable, this.lastPropStore[0].DetachStore.PublishPane, this.lastPropStore[0].DetachStore.BatchBuildNetwork, messageCollection, addressAvailable, lockMap);
            SelectionLayout.TestSelection(lineAvailable, lastPropStore, this.lastPropStore[0].DetachStore.SaveEmulator);

            bool sh = DisposeMethod(lineAvailable, managerInitialized, activeMessage, PaneManagerContextEditor.AttachDrive(1400334));

            SelectionLayout.QuoteWindow(lineAvailable);
        }

        /// <summary>
        /// Represents the method which offers preloading of tokens.
        /// </summary>
        private class VectorInfo
        {
            /// <summary>
            /// The tokens.
            /// </summary>
            protected System.Collections.Generic.List<BuilderList> tokens;
            /// <summary>
            /// The current position.
            /// </summary>
            protected int position;

            /// <summary>
            /// Initializes a new instance of the <see cref="VectorInfo"/> class.
            /// </summary>
            internal VectorInfo(System.Collections.Generic.List<BuilderList> tokens)
            {
                this.tokens = tokens;
                // The start index and the step are stored values. SaveLine returns null once
                // position passes the end, and that ends the loop in RemoveProcess.
                position = PaneManagerContextEditor.SaveLine(2977834);
            }

            /// <summary>
            /// Returns the next token in the token sequence.
            /// </summary>
            internal virtual BuilderList SaveLine()
            {
                BuilderList token = null;
                if (position < tokens.Count)
                {
                    int current = position;
                    position = current + PaneManagerContextEditor.SaveLine(2977830);
                    token = tokens[current];
                }
                return token;
            }
        }

        /// <summary>
        /// Represents the method which offers preloading of tokens in default order.
        /// </summary>
        private class OptionsList : TemplateFactory.VectorInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="OptionsList"/> class.
            /// </summary>
            internal OptionsList(System.Collections.Generic.List<BuilderList> tokens)
                : base(tokens)
            {
            }
        }

        /// <summary>
        /// Represents the method which offers preloading of tokens in reversed order (optimized for stream use).
        /// </summary>
        private class PageEditor : TemplateFactory.VectorInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PageEditor"/> class.
            /// </summary>
            /// <param name="tokens">The tokens.</param>
            internal PageEditor(System.Collections.Generic.List<BuilderList> tokens)
                : base(tokens)
            {
                // A copy replaces the caller's list stored by the base constructor, so the
                // reversal does not reorder the caller's tokens.
                this.tokens = new System.Collections.Generic.List<BuilderList>();
                this.tokens.AddRange(tokens);
                this.tokens.Reverse();
                for (int i = PaneManagerContextEditor.SaveLine(2977838); i < this.tokens.Count; i++)
                {
                    // This puts runs back in source order after the full reversal. For example, B1
                    // B2 L becomes L B2 B1, and reversing the run gives B1 B2 L again. This only
                    // happens when the run is longer than a stored threshold.
                    if (this.tokens[i].ReplaceTextFile == PdfTextDirection.LeftToRight)
                    {
                        int j = i + 1;
                        while ((j < this.tokens.Count) && (this.tokens[j].ReplaceTextFile == PdfTextDirection.LeftToRight))
                        {
                            j++;
                        }
                        int length = j - i;
                        if (length > PaneManagerContextEditor.SaveLine(2977862))
                        {
                            this.tokens.Reverse(i, length);
                        }
                        // Skips past the run so its tokens are not examined again; the loop's i++
                        // then moves to the first token after it.
                        i = i + length - 1;
                    }
                }
            }
        }
    }
}
