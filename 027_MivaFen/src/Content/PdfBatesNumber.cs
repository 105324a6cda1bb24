/*
 * Stamps, reads and strips Bates numbers on PDF pages. Writing draws the provider's number for the
 * page at the appearance's location, inside a Tx marked-content sequence. That sequence's property
 * dictionary is a Pagination/BatesN object carrying the text. Writing also records the provider's
 * settings in a page-piece dictionary tagged Optional_Content. Reading parses the page's content
 * streams and returns the last value the serializer collected. Removal rewrites the content
 * streams through the serializer, merging consecutive streams as it goes, then deletes the tagged
 * piece entries from the page and, recursively, from its form XObjects.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Content
{
   /// <summary>
   /// Provides methods to add, fetch and remove Bates numbers to and from the pdf document.
   /// </summary>
   public class PdfBatesNumber
   {
      /// <summary>
      /// All members are static, and the constructor is internal, so the class cannot be
      /// instantiated outside this assembly.
      /// </summary>
      internal PdfBatesNumber()
      {
      }

      /// <summary>
      ///    Writes the Bates numbers to a Pdf Document.
      /// </summary>
      /// <param name="document">The document to write to.</param>
      /// <param name="batesNumberProvider">The provider of Bates number.</param>
      /// <param name="batesNumberAppearance">The apperance of the Bates number.</param>
      public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
      {
         if (document == null)
         {
            throw new ArgumentNullException("document");
         }

         // The provider and appearance are only validated per page, so a document with zero pages
         // accepts a null provider or appearance without an exception.
         for (int i = 0; i < document.Pages.Count; i++)
         {
            WriteBatesNumber(document.Pages[i], batesNumberProvider, batesNumberAppearance);
         }
      }

      /// <summary>
      ///    Writes the Bates number to a Pdf Page.
      /// </summary>
      ///<param name="page">The page to write to.</param>
      /// <param name="batesNumberProvider">The provider of Bates number.</param>
      /// <param name="batesNumberAppearance">The apperance of the Bates number.</param>
      public static void WriteBatesNumber(PdfPage page, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
      {
         if (page == null)
         {
            throw new ArgumentNullException("page");
         }

         if (batesNumberProvider == null)
         {
            throw new ArgumentNullException("batesNumberProvider");
         }

         if (batesNumberAppearance == null)
         {
            throw new ArgumentNullException("batesNumberAppearance");
         }

         var batesPageContent = new PdfCosDictionary();
         batesPageContent[PdfNames.Type] = PdfNames.Pagination;
         batesPageContent[PdfNames.Subtype] = PdfNames.BatesN;

         string batesNumberOutline = batesNumberProvider.AddOutline();

         // A page not attached to a document keeps index -1, so the default provider yields
         // StartNumber - 1 for it.
         int pageIndex = -1;

         if (page.Document != null)
         {
            pageIndex = page.Document.Pages.IndexOf(page);
         }

         // With the default provider (start 1, six digits) and prefix "AB", the fifth page (index
         // 4) gets "AB" + "000005", that is "AB000005".
         string batesNumber = batesNumberProvider.GetBatesNumber(pageIndex);

         var stringAppearanceOptions = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);
         var stringLayoutOptions = new PdfStringLayoutOptions();
         stringLayoutOptions.X = batesNumberAppearance.Location.X;
         stringLayoutOptions.Y = batesNumberAppearance.Location.Y;
         stringLayoutOptions.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
         stringLayoutOptions.VerticalAlign = batesNumberAppearance.VerticalAlign;
         batesPageContent[PdfNames.Contents] = new PdfCosString(batesNumber);

         // The string is drawn inside a Tx marked-content sequence whose properties are the
         // pagination dictionary, and the read and remove methods below work by parsing the page
         // content streams that hold it.
         page.Graphics.BeginMarkedContent("Tx", batesPageContent);
         page.Graphics.DrawString(batesNumber, stringAppearanceOptions, stringLayoutOptions);
         page.Graphics.EndMarkedContent();

         // An existing PieceInfo dictionary is reused; any other value under that key is replaced
         // by a new dictionary.
         var pieceInformation = page.CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;

         if (pieceInformation == null)
         {
            pieceInformation = new PdfCosDictionary();
            page.CosDictionary[PdfNames.PieceInfo] = pieceInformation;
         }

         var batesPiceInformation = new PdfCosDictionary();
         // Writing again overwrites the Xfinum_Stamper entry, so only the last stamp's settings
         // stay. The Optional_Content instruction name is what RemoveBatesPieceInformation matches
         // on. The outline holds the provider's start;digits;prefix;suffix string, e.g. "1;6;AB;".
         pieceInformation["Xfinum_Stamper"] = batesPiceInformation;
         batesPiceInformation["lastModified"] = new PdfCosString(ControlContext.DeleteNode(DateTime.Now));
         batesPiceInformation["instructionName"] = new PdfCosName("Optional_Content");
         batesPiceInformation["outline"] = new PdfCosString(batesNumberOutline);
      }

      /// <summary>
      ///    Reads the number from the Bates Pagination of the specified page.
      /// </summary>
      ///<param name="page">The page to read the number from.</param>
      ///<returns>Returns the found number or an empty string.</returns>
      public static string ReadBatesNumber(PdfPage page)
      {
         string batesNumber = "";

         // Only a Contents array is parsed; if the entry is anything else the result stays empty,
         // and the page itself is not null-checked here.
         var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

         if (contents != null)
         {
            var parser = new TemplateSerializer(page, null);
            parser.Context = page.ContentStreamContainer;

            for (int i = 0; i < contents.Length; i++)
            {
               var streamObject = contents[i] as PdfCosStream;

               if (streamObject != null)
               {
                  // Each stream is decoded and parsed in array order with the same parser, so
                  // values collected from earlier streams remain when later ones are parsed.
                  parser.ParseContent(streamObject.DecodedStream, false, false, new System.Collections.Generic.HashSet<PdfCosDictionary>());
               }
            }

            parser.HandleEndParsing();

            // When several numbers were collected, e.g. after stamping a page twice, the last one
            // is returned.
            if (parser.FormatPlugin.Count > 0)
            {
               batesNumber = parser.FormatPlugin[parser.FormatPlugin.Count - 1];
            }
         }

         return batesNumber;
      }

      /// <summary>
      ///    Removes the Bates numbers from the specified page.
      /// </summary>
      /// <param name="page">The page to remove the Bates related information from.</param>
      public static void RemoveBatesNumber(PdfPage page)
      {
         // Content is rewritten before the PieceInfo entries are cleared; the second step only
         // looks at the page dictionary and its form XObjects.
         RemoveBatesContent(page);
         RemoveBatesPieceInformation(page.CosDictionary);
      }

      private static void RemoveBatesContent(PdfPage page)
      {
         // Streams whose BatchBuildAction is false are gathered into a run: their decoded bytes
         // are concatenated in newcontent, position marks the run's first array slot, count its
         // length, and index follows i.
         var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

         if (contents != null)
         {
            var parser = new TemplateSerializer(page, null);
            parser.Context = page.ContentStreamContainer;
            parser.LoadSymbol = true;
            var newcontent = new PdfBlockStream();
            int index = 0;
            int position = -1;
            int count = 0;
            // One set is passed to every ParseContent call for this page, so whatever it holds
            // carries across single streams and merged runs.
            var pendingCollection = new System.Collections.Generic.HashSet<PdfCosDictionary>();

            for (int i = 0; i < contents.Length; i++)
            {
               var streamObject = contents[i] as PdfCosStream;

               if (streamObject != null)
               {
                  if (!streamObject.BatchBuildAction)
                  {
                     if (position == -1)
                     {
                        position = index;
                     }

                     streamObject.DecodedStream.WriteTo(newcontent);
                     count++;
                  }
                  else if (newcontent.Position > 0)
                  {
                     // A pending run is parsed as one buffer into a fresh output stream,
                     // compressed via UncheckNode into a new FlateDecode stream, and swapped in
                     // for the run's entries. Example: for [A, B, C] with only C flagged, A and B
                     // form a run at 0 with count 2. At C the array becomes [M, C] and i is set to
                     // 0, so the loop reaches C at index 1 and parses it alone.
                     newcontent.Position = 0;
                     parser.BatchBuildActivity = new PdfBlockStream();
                     parser.ParseContent(newcontent, true, true, pendingCollection);
                     parser.BatchBuildActivity.Position = 0;
                     streamObject = new PdfCosStream();
                     streamObject[PdfNames.Filter] = PdfNames.FlateDecode;
                     streamObject.InternalStream = MivaFen.Core.Filters.Filter.UncheckNode(parser.BatchBuildActivity);

                     for (; count > 0; count--)
                     {
                        contents.RemoveAt(position);
                     }

                     contents.Insert(position, streamObject);
                     // Resume right after the merged stream so the stream that ended the run is
                     // parsed next.
                     i = position;
                     index = position;
                     position = -1;
                     newcontent.SetLength(0);
                  }
                  else
                  {
                     // A flagged stream with no pending run is rewritten in place from its own
                     // decoded data.
                     parser.BatchBuildActivity = new PdfBlockStream();
                     parser.ParseContent(streamObject.DecodedStream, true, true, pendingCollection);
                     parser.BatchBuildActivity.Position = 0;

                     // The rewritten bytes go through UncheckNode only when the stream already has
                     // a Filter entry; an unfiltered stream receives the parser output as is.
                     if (streamObject[PdfNames.Filter] != null)
                     {
                        streamObject.InternalStream = MivaFen.Core.Filters.Filter.UncheckNode(parser.BatchBuildActivity);
                     }
                     else
                     {
                        streamObject.InternalStream = parser.BatchBuildActivity;
                     }
                  }
               }

               index++;
            }

            // A run that reaches the end of the array is flushed the same way; no index reset is
            // needed because the loop has finished.
            if (newcontent.Position > 0)
            {
               newcontent.Position = 0;
               parser.BatchBuildActivity = new PdfBlockStream();
               parser.ParseContent(newcontent, true, true, pendingCollection);
               parser.BatchBuildActivity.Position = 0;
               var runStream = new PdfCosStream();
               runStream[PdfNames.Filter] = PdfNames.FlateDecode;
               runStream.InternalStream = MivaFen.Core.Filters.Filter.UncheckNode(parser.BatchBuildActivity);

               for (; count > 0; count--)
               {
                  contents.RemoveAt(position);
               }

               contents.Insert(position, runStream);
            }
         }
      }

      /// <summary>
      /// Clears tagged piece entries in container, then repeats the same work on each form XObject
      /// under its resources.
      /// </summary>
      private static void RemoveBatesPieceInformation(PdfCosDictionary container)
      {
         var pieceInformation = (container[PdfNames.PieceInfo] as PdfCosDictionary);

         if (pieceInformation != null)
         {
            // Any key whose dictionary has instructionName Optional_Content is set to null, not
            // only Xfinum_Stamper; other entries are left unchanged.
            foreach (string key in pieceInformation.Keys)
            {
               var pieceInformationXpEntry = (pieceInformation[key] as PdfCosDictionary);

               if (pieceInformationXpEntry != null)
               {
                  if (pieceInformationXpEntry.ViewCommand("instructionName", "") == "Optional_Content")
                  {
                     pieceInformation[key] = null;
                  }
               }
            }
         }

         var resources = container[PdfNames.Resources] as PdfCosDictionary;

         if (resources != null)
         {
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
               foreach (string key in xObjects.Keys)
               {
                  var xObject = xObjects[key] as PdfCosDictionary;

                  if (xObject != null)
                  {
                     // Only Form XObjects are visited; images and other XObject types are skipped.
                     if (xObject.ViewCommand(PdfNames.Subtype, "") == PdfNames.Form)
                     {
                        RemoveBatesPieceInformation(xObject);
                     }
                  }
               }
            }
         }
      }
   }
}
