/*
 * Two name types that differ only in how they serialize: FileType writes its value through
 * ViewInfo.CloneMenu, while Builder writes nothing.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class FileType : PdfCosName
    {
        public FileType(string value) : base(value)
        {
        }

        internal override void CloseBuilder(TeltanexStream userDataAvailable, long objectNumber)
        {
            ViewInfo.CloneMenu(userDataAvailable.ProcessBuilder, this.value);
        }
    }

    internal class Builder : PdfCosName
    {
        internal Builder(string value) : base(value)
        {

        }

        /// <summary>
        /// Empty override, so a Builder adds no bytes to the output stream.
        /// </summary>
        internal override void CloseBuilder(TeltanexStream userDataAvailable, long objectNumber)
        {

        }
    }
}
