using System;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// COS object that wraps an arbitrary value.
    /// </summary>
    internal class BookmarkEventArgs : PdfCosObject
    {
		/// <summary>
		/// Holds any value; writing this object emits nothing.
		/// </summary>
		private object wrappedValue;

		internal BookmarkEventArgs()
        { }

        internal BookmarkEventArgs(object value)
        {
            this.wrappedValue = value;
        }

        internal object QuoteDeployment
        {
            get
            {
                return this.wrappedValue;
            }
            set
            {
                this.wrappedValue = value;
            }
        }

		/// <summary>
		/// Returns the <see cref="String"/> that the represents the <see cref="BookmarkEventArgs"/>.
		/// </summary>
		/// <returns><see cref="String"/> that the represents the <see cref="BookmarkEventArgs"/>.</returns>
		public override string ToString()
        {
			return ImageEditor.HideConnection(538144);
        }

        /// <summary>
        /// Intentionally writes no output for the wrapped value.
        /// </summary>
        internal override void ReplaceResource(ServerInvoker writer, long objectNumber)
        {
        }
    }
}
