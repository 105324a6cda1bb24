 /*
  * Produces an edited copy of a page dictionary, leaving the original unmodified. UpdateFile
  * copies the page first and then replaces its Annots and Contents arrays with fresh arrays, so
  * the later assignments only touch the copy.
  */
 using System.Collections.Generic; 
 using MivaFen.Core.Cos; 
  
 namespace MivaFen.Xamarin.iOS 
 { 
     internal class DatabaseResolver 
     { 
         internal static PdfCosDictionary UpdateFile(PdfCosDictionary pageDictionary) 
         { 
             pageDictionary = CheckConnection(pageDictionary); 
             SavePartition(pageDictionary); 
             DeployResource(pageDictionary); 
             return pageDictionary; 
         } 
  
         internal static PdfCosDictionary CheckConnection(PdfCosDictionary dictionary) 
         { 
             // The copy keeps the container subtype of the source and is one level deep: nested
             // values go to the new dictionary as they are and are not recursively copied here.
             PdfCosDictionary copyDictionary = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary(); 
             foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in dictionary.IncreaseClient) 
             { 
                 KeyValuePair<PdfCosName, PdfCosObject> entryCopy = entry; 
                 copyDictionary[entryCopy.Key] = entryCopy.Value; 
             } 
             return copyDictionary; 
         } 
  
         internal static void SavePartition(PdfCosDictionary pageDictionary) 
         { 
             if (pageDictionary[PdfNames.Annots] is PdfCosArray annotsArray) 
             { 
                 PdfCosArray newAnnotsArray = new PdfCosArray(); 
                 for (int i = 0; i < annotsArray.Length; i++) 
                 { 
                     // Direct annotation dictionaries are copied and indirect references are kept;
                     // elements of any other type are left out of the new array.
                     if (annotsArray[i] is PdfCosDictionary dictionary) 
                     { 
                         dictionary = CheckConnection(dictionary); 
                         newAnnotsArray.Add(dictionary); 
                     } 
                     else if (annotsArray[i] is PdfCosIndirectReference reference) 
                     { 
                         newAnnotsArray.Add(reference); 
                     } 
                 } 
                 pageDictionary[PdfNames.Annots] = newAnnotsArray; 
             } 
         } 
  
         internal static void DeployResource(PdfCosDictionary pageDictionary) 
         { 
             // A Contents entry that is not an array is left untouched; an array is replaced by a
             // new one holding the same elements in the same order.
             if (pageDictionary[PdfNames.Contents] is PdfCosArray arrayCollection) 
             { 
                 PdfCosArray newArray = new PdfCosArray(); 
                 for (int i = 0; i < arrayCollection.Length; i++) 
                 { 
                     newArray.Add(arrayCollection[i]); 
                 } 
                 pageDictionary[PdfNames.Contents] = newArray; 
             } 
         } 
     } 
 } 
