/*
 * Splits sequences of integer character codes into runs that share one category. SearchFunction
 * walks each input item's code array and asks InsertToolbox for the category of each code under
 * that item's PdfTextDirection. It closes a run whenever a code's category differs from the run's.
 * Each run becomes a BitmapProvider holding its codes and a BookmarkInfo that records the
 * direction and category. Codes whose category is StoreAttribute.nextOptions never force a break;
 * they join the open run, or the run that follows if none has a category yet.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class ConnectionHelper
    {
        /// <summary>
        /// Returns runs in input order. A run never crosses item boundaries, because the open run
        /// is flushed and the category reset after each item. An item with an empty code array
        /// still adds one BitmapProvider with no codes and category StoreAttribute.nextOptions.
        /// </summary>
        internal static System.Collections.Generic.List<BitmapProvider> SearchFunction(System.Collections.Generic.List<AddinManager> optionsDisposed)
        {
            BookmarkInfo dayInfo;
            var myResourceStrings = new System.Collections.Generic.List<BitmapProvider>();

            // nextOptions here means the open run has no category yet, so the next classified code
            // decides it.
            var currentResourceType = StoreAttribute.nextOptions;
            var myResourceFontIds = new System.Collections.Generic.List<int>();

            for (var index_fonttype = 0; index_fonttype < optionsDisposed.Count; index_fonttype++)
            {
                var myResourceRanges = optionsDisposed[index_fonttype].sessionCollection;

                for (var index_range = 0; index_range < myResourceRanges.Length; index_range++)
                {
                    // Classified with the item's own direction, so the same code can fall into
                    // different categories in different items.
                    var resourcetype = InsertToolbox(myResourceRanges[index_range], optionsDisposed[index_fonttype].pathMap);

                    // Keeps the code in the open run when the code is neutral, the run has no
                    // category yet, or the two match. Example, LeftToRight item with codes 0x41,
                    // 0x20, 0x05D0: 0x41 and 0x20 lie in 0x0000–0x024F and get
                    // StoreAttribute.pathMap, so they share a run. 0x05D0 gets versionCache, which
                    // closes the run [0x41, 0x20] and starts [0x05D0], flushed after the loop.
                    if (resourcetype == StoreAttribute.nextOptions || currentResourceType == StoreAttribute.nextOptions || resourcetype == currentResourceType)
                    {
                        myResourceFontIds.Add(myResourceRanges[index_range]);
                    }
                    else
                    {
                        // The run is closed with the category it had before this code. Direction
                        // is RightToLeft only when the item's PdfTextDirection is RightToLeft,
                        // otherwise LeftToRight.
                        dayInfo = new BookmarkInfo(optionsDisposed[index_fonttype].pathMap==MivaFen.Graphics.Text.PdfTextDirection.RightToLeft?CommandSettings.RightToLeft:CommandSettings.LeftToRight, currentResourceType, "");
                        var minimumInterval= new BitmapProvider(myResourceFontIds.ToArray(), dayInfo);
                        myResourceStrings.Add(minimumInterval);
                        // Cleared only after ToArray has copied the codes, so the emitted
                        // BitmapProvider keeps its own array while the list is reused for the next
                        // run.
                        myResourceFontIds.Clear();
                        myResourceFontIds.Add(myResourceRanges[index_range]);
                    }

                    // Neutral codes leave the category untouched, so a run that began with neutral
                    // codes takes the category of the first classified one.
                    if (resourcetype != StoreAttribute.nextOptions)
                    {
                        currentResourceType = resourcetype;
                    }
                }

                // Flushes the last run of this item, even when it holds no codes.
                dayInfo = new BookmarkInfo(optionsDisposed[index_fonttype].pathMap == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft ? CommandSettings.RightToLeft : CommandSettings.LeftToRight, currentResourceType, "");
                var maximumInterval = new BitmapProvider(myResourceFontIds.ToArray(), dayInfo);
                myResourceStrings.Add(maximumInterval);
                myResourceFontIds.Clear();
                // Reset so the next item's first classified code sets its own category.
                currentResourceType = StoreAttribute.nextOptions;
            }

            return myResourceStrings;
        }

        /// <summary>
        /// Maps one code to a category by testing ranges in order and returning the first match.
        /// The ranges do not overlap, and a code outside all of them, including a negative one,
        /// yields StoreAttribute.nextOptions.
        /// </summary>
        internal static StoreAttribute InsertToolbox(int optionsDisposed, MivaFen.Graphics.Text.PdfTextDirection nextOptions)
        {
            var libraryFontType = StoreAttribute.nextOptions;

            // Within 0x0000–0x024F the result depends on direction: a RightToLeft item leaves
            // these codes neutral so they join the surrounding run, while any other direction
            // gives them StoreAttribute.pathMap.
            if ((optionsDisposed >= 0x0000 && optionsDisposed <= 0x024F))
            {
                if (nextOptions == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
                {
                    libraryFontType = StoreAttribute.nextOptions;
                }
                else
                {
                    libraryFontType = StoreAttribute.pathMap;
                }
            }
            else if ((optionsDisposed >= 0x0590 && optionsDisposed <= 0x05FF) ||
                     (optionsDisposed >= 0xFB00 && optionsDisposed <= 0xFB4F))
            {
                libraryFontType = StoreAttribute.versionCache;
            }
            else if ((optionsDisposed >= 0x0600 && optionsDisposed <= 0x06FF) ||
                     (optionsDisposed >= 0x0870 && optionsDisposed <= 0x089F) ||
                     (optionsDisposed >= 0x08A0 && optionsDisposed <= 0x08FF) ||
                     (optionsDisposed >= 0xFB50 && optionsDisposed <= 0xFDFF) ||
                     (optionsDisposed >= 0xFE70 && optionsDisposed <= 0xFEFF) ||
                     (optionsDisposed >= 0x10EC0 && optionsDisposed <= 0x10EFF))
            {
                libraryFontType = StoreAttribute.messageDisposed;
            }
            else if ((optionsDisposed >= 0x0900 && optionsDisposed <= 0x097F) ||
                     (optionsDisposed >= 0xA8E0 && optionsDisposed <= 0xA8FF) ||
                     (optionsDisposed >= 0x11B00 && optionsDisposed <= 0x11B5F))
            {
                libraryFontType = StoreAttribute.captionList;
            }
            else if ((optionsDisposed >= 0x0980 && optionsDisposed <= 0x09FF))
            {
                libraryFontType = StoreAttribute.currentUrl;
            }
            else if ((optionsDisposed >= 0x0A00 && optionsDisposed <= 0x0A7F))
            {
                libraryFontType = StoreAttribute.currentCaption;
            }
            else if ((optionsDisposed >= 0x0A80 && optionsDisposed <= 0x0AFF))
            {
                libraryFontType = StoreAttribute.firstTimer;
            }
            else if ((optionsDisposed >= 0x0B00 && optionsDisposed <= 0x0B7F))
            {
                libraryFontType = StoreAttribute.containerLength;
            }
            else if ((optionsDisposed >= 0x0B80 && optionsDisposed <= 0x0BFF))
            {
                libraryFontType = StoreAttribute.sessionCollection;
            }
            else if ((optionsDisposed >= 0x0C00 && optionsDisposed <= 0x0C7F))
            {
                libraryFontType = StoreAttribute.propStoreLength;
            }
            else if ((optionsDisposed >= 0x0C80 && optionsDisposed <= 0x0CFF))
            {
                libraryFontType = StoreAttribute.lineAvailable;
            }
            else if ((optionsDisposed >= 0x0D00 && optionsDisposed <= 0x0D7F))
            {
                libraryFontType = StoreAttribute.windowCollection;
            }
            else if ((optionsDisposed >= 0x0E00 && optionsDisposed <= 0x0E7F))
            {
                libraryFontType = StoreAttribute.dataCollection;
            }
            else if ((optionsDisposed >= 0x0E80 && optionsDisposed <= 0x0EFF))
            {
                libraryFontType = StoreAttribute.pathCollection;
            }
            else if ((optionsDisposed >= 0x1000 && optionsDisposed <= 0x109F) ||
                     (optionsDisposed >= 0xAA60 && optionsDisposed <= 0xAA7F) ||
                     (optionsDisposed >= 0xA9E0 && optionsDisposed <= 0xA9FF))
            {
                // Several categories cover separate ranges; for example 0xA9E0 gets
                // previousCaption just as 0x1000 does.
                libraryFontType = StoreAttribute.previousCaption;
            }
            else if ((optionsDisposed >= 0x1780 && optionsDisposed <= 0x17FF) ||
                     (optionsDisposed >= 0x19E0 && optionsDisposed <= 0x19FF))
            {
                libraryFontType = StoreAttribute.uriList;
            }

            // Codes in gaps between the listed ranges, such as 0x0250–0x058F, reach here still
            // holding the initial nextOptions.
            return libraryFontType;

        }

    }
}
