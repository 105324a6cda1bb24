/*
 * Holds a Client, FunctionDesigner, OtfFont and an int, plus two pluggable strategy objects that
 * answer lookups on its behalf. ExtractSelection forwards to a ToolbarCollection strategy and
 * DisposeStub forwards to a ToolboxInfo strategy, each passing the PathStream itself so the
 * strategy can read its properties. Each strategy family has a base class that reports false with
 * zeroed outputs, one subclass that delegates to a StubDictionary instance, and one that delegates
 * to static StubSite methods.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class PathStream
    {
        internal class ToolbarCollection
        {
            /// <summary>
            /// Default answer: both outputs zero and false, which serves as a lookup that never
            /// finds anything.
            /// </summary>
            internal virtual bool EditDockingPane(PathStream handlerID, int wrapperHandle, out int previousReason, out int fontHeader)
            {
                previousReason = 0;
                fontHeader = 0;
                return false;
            }
        }

        /// <summary>
        /// Instance-backed variant; the StubDictionary given at construction answers every call
        /// through DeleteDrive.
        /// </summary>
        internal class AspectAttribute : ToolbarCollection
        {
            internal AspectAttribute(StubDictionary handlerID)
            {
                this.handlerID = handlerID;
            }

            internal override bool EditDockingPane(PathStream handlerID, int wrapperHandle, out int previousReason, out int fontHeader)
            {
                return this.handlerID.DeleteDrive(handlerID, wrapperHandle, out previousReason, out fontHeader);
            }

            private StubDictionary handlerID;
        }

        /// <summary>
        /// Stateless variant; it holds no fields and routes straight to the static
        /// StubSite.BatchBuildPane.
        /// </summary>
        internal class PathStack : ToolbarCollection
        {
            internal PathStack()
            {
            }

            internal override bool EditDockingPane(PathStream handlerID, int wrapperHandle, out int previousReason, out int fontHeader)
            {
                return StubSite.BatchBuildPane(handlerID, wrapperHandle, out previousReason, out fontHeader);
            }
        }

        /// <summary>
        /// Second strategy family: takes one more input int and yields a single output instead of
        /// two.
        /// </summary>
        internal class ToolboxInfo
        {
            internal virtual bool EditDockingPane(PathStream handlerID, int wrapperHandle, int previousReason, out int fontHeader)
            {
                fontHeader = 0;
                return false;
            }
        }

        /// <summary>
        /// Instance-backed variant of the second family, answering through
        /// StubDictionary.BuildTreeNode.
        /// </summary>
        internal class PathLayout : ToolboxInfo
        {
            internal PathLayout(StubDictionary handlerID)
            {
                this.handlerID = handlerID;
            }

            internal override bool EditDockingPane(PathStream handlerID, int wrapperHandle, int previousReason, out int fontHeader)
            {
                return this.handlerID.BuildTreeNode(handlerID, wrapperHandle, previousReason, out fontHeader);
            }

            private StubDictionary handlerID;
        }

        /// <summary>
        /// Stateless variant of the second family, routing to the static StubSite.RemoveDrive.
        /// </summary>
        internal class ProjectSet : ToolboxInfo
        {
            internal ProjectSet()
            {
            }

            internal override bool EditDockingPane(PathStream handlerID, int wrapperHandle, int previousReason, out int fontHeader)
            {
                return StubSite.RemoveDrive(handlerID, wrapperHandle, previousReason, out fontHeader);
            }
        }

        private Client handlerID;

        private FunctionDesigner wrapperHandle;

        private OtfFont previousReason;

        private int fontHeader;

        /// <summary>
        /// Strategy used by ExtractSelection; if it is null, that call throws
        /// NullReferenceException.
        /// </summary>
        private PathStream.ToolbarCollection pathCount;

        /// <summary>
        /// Strategy used by DisposeStub; if it is null, that call throws NullReferenceException.
        /// </summary>
        private PathStream.ToolboxInfo idPosition;

        /// <summary>
        /// Stores references only and checks none of them, so strategies and other values may be
        /// shared between instances.
        /// </summary>
        internal PathStream(Client handlerID, FunctionDesigner wrapperHandle, OtfFont previousReason, int fontHeader, PathStream.ToolbarCollection pathCount, PathStream.ToolboxInfo idPosition)
        {
            this.handlerID = handlerID;
            this.wrapperHandle = wrapperHandle;
            this.previousReason = previousReason;
            this.fontHeader = fontHeader;
            this.pathCount = pathCount;
            this.idPosition = idPosition;
        }

        internal Client ViewServer
        {
            get
            {
                return this.handlerID;
            }
        }

        internal FunctionDesigner SearchImage
        {
            get
            {
                return this.wrapperHandle;
            }
        }

        internal OtfFont OpenImage
        {
            get
            {
                return this.previousReason;
            }
        }

        internal int CheckBookmark
        {
            get
            {
                return this.fontHeader;
            }
        }

        /// <summary>
        /// Passes this instance along with the key, so the strategy can reach the client, designer
        /// and font through the properties above.
        /// </summary>
        internal bool ExtractSelection(int handlerID, out int wrapperHandle, out int previousReason)
        {
            return this.pathCount.EditDockingPane(this, handlerID, out wrapperHandle, out previousReason);
        }

        /// <summary>
        /// Same pattern as ExtractSelection but through the second strategy, with two inputs and
        /// one output.
        /// </summary>
        internal bool DisposeStub(int handlerID, int wrapperHandle, out int previousReason)
        {
            return this.idPosition.EditDockingPane(this, handlerID, wrapperHandle, out previousReason);
        }
    }
}
