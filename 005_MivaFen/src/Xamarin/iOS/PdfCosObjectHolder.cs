/*
 * Wraps any .NET object as a Cos object so it can sit where a PdfCosObject is expected. Its
 * ToString returns a fixed string, and writing it emits nothing.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class PdfCosObjectHolder : MivaFen.Core.Cos.PdfCosObject
    {
        private object mValue;
  
        internal PdfCosObjectHolder() { }

        internal PdfCosObjectHolder(object value)
        {
            this.mValue = value;
        }

        internal Object Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }
        #region Public methods
        public override String ToString()
        {
            return SelectionResolver.NavigateProcess(622006);
        }
        #endregion
        /// <summary>
        /// Writing this holder adds no bytes to the output stream.
        /// </summary>
        internal override void ExtractDockingPane(NodeInvoker nodeInvoker, long streamPosition)
        {
        }
    }
}
