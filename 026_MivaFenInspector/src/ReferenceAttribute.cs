/*
 * Extends MenuResolver with a NodeType fixed at construction and readable through TestQueue, while
 * the operator type goes to the base constructor.
 */
namespace MivaFen.Inspector {
    public class ReferenceAttribute
        : MenuResolver {
        NodeType rootUserData;

        /// <summary>
        /// Chains with a null NodeType, so TestQueue returns null for instances built here.
        /// </summary>
        public ReferenceAttribute(global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType firstContainer)
            : this(firstContainer, null) {
        }

        internal ReferenceAttribute(global::MivaFen.Graphics.Operators.PdfContentStreamOperatorType firstContainer, NodeType activeAddress) : base(firstContainer) {
            rootUserData = activeAddress;
        }

        /// <summary>
        /// Read-only, and nothing here changes the value after construction.
        /// </summary>
        public NodeType TestQueue {
            get { return rootUserData; }
        }
    }
}
