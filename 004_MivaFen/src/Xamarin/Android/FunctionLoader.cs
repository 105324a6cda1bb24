/*
 * Holds a record that FreeRegistry fills from a stream, with a property for each field.
 * FreeRegistry reads the fields in a fixed order: a ushort, a ViewAttribute flag set, a count,
 * that many ushorts, and then one more ushort only when the colorSet flag is set. AddAddin
 * combines the flags and that optional ushort into one int.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    class FunctionLoader : OtfTable
    {
        protected ushort propStoreAvailable;
        protected ViewAttribute fontInitialized;
        protected ushort dataToken;
        protected ushort[] childUri;
        protected ushort sessionToken;
        internal FunctionLoader()
        {
        }

        internal ushort FormatContext
        {
            get { return this.propStoreAvailable; }
            set { this.propStoreAvailable = value; }
        }

        internal ViewAttribute IncreaseIcon
        {
            get { return this.fontInitialized; }
            set { this.fontInitialized = value; }
        }

        internal ushort JoinEditor
        {
            get { return this.dataToken; }
            set { this.dataToken = value; }
        }

        internal ushort[] LoadBuilder
        {
            get { return this.childUri; }
            set { this.childUri = value; }
        }

        internal ushort CopyActivity
        {
            get { return this.sessionToken; }
            set { this.sessionToken = value; }
        }

        /// <summary>
        /// Without colorSet, the result is just the flag bits. With it, sessionToken goes into the
        /// upper 16 bits. For example, sessionToken 3 gives 196608 plus the flag value. A
        /// sessionToken of 0x8000 or more sets the sign bit, so the result is negative.
        /// </summary>
        internal int AddAddin()
        {
            int offset = (int)this.fontInitialized;
            if ((this.fontInitialized & ViewAttribute.colorSet) == ViewAttribute.colorSet)
            {
                offset = this.sessionToken << 16 | offset;
            }
            return offset;
        }

        /// <summary>
        /// Both base versions throw NotImplementedException, so callers depend on a derived type
        /// overriding them.
        /// </summary>
        internal virtual bool GenerateCondition()
        {
            throw new System.NotImplementedException();
        }

        internal virtual bool ExitAssistant(int currentWindow)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The count read into dataToken sizes childUri before its elements are read, so a count of
        /// 0 gives an empty array and reads no elements. The check on the last field uses the flags
        /// read just before it. A record without colorSet leaves sessionToken unchanged.
        /// </summary>
        internal static void FreeRegistry(FunctionLoader currentWindow, Stream managerLength)
        {
            currentWindow.propStoreAvailable = SelectSolution(managerLength, ref currentWindow.isValid);
            currentWindow.fontInitialized = (ViewAttribute)SelectSolution(managerLength, ref currentWindow.isValid);
            currentWindow.dataToken = SelectSolution(managerLength, ref currentWindow.isValid);
            currentWindow.childUri = new ushort[currentWindow.dataToken];
            UnregisterAddin(managerLength, currentWindow.childUri, ref currentWindow.isValid);

            if ((currentWindow.IncreaseIcon & ViewAttribute.colorSet) == ViewAttribute.colorSet)
            {
                currentWindow.sessionToken = SelectSolution(managerLength, ref currentWindow.isValid);
            }
        }
    }
}
