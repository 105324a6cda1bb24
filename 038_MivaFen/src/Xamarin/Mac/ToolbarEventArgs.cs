using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

#if XAMARIN_MAC
using MivaFen.Xamarin.Mac;
#endif

namespace MivaFen.Xamarin.Mac
{
    internal class ToolbarEventArgs
    {
        #region Constructors and Destructors

        internal ToolbarEventArgs()
        {
        }

        #endregion

        #region Methods

        internal static void SearchFunction(DiskToken document)
        {
            var images = new Dictionary<string, PdfCosStream>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pages = document.ExtractTreeNode[PdfNames.Pages] as PdfCosDictionary;

            document.RebuildForm.Clear();

            document.CloneQueue(pages);

            for (var pageIndex = 0; pageIndex < document.RebuildForm.Count; pageIndex++)
            {
                PdfCosDictionary resources = document.RebuildForm[pageIndex][PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    MergeImages(resources, images, visitedForms);
                }
            }
        }

        internal static void SearchFunction(PdfFixedDocument document)
        {
            var images = new Dictionary<string, PdfCosStream>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (var pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++)
            {
                PdfCosDictionary resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    MergeImages(resources, images, visitedForms);
                }
            }
        }

        private static void MergeImages(PdfCosDictionary resources, Dictionary<string, PdfCosStream> images, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                foreach (string key in xObjects.Keys)
                {
                    PdfCosStream stream = xObjects[key] as PdfCosStream;

                    if (stream != null)
                    {
                        string subtype = stream.GetKeyValueAsString(PdfNames.Subtype, "");

                        if (subtype == ActionProvider.InsertToolbox(12840))
                        {
                            bool merged = false;

                            foreach (KeyValuePair<string, PdfCosStream> keyValue in images)
                            {
                                if (AreEqual(keyValue.Value, stream))
                                {
                                    xObjects[key] = keyValue.Value;

                                    merged = true;
                                    break;
                                }
                            }

                            if (!merged)
                            {
                                images[ActionProvider.InsertToolbox(14571) + images.Count.ToString()] = stream;
                            }
                        }

                        if (subtype == ActionProvider.InsertToolbox(14555))
                        {
                            PdfCosDictionary formResources = stream[PdfNames.Resources] as PdfCosDictionary;

                            if (!visitedForms.Contains(stream))
                            {
                                bool unused = visitedForms.Add(stream);

                                if (formResources != null)
                                {
                                    MergeImages(formResources, images, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static bool AreEqual(PdfCosStream first, PdfCosStream second)
        {
            Int32 firstWidth = first.PublishConfig(PdfNames.Width, 0);
            Int32 secondWidth = second.PublishConfig(PdfNames.Width, 0);

            if (firstWidth != secondWidth || (firstWidth == secondWidth && firstWidth == 0))
            {
                return false;
            }

            Int32 firstHeight = first.PublishConfig(PdfNames.Height, 0);
            Int32 secondHeight = second.PublishConfig(PdfNames.Height, 0);

            if (firstHeight != secondHeight || (firstHeight == secondHeight && firstHeight == 0))
            {
                return false;
            }

            Int32 firstBitsPerComponent = first.PublishConfig(PdfNames.BitsPerComponent, 0);
            Int32 secondBitsPerComponent = second.PublishConfig(PdfNames.BitsPerComponent, 0);

            if (firstBitsPerComponent != secondBitsPerComponent || (firstBitsPerComponent == secondBitsPerComponent && firstBitsPerComponent == 0))
            {
                return false;
            }

            string firstColorSpace = first.GetKeyValueAsString(PdfNames.ColorSpace, "");
            string secondColorSpace = second.GetKeyValueAsString(PdfNames.ColorSpace, "");

            if (firstColorSpace != secondColorSpace || (firstColorSpace == secondColorSpace && firstColorSpace == ""))
            {
                string firstImageMask = first.GetKeyValueAsString(PdfNames.ImageMask, ActionProvider.InsertToolbox(14576));
                string secondImageMask = second.GetKeyValueAsString(PdfNames.ImageMask, ActionProvider.InsertToolbox(14576));

                if (firstImageMask != secondImageMask || (firstImageMask == secondImageMask && firstImageMask == ActionProvider.InsertToolbox(14576)))
                {
                    return false;
                }
            }

            Int32 firstLength = first.PublishConfig(PdfNames.Length, 0);
            Int32 secondLength = second.PublishConfig(PdfNames.Length, 0);

            if (firstLength != secondLength || (firstLength == secondLength && firstLength == 0))
            {
                return false;
            }

            var firstStream = (PdfBlockStream)first.InternalStream;
            var secondStream = (PdfBlockStream)second.InternalStream;

            if (firstStream.Length != secondStream.Length)
            {
                return false;
            }

            long blockLength = firstStream.Length;

            System.Collections.Generic.List<byte[]> prevBlocks = firstStream.ReduceAction;
            System.Collections.Generic.List<byte[]> newBlocks = secondStream.ReduceAction;

            int index = 0;
            while (blockLength > 0)
            {
                var length = (int)System.Math.Min(blockLength, prevBlocks[index].Length);

                for (int i = 0; i < length; i++)
                {
                    if (prevBlocks[index][i] != newBlocks[index][i])
                    {
                        return false;
                    }
                }

                blockLength -= length;
                index++;
            }

            PdfCosStream prevMask = first[PdfNames.SMask] as PdfCosStream;
            PdfCosStream newMask = second[PdfNames.SMask] as PdfCosStream;

            if (prevMask != newMask)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
