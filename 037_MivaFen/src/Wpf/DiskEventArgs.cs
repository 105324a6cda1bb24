/*
 * Bundles a font, a resolver, a helper and an integer with two pluggable handlers, and routes two
 * integer queries through them. ListMenu passes this object and a code to the ViewTree handler,
 * which yields two integers. Change passes a pair to the MethodSite handler, which yields one. The
 * base handlers answer false with zeroed outputs. The subclasses forward either to a PaneToken
 * instance or to static VectorDesigner methods, so behaviour depends on which handler objects the
 * constructor receives.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    class DiskEventArgs
    {
        private AddinHelper helper;
        private SolutionResolver resolver;
        private OtfFont font;
        private int number;
        private ViewTree lookupHandler;
        private MethodSite pairHandler;

        /// <summary>
        /// No argument is checked here. A null handler fails only later, with a
        /// NullReferenceException, when ListMenu or Change is called.
        /// </summary>
        internal DiskEventArgs(AddinHelper helper, SolutionResolver resolver, OtfFont font, int number, 
            ViewTree lookupHandler, MethodSite pairHandler)
        {
            this.helper = helper;
            this.resolver = resolver;
            this.font = font;
            this.number = number;
            this.lookupHandler = lookupHandler;
            this.pairHandler = pairHandler;
        }

        internal AddinHelper UnregisterBuilder
        {
            get
            {
                return helper;
            }
        }

        internal SolutionResolver DisablePackage
        {
            get
            {
                return resolver;
            }
        }

        internal OtfFont AllocateAction
        {
            get
            {
                return font;
            }
        }

        internal int UncheckBookmark
        {
            get
            {
                return number;
            }
        }

        /// <summary>
        /// Passes this instance along so the handler can read the font, resolver and other values
        /// while it maps code to first and second.
        /// </summary>
        internal bool ListMenu(int code, out int first, out int second)
        {
            return lookupHandler.CloseTeltanex(this, code, out first, out second);
        }

        internal bool Change(int first, int second, out int result)
        {
            return pairHandler.CloseTeltanex(this, first, second, out result);
        }

        internal class ViewTree
        {
            public ViewTree()
            {
            }

            /// <summary>
            /// Default answer: no mapping found, and both outputs are 0.
            /// </summary>
            internal virtual bool CloseTeltanex(DiskEventArgs args, int code, out int first, out int second)
            {
                first = 0;
                second = 0;
                return false;
            }
        }

        internal class TeltanexLayout : ViewTree
        {
            private PaneToken token;

            /// <summary>
            /// The token is kept for the life of the handler, and every call is forwarded to it.
            /// </summary>
            internal TeltanexLayout(PaneToken token)
            {
                this.token = token;
            }

            internal override bool CloseTeltanex(DiskEventArgs args, int code, out int first, out int second)
            {
                return this.token.DisconnectTreeNode(args, code, out first, out second);
            }
        }

        internal class ClientToken : ViewTree
        {
            internal ClientToken()
            {

            }

            internal override bool CloseTeltanex(DiskEventArgs args, int code, out int first,
                out int second)
            {
                // Holds no state; the static VectorDesigner method does all the work, so one
                // instance can be shared.
                return VectorDesigner.BatchBuildProject(args, code, out first, out second);
            }
        }

        internal class MethodSite
        {
            public MethodSite()
            {
            }

            /// <summary>
            /// Default answer: the pair is not combined, and result is 0.
            /// </summary>
            internal virtual bool CloseTeltanex(DiskEventArgs args, int first, int second, out int result)
            {
                result = 0;
                return false;
            }
        }

        internal class OutlineDesigner : MethodSite
        {
            private PaneToken token;

            internal OutlineDesigner(PaneToken token)
            {
                this.token = token;
            }

            internal override bool CloseTeltanex(DiskEventArgs args, int first, int second, out int result)
            {
                return this.token.ViewTextFile(args, first, second, out result);
            }
        }

        internal class StoreQueue : MethodSite
        {
            internal StoreQueue()
            {
            }

            internal override bool CloseTeltanex(DiskEventArgs args, int first, int second, out int result)
            {
                return VectorDesigner.OrderMenu(args, first, second, out result);
            }
        }
    }
}
