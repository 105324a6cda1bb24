namespace MivaFen.Core.Filters
{
#region Using Directives

using MivaFen.Imaging;

#endregion // Using Directives

    //--------------------------------------------------------------------------
    //------------------------------------------
    public class JpegDecodeException : PdfImageDecodeException
    //------------------------------------------
    {
        //------------------------------------------
        public JpegDecodeException(string message)
            : base(message) { }

    }

}
