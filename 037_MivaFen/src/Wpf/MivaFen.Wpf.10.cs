/*
 * Converts points and rectangles between PDF page space and a rotated, top-down visual space
 * measured from the page box, and prepares the resource dictionaries of pages. DatabaseService's
 * QuoteSymbol and BatchBuild go from page space to visual space, and its CloneMenu and SortOutline
 * go back. Both directions take the box from CropBox, falling back to MediaBox, and use the page's
 * Rotation. FindView walks a resource dictionary, writes font program streams for fonts that carry
 * a BuilderType entry, and recurses into some XObjects, using a caller-owned map so each
 * dictionary is visited once. TestAssembly merges two resource dictionaries, and LoadDomain and
 * RegisterQueue read attributes inherited through Parent links.
 */
using System;

namespace MivaFen.Wpf
{
    internal class ActionStack
    {
        public ActionStack()
        {
        }

        /// <summary>
        /// Multiplies two values and scales by about 1/255 with rounding. Adding 128 and then num
        /// &gt;&gt; 8 before the final shift gives a rounded result for 0–255 inputs. For example,
        /// 255×255 = 65025, plus 128 is 65153, 65153 &gt;&gt; 8 is 254, and 65407 &gt;&gt; 8 gives
        /// 255. For 128×255 it gives 128.
        /// </summary>
        internal static int QuoteSymbol(int userDataAvailable, int userDataInitialized)
        {
            int num = userDataAvailable * userDataInitialized + 128;
            return (num + (num >> 8)) >> 8;
        }

        /// <summary>
        /// Linear interpolation: maps userDataAvailable from the range [userDataInitialized,
        /// valuesAvailable] onto [colorHandle, timerDisposed]. For example, 5 in [0,10] onto
        /// [100,200] gives 100 + 5×100/10 = 150. Inputs outside the source range extrapolate; they
        /// are not clamped.
        /// </summary>
        internal static double CloneMenu(double userDataAvailable, double userDataInitialized, double valuesAvailable, double colorHandle, double timerDisposed)
        {
            // An empty source range would divide by zero, so the start of the target range is
            // returned instead.
            if (userDataInitialized == valuesAvailable)
            {
                return colorHandle;
            }
            // A flat target range maps every input to the same value, so the division is skipped.
            if (colorHandle == timerDisposed)
            {
                return colorHandle;
            }
            return colorHandle + ((userDataAvailable - userDataInitialized) * (timerDisposed - colorHandle)) / (valuesAvailable - userDataInitialized);
        }

        /// <summary>
        /// Bounding box of a point array. The result's Left and Top are the smallest X and Y, and
        /// its size is the spread.
        /// </summary>
        internal static MivaFen.Graphics.PdfVisualRectangle BatchBuild(MivaFen.Graphics.PdfPoint[] userDataAvailable)
        {
            // Sentinels for min and max. The box is exact only while every coordinate lies within
            // ±999,999,999. An empty array leaves the sentinels in place, which gives Left
            // 999,999,999 and a width of -1,999,999,998.
            var num = 9.99999999e+08;
            var num2 = -9.99999999e+08;
            var num3 = 9.99999999e+08;
            var num4 = -9.99999999e+08;
            for (var i = 0; i < userDataAvailable.Length; i++)
            {
                if (userDataAvailable[i].X < num)
                {
                    num = userDataAvailable[i].X;
                }
                if (userDataAvailable[i].X > num2)
                {
                    num2 = userDataAvailable[i].X;
                }
                if (userDataAvailable[i].Y < num3)
                {
                    num3 = userDataAvailable[i].Y;
                }
                if (userDataAvailable[i].Y > num4)
                {
                    num4 = userDataAvailable[i].Y;
                }
            }
            return new MivaFen.Graphics.PdfVisualRectangle(num, num3, num2 - num, num4 - num3);
        }
    }

    internal class DatabaseService
    {
        public DatabaseService()
        {
        }

