using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents a text line in ltr order
    /// </summary>
    internal class DomainTable : DomainType
    {
        #region Constructor

        internal DomainTable()
            : base()
        { }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets a the characters contained in this TextLine
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder line = new StringBuilder();
                for (int i = 0; i < this.firstNode.Count; i++)
                {
                    line.Append(this.firstNode[i].DisableDevice);
                }
                return line.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the TextLine ends with a forced break
        /// </summary>
        internal override bool SelectTreeNode
        {
            get
            {
                if (firstNode.Count > 0)
                    return firstNode[firstNode.Count - 1].ResolveActivity == DatabaseLayout.firstNode;
                return false;
            }
        }

        #endregion Properties

        #region Methods

        internal override DomainType DeleteNode()
        {
            return new DomainTable();
        }

        /// <summary>
        /// Add an item to this TextLine
        /// </summary>
        /// <param name="item">The TextItem to be added</param>
        internal override void CloneTextFile(PackageSet item)
        {
            // Left-to-right items are always appended at the end.
            if (item.FindPlugin == PdfTextDirection.LeftToRight)
                this.firstNode.Add(item);
            else if (this.nodeInstance == null || this.nodeInstance.FindPlugin == PdfTextDirection.LeftToRight)
            {
                this.firstNode.Add(item);
                // handlerID marks the position where this right-to-left run starts.
                this.handlerID = this.firstNode.Count - 1;
            }
            else //is a bidirectional sequence
            {
                // A later right-to-left item in the same run is inserted before the earlier ones,
                // which reverses the run visually. For example, adding R1 then R2 stores R2 R1.
                this.firstNode.Insert(this.handlerID, item);
            }
            this.nodeInstance = item;
        }
        #endregion Methods
    }
}
