/*
 * Holds a string, a FunctionDictionary and a PdfBlendMode that starts as Normal. The copying
 * constructor passes the other instance's dictionary to a new FunctionDictionary and takes its
 * blend mode.
 */
namespace MivaFen.Render.Mono
{
    class StreamConverter
    {
        internal string activeUserData;
        
        internal FunctionDictionary generatorHandle;

        internal MivaFen.Graphics.PdfBlendMode filterList;

        internal StreamConverter()
        {
            this.filterList = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        internal StreamConverter(StreamConverter activeUserData)
        {
            this.generatorHandle = new FunctionDictionary(activeUserData.generatorHandle);
            this.filterList = activeUserData.filterList;
        }
    }
}
