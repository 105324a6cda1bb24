/*
 * Builds a copy of a page dictionary whose Annots and Contents entries are new array objects.
 * BatchBuildTeltanex first copies the page with CloneDirectory and only then runs Register and
 * DeployDatabase, which write their new arrays into that copy. If they were called on the source
 * dictionary instead, they would replace its own arrays.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class WindowHelper
    {
        internal static PdfCosDictionary BatchBuildTeltanex(PdfCosDictionary pageDictionary)
        {
            pageDictionary = CloneDirectory(pageDictionary);
            Register(pageDictionary);
            DeployDatabase(pageDictionary);
            return pageDictionary;
        }

        internal static PdfCosDictionary CloneDirectory(PdfCosDictionary dictionary)
        {
            PdfCosDictionary clone;
            // The copy keeps the container type of the source, so a container dictionary is copied
            // into a new container.
            if (dictionary is PdfCosDictionaryContainer)
            {
                clone = new PdfCosDictionaryContainer();
            }
            else
            {
                clone = new PdfCosDictionary();
            }

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in dictionary.UncheckDomain)
            {
                clone[entry.Key] = entry.Value;
            }

            return clone;
        }

        internal static void Register(PdfCosDictionary pageDictionary)
        {
            PdfCosArray annotations = pageDictionary[PdfNames.Annots] as PdfCosArray;
            if (null != annotations)
            {
                PdfCosArray sanitizedAnnotations = new PdfCosArray();
                for (int i = 0; i < annotations.Length; i++)
                {
                    PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
                    // Direct annotation dictionaries are copied into the new array and indirect
                    // references are kept as they are. Elements of any other kind are left out, so
                    // the new array can be shorter than the old one.
                    if (null != annotation)
                    {                        
                        annotation = CloneDirectory(annotation);
                        sanitizedAnnotations.Add(annotation);
                    }
                    else
                    {
                        PdfCosIndirectReference indirectReference = annotations[i] as PdfCosIndirectReference;
                        if (null != indirectReference)
                        {
                            sanitizedAnnotations.Add(indirectReference);
                        }
                    }
                }

                pageDictionary[PdfNames.Annots] = sanitizedAnnotations;
            }
        }

        internal static void DeployDatabase(PdfCosDictionary pageDictionary)
        {
            // Only an array-valued Contents is rebuilt; a missing or non-array Contents leaves the
            // page as it was.
            PdfCosArray content = pageDictionary[PdfNames.Contents] as PdfCosArray;
            if (null != content)
            {
                PdfCosArray cloneContent = new PdfCosArray();
                for (int i = 0; i < content.Length; i++)
                {
                    cloneContent.Add(content[i]);
                }

                pageDictionary[PdfNames.Contents] = cloneContent;
            }
        }
    }
}
