/*
 * Base type for a text item bound to a string and a PdfFont, with a BitmapResolver value and a
 * text direction that starts as left-to-right. Its virtual members return empty defaults (nothing,
 * 0, null or false) for subclasses to replace. The static ReduceCondition chooses the subclass: a
 * ReferenceScope, which also receives the direction, when the font's AttachEditor is true, and an
 * OptionsTree otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{

    internal class NetworkEventArgs
    {
        protected BitmapResolver lineHeader;
        protected PdfTextDirection outputID;
        protected string containerSet;
        protected PdfFont activeVariable;

        protected NetworkEventArgs(string namesList, PdfFont nextUri)
        {
            containerSet = namesList;
            activeVariable = nextUri;
            outputID = PdfTextDirection.LeftToRight;
        }

        internal BitmapResolver ViewSelection
        {
            get
            {
                return lineHeader;
            }
            set
            {
                lineHeader = value;
            }
        }

        internal bool InsertStream
        {
            get
            {
                // True when the resolver value is zero or equals BitmapResolver.nextUri.
                return lineHeader == 0 || lineHeader == BitmapResolver.nextUri;
            }
        }

        internal PdfTextDirection SaveNode
        {
            get
            {
                return outputID;
            }
            set
            {
                outputID = value;
            }
        }

        internal string AddDomain
        {
            get
            {
                return containerSet;
            }
        }

        internal PdfFont UpdateTreeNode
        {
            get
            {
                return activeVariable;
            }
        }

        internal virtual void EnableEmulator(char[] namesList)
        {
        }
        internal virtual void CloseTextFile(char[] namesList)
        {
        }

        internal virtual double UncheckConnection(bool namesList)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection DeployDirectory(PdfStringLayoutOptions namesList)
        {
            return null;
        }

        internal virtual bool CheckSelection(Stream namesList, byte[] nextUri, byte[] nameInstance, double lineHeader)
        {
            return false;
        }

        internal virtual List<NetworkEventArgs> Allocate()
        {
            return null;
        }

        /// <summary>
        /// Only the font is checked for null; the string is passed on unchecked.
        /// </summary>
        internal static NetworkEventArgs ReduceCondition(string namesList, PdfFont nextUri, PdfTextDirection nameInstance)
        {
            if (nextUri == null)
            {
                throw new ArgumentNullException(DeploymentList.DeleteControl(81450));
            }

            if (EnableDevice(namesList, nextUri))
            {
                return new ReferenceScope(namesList, nextUri, nameInstance);
            }

            return new OptionsTree(namesList, nextUri);
        }

        /// <summary>
        /// The result depends only on the font's AttachEditor flag, and the string argument is not
        /// read. OutlineOptions relies on the same test.
        /// </summary>
        internal static bool EnableDevice(string namesList, PdfFont nextUri)
        {
            return nextUri.AttachEditor;
        }

        /// <summary>
        /// Returns the stored text, so string output shows the text rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return AddDomain;
        }
    }
}
