using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// Base representation of a text line
    /// </summary>
    internal class DomainType : PdfTextLine
    {
        #region Fields

        /// <summary>
        /// The text item collection
        /// </summary>
        protected List<PackageSet> firstNode;
        /// <summary>
        /// The last inserted text item
        /// </summary>
        protected PackageSet nodeInstance;
        /// <summary>
        /// Index to insert an item (for BIDI algorithm)
        /// </summary>
        protected int handlerID;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TextLine class.
        /// </summary>
        internal DomainType()
            : base(null)
        {
            this.firstNode = new List<PackageSet>();
            this.nodeInstance = null;
            // handlerID is -1 until the first item sets it; the subclasses overwrite it before
            // they use it as an insert index.
            this.handlerID = -1;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get the width of this TextLine before justification
        /// </summary>
        internal override double ListPage
        {
            get
            {
                //no cache sinc this is not performance critical
                double w = 0.00;
                for (int i = 0; i < this.firstNode.Count; i++)
                {
                    w += this.firstNode[i].UncheckNode(false);
                }
                return w;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are blanks between the first and last non blank items
        /// </summary>
        internal override bool DisconnectFile
        {
            get
            {
                // The range covers the start up to the last non-blank item; a blank inside that
                // range counts as a space between words.
                int closePos = this.ResolveActivity;
                int startPos = this.ReplaceGroup;
                for (int i = startPos; i <= closePos; i++)
                {
                    if (this.firstNode[i].UncheckGroup)//pdf chunk
                        return true;
                }

                return false;
            }
        }

        internal virtual int ReplaceGroup
        {
            // The base line does not skip leading blanks; only the right-to-left subclass skips
            // them.
            get { return 0; }
        }

        internal virtual int ResolveActivity
        {
            get
            {
                int closePos = this.firstNode.Count - 1;
                while (closePos >= 0 && this.firstNode[closePos].UncheckGroup)
                    closePos--;

                return closePos;
            }
        }

        internal override double DisposeMethod
        {
            get
            {
                int closePos = this.ResolveActivity;
                //trim trailing blanks
                for (; closePos >= 0 && this.firstNode[closePos].UncheckGroup;
                    closePos--) ;
                double w = 0.00;
                for (int i = 0; i <= closePos; i++)
                    w += this.firstNode[i].UncheckNode(false);
                return w;
            }
        }

        #endregion Properties

        #region Methods

        internal virtual DomainType DeleteNode()
        {
            return null;
        }

        /// <summary>
        /// Add a text item to this text line
        /// </summary>
        /// <param name="tItem">The TextItem to be added</param>
        internal virtual void CloneTextFile(PackageSet tItem)
        {
            this.firstNode.Add(tItem);
        }

        /// <summary>
        /// Generate pdf and write to output
        /// </summary>
        /// <param name="writer">The output writer</param>
        internal override void UncheckNode(System.IO.Stream writer, byte[] textColorCS, byte[] textColorCR, double lineWidth)
        {
            //j     extra width of each whitespace
            double j = 0;
            int startPos = this.ReplaceGroup;
            int closePos = this.ResolveActivity;
            //if the required width is given
            if (lineWidth > 0)
            {
                //count number of whitespaces belong to this text line
                int ws = 0;
                double totalWidth = 0.00;
                // Forced breaks are left out of both the blank count and the measured width.
                for (int i = startPos; i <= closePos; i++)
                    if (this.firstNode[i].ResolveActivity != DatabaseLayout.firstNode)
                    {
                        if (this.firstNode[i].UncheckGroup)//pdf chunk
                            ws++;
                        totalWidth += this.firstNode[i].UncheckNode(true);
                    }

                //each whitespace will gain extra j point width
                if (ws > 0)
                {
                    // The leftover width is shared equally among the blanks. For example, with a
                    // 200-point width, 180 points of items and 4 blanks, each blank gains 5
                    // points. lineWidth is set to 0 so the items do not also stretch themselves.
                    j = (lineWidth - totalWidth) / ws;
                    lineWidth = 0;
                }
            }

            double textWidth = 0;
            //for each text item
            for (int i = startPos; i <= closePos; i++)
            {
                if (this.firstNode[i].ResolveActivity != DatabaseLayout.firstNode)
                {
                    this.firstNode[i].CloneTextFile(writer, textColorCS, textColorCR, lineWidth);

                    double width = this.firstNode[i].UncheckNode(true);
                    textWidth += width;

                    if (this.firstNode[i].UncheckGroup)//Pdf item => justify
                        if (j > 0)
                        {
                            VectorLoader.RemoveDomain(writer, j, 0);
                            textWidth += j;
                        }

                }
            }

            // Moving back by the total width returns the text position to where the line started.
            VectorLoader.RemoveDomain(writer, -textWidth, 0);
        }
        #endregion Methods
    }
}
