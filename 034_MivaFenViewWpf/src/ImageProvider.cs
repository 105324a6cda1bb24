/*
 * Reads one token byte from a stream and picks the reader for the block that follows: command
 * blocks go to ConnectionSet, image-information blocks go to ImageService, and the trailer token
 * yields DomainDesigner.CopyForm() without reading further.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
    abstract class ImageProvider
    {
        private const int CommandIdentifier = 33;
        private const int ImageInformationBlockIdentifier = 44;
        private const int ImageTrailerBlockIdentifier = 59;

        internal abstract ActivityHelper DetachOutline { get; }

        protected ImageProvider()
        {
        }

        internal static ImageProvider UncheckMethod(Stream stream, IEnumerable<ConnectionSet> blocks, bool readData)
        {
            int blockToken = stream.ReadByte();
            // ReadByte returns -1 at end of stream, so a stream that ends before a token raises
            // the exception built by AddinService.ShowCondition.
            if (blockToken < 0)
            {
                throw AddinService.ShowCondition();
            }

            switch (blockToken)
            {
                case CommandIdentifier:
                    return ConnectionSet.RebuildTeltanex(stream, blocks, readData);
                case ImageInformationBlockIdentifier:
                    return ImageService.HideAddin(stream, blocks, readData);
                case ImageTrailerBlockIdentifier:
                    return DomainDesigner.CopyForm();
                default:
                    throw AddinService.ProcessAssistant(blockToken);
            }
        }
    }
}