        /// <summary>
        /// Maps a page-space point into visual space for this page. The input is copied into a new
        /// point, and only the copy is transformed and returned.
        /// </summary>
        internal static MivaFen.Graphics.PdfPoint QuoteSymbol(MivaFen.Graphics.PdfPoint userDataAvailable, PdfPage userDataInitialized)
        {
            var rectangle = userDataInitialized.CropBox;
            // A page without a CropBox uses its MediaBox as the reference box.
            if (rectangle == null)
            {
                rectangle = userDataInitialized.MediaBox;
            }
            var pdfPoint = new MivaFen.Graphics.PdfPoint(userDataAvailable.userDataAvailable, userDataAvailable.userDataInitialized);
            QuoteSymbol(pdfPoint, rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, userDataInitialized.Rotation);
            return pdfPoint;
        }

        /// <summary>
        /// Transforms the point using box corners (LLX, LLY, URX, URY) and a rotation in degrees,
        /// and writes the results back into the point's two fields. With rotation 0 and box
        /// (0,0,612,792), the point (100,700) becomes (100,92): x is taken from the left edge and y
        /// is measured down from the top.
        /// </summary>
        internal static void QuoteSymbol(MivaFen.Graphics.PdfPoint userDataAvailable, double userDataInitialized, double valuesAvailable, double colorHandle, double timerDisposed, int activePath)
        {
            var num = 0.0;
            var num2 = 0.0;
            // Each negative angle shares a case with its positive equivalent. Any other angle,
            // such as 45 or 360, matches no case, and the point is set to (0,0).
            switch (activePath)
            {
                case -270:
                case 90:
                    num = userDataAvailable.userDataInitialized - valuesAvailable;
                    num2 = userDataAvailable.userDataAvailable - userDataInitialized;
                    break;
                case -180:
                case 180:
                    num = colorHandle - userDataAvailable.userDataAvailable;
                    num2 = userDataAvailable.userDataInitialized - valuesAvailable;
                    break;
                case -90:
                case 270:
                    num = timerDisposed - userDataAvailable.userDataInitialized;
                    num2 = colorHandle - userDataAvailable.userDataAvailable;
                    break;
                case 0:
                    num = userDataAvailable.userDataAvailable - userDataInitialized;
                    num2 = timerDisposed - userDataAvailable.userDataInitialized;
                    break;
            }
            userDataAvailable.userDataAvailable = num;
            userDataAvailable.userDataInitialized = num2;
        }

        /// <summary>
        /// Maps a visual-space point back to page space, using the same box selection and rotation
        /// as the QuoteSymbol overload.
        /// </summary>
        internal static MivaFen.Graphics.PdfPoint CloneMenu(MivaFen.Graphics.PdfPoint userDataAvailable, PdfPage userDataInitialized)
        {
            var rectangle = userDataInitialized.CropBox;
            if (rectangle == null)
            {
                rectangle = userDataInitialized.MediaBox;
            }
            var lLX = rectangle.LLX;
            var lLY = rectangle.LLY;
            var uRX = rectangle.URX;
            var uRY = rectangle.URY;
            var rotation = userDataInitialized.Rotation;
            return CloneMenu(userDataAvailable, lLX, lLY, uRX, uRY, rotation);
        }

        /// <summary>
        /// Each rotation case reverses the matching case in the QuoteSymbol overload. With rotation
        /// 0 and box (0,0,612,792), X=100 and Y=92 give (100, 792−92) = (100,700). An angle that
        /// matches no case returns (0,0).
        /// </summary>
        internal static MivaFen.Graphics.PdfPoint CloneMenu(MivaFen.Graphics.PdfPoint userDataAvailable, double userDataInitialized, double valuesAvailable, double colorHandle, double timerDisposed, int activePath)
        {
            var num = 0.0;
            var num2 = 0.0;
            switch (activePath)
            {
                case -270:
                case 90:
                    num = userDataInitialized + userDataAvailable.Y;
                    num2 = valuesAvailable + userDataAvailable.X;
                    break;
                case -180:
                case 180:
                    num = colorHandle - userDataAvailable.X;
                    num2 = valuesAvailable + userDataAvailable.Y;
                    break;
                case -90:
                case 270:
                    num = colorHandle - userDataAvailable.Y;
                    num2 = timerDisposed - userDataAvailable.X;
                    break;
                case 0:
                    num = userDataInitialized + userDataAvailable.X;
                    num2 = timerDisposed - userDataAvailable.Y;
                    break;
            }
            return new MivaFen.Graphics.PdfPoint(num, num2);
        }

