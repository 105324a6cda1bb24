using System.Text;
using MivaFen.Graphics.Text;
using System.Linq;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents a text line in rtl order
    /// </summary>
    internal class PackageSerializer : DomainType
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TextLine class.
        /// </summary>
        internal PackageSerializer()
            : base()
        { }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the characters contained in this TextLine, last item first
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder line = new StringBuilder();
                // Storage is in visual right-to-left order, so the text is read from the last item
                // back to the first.
                for (int i = this.firstNode.Count - 1; i >= 0; i--)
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
                {
                    // Left-to-right items may be inserted after index 0, so the item added last is checked.
                    return this.nodeInstance != null && this.nodeInstance.ResolveActivity == DatabaseLayout.firstNode;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the index of the first chunk in the text line storage that is
        /// not a blank, or the number of chunks if no such chunk exists
        /// </summary>
        internal override int ReplaceGroup
        {
            get
            {
                int startPos = 0;
                // Leading blanks are skipped; the result equals Count when the line has only
                // blanks.
                while (startPos < this.firstNode.Count && this.firstNode[startPos].UncheckGroup)
                    startPos++;
                return startPos;
            }
        }

        /// <summary>
        /// Gets the index of the last chunk in the text line storage that is
        /// not a blank, or -1 if all the chunks are blanks
        /// </summary>
        internal override int ResolveActivity
        {
            get
            {
                int closePos = this.firstNode.Count - 1;
                while (closePos >= 0 && this.firstNode[closePos].UncheckGroup)
                    closePos--;
                return closePos;
            }
        }

        /// <summary>
        /// Get the width of this TextLine without leading and trailing blanks
        /// </summary>
        internal override double DisposeMethod
        {
            get
            {
                //no cache sinc this is not performance critical
                double w = 0.00;
                int closePos = this.ResolveActivity;
                int startPos = this.ReplaceGroup;
                // Nothing is summed when the line has only blanks, because startPos is then
                // greater than closePos.
                for (int i = startPos; i <= closePos; i++)
                {
                    w += this.firstNode[i].UncheckNode(false);
                }
                return w;
            }
        }

        #endregion Properties

        #region Methods

        internal override DomainType DeleteNode()
        {
            return new PackageSerializer();
        }

        /// <summary>
        /// Add an item to this TextLine
        /// </summary>
        /// <param name="item">The TextItem to be added</param>
        internal override void CloneTextFile(PackageSet item)
        {
            // A right-to-left item goes to the front, so it appears left of everything added
            // before it.
            if (item.FindPlugin == PdfTextDirection.RightToLeft) //if the item is rtl, put it in end
            {
                this.firstNode.Insert(0, item);
            }
            else
            {
                if (this.nodeInstance == null)
                {
                    // handlerID points just past the start of the current left-to-right run, so
                    // the next left-to-right items follow it in logical order.
                    this.firstNode.Insert(0, item);
                    this.handlerID = 1;
                }
                else if (this.nodeInstance.FindPlugin == PdfTextDirection.RightToLeft) //move depending on last item
                {
                    this.firstNode.Insert(0, item); //go to the beginning of the line
                    this.handlerID = 1; //prefix of the rtl section
                }
                else
                {
                    // Left-to-right runs keep their logical order by inserting after the previous
                    // left-to-right item. For example, adding L1 then L2 after R gives L1 L2 R.
                    this.firstNode.Insert(this.handlerID, item); //put the the item after handlerID item
                    this.handlerID++;
                }
            }
            // The last item decides where the next left-to-right item goes.
            this.nodeInstance = item;
        }
        #endregion Methods
    }
}
