/*
 * Returns a copy of a dictionary whose Annots and Contents arrays are replaced by new arrays.
 * UpdateView copies first with ExtractTreeNode, then RemoveXmlFile and TestCommand edit only that
 * copy, so the caller's dictionary keeps its own arrays.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class WindowHelper
    {
        internal static MivaFen.Core.Cos.PdfCosDictionary UpdateView(MivaFen.Core.Cos.PdfCosDictionary dictionary)
        {
            // The copy has to come first; running the two steps on the argument would replace the
            // caller's arrays.
            dictionary = ExtractTreeNode(dictionary);
            RemoveXmlFile(dictionary);
            TestCommand(dictionary);
            return dictionary;
        }
        internal static MivaFen.Core.Cos.PdfCosDictionary ExtractTreeNode(MivaFen.Core.Cos.PdfCosDictionary dictionary)
        {
            // Keeps the container subtype when the source is one, so the copy is the same kind of
            // dictionary as the input.
            MivaFen.Core.Cos.PdfCosDictionary dic = dictionary is MivaFen.Core.Cos.PdfCosDictionaryContainer ? new MivaFen.Core.Cos.PdfCosDictionaryContainer() : new MivaFen.Core.Cos.PdfCosDictionary();
            foreach (var item in dictionary.ResolveBookmark)
            {
                dic[item.Key] = item.Value;
            }
            return dic;
        }
        internal static void RemoveXmlFile(MivaFen.Core.Cos.PdfCosDictionary dictionary)
        {
            MivaFen.Core.Cos.PdfCosArray arr = dictionary[MivaFen.Core.PdfNames.Annots] as MivaFen.Core.Cos.PdfCosArray;
            if (arr != null)
            {
                MivaFen.Core.Cos.PdfCosArray newArr = new MivaFen.Core.Cos.PdfCosArray();
                for (int i = 0; i < arr.Length; i++)
                {
                    var o = arr[i] as MivaFen.Core.Cos.PdfCosDictionary;
                    // Direct annotation dictionaries are copied too, so the new array does not
                    // hold the caller's dictionary objects.
                    if (o != null)
                    {
                        o = ExtractTreeNode(o);
                        newArr.Add(o);
                    }
                    else
                    {
                        var p = arr[i] as MivaFen.Core.Cos.PdfCosIndirectReference;
                        if (p != null)
                        {
                            // Indirect references are kept as they are; entries that are neither
                            // dictionaries nor references are left out of the new array.
                            newArr.Add(p);
                        }
                    }
                }
                dictionary[MivaFen.Core.PdfNames.Annots] = newArr;
            }
        }
        internal static void TestCommand(MivaFen.Core.Cos.PdfCosDictionary dictionary)
        {
            // Only an array value is replaced; a Contents entry that is missing or not an array is
            // left as it was.
            MivaFen.Core.Cos.PdfCosArray arr = dictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosArray;
            if (arr != null)
            {
                MivaFen.Core.Cos.PdfCosArray newArr = new MivaFen.Core.Cos.PdfCosArray();
                for (int i = 0; i < arr.Length; i++)
                {
                    // Items are added unchanged and in their original order.
                    newArr.Add(arr[i]);
                }
                dictionary[MivaFen.Core.PdfNames.Contents] = newArr;
            }
        }
    }
}