        /// <summary>
        /// Converts a page-space rectangle to a visual rectangle by mapping its LL and UR corners.
        /// </summary>
        internal static MivaFen.Graphics.PdfVisualRectangle BatchBuild(MivaFen.Graphics.PdfStandardRectangle userDataAvailable, PdfPage userDataInitialized)
        {
            var pdfPoint = QuoteSymbol(userDataAvailable.LL, userDataInitialized);
            var pdfPoint2 = QuoteSymbol(userDataAvailable.UR, userDataInitialized);
            // Rotation can swap which corner ends up top-left, so the rectangle is rebuilt from
            // the minimums and absolute differences. With rotation 0 and box (0,0,612,792), LL
            // (100,100) and UR (200,300) map to (100,692) and (200,492), which gives x=100, y=492,
            // width 100 and height 200.
            var x = Math.Min(pdfPoint.X, pdfPoint2.X);
            var y = Math.Min(pdfPoint.Y, pdfPoint2.Y);
            var width = Math.Abs(pdfPoint2.X - pdfPoint.X);
            var height = Math.Abs(pdfPoint2.Y - pdfPoint.Y);
            return new MivaFen.Graphics.PdfVisualRectangle(x, y, width, height);
        }

        /// <summary>
        /// Maps a visual rectangle back to page space through its top-left corner and the corner at
        /// Left+Width, Top+Height.
        /// </summary>
        internal static MivaFen.Graphics.PdfStandardRectangle SortOutline(MivaFen.Graphics.PdfVisualRectangle userDataAvailable, PdfPage userDataInitialized)
        {
            var pdfPoint = CloneMenu(new MivaFen.Graphics.PdfPoint(userDataAvailable.Left, userDataAvailable.Top), userDataInitialized);
            var pdfPoint2 = CloneMenu(new MivaFen.Graphics.PdfPoint(userDataAvailable.Left + userDataAvailable.Width, userDataAvailable.Top + userDataAvailable.Height), userDataInitialized);
            // The mapped corners are passed in the order they were computed, with no min/max
            // reordering here. With rotation 0, the visual rectangle (100,492,100,200) gives
            // (100,300) and then (200,100), so the first pair holds the larger Y.
            return new MivaFen.Graphics.PdfStandardRectangle(pdfPoint.X, pdfPoint.Y, pdfPoint2.X, pdfPoint2.Y);
        }

