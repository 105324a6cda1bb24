/*
 * Abstract base for PDF objects: subclasses set containerID in their constructors so Type reports
 * their kind. ResolveOutline, SortProject and IsLogicalMatch are virtual hooks that subclasses
 * override to write, copy and compare by value.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Core.Cos
{
    using System;


    /// <summary>
    /// Represents a base class for all PDF objects.
    /// </summary>
    public abstract class PdfCosObject
    {
        private bool windowLength = false;

		internal PdfCosObjectType containerID;
		/// <summary>
		/// UTF-8 bytes of the keywords null, false, true and obj, each cached beside its byte
		/// length (4, 5, 4, 3).
		/// </summary>
		internal static byte[] timerHeader = System.Text.Encoding.UTF8.GetBytes("null");
        internal static int propStoreEnabled = timerHeader.Length;
        internal static byte[] cancelLength = System.Text.Encoding.UTF8.GetBytes("false");
        internal static int urlDisposed = cancelLength.Length;
        internal static byte[] colorID = System.Text.Encoding.UTF8.GetBytes("true");
        internal static int parentWrapper = colorID.Length;
        internal static byte[] firstFont = System.Text.Encoding.UTF8.GetBytes("obj");
        internal static int variableCache = firstFont.Length;

        internal bool RegisterSelection
        {
            get
            {
                return windowLength;
            }
            set
            {
                windowLength = value;
            }
        }

		/// <summary>
		/// Gets type of PDF object.
		/// </summary>
		public PdfCosObjectType Type
        {
			get
            {
				return containerID;
			}
		}


		/// <summary>
		/// The body is empty, so the Value setters that call it change only the stored field.
		/// </summary>
		internal void RebuildTemplate()
        {
        }
        internal virtual void ResolveOutline(CommandConverter outlineCache, long rootContainer) { }
        internal virtual void FreeSelection() { }
        /// <summary>
        /// The default returns the same instance, so types without an override are shared rather
        /// than copied.
        /// </summary>
        internal virtual PdfCosObject SortProject()
        {
            return this;
        }

        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Types without an override never match anything, not even themselves.
            return false;   
        }
    }
}
