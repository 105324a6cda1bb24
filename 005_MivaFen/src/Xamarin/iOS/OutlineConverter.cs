 /*
  * Wraps a PDF file-specification dictionary, reading and writing its name, description and
  * embedded-file entries. The embeddedFiles field mirrors the EF entry, and QuoteTemplate's setter
  * keeps the two in step.
  */
 using System; 
 using MivaFen.Core; 
 using MivaFen.Core.Cos; 
  
 namespace MivaFen.Xamarin.iOS 
 { 
     internal class OutlineConverter 
     { 
         private PdfCosDictionary dictionary; 
         private ResourceOptions embeddedFiles; 
  
         internal OutlineConverter() : this(new PdfCosDictionaryContainer()) 
         { 
             dictionary[PdfNames.Type] = PdfNames.Filespec; 
         } 
  
         internal OutlineConverter(PdfCosDictionary dictionary) 
         { 
             this.dictionary = dictionary; 
             // If EF is absent or is not a dictionary, embeddedFiles stays null.
             if (dictionary[PdfNames.EF] is PdfCosDictionary dictCollection) 
             { 
                 embeddedFiles = new ResourceOptions(dictCollection); 
             } 
         } 
  
         internal PdfCosDictionary SavePartition => dictionary; 
  
         internal string DeployResource 
         { 
             get  
             {  
                 // The first key is read with a null default, so an absent entry falls through to
                 // the second key, which defaults to an empty string.
                 var fileName = dictionary.Test(ComponentService.CheckConnection(456), null); 
                 if (fileName == null) 
                 { 
                     fileName = dictionary.Test(ComponentService.CheckConnection(463), ""); 
                 } 
                 return fileName; 
             } 
             set  
             {  
                 // Null or empty names are rejected, and a valid name is written to both F and UF.
                 if (string.IsNullOrEmpty(value)) 
                 { 
                     throw new ArgumentNullException(ComponentService.CheckConnection(468)); 
                 } 
                 dictionary[PdfNames.F] = new PdfCosString(value); 
                 dictionary[PdfNames.UF] = new PdfCosString(value); 
             } 
         } 
  
         internal string ClearClient 
         { 
             get => dictionary.Test(ComponentService.CheckConnection(485), ""); 
             set  
             {  
                 // A null description is stored as a null Desc entry, while the getter returns an
                 // empty string when its entry is absent.
                 if (value == null) 
                 { 
                     dictionary[PdfNames.Desc] = null; 
                 } 
                 else 
                 { 
                     dictionary[PdfNames.Desc] = new PdfCosString(value); 
                 } 
             } 
         } 
  
         internal ResourceOptions QuoteTemplate 
         { 
             get => embeddedFiles; 
             set  
             {  
                 embeddedFiles = value; 
                 if (embeddedFiles != null) 
                 { 
                     dictionary[PdfNames.EF] = embeddedFiles.SavePartition; 
                 } 
                 else 
                 { 
                     dictionary[PdfNames.EF] = null; 
                 } 
             } 
         } 
     } 
 } 