        /// <summary>
        /// Walks a resource dictionary and prepares its fonts, then recurses into nested XObject
        /// resources. userDataInitialized is a visited set shared across the whole walk.
        /// valuesAvailable is an int that is compared with, and then stored on, each processed
        /// font.
        /// </summary>
        internal static void FindView(MivaFen.Core.Cos.PdfCosDictionary userDataAvailable, System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosDictionary, MivaFen.Core.Cos.PdfCosDictionary> userDataInitialized, int valuesAvailable)
        {
            // Checking and marking before any work stops shared or cyclic resource dictionaries
            // from being processed twice or recursing forever.
            if (userDataInitialized.ContainsKey(userDataAvailable))
            {
                return;
            }
            userDataInitialized[userDataAvailable] = userDataAvailable;
            var fromValue8 = userDataAvailable[MivaFen.Core.PdfNames.Font] as MivaFen.Core.Cos.PdfCosDictionary;
            if (fromValue8 != null)
            {
                foreach (string text in fromValue8.Keys)
                {
                    var matchingName = MivaFen.Core.PdfNames.GetMatchingName(text);
                    var fromValue9 = fromValue8[matchingName] as MivaFen.Core.Cos.PdfCosDictionary;
                    if (fromValue9 != null)
                    {
                        // Only fonts that carry a BuilderType object under this custom key are
                        // handled. Other font entries are left as they are.
                        var builderType = fromValue9[MivaFen.Core.PdfCustomNames.valuesAvailable] as BuilderType;
                        if (builderType != null)
                        {
                            var fromValue10 = fromValue9[MivaFen.Core.PdfCustomNames.colorHandle] as MivaFen.Core.Cos.PdfCosNumber;
                            // A font whose stored number already equals valuesAvailable is
                            // skipped.
                            if (fromValue10 != null)
                            {
                                if (fromValue10.Value == valuesAvailable)
                                {
                                    continue;
                                }
                            }
                            var otfFont = builderType.FreeCondition as MivaFen.Graphics.Fonts.Otf.OtfFont;
                            // When the font's string entry equals a fixed value, another key is
                            // set from the OtfFont's FreeForm result.
                            if (fromValue9.FreeForm(VectorContext.CloneMenu(24535), "") == VectorContext.CloneMenu(24554))
                            {
                                fromValue9[VectorContext.CloneMenu(24577)] = otfFont.FreeForm();
                            }
                            // Streams are written only when ReplaceBuilder is set. ListGroup
                            // returns the font data and receives pdfBlockStream, whose length
                            // later decides whether a CIDSet is written.
                            if (otfFont.ReplaceBuilder)
                            {
                                var pdfBlockStream = new MivaFen.Core.PdfBlockStream();
                                var pdfBlockStream2 = otfFont.ListGroup(pdfBlockStream);
                                var deployTreeNode = otfFont.DeployTreeNode;
                                // When DeployTreeNode is false, the font names in BaseFont and
                                // FontName are rewritten by EnableNetwork.
                                if (!deployTreeNode)
                                {
                                    EnableNetwork(fromValue9, MivaFen.Core.PdfNames.BaseFont);
                                }
                                var fromValue11 = fromValue9[MivaFen.Core.PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
                                // When the font has no FontDescriptor of its own, the descriptor
                                // is read from the first DescendantFonts entry. That descendant's
                                // BaseFont is rewritten under the same condition.
                                if (fromValue11 == null)
                                {
                                    var fromValue12 = fromValue9[MivaFen.Core.PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray;
                                    if (fromValue12 != null)
                                    {
                                        if (fromValue12[0] is MivaFen.Core.Cos.PdfCosDictionary pdfCosDictionary)
                                        {
                                            if (!deployTreeNode)
                                            {
                                                EnableNetwork(pdfCosDictionary, MivaFen.Core.PdfNames.BaseFont);
                                            }
                                            fromValue11 = pdfCosDictionary[MivaFen.Core.PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
                                        }
                                    }
                                }
                                if (fromValue11 != null)
                                {
                                    if (!deployTreeNode)
                                    {
                                        EnableNetwork(fromValue11, MivaFen.Core.PdfNames.FontName);
                                    }
                                    // The font data is stored as a FontFile2 stream on the
                                    // descriptor. The stream is tagged FlateDecode, and Length1
                                    // records the length of the data before ProcessBuilder is
                                    // applied.
                                    var pdfCosStream = new MivaFen.Core.Cos.PdfCosStream
                                    {
                                        InternalStream = MivaFen.Core.Filters.Filter.ProcessBuilder(pdfBlockStream2)
                                    };
                                    pdfCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
                                    pdfCosStream[MivaFen.Core.PdfNames.Length1] = new MivaFen.Core.Cos.PdfCosNumber(pdfBlockStream2.Length);
                                    fromValue11[MivaFen.Core.PdfNames.FontFile2] = pdfCosStream;
                                    // A CIDSet stream is attached only when ListGroup wrote
                                    // something into pdfBlockStream.
                                    if (pdfBlockStream.Length > 0L)
                                    {
                                        var pdfCosStream2 = new MivaFen.Core.Cos.PdfCosStream
                                        {
                                            InternalStream = MivaFen.Core.Filters.Filter.ProcessBuilder(pdfBlockStream)
                                        };
                                        pdfCosStream2[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
                                        fromValue11[MivaFen.Core.PdfNames.CIDSet] = pdfCosStream2;
                                    }
                                }
                                // Records valuesAvailable under the same custom key that is
                                // checked at the start of the loop. This happens only on the
                                // ReplaceBuilder path.
                                fromValue9[MivaFen.Core.PdfCustomNames.colorHandle] = new EmulatorDictionary(valuesAvailable);
                            }
                        }
                    }
                }
            }
            // Recursion reaches the Resources of XObjects whose string entry matches a fixed
            // value, sharing the same visited map and int.
            var fromValue13 = userDataAvailable[MivaFen.Core.PdfNames.XObject] as MivaFen.Core.Cos.PdfCosDictionary;
            if (fromValue13 != null)
            {
                var array = fromValue13.Keys;
                MivaFen.Core.Cos.PdfCosName matchingName2 = null;
                for (var i = 0; i < array.Length; i++)
                {
                    matchingName2 = MivaFen.Core.PdfNames.GetMatchingName(array[i]);
                    var fromValue6 = fromValue13[matchingName2] as MivaFen.Core.Cos.PdfCosDictionary;
                    if (fromValue6 != null)
                    {
                        if (fromValue6.FreeForm(VectorContext.CloneMenu(510), "") == VectorContext.CloneMenu(14486))
                        {
                            var fromValue7 = fromValue6[MivaFen.Core.PdfNames.Resources] as MivaFen.Core.Cos.PdfCosDictionary;
                            if (fromValue7 != null)
                            {
                                FindView(fromValue7, userDataInitialized, valuesAvailable);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a name value in place. If the string contains the search text, everything up to
        /// one character past the start of the first match is replaced by a fixed prefix. A missing
        /// key reads as an empty string, so nothing changes.
        /// </summary>
        private static void EnableNetwork(MivaFen.Core.Cos.PdfCosDictionary userDataAvailable, MivaFen.Core.Cos.PdfCosName userDataInitialized)
        {
            var keyValueAsString = userDataAvailable.GetKeyValueAsString(userDataInitialized, "");
            var num = keyValueAsString.IndexOf(VectorContext.CloneMenu(24598));
            if (num != -1)
            {
                keyValueAsString = VectorContext.CloneMenu(202) + keyValueAsString.Substring(num + 1);
                userDataAvailable[userDataInitialized] = new MivaFen.Core.Cos.PdfCosName(keyValueAsString);
            }
        }

        /// <summary>
        /// Builds a new dictionary that merges seven named sub-dictionaries from two resource
        /// dictionaries, then adds a fixed four-name array under another key. The first dictionary
        /// is merged first, so its entries win on key clashes. For example, if both have F1 and
        /// only the second has F2, the result holds the first's F1 and the second's F2.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosDictionary TestAssembly(MivaFen.Core.Cos.PdfCosDictionary userDataAvailable, MivaFen.Core.Cos.PdfCosDictionary userDataInitialized)
        {
            var dataBindingContext = new MivaFen.Core.Cos.PdfCosDictionary();
            TestAssembly(VectorContext.CloneMenu(24601), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(24612), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(24629), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(24650), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(14657), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(24667), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(1550), dataBindingContext, userDataAvailable);
            TestAssembly(VectorContext.CloneMenu(24601), dataBindingContext, userDataInitialized);
            TestAssembly(VectorContext.CloneMenu(24612), dataBindingContext, userDataInitialized);
            TestAssembly(VectorContext.CloneMenu(24629), dataBindingContext, userDataInitialized);
            TestAssembly(VectorContext.CloneMenu(24650), dataBindingContext, userDataInitialized);
            TestAssembly(VectorContext.CloneMenu(14657), dataBindingContext, userDataInitialized);
            TestAssembly(VectorContext.CloneMenu(24667), dataBindingContext, userDataInitialized);
            TestAssembly(VectorContext.CloneMenu(1550), dataBindingContext, userDataInitialized);
            var textSeparationService = new MivaFen.Core.Cos.PdfCosArray
            {
                new MivaFen.Core.Cos.PdfCosName(VectorContext.CloneMenu(24690)),
                new MivaFen.Core.Cos.PdfCosName(VectorContext.CloneMenu(15886)),
                new MivaFen.Core.Cos.PdfCosName(VectorContext.CloneMenu(24699)),
                new MivaFen.Core.Cos.PdfCosName(VectorContext.CloneMenu(24714))
            };
            dataBindingContext[VectorContext.CloneMenu(24729)] = textSeparationService;
            return dataBindingContext;
        }

        /// <summary>
        /// Merges one named sub-dictionary from valuesAvailable into userDataInitialized, adding
        /// only keys that are still missing there.
        /// </summary>
        private static void TestAssembly(string userDataAvailable, MivaFen.Core.Cos.PdfCosDictionary userDataInitialized, MivaFen.Core.Cos.PdfCosDictionary valuesAvailable)
        {
            // A null source, or a source without this key, adds nothing, not even an empty
            // sub-dictionary.
            if (valuesAvailable == null || valuesAvailable[userDataAvailable] == null)
            {
                return;
            }
            var matchingName = MivaFen.Core.PdfNames.GetMatchingName(userDataAvailable);
            // The target sub-dictionary is created on first use. A source entry that exists but is
            // not a dictionary still leaves this empty sub-dictionary behind.
            if (!(userDataInitialized[matchingName] is MivaFen.Core.Cos.PdfCosDictionary pdfCosDictionary))
            {
                pdfCosDictionary = new MivaFen.Core.Cos.PdfCosDictionary();
                userDataInitialized[userDataAvailable] = pdfCosDictionary;
            }
            if (valuesAvailable[matchingName] is MivaFen.Core.Cos.PdfCosDictionary pdfCosDictionary2)
            {
                foreach (string text in pdfCosDictionary2.Keys)
                {
                    if (pdfCosDictionary[text] == null)
                    {
                        pdfCosDictionary[text] = pdfCosDictionary2[text];
                    }
                }
            }
        }

        /// <summary>
        /// Reads an attribute that can be inherited. It uses the dictionary's own value, otherwise
        /// the nearest ancestor's value along Parent links, otherwise null.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosObject LoadDomain(MivaFen.Core.Cos.PdfCosDictionary userDataAvailable, MivaFen.Core.Cos.PdfCosName userDataInitialized)
        {
            MivaFen.Core.Cos.PdfCosDictionary pdfCosDictionary = null;
            var fromValue = userDataAvailable[userDataInitialized];
            if (fromValue == null)
            {
                pdfCosDictionary = userDataAvailable[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                while (pdfCosDictionary != null)
                {
                    fromValue = pdfCosDictionary[userDataInitialized];
                    if (fromValue != null)
                    {
                        break;
                    }
                    var pdfCosDictionary2 = pdfCosDictionary[MivaFen.Core.PdfNames.Parent] as MivaFen.Core.Cos.PdfCosDictionary;
                    // A node whose Parent is itself ends the search with null instead of looping.
                    if (pdfCosDictionary2 == pdfCosDictionary)
                    {
                        fromValue = null;
                        break;
                    }
                    pdfCosDictionary = pdfCosDictionary2;
                }
            }
            return fromValue;
        }

        /// <summary>
        /// Returns the effective page box array: the inherited CropBox if there is one, otherwise
        /// the inherited MediaBox. It returns null if neither resolves to an array.
        /// </summary>
        internal static MivaFen.Core.Cos.PdfCosArray RegisterQueue(MivaFen.Core.Cos.PdfCosDictionary userDataAvailable)
        {
            var asStyle = LoadDomain(userDataAvailable, MivaFen.Core.PdfNames.CropBox) as MivaFen.Core.Cos.PdfCosArray;
            if (asStyle == null)
            {
                asStyle = LoadDomain(userDataAvailable, MivaFen.Core.PdfNames.MediaBox) as MivaFen.Core.Cos.PdfCosArray;
            }
            return asStyle;
        }
    }

}
