/*
 * Abstract base of all Cos values. Subclass constructors set versionCache, which Type returns, and
 * override virtual hooks: OrderTemplate writes the value to a save context and writes nothing by
 * default. FreeFile returns this by default, while the Name and Number classes return new copies.
 * IsLogicalMatch returns false by default. ListControl is empty, though the Name and Number
 * setters call it after each change. The static byte arrays are UTF-8 encodings of fixed strings;
 * PdfCosDictionaryContainer.WriteNoCheck writes cancelList before a container's body and userData
 * after it.
 */
using System;
using System.Text;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents an abstract class for all Cos object's representation.
    /// </summary>
    public abstract class PdfCosObject
    {
        private bool exitOutline;

        internal PdfCosObjectType versionCache;

        /// <summary>
        /// Initialize an instance of the PdfCosObject class.
        /// </summary>
        public PdfCosObject()
        {
            exitOutline = false;
        }

        /// <summary>
        /// Each length field is initialized from the array on the line before it. Static
        /// initializers run in textual order, so moving a length above its array would dereference
        /// null during type initialization.
        /// </summary>
        internal static byte[] cancelList = Encoding.UTF8.GetBytes(ActivatorEditor.ConnectActivity(538371));
        internal static int nextNames = cancelList.Length;
        internal static byte[] userData = Encoding.UTF8.GetBytes(ActivatorEditor.ConnectActivity(538393));
        internal static int outputAvailable = userData.Length;
        internal static byte[] url = Encoding.UTF8.GetBytes(ActivatorEditor.ConnectActivity(538511));
        internal static int urlPosition = url.Length;
        internal static byte[] namesCount = Encoding.UTF8.GetBytes(ActivatorEditor.ConnectActivity(538528));
        internal static int childNames = namesCount.Length;

        internal bool ExitOutline
        {
            get
            {
                return exitOutline;
            }
            set
            {
                exitOutline = value;
            }
        }

        /// <summary>
        /// Gets the Cos object type.
        /// </summary>
        public PdfCosObjectType Type
        {
            get
            {
                return versionCache;
            }
        }

        internal void ListControl()
        {
        }

        internal virtual void OrderTemplate(MenuItemContext saveContext, long objectNumber)
        {
        }

        internal virtual void SelectToolbar()
        { }

        internal virtual PdfCosObject FreeFile()
        {
            return this;
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="objectToMatch">For internal use.</param>
        /// <returns>For internal use.</returns>
        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }
    }
}
