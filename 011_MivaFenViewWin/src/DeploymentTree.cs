/*
 * Extends LineQueue with a FileStream slot that other code sets and reads through DisposePane;
 * nothing in this class opens, reads or closes the stream.
 */
using System.IO;
using System.Windows.Forms;

using MivaFen.Annotations;
using MivaFen.Graphics;


namespace MivaFen.View.Win
{
    class DeploymentTree : LineQueue
    {
        protected FileStream fileStream;


        internal DeploymentTree(PdfDocumentView viewer)
            :
            base(viewer)
        {
        }


        internal FileStream DisposePane
        {
            get { return fileStream; }
            set { fileStream = value; }
        }
    }
}
