using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
#if WP7 || WP8
using Colors = MivaFen.Wpf.Colors;
#else
#endif

namespace MivaFen.Wpf
{
    class ActivityManager
    {
        internal ActivityManager()
        {
        }


        internal static void ConnectTemplate(ConfigEventArgs args)
        {
            Dictionary<string, PdfCosObject> expoMap = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> currentMap = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary timeExTemp = args.JoinStore[PdfNames.Pages] as PdfCosDictionary;
            args.UncheckPane.Clear();
            args.ToggleSelection(timeExTemp);


            for (int i = 0; i < args.UncheckPane.Count; i++)
            {
                PdfCosDictionary resource = args.UncheckPane[i][PdfNames.Resources] as PdfCosDictionary;
                if (resource != null)
                {
                    MergeResources(resource, expoMap, currentMap);
                }
            }
        }

        internal static void ConnectTemplate(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> expoMap = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> currentMap = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resource = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resource != null)
                {
                    MergeResources(resource, expoMap, currentMap);
                }
            }
        }

        static void MergeResources(PdfCosDictionary dictionary, Dictionary<string, PdfCosObject> profileMap, HashSet<PdfCosDictionaryContainer> uriMap)
        {
            PdfCosDictionary xObjectChild;

            PdfCosDictionary targetColorSpaces = dictionary[PdfNames.ColorSpace] as PdfCosDictionary;

            if (targetColorSpaces != null)
            {
                foreach (var key in targetColorSpaces.Keys)
                {
                    PdfCosObject colorSpace = targetColorSpaces[key];

                    bool isEqual = false;

                    foreach (var item in profileMap)
                    {
                        if (AreLogicallyEqual(item.Value, colorSpace))
                        {
                            targetColorSpaces[key] = item.Value;
                            isEqual = true;
                            break;
                        }
                    }
                    if (!isEqual)
                    {
                        profileMap[MemoryInfo.BatchBuildMethod(14797) + profileMap.Count] = colorSpace;
                    }
                }
            }

            var xObjectParent = dictionary[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectParent != null)
            {
                foreach (var key in xObjectParent.Keys)
                {
                    PdfCosDictionaryContainer xObject = xObjectParent[key] as PdfCosDictionaryContainer;

                    if (xObject != null)
                    {
                        if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == MemoryInfo.BatchBuildMethod(14802))
                        {
                            xObjectChild = xObject[PdfNames.Resources] as PdfCosDictionary;

                            if (!uriMap.Contains(xObject))
                            {
                                bool b = uriMap.Add(xObject);

                                if (xObjectChild != null)
                                {
                                    MergeResources(xObjectChild, profileMap, uriMap);
                                }
                            }
                        }

                    }
                }
            }
        }

        static bool AreLogicallyEqual(PdfCosObject item1, PdfCosObject item2)
        {
            return item1.IsLogicalMatch(item2);
        }
    }
}
