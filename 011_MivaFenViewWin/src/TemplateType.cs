/*
 * Groups a main render list with child render lists and collected text fragments, and marks the
 * group finished by closing every list with a FlowEnd node.
 */
using System.ComponentModel;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Win {
    internal class TemplateType {
        private PdfRenderList renderList;

        private List<PdfRenderList> childRenderLists;

        private PdfTextFragmentCollection textFragments;

        /// <summary>
        /// Volatile, so a thread polling Allocate sees the flag set by EnableEmulator without
        /// locking.
        /// </summary>
        private volatile bool isFinished;

        internal TemplateType(PdfRenderList renderList, int capacity) {
            this.renderList = renderList;
            // The child list starts with room for twice the given capacity; null entries are
            // allowed and are skipped when finishing.
            this.childRenderLists = new List<PdfRenderList>(capacity * 2);
        }

        internal PdfRenderList FormatGroup {
            get {
                return renderList;
            }
        }

        internal List<PdfRenderList> ViewForm {
            get {
                return childRenderLists;
            }
        }

        internal PdfTextFragmentCollection SearchContext {
            get {
                return textFragments;
            }
            set {
                textFragments = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Allocate {
            get {
                return isFinished;
            }
        }

        /// <summary>
        /// Walks each list from Root to its last node and links a new FlowEnd node there, so Root
        /// must not be null. A second call appends another FlowEnd after the first.
        /// </summary>
        internal void EnableEmulator() {
            isFinished = true;

            MivaFen.Rendering.Core.PdfRenderNode nextNode = renderList.Root;
            while (nextNode.Next != null) {
                nextNode = nextNode.Next;
            }
            nextNode.Next = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FlowEnd);

            for (int i = 0; i < childRenderLists.Count; i++) {
                if (childRenderLists[i] != null) {
                    nextNode = childRenderLists[i].Root;
                    while (nextNode.Next != null) {
                        nextNode = nextNode.Next;
                    }
                    nextNode.Next = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.FlowEnd);
                }
            }
        }
    }
}
