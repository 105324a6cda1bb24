/*
 * A plain holder for two long values and a long array, each exposed through an internal read-write
 * property that does no checks.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Services.Codecs.Jpeg2000;

namespace MivaFen.Render.Xamarin.iOS
{
     class DirectoryManager
    {
         /// <summary>
         /// All three fields stay at zero or null until set through their properties.
         /// </summary>
         long previousMessage;
         long firstColor;
         long[] generatorList;

         public DirectoryManager()
        {
        }

         internal long ShowVector
        {
            get
            {
                return previousMessage;
            }
            set
            {
                previousMessage = value;
            }
        }

         internal long AttachNode
        {
            get
            {
                return firstColor;
            }
            set
            {
                firstColor = value;
            }
        }

         internal long[] ProcessAction
        {
            get
            {
                return generatorList;
            }
            set
            {
                // The array is stored by reference, so every holder sees the same elements.
                generatorList = value;
            }
        }
    }
}
