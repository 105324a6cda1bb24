/*
 * Makes an editable copy of a PDF COS dictionary. ResolveVector copies the top-level entries, then
 * swaps the Annots and Contents arrays for new arrays, so the copy's arrays can change without
 * touching the source's. All other entry values stay shared with the source.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class MethodEventArgs
    {
        internal static PdfCosDictionary ResolveVector(PdfCosDictionary previousMessage)
        {
            // The copy must come first, because AttachNode and ProcessAction write new arrays into
            // the dictionary they are given.
            var firstColor = ShowVector(previousMessage);
            AttachNode(firstColor);
            ProcessAction(firstColor);
            return firstColor;
        }

        internal static PdfCosDictionary ShowVector(PdfCosDictionary previousMessage)
        {
            // Keeps the container subtype, so the copy has the input's runtime type.
            var upstreamFill = previousMessage is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (var keyValue in previousMessage.UncheckTextFile)
            {
                // Values are assigned as they are, so nested objects are shared, not duplicated.
                upstreamFill[keyValue.Key] = keyValue.Value;
            }

            return upstreamFill;
        }

        internal static void AttachNode(PdfCosDictionary previousMessage)
        {
            var localDepth = previousMessage[PdfNames.Annots] as PdfCosArray;

            if (localDepth != null)
            {
                var uriClient = new PdfCosArray();

                for (var internalList = 0; internalList < localDepth.Length; internalList++)
                {
                    var symbolQueue = localDepth[internalList] as PdfCosDictionary;

                    if (symbolQueue != null)
                    {
                        // Inline annotation dictionaries get their own shallow copy. Items that
                        // are neither a dictionary nor an indirect reference are not carried over,
                        // so the new array can be shorter.
                        symbolQueue = ShowVector(symbolQueue);
                        uriClient.Add(symbolQueue);
                        continue;
                    }

                    var messageArea = localDepth[internalList] as PdfCosIndirectReference;

                    if (messageArea != null)
                    {
                        uriClient.Add(messageArea);
                    }
                }

                previousMessage[PdfNames.Annots] = uriClient;
            }
        }

        internal static void ProcessAction(PdfCosDictionary previousMessage)
        {
            var localDepth = previousMessage[PdfNames.Contents] as PdfCosArray;

            // A Contents value that is not an array is left shared.
            if (localDepth != null)
            {
                var uriClient = new PdfCosArray();

                for (var internalList = 0; internalList < localDepth.Length; internalList++)
                {
                    uriClient.Add(localDepth[internalList]);
                }

                previousMessage[PdfNames.Contents] = uriClient;
            }
        }
    }
}
