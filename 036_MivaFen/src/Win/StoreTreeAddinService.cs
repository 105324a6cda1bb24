/*
 * Computes plane geometry and writes drawing data to a Stream. OpenClient turns one point about a
 * pivot by a number of degrees. The shape builders (boxes, cut and rounded boxes, ellipses, arcs)
 * first work out every corner and control point in an unturned box, then pass each point through
 * OpenClient about the box corner before writing it. All output goes through
 * SolutionListAddinService, with number arrays sent to FormatConfig, text sent to DisconnectForm,
 * and fixed token text taken from VectorSiteAddinService.EditPlugin, so the order of the calls is
 * the order of the output. Separate helpers clip a polygon against an axis-aligned box one side at
 * a time and build a six-number matrix for the turns 0, 90, 180 and 270.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class StoreTreeAddinService
    {
        /// <summary>
        /// Turns the point (versionToken, dataHeader) about the pivot (uriHeader,
        /// keywordsCollection) by currentCaption degrees and returns the result in the two out
        /// values. It converts the point to a distance and an angle from the pivot, adds the turn,
        /// and converts back. Example: pivot (0,0), point (1,0) and 90 degrees give distance 1,
        /// start angle 0, new angle 90, and output (0,-1). A point on the pivot has distance 0 and
        /// comes back as the pivot.
        /// </summary>
        internal static void OpenClient(double uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, out double namesInstance, out double currentName)
        {
            namesInstance = versionToken;
            currentName = dataHeader;
            // Distance from the pivot, which the turn leaves unchanged.
            double num = Math.Sqrt(((versionToken - uriHeader) * (versionToken - uriHeader)) + ((dataHeader - keywordsCollection) * (dataHeader - keywordsCollection)));
            // Start angle in degrees. The y argument is pivot minus point, so a point with smaller
            // y than the pivot gets a positive angle. Atan2 keeps the correct quadrant, which a
            // plain arctangent of the ratio would lose.
            double num2 = (Math.Atan2(keywordsCollection - dataHeader, versionToken - uriHeader) * 180.0) / 3.1415926535897931;
            num2 += currentCaption;
            // Back from polar form. Y is subtracted to match the flipped sign used for the start
            // angle, so a turn of zero returns the input point up to rounding.
            namesInstance = uriHeader + (num * Math.Cos((num2 * 3.1415926535897931) / 180.0));
            currentName = keywordsCollection - (num * Math.Sin((num2 * 3.1415926535897931) / 180.0));
        }

        /// <summary>
        /// Builds a PdfMatrix from the array and returns whatever its ChangeIcon method computes;
        /// nothing else happens here.
        /// </summary>
        internal static double EditPlugin(double[] uriHeader)
        {
            PdfMatrix matrix = new PdfMatrix(uriHeader);
            return matrix.ChangeIcon();
        }

        /// <summary>
        /// Returns a six-number matrix that maps the box uriHeader (read as x0, y0, x1, y1), turned
        /// by keywordsCollection degrees, onto a box whose low corner is the origin. Read in a b c
        /// d e f order (x' = a·x + c·y + e, y' = b·x + d·y + f), the 0 case only shifts by (-x0,
        /// -y0). Only 0, 90, 180 and 270 are matched; any other value, including -90 or 360, leaves
        /// the result null.
        /// </summary>
        internal static double[] QuoteMenu(double[] uriHeader, int keywordsCollection)
        {
            double[] result = null;
            switch (keywordsCollection)
            {
                case 0:
                    result = new double[6]
                    {
                        1.0,
                        0.0,
                        0.0,
                        1.0,
                        -uriHeader[0],
                        -uriHeader[1]
                    };
                    break;
                // Maps (x, y) to (y1 - y, x - x0). Example: the box 0,0,100,200 maps to 0..200 by
                // 0..100, so width and height swap.
                case 90:
                    result = new double[6]
                    {
                        0.0,
                        1.0,
                        -1.0,
                        0.0,
                        uriHeader[3],
                        -uriHeader[0]
                    };
                    break;
                // Maps (x, y) to (x1 - x, y1 - y), a half turn that keeps width and height.
                case 180:
                    result = new double[6]
                    {
                        -1.0,
                        0.0,
                        0.0,
                        -1.0,
                        uriHeader[2],
                        uriHeader[3]
                    };
                    break;
                // Maps (x, y) to (y - y0, x1 - x), the quarter turn in the other direction; width
                // and height swap as in the 90 case.
                case 270:
                    result = new double[6]
                    {
                        0.0,
                        -1.0,
                        1.0,
                        0.0,
                        -uriHeader[1],
                        uriHeader[2]
                    };
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reports whether uriHeader.AddAddin returns any points for the polygon
        /// keywordsCollection; only the length of the returned array is used.
        /// </summary>
        internal static bool DisconnectForm(PdfStandardRectangle uriHeader, PdfPoint[] keywordsCollection)
        {
            PdfPoint[] array = uriHeader.AddAddin(keywordsCollection);
            return array.Length > 0;
        }

        /// <summary>
        /// Clips the polygon keywordsCollection against the axis-aligned box whose low corner is
        /// uriHeader[0] and high corner is uriHeader[1], one side at a time: high Y, high X, low Y,
        /// then low X. Each stage takes the output of the previous one, so once a stage returns no
        /// points every later stage returns none. The corners must be given low then high, because
        /// swapped corners leave no area that passes all four stages. An empty polygon comes back
        /// empty.
        /// </summary>
        internal static PdfPoint[] AddAddin(PdfPoint[] uriHeader, PdfPoint[] keywordsCollection)
        {
            // The array is copied into a new list, so the caller's array is not changed.
            List<PdfPoint> list = StoreTreeAddinService.ConnectPane(uriHeader[1].Y, new List<PdfPoint>(keywordsCollection));
            list = StoreTreeAddinService.FormatConfig(uriHeader[1].X, list);
            list = StoreTreeAddinService.EditNetwork(uriHeader[0].Y, list);
            list = StoreTreeAddinService.ChangeIcon(uriHeader[0].X, list);
            return list.ToArray();
        }

        /// <summary>
        /// Keeps the part of the closed polygon with Y at most uriHeader. Each vertex is kept if it
        /// is inside. If the edge to the next vertex strictly crosses the line, the crossing point
        /// is added next, so the output keeps the order of the outline. Example with limit 5 on the
        /// square (0,0),(10,0),(10,10),(0,10): it keeps (0,0) and (10,0), adds (10,5), drops both
        /// far corners, and adds (0,5), giving (0,0),(10,0),(10,5),(0,5).
        /// </summary>
        private static List<PdfPoint> ConnectPane(double uriHeader, List<PdfPoint> keywordsCollection)
        {
            List<PdfPoint> list = new List<PdfPoint>();
            for (int i = 0; i < keywordsCollection.Count; i++)
            {
                PdfPoint pdfPoint = keywordsCollection[i];
                // End point of the edge. The last vertex wraps to index 0, which closes the
                // polygon.
                PdfPoint pdfPoint2 = (i == keywordsCollection.Count - 1) ? keywordsCollection[0] : keywordsCollection[i + 1];
                // A vertex exactly on the line counts as inside and is kept.
                if (pdfPoint.Y <= uriHeader)
                {
                    list.Add(pdfPoint);
                }

                // The comparisons are strict. An edge that starts or ends on the line adds no
                // crossing, because that end point is already kept as a vertex.
                if ((pdfPoint.Y < uriHeader && pdfPoint2.Y > uriHeader) || (pdfPoint.Y > uriHeader && pdfPoint2.Y < uriHeader))
                {
                    // A vertical edge has no finite slope, so its crossing is built directly
                    // instead of going through ExitImage, which divides by the X difference.
                    if (pdfPoint.X == pdfPoint2.X)
                    {
                        list.Add(new PdfPoint(pdfPoint.X, uriHeader));
                    }
                    else
                    {
                        PdfPoint item = StoreTreeAddinService.ExitImage(uriHeader, pdfPoint, pdfPoint2);
                        list.Add(item);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same scheme as ConnectPane, but keeps X at most uriHeader. Crossings of horizontal edges
        /// are built directly; all other crossings go through Unregister, which solves for Y at the
        /// given X.
        /// </summary>
        private static List<PdfPoint> FormatConfig(double uriHeader, List<PdfPoint> keywordsCollection)
        {
            List<PdfPoint> list = new List<PdfPoint>();
            for (int i = 0; i < keywordsCollection.Count; i++)
            {
                PdfPoint pdfPoint = keywordsCollection[i];
                PdfPoint pdfPoint2 = (i == keywordsCollection.Count - 1) ? keywordsCollection[0] : keywordsCollection[i + 1];
                if (pdfPoint.X <= uriHeader)
                {
                    list.Add(pdfPoint);
                }

                if ((pdfPoint.X < uriHeader && pdfPoint2.X > uriHeader) || (pdfPoint.X > uriHeader && pdfPoint2.X < uriHeader))
                {
                    if (pdfPoint.Y == pdfPoint2.Y)
                    {
                        list.Add(new PdfPoint(uriHeader, pdfPoint.Y));
                    }
                    else
                    {
                        PdfPoint item = StoreTreeAddinService.Unregister(uriHeader, pdfPoint, pdfPoint2);
                        list.Add(item);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same scheme as ConnectPane, but keeps Y at least uriHeader, the low-Y side of the box.
        /// </summary>
        private static List<PdfPoint> EditNetwork(double uriHeader, List<PdfPoint> keywordsCollection)
        {
            List<PdfPoint> list = new List<PdfPoint>();
            for (int i = 0; i < keywordsCollection.Count; i++)
            {
                PdfPoint pdfPoint = keywordsCollection[i];
                PdfPoint pdfPoint2 = (i == keywordsCollection.Count - 1) ? keywordsCollection[0] : keywordsCollection[i + 1];
                if (pdfPoint.Y >= uriHeader)
                {
                    list.Add(pdfPoint);
                }

                if ((pdfPoint.Y > uriHeader && pdfPoint2.Y < uriHeader) || (pdfPoint.Y < uriHeader && pdfPoint2.Y > uriHeader))
                {
                    if (pdfPoint.X == pdfPoint2.X)
                    {
                        list.Add(new PdfPoint(pdfPoint.X, uriHeader));
                    }
                    else
                    {
                        PdfPoint item = StoreTreeAddinService.ExitImage(uriHeader, pdfPoint, pdfPoint2);
                        list.Add(item);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same scheme as FormatConfig, but keeps X at least uriHeader, the low-X side of the box.
        /// </summary>
        private static List<PdfPoint> ChangeIcon(double uriHeader, List<PdfPoint> keywordsCollection)
        {
            List<PdfPoint> list = new List<PdfPoint>();
            for (int i = 0; i < keywordsCollection.Count; i++)
            {
                PdfPoint pdfPoint = keywordsCollection[i];
                PdfPoint pdfPoint2 = (i == keywordsCollection.Count - 1) ? keywordsCollection[0] : keywordsCollection[i + 1];
                if (pdfPoint.X >= uriHeader)
                {
                    list.Add(pdfPoint);
                }

                if ((pdfPoint.X < uriHeader && pdfPoint2.X > uriHeader) || (pdfPoint.X > uriHeader && pdfPoint2.X < uriHeader))
                {
                    if (pdfPoint.Y == pdfPoint2.Y)
                    {
                        list.Add(new PdfPoint(uriHeader, pdfPoint.Y));
                    }
                    else
                    {
                        PdfPoint item = StoreTreeAddinService.Unregister(uriHeader, pdfPoint, pdfPoint2);
                        list.Add(item);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Finds the point on the line through keywordsCollection and versionToken at X =
        /// uriHeader, using y = m·x + b. Callers use it only when the two X values differ, because
        /// equal X would make the slope divide by zero. Example: (0,0) and (10,20) give m = 2 and b
        /// = 0, so X = 5 gives (5,10).
        /// </summary>
        private static PdfPoint Unregister(double uriHeader, PdfPoint keywordsCollection, PdfPoint versionToken)
        {
            StoreTreeAddinService.ExtractDrive(keywordsCollection, versionToken, out double num, out double num2);
            PdfPoint result = new PdfPoint();
            result.X = uriHeader;
            result.Y = (num * uriHeader) + num2;
            return result;
        }

        /// <summary>
        /// Finds the point on the line through the two points at Y = uriHeader, using x = (y - b) /
        /// m. Callers reach it only for an edge that strictly crosses that Y and has different X
        /// values, so m is neither zero nor infinite. Example: (0,0) and (10,20) at Y = 5 give
        /// (2.5, 5).
        /// </summary>
        private static PdfPoint ExitImage(double uriHeader, PdfPoint keywordsCollection, PdfPoint versionToken)
        {
            StoreTreeAddinService.ExtractDrive(keywordsCollection, versionToken, out double num, out double num2);
            PdfPoint result = new PdfPoint();
            result.X = (uriHeader - num2) / num;
            result.Y = uriHeader;
            return result;
        }

        /// <summary>
        /// Gives the slope (versionToken) and Y intercept (dataHeader) of the line through the two
        /// points. Both divide by the X difference, so equal X values must be handled before
        /// calling.
        /// </summary>
        private static void ExtractDrive(PdfPoint uriHeader, PdfPoint keywordsCollection, out double versionToken, out double dataHeader)
        {
            versionToken = (keywordsCollection.Y - uriHeader.Y) / (keywordsCollection.X - uriHeader.X);
            // Equals y1 - m·x1 written over a single denominator: (y1·x2 - y2·x1) / (x2 - x1).
            dataHeader = ((uriHeader.Y * keywordsCollection.X) - (keywordsCollection.Y * uriHeader.X)) / (keywordsCollection.X - uriHeader.X);
        }

        /// <summary>
        /// Writes the EditPlugin(1147) token, then one coordinate pair picked from the box
        /// (keywordsCollection, versionToken)-(dataHeader, currentCaption) according to the turn
        /// namesInstance, then closing tokens that also depend on the turn. 0 uses
        /// (keywordsCollection, currentCaption), 90 uses (keywordsCollection, versionToken), 180
        /// uses (dataHeader, versionToken), and 270 or -90 uses (dataHeader, currentCaption). Any
        /// other turn writes nothing at all.
        /// </summary>
        internal static void Detach(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, int namesInstance)
        {
            switch (namesInstance)
            {
                case 0:
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(1147));
                    SolutionListAddinService.FormatConfig(uriHeader, new double[2]
                    {
                        keywordsCollection,
                        currentCaption
                    });
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267541));
                    break;
                case 90:
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(1147));
                    SolutionListAddinService.FormatConfig(uriHeader, new double[2]
                    {
                        keywordsCollection,
                        versionToken
                    });
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267574));
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267541));
                    break;
                case 180:
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(1147));
                    SolutionListAddinService.FormatConfig(uriHeader, new double[2]
                    {
                        dataHeader,
                        versionToken
                    });
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267607));
                    break;
                case 270:
                case -90:
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(1147));
                    SolutionListAddinService.FormatConfig(uriHeader, new double[2]
                    {
                        dataHeader,
                        currentCaption
                    });
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267640));
                    SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267541));
                    break;
            }
        }

        /// <summary>
        /// Writes one number followed by a fixed token. DisableToolbar, ExtractQueue,
        /// IncreaseStore, ExitVector, SplitForm and DeleteProject follow the same pattern with
        /// other tokens.
        /// </summary>
        internal static void UnregisterCondition(Stream uriHeader, double keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(2015));
        }

        internal static void DisableToolbar(Stream uriHeader, double keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267673));
        }

        /// <summary>
        /// The int is widened to double to fit the number array, so it goes out through the same
        /// path as the double variants.
        /// </summary>
        internal static void ExtractQueue(Stream uriHeader, int keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267678));
        }

        internal static void IncreaseStore(Stream uriHeader, int keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267683));
        }

        /// <summary>
        /// A null array writes only the EditPlugin(267688) token and returns. Otherwise it writes a
        /// token, the array, another token, the single number versionToken and a closing token, in
        /// that order. An empty but non-null array still takes this longer path.
        /// </summary>
        internal static void CheckMethod(Stream uriHeader, double[] keywordsCollection, double versionToken)
        {
            if (keywordsCollection == null)
            {
                SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267688));
                return;
            }

            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(111723));
            SolutionListAddinService.FormatConfig(uriHeader, keywordsCollection);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267703));
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                versionToken
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267708));
        }

        /// <summary>
        /// Writes six numbers followed by the EditPlugin(267534) token, the same token that Detach
        /// and RebuildCondition write after their numbers.
        /// </summary>
        internal static void GenerateBookmark(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[6]
            {
                keywordsCollection,
                versionToken,
                dataHeader,
                currentCaption,
                namesInstance,
                currentName
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
        }

        /// <summary>
        /// The caller's string and the fixed token go out as two separate DisconnectForm calls,
        /// string first. ListPage, UnregisterSolution and RegisterLine follow the same pattern with
        /// other tokens.
        /// </summary>
        internal static void ProcessStream(Stream uriHeader, string keywordsCollection)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267713));
        }

        /// <summary>
        /// Writes a single fixed token; RebuildCondition begins with the same one. The following
        /// token-only helpers differ only in which token they write.
        /// </summary>
        internal static void ConnectOptions(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3807));
        }

        internal static void ClearBookmark(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3861));
        }

        internal static void AllocateVector(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267722));
        }

        internal static void AddIcon(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267731));
        }

        internal static void ListPage(Stream uriHeader, string keywordsCollection)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267742));
        }

        internal static void UnregisterSolution(Stream uriHeader, string keywordsCollection)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267751));
        }

        /// <summary>
        /// FormatConfig gets the array and the two ints. Then the colour space's IncreaseStore text
        /// and the EditPlugin(1925) token go out joined into a single string.
        /// </summary>
        internal static void HideRegistry(Stream uriHeader, PdfColorSpace keywordsCollection, double[] versionToken, int dataHeader, int currentCaption)
        {
            SolutionListAddinService.FormatConfig(uriHeader, versionToken, dataHeader, currentCaption);
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection.IncreaseStore + VectorSiteAddinService.EditPlugin(1925));
        }

        /// <summary>
        /// Both the number array and the string are optional, and a null one is skipped. The colour
        /// space part is written last in every case. When present, the string goes out with the
        /// EditPlugin(3819) suffix, the same suffix that AttachWindow and OpenPackage add.
        /// </summary>
        internal static void DeleteDisk(Stream uriHeader, PdfColorSpace keywordsCollection, string versionToken, double[] dataHeader, int currentCaption, int namesInstance)
        {
            if (dataHeader != null)
            {
                SolutionListAddinService.FormatConfig(uriHeader, dataHeader, currentCaption, namesInstance);
            }

            if (versionToken != null)
            {
                SolutionListAddinService.DisconnectForm(uriHeader, versionToken + VectorSiteAddinService.EditPlugin(3819));
            }

            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection.IncreaseStore + VectorSiteAddinService.EditPlugin(1925));
        }

        /// <summary>
        /// Same as HideRegistry, but writes the colour space's CheckMethod text instead of
        /// IncreaseStore.
        /// </summary>
        internal static void DisablePath(Stream uriHeader, PdfColorSpace keywordsCollection, double[] versionToken, int dataHeader, int currentCaption)
        {
            SolutionListAddinService.FormatConfig(uriHeader, versionToken, dataHeader, currentCaption);
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection.CheckMethod + VectorSiteAddinService.EditPlugin(1925));
        }

        /// <summary>
        /// Same as DeleteDisk, but ends with the colour space's CheckMethod text instead of
        /// IncreaseStore.
        /// </summary>
        internal static void DetachDockingPane(Stream uriHeader, PdfColorSpace keywordsCollection, string versionToken, double[] dataHeader, int currentCaption, int namesInstance)
        {
            if (dataHeader != null)
            {
                SolutionListAddinService.FormatConfig(uriHeader, dataHeader, currentCaption, namesInstance);
            }

            if (versionToken != null)
            {
                SolutionListAddinService.DisconnectForm(uriHeader, versionToken + VectorSiteAddinService.EditPlugin(3819));
            }

            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection.CheckMethod + VectorSiteAddinService.EditPlugin(1925));
        }

        internal static void GenerateProject(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(178279));
        }

        internal static void DeleteDevice(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267760));
        }

        internal static void SearchDirectory(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267765));
        }

        internal static void SaveStore(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267772));
        }

        internal static void UnregisterEditor(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267777));
        }

        internal static void BatchBuildConnection(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267784));
        }

        internal static void RegisterLine(Stream uriHeader, string keywordsCollection)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267789));
        }

        internal static void FindProject(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267798));
        }

        /// <summary>
        /// Writes one coordinate pair followed by its token. Each shape builder below calls it once
        /// for its first point. They then use OpenDrive for each following single point,
        /// ReplaceAction for six-number steps, SortMethod for four-number steps, and FindProject to
        /// end a closed outline.
        /// </summary>
        internal static void EditCommand(Stream uriHeader, double keywordsCollection, double versionToken)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[2]
            {
                keywordsCollection,
                versionToken
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(169938));
        }

        /// <summary>
        /// Writes one coordinate pair with a token different from EditCommand's. Every shape
        /// builder calls it only after an EditCommand.
        /// </summary>
        internal static void OpenDrive(Stream uriHeader, double keywordsCollection, double versionToken)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[2]
            {
                keywordsCollection,
                versionToken
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(178274));
        }

        /// <summary>
        /// Writes six numbers, then the token. In the curve builders these numbers are the two
        /// control points followed by the end point.
        /// </summary>
        internal static void ReplaceAction(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[6]
            {
                keywordsCollection,
                versionToken,
                dataHeader,
                currentCaption,
                namesInstance,
                currentName
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(169943));
        }

        /// <summary>
        /// Writes four numbers, then a token. SortMethod below has the same form with another
        /// token, and ListBitmap uses it for its corners.
        /// </summary>
        internal static void SplitDeployment(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[4]
            {
                keywordsCollection,
                versionToken,
                dataHeader,
                currentCaption
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267803));
        }

        internal static void SortMethod(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[4]
            {
                keywordsCollection,
                versionToken,
                dataHeader,
                currentCaption
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267808));
        }

        /// <summary>
        /// Writes a two-point path: EditCommand at (keywordsCollection, versionToken), then
        /// OpenDrive to (dataHeader, currentCaption), with no closing token.
        /// </summary>
        internal static void ProcessQueue(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption)
        {
            StoreTreeAddinService.EditCommand(uriHeader, keywordsCollection, versionToken);
            StoreTreeAddinService.OpenDrive(uriHeader, dataHeader, currentCaption);
        }

        /// <summary>
        /// Writes a closed four-corner outline for the box at (keywordsCollection, versionToken)
        /// with width dataHeader and height currentCaption, turned by namesInstance degrees about
        /// its first corner. That corner is the pivot, so it is written unchanged, and the other
        /// three come from OpenClient. Example: a box at 0,0 of size 10 by 5 with no turn gives
        /// (0,0), (10,0), (10,5), (0,5), then FindProject.
        /// </summary>
        internal static void ClearBuilder(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance)
        {
            OpenClient(keywordsCollection, versionToken, keywordsCollection + dataHeader, versionToken, namesInstance, out double namesInstance2, out double currentName);
            OpenClient(keywordsCollection, versionToken, keywordsCollection + dataHeader, versionToken + currentCaption, namesInstance, out double pointXOut, out double pointYOut);
            OpenClient(keywordsCollection, versionToken, keywordsCollection, versionToken + currentCaption, namesInstance, out double pointXOut2, out double pointYOut2);
            StoreTreeAddinService.EditCommand(uriHeader, keywordsCollection, versionToken);
            StoreTreeAddinService.OpenDrive(uriHeader, namesInstance2, currentName);
            StoreTreeAddinService.OpenDrive(uriHeader, pointXOut, pointYOut);
            StoreTreeAddinService.OpenDrive(uriHeader, pointXOut2, pointYOut2);
            StoreTreeAddinService.FindProject(uriHeader);
        }

        /// <summary>
        /// Writes a box outline whose corners are cut by four-number SortMethod steps. Half of
        /// namesInstance is cut along X and half of currentName along Y at each corner. The whole
        /// shape is turned by parentOutput degrees about (keywordsCollection, versionToken). No
        /// FindProject is written, because the last SortMethod ends on the start point.
        /// </summary>
        internal static void ListBitmap(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName, double parentOutput)
        {
            // num to num8 are the corners in the order (x,y), (x+w,y), (x+w,y+h), (x,y+h). The
            // pivot pair num, num2 is never turned, since turning it about itself changes nothing.
            double num = keywordsCollection;
            double num2 = versionToken;
            double num3 = keywordsCollection + dataHeader;
            double num4 = versionToken;
            double num5 = keywordsCollection + dataHeader;
            double num6 = versionToken + currentCaption;
            double num7 = keywordsCollection;
            double num8 = versionToken + currentCaption;
            // num9 to num24 are the eight points where the straight sides stop. Example: a box at
            // 0,0 of size 100 by 50 with 20 and 10 starts at (10,0), runs to (90,0), cuts corner
            // (100,0) to (100,5), runs to (100,45), cuts corner (100,50) to (90,50), and so on
            // back to (10,0).
            double num9 = num + (0.5 * namesInstance);
            double num10 = num2;
            double num11 = num3 - (0.5 * namesInstance);
            double num12 = num4;
            double num13 = num3;
            double num14 = num4 + (0.5 * currentName);
            double num15 = num5;
            double num16 = num6 - (0.5 * currentName);
            double num17 = num5 - (0.5 * namesInstance);
            double num18 = num6;
            double num19 = num7 + (0.5 * namesInstance);
            double num20 = num8;
            double num21 = num7;
            double num22 = num8 - (0.5 * currentName);
            double num23 = num;
            double num24 = num2 + (0.5 * currentName);
            // Every point except the pivot is turned in place, and the out arguments overwrite the
            // unturned values.
            OpenClient(keywordsCollection, versionToken, num3, num4, parentOutput, out num3, out num4);
            OpenClient(keywordsCollection, versionToken, num5, num6, parentOutput, out num5, out num6);
            OpenClient(keywordsCollection, versionToken, num7, num8, parentOutput, out num7, out num8);
            OpenClient(keywordsCollection, versionToken, num9, num10, parentOutput, out num9, out num10);
            OpenClient(keywordsCollection, versionToken, num11, num12, parentOutput, out num11, out num12);
            OpenClient(keywordsCollection, versionToken, num13, num14, parentOutput, out num13, out num14);
            OpenClient(keywordsCollection, versionToken, num15, num16, parentOutput, out num15, out num16);
            OpenClient(keywordsCollection, versionToken, num17, num18, parentOutput, out num17, out num18);
            OpenClient(keywordsCollection, versionToken, num19, num20, parentOutput, out num19, out num20);
            OpenClient(keywordsCollection, versionToken, num21, num22, parentOutput, out num21, out num22);
            OpenClient(keywordsCollection, versionToken, num23, num24, parentOutput, out num23, out num24);
            StoreTreeAddinService.EditCommand(uriHeader, num9, num10);
            StoreTreeAddinService.OpenDrive(uriHeader, num11, num12);
            // Each corner step passes the sharp corner first and the start of the next side
            // second.
            StoreTreeAddinService.SortMethod(uriHeader, num3, num4, num13, num14);
            StoreTreeAddinService.OpenDrive(uriHeader, num15, num16);
            StoreTreeAddinService.SortMethod(uriHeader, num5, num6, num17, num18);
            StoreTreeAddinService.OpenDrive(uriHeader, num19, num20);
            StoreTreeAddinService.SortMethod(uriHeader, num7, num8, num21, num22);
            StoreTreeAddinService.OpenDrive(uriHeader, num23, num24);
            StoreTreeAddinService.SortMethod(uriHeader, num, num2, num9, num10);
        }

        /// <summary>
        /// Writes a closed rounded box from eight side points and four six-number curve steps. The
        /// corner sizes are namesInstance across and currentName down, with half of each used per
        /// corner. The whole shape is turned by parentOutput degrees about (keywordsCollection,
        /// versionToken).
        /// </summary>
        internal static void ReplaceAspect(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName, double parentOutput)
        {
            // Each control point sits 0.55 of the half corner size away from its curve end along
            // the box side. The curve therefore leaves and meets each side along that side's
            // direction.
            double num = 0.55;
            double num2 = namesInstance / 2.0;
            double num3 = currentName / 2.0;
            // The path starts on the Y = versionToken side and goes round the box, alternating a
            // side end with a corner curve. Example: a box at 0,0 of size 100 by 50 with 20 and 10
            // and no turn starts at (10,0), runs to (90,0), then curves via (95.5,0) and
            // (100,2.25) to (100,5).
            double num4 = keywordsCollection + num2;
            double num5 = versionToken;
            double num6 = keywordsCollection + dataHeader - num2;
            double num7 = versionToken;
            double num8 = num6 + (num * num2);
            double num9 = versionToken;
            double num10 = keywordsCollection + dataHeader;
            double num11 = versionToken + num3 - (num * num3);
            double num12 = keywordsCollection + dataHeader;
            double num13 = versionToken + num3;
            double num14 = keywordsCollection + dataHeader;
            double num15 = versionToken + currentCaption - num3;
            double num16 = keywordsCollection + dataHeader;
            double num17 = num15 + (num * num3);
            double num18 = keywordsCollection + dataHeader - num2 + (num * num2);
            double num19 = versionToken + currentCaption;
            double num20 = keywordsCollection + dataHeader - num2;
            double num21 = versionToken + currentCaption;
            double num22 = keywordsCollection + num2;
            double num23 = versionToken + currentCaption;
            double num24 = num22 - (num * num2);
            double num25 = versionToken + currentCaption;
            double num26 = keywordsCollection;
            double num27 = versionToken + currentCaption - num3 + (num * num3);
            double num28 = keywordsCollection;
            double num29 = versionToken + currentCaption - num3;
            double num30 = keywordsCollection;
            double num31 = versionToken + num3;
            double num32 = keywordsCollection;
            double num33 = versionToken + num3 - (num * num3);
            double num34 = keywordsCollection + num2 - (num * num2);
            double num35 = versionToken;
            // Copy of the start point, taken before num4 and num5 are turned in place. Turning the
            // copy gives the same coordinates, so the last curve ends exactly on the turned start.
            double num36 = num4;
            double num37 = num5;
            OpenClient(keywordsCollection, versionToken, num4, num5, parentOutput, out num4, out num5);
            OpenClient(keywordsCollection, versionToken, num6, num7, parentOutput, out num6, out num7);
            OpenClient(keywordsCollection, versionToken, num8, num9, parentOutput, out num8, out num9);
            OpenClient(keywordsCollection, versionToken, num10, num11, parentOutput, out num10, out num11);
            OpenClient(keywordsCollection, versionToken, num12, num13, parentOutput, out num12, out num13);
            OpenClient(keywordsCollection, versionToken, num14, num15, parentOutput, out num14, out num15);
            OpenClient(keywordsCollection, versionToken, num16, num17, parentOutput, out num16, out num17);
            OpenClient(keywordsCollection, versionToken, num18, num19, parentOutput, out num18, out num19);
            OpenClient(keywordsCollection, versionToken, num20, num21, parentOutput, out num20, out num21);
            OpenClient(keywordsCollection, versionToken, num22, num23, parentOutput, out num22, out num23);
            OpenClient(keywordsCollection, versionToken, num24, num25, parentOutput, out num24, out num25);
            OpenClient(keywordsCollection, versionToken, num26, num27, parentOutput, out num26, out num27);
            OpenClient(keywordsCollection, versionToken, num28, num29, parentOutput, out num28, out num29);
            OpenClient(keywordsCollection, versionToken, num30, num31, parentOutput, out num30, out num31);
            OpenClient(keywordsCollection, versionToken, num32, num33, parentOutput, out num32, out num33);
            OpenClient(keywordsCollection, versionToken, num34, num35, parentOutput, out num34, out num35);
            OpenClient(keywordsCollection, versionToken, num36, num37, parentOutput, out num36, out num37);
            StoreTreeAddinService.EditCommand(uriHeader, num4, num5);
            StoreTreeAddinService.OpenDrive(uriHeader, num6, num7);
            StoreTreeAddinService.ReplaceAction(uriHeader, num8, num9, num10, num11, num12, num13);
            StoreTreeAddinService.OpenDrive(uriHeader, num14, num15);
            StoreTreeAddinService.ReplaceAction(uriHeader, num16, num17, num18, num19, num20, num21);
            StoreTreeAddinService.OpenDrive(uriHeader, num22, num23);
            StoreTreeAddinService.ReplaceAction(uriHeader, num24, num25, num26, num27, num28, num29);
            StoreTreeAddinService.OpenDrive(uriHeader, num30, num31);
            // The last curve ends on the start point, so no FindProject is written.
            StoreTreeAddinService.ReplaceAction(uriHeader, num32, num33, num34, num35, num36, num37);
        }

        /// <summary>
        /// Writes a closed outline from a flat list of pairs x0, y0, x1, y1 and so on: EditCommand
        /// for the first pair, OpenDrive for each other pair, then FindProject. The length must be
        /// even and at least 2. With an odd length, the last i + 1 reads past the end and throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static void DeleteStore(Stream uriHeader, double[] keywordsCollection)
        {
            StoreTreeAddinService.EditCommand(uriHeader, keywordsCollection[0], keywordsCollection[1]);
            for (int i = 2; i < keywordsCollection.Length; i += 2)
            {
                StoreTreeAddinService.OpenDrive(uriHeader, keywordsCollection[i], keywordsCollection[i + 1]);
            }

            StoreTreeAddinService.FindProject(uriHeader);
        }

        /// <summary>
        /// Each inner array becomes its own closed outline, written one after another to the same
        /// stream.
        /// </summary>
        internal static void RemoveAssembly(Stream uriHeader, double[][] keywordsCollection)
        {
            for (int i = 0; i < keywordsCollection.Length; i++)
            {
                StoreTreeAddinService.DeleteStore(uriHeader, keywordsCollection[i]);
            }
        }

        /// <summary>
        /// Writes an ellipse filling the box at (keywordsCollection, versionToken) of size
        /// dataHeader by currentCaption, as four six-number curve steps. It is turned by
        /// namesInstance degrees about the box corner, not about the ellipse centre. The path
        /// starts at the middle of the side at X = keywordsCollection + dataHeader, passes through
        /// the middles of the other three sides, and ends back on the start, so no FindProject is
        /// written.
        /// </summary>
        internal static void DisconnectClient(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance)
        {
            // As in ReplaceAspect, each control point sits 0.55 of the half size from its curve
            // end along the side direction. Example: a box at 0,0 of size 20 by 10 starts at
            // (20,5), and the first curve goes via (20,7.75) and (15.5,10) to (10,10).
            double num = 0.55;
            double num2 = dataHeader / 2.0;
            double num3 = currentCaption / 2.0;
            double num4 = keywordsCollection + dataHeader;
            double num5 = versionToken + num3;
            double num6 = keywordsCollection + dataHeader;
            double num7 = versionToken + num3 + (num * num3);
            double num8 = keywordsCollection + num2 + (num * num2);
            double num9 = versionToken + currentCaption;
            double num10 = keywordsCollection + num2;
            double num11 = versionToken + currentCaption;
            double num12 = keywordsCollection + num2 - (num * num2);
            double num13 = versionToken + currentCaption;
            double num14 = keywordsCollection;
            double num15 = versionToken + num3 + (num * num3);
            double num16 = keywordsCollection;
            double num17 = versionToken + num3;
            double num18 = keywordsCollection;
            double num19 = versionToken + num3 - (num * num3);
            double num20 = keywordsCollection + num2 - (num * num2);
            double num21 = versionToken;
            double num22 = keywordsCollection + num2;
            double num23 = versionToken;
            double num24 = keywordsCollection + num2 + (num * num2);
            double num25 = versionToken;
            double num26 = keywordsCollection + dataHeader;
            double num27 = versionToken + num3 - (num * num3);
            double num28 = keywordsCollection + dataHeader;
            double num29 = versionToken + num3;
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num4, num5, namesInstance, out num4, out num5);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num6, num7, namesInstance, out num6, out num7);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num8, num9, namesInstance, out num8, out num9);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num10, num11, namesInstance, out num10, out num11);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num12, num13, namesInstance, out num12, out num13);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num14, num15, namesInstance, out num14, out num15);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num16, num17, namesInstance, out num16, out num17);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num18, num19, namesInstance, out num18, out num19);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num20, num21, namesInstance, out num20, out num21);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num22, num23, namesInstance, out num22, out num23);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num24, num25, namesInstance, out num24, out num25);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num26, num27, namesInstance, out num26, out num27);
            StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num28, num29, namesInstance, out num28, out num29);
            StoreTreeAddinService.EditCommand(uriHeader, num4, num5);
            StoreTreeAddinService.ReplaceAction(uriHeader, num6, num7, num8, num9, num10, num11);
            StoreTreeAddinService.ReplaceAction(uriHeader, num12, num13, num14, num15, num16, num17);
            StoreTreeAddinService.ReplaceAction(uriHeader, num18, num19, num20, num21, num22, num23);
            StoreTreeAddinService.ReplaceAction(uriHeader, num24, num25, num26, num27, num28, num29);
        }

        /// <summary>
        /// Writes an elliptical arc inside the box at (keywordsCollection, versionToken) of size
        /// dataHeader by currentCaption. The arc starts at namesInstance degrees and sweeps
        /// currentName degrees, and the whole shape is turned by parentOutput degrees about the box
        /// corner. Angle a lies at centre + (rx·cos a, -ry·sin a). variableEnabled picks the form:
        /// 0 starts on the arc, 2 starts on the arc and closes, and 1 starts at the centre, steps
        /// to the arc and closes. Other values write only the curves.
        /// </summary>
        internal static void AllocateAddin(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName, double parentOutput, int variableEnabled)
        {
            double num;
            int num2;
            // Sweeps larger than 90 degrees are split into equal parts of at most 90, since a
            // single curve follows an arc closely only over a short span. Example: 200 degrees
            // gives ceil(200/90) = 3 parts of about 66.67 degrees each.
            if (Math.Abs(currentName) > 90.0)
            {
                num2 = (int)Math.Ceiling(Math.Abs(currentName) / 90.0);
                num = currentName / num2;
            }
            else
            {
                num = currentName;
                num2 = 1;
            }

            double num3 = dataHeader / 2.0;
            double num4 = currentCaption / 2.0;
            // Half of one part's angle in radians (degrees · π / 360).
            double num5 = (num * 3.1415926535897931) / 360.0;
            // Control distance as a fraction of the radius: 4/3 · (1 - cos h) / sin h, which
            // equals 4/3 · tan(h/2). Example: a 90 degree part has h = 45 degrees, giving about
            // 0.5523. Abs keeps the value positive for negative sweeps, and the branch below
            // handles the sign.
            double num6 = Math.Abs(4.0 / 3.0 * (1.0 - Math.Cos(num5)) / Math.Sin(num5));
            bool flag = true;
            for (int i = 0; i < num2; i++)
            {
                // Centre and radii are reset on each pass, because the centre is turned in place
                // further down.
                double num7 = keywordsCollection + (dataHeader / 2.0);
                double num8 = versionToken + (currentCaption / 2.0);
                double num9 = ((namesInstance + (i * num)) * 3.1415926535897931) / 180.0;
                double num10 = ((namesInstance + ((i + 1) * num)) * 3.1415926535897931) / 180.0;
                double num11 = Math.Cos(num9);
                double num12 = Math.Cos(num10);
                double num13 = Math.Sin(num9);
                double num14 = Math.Sin(num10);
                double[] data = null;
                // For a positive part, the first control point is the start plus the control
                // distance along the direction of increasing angle. The second is the end minus
                // that distance along the same direction at the end. Example: a box at 0,0 of size
                // 2 by 2, start 0, sweep 90 gives (2,1), (2,0.4477), (1.5523,0), (1,0).
                if (num > 0.0)
                {
                    data = new double[8]
                    {
                        num7 + (num3 * num11),
                        num8 - (num4 * num13),
                        num7 + (num3 * (num11 - (num6 * num13))),
                        num8 - (num4 * (num13 + (num6 * num11))),
                        num7 + (num3 * (num12 + (num6 * num14))),
                        num8 - (num4 * (num14 - (num6 * num12))),
                        num7 + (num3 * num12),
                        num8 - (num4 * num14)
                    };
                }
                else
                {
                    // A negative part runs the other way, so the tangent terms flip sign.
                    data = new double[8]
                    {
                        num7 + (num3 * num11),
                        num8 - (num4 * num13),
                        num7 + (num3 * (num11 + (num6 * num13))),
                        num8 - (num4 * (num13 - (num6 * num11))),
                        num7 + (num3 * (num12 - (num6 * num14))),
                        num8 - (num4 * (num14 + (num6 * num12))),
                        num7 + (num3 * num12),
                        num8 - (num4 * num14)
                    };
                }

                // The centre and all four curve points are turned about the box corner; the centre
                // is written only in mode 1.
                StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, num7, num8, parentOutput, out num7, out num8);
                StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, data[0], data[1], parentOutput, out data[0], out data[1]);
                StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, data[2], data[3], parentOutput, out data[2], out data[3]);
                StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, data[4], data[5], parentOutput, out data[4], out data[5]);
                StoreTreeAddinService.OpenClient(keywordsCollection, versionToken, data[6], data[7], parentOutput, out data[6], out data[7]);
                // Only the first part writes a start; each later part continues from where the
                // previous curve ended.
                if (flag)
                {
                    switch (variableEnabled)
                    {
                        case 0:
                        case 2:
                            StoreTreeAddinService.EditCommand(uriHeader, data[0], data[1]);
                            break;
                        case 1:
                            StoreTreeAddinService.EditCommand(uriHeader, num7, num8);
                            StoreTreeAddinService.OpenDrive(uriHeader, data[0], data[1]);
                            break;
                    }

                    flag = false;
                }

                // Writes the control points and the end of this part; data[0], data[1] is already
                // the current point.
                StoreTreeAddinService.ReplaceAction(uriHeader, data[2], data[3], data[4], data[5], data[6], data[7]);
            }

            // Modes 1 and 2 close the outline; mode 0 leaves the arc open.
            if (variableEnabled == 1 || variableEnabled == 2)
            {
                StoreTreeAddinService.FindProject(uriHeader);
            }
        }

        /// <summary>
        /// Writes one curve step with an explicit start: EditCommand at (keywordsCollection,
        /// versionToken), then one ReplaceAction with the remaining six numbers.
        /// </summary>
        internal static void CloseConfig(Stream uriHeader, double keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName, double parentOutput, double variableEnabled)
        {
            StoreTreeAddinService.EditCommand(uriHeader, keywordsCollection, versionToken);
            StoreTreeAddinService.ReplaceAction(uriHeader, dataHeader, currentCaption, namesInstance, currentName, parentOutput, variableEnabled);
        }

        /// <summary>
        /// Writes a closed outline from a start pair followed by groups of six numbers, each
        /// written as one ReplaceAction, then FindProject. The length must be 2 plus a multiple of
        /// 6, because a partial last group reads past the end and throws IndexOutOfRangeException.
        /// </summary>
        internal static void OpenMemory(Stream uriHeader, double[] keywordsCollection)
        {
            StoreTreeAddinService.EditCommand(uriHeader, keywordsCollection[0], keywordsCollection[1]);
            for (int i = 2; i < keywordsCollection.Length; i += 6)
            {
                StoreTreeAddinService.ReplaceAction(uriHeader, keywordsCollection[i], keywordsCollection[i + 1], keywordsCollection[i + 2], keywordsCollection[i + 3], keywordsCollection[i + 4], keywordsCollection[i + 5]);
            }

            StoreTreeAddinService.FindProject(uriHeader);
        }

        /// <summary>
        /// Writes a token, a matrix built from the turn and a base point, another token, a scale
        /// matrix, another token, and finally the string keywordsCollection joined with a closing
        /// token. versionToken and dataHeader give the corner, and currentCaption and namesInstance
        /// the X and Y offsets. parentOutput and variableEnabled give the scales, and currentOutput
        /// and propStoreInitialized choose the base point and the signs.
        /// </summary>
        internal static void RebuildCondition(Stream uriHeader, string keywordsCollection, double versionToken, double dataHeader, double currentCaption, double namesInstance, double currentName, double parentOutput, double variableEnabled, int currentOutput, int propStoreInitialized)
        {
            // The angle is negated once here. The OpenClient calls below negate it again, so they
            // turn by the angle as the caller passed it.
            currentName = -currentName;
            double num = Math.Sin((3.1415926535897931 * currentName) / 180.0);
            double num2 = Math.Cos((3.1415926535897931 * currentName) / 180.0);
            // Default base point, used when neither flag is -1. It equals what OpenClient gives
            // for (versionToken, dataHeader + namesInstance) turned by the angle as passed in.
            // Example: angle 0 gives (versionToken, dataHeader + namesInstance).
            double pointX = versionToken - (namesInstance * num);
            double pointY = dataHeader + (namesInstance * num2);
            // When both flags are -1, the base point is (versionToken + currentCaption,
            // dataHeader), turned.
            if (currentOutput == -1 && propStoreInitialized == -1)
            {
                OpenClient(versionToken, dataHeader, versionToken + currentCaption, dataHeader, -currentName, out pointX, out pointY);
            }
            else if (currentOutput == -1)
            {
                // When only currentOutput is -1, the base point is the unturned corner
                // (versionToken, dataHeader).
                pointX = versionToken;
                pointY = dataHeader;
            }
            else if (propStoreInitialized == -1)
            {
                // When only propStoreInitialized is -1, the base point is the far corner
                // (versionToken + currentCaption, dataHeader + namesInstance), turned.
                OpenClient(versionToken, dataHeader, versionToken + currentCaption, dataHeader + namesInstance, -currentName, out pointX, out pointY);
            }

            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3807));
            // Turn matrix from the negated angle, with the chosen base point as its last two
            // numbers. Example: angle 0 gives 1, 0, 0, 1, pointX, pointY.
            SolutionListAddinService.FormatConfig(uriHeader, new double[6]
            {
                num2,
                num,
                -num,
                num2,
                pointX,
                pointY
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
            // Scale matrix in which the flags act as signs. With both flags 1 the Y scale is
            // negative; currentOutput -1 makes it positive, and propStoreInitialized -1 flips X
            // the same way. The flags are plain multipliers, so values other than 1 and -1 also
            // change the scale.
            SolutionListAddinService.FormatConfig(uriHeader, new double[6]
            {
                parentOutput * propStoreInitialized,
                0.0,
                0.0,
                -variableEnabled * currentOutput,
                0.0,
                0.0
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267534));
            // The string and the closing token go out in one DisconnectForm call.
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection + VectorSiteAddinService.EditPlugin(267813));
        }

        /// <summary>
        /// Writes a block in a fixed order: SelectTreeNode with the int, position and angle, then
        /// AttachWindow with versionToken and dataHeader, then ExitEmulator with the raw bytes,
        /// then AttachTreeNode. Moving a call moves its output within the block.
        /// </summary>
        internal static void RemoveBitmap(Stream uriHeader, byte[] keywordsCollection, string versionToken, double dataHeader, int currentCaption, double namesInstance, double currentName, double parentOutput)
        {
            SelectTreeNode(uriHeader, currentCaption, namesInstance, currentName, parentOutput);
            AttachWindow(uriHeader, versionToken, dataHeader);
            ExitEmulator(uriHeader, keywordsCollection);
            AttachTreeNode(uriHeader);
        }

        /// <summary>
        /// Writes a token, a matrix from the negated angle with the position (versionToken,
        /// dataHeader), another token, then the int joined with a closing token. The matrix has
        /// -cos in its fourth place, so it flips Y as well as turning: angle 0 gives 1, 0, 0, -1,
        /// versionToken, dataHeader.
        /// </summary>
        internal static void SelectTreeNode(Stream uriHeader, int keywordsCollection, double versionToken, double dataHeader, double currentCaption)
        {
            currentCaption = -currentCaption;
            double num = Math.Sin((3.1415926535897931 * currentCaption) / 180.0);
            double num2 = Math.Cos((3.1415926535897931 * currentCaption) / 180.0);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3812));
            SolutionListAddinService.FormatConfig(uriHeader, new double[6]
            {
                num2,
                num,
                num,
                -num2,
                versionToken,
                dataHeader
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3836));
            // int + string joins the int's text with the token into one string.
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection + VectorSiteAddinService.EditPlugin(267826));
        }

        /// <summary>
        /// The int is widened into a one-element long array for EditNetwork, and a token follows.
        /// </summary>
        internal static void UnregisterBuilder(Stream uriHeader, int keywordsCollection)
        {
            SolutionListAddinService.EditNetwork(uriHeader, new long[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3829));
        }

        /// <summary>
        /// Writes one raw byte of value 91 and the whole byte array straight to the stream,
        /// bypassing SolutionListAddinService, then writes a closing token through it. The bytes go
        /// out unchanged, and the array must not be null, because its Length is read.
        /// </summary>
        internal static void ExitEmulator(Stream uriHeader, byte[] keywordsCollection)
        {
            uriHeader.WriteByte(91);
            uriHeader.Write(keywordsCollection, 0, keywordsCollection.Length);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267835));
        }

        internal static void ExitVector(Stream uriHeader, double keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267846));
        }

        /// <summary>
        /// Writes a pair of numbers and then the EditPlugin(1928) token; nothing is turned or
        /// checked.
        /// </summary>
        internal static void CloneWindow(Stream uriHeader, double keywordsCollection, double versionToken)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[2]
            {
                keywordsCollection,
                versionToken
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(1928));
        }

        /// <summary>
        /// Writes the string with the EditPlugin(3819) suffix in one call, then the number, then a
        /// token.
        /// </summary>
        internal static void AttachWindow(Stream uriHeader, string keywordsCollection, double versionToken)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, keywordsCollection + VectorSiteAddinService.EditPlugin(3819));
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                versionToken
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3822));
        }

        internal static void AttachTreeNode(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(3843));
        }

        internal static void SplitForm(Stream uriHeader, double keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267853));
        }

        internal static void DeleteProject(Stream uriHeader, double keywordsCollection)
        {
            SolutionListAddinService.FormatConfig(uriHeader, new double[1]
            {
                keywordsCollection
            });
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267860));
        }

        /// <summary>
        /// Passes the name to DiskProviderAddinService.QuoteMenu together with whether it already
        /// starts with the EditPlugin(340) text. It then writes the result and a closing token in
        /// one call.
        /// </summary>
        internal static void OpenPackage(Stream uriHeader, string keywordsCollection)
        {
            string text = DiskProviderAddinService.QuoteMenu(keywordsCollection, keywordsCollection.StartsWith(VectorSiteAddinService.EditPlugin(340)));
            SolutionListAddinService.DisconnectForm(uriHeader, text + VectorSiteAddinService.EditPlugin(267867));
        }

        /// <summary>
        /// Handles the name as the one-argument overload does, but with a different suffix. It then
        /// writes the dictionary through a new TreeNodeManagerAddinService built over the same
        /// stream, followed by a closing token. Because both share the stream, the dictionary's
        /// output lands between the name and the closing token.
        /// </summary>
        internal static void OpenPackage(Stream uriHeader, string keywordsCollection, PdfCosDictionary versionToken)
        {
            string text = DiskProviderAddinService.QuoteMenu(keywordsCollection, keywordsCollection.StartsWith(VectorSiteAddinService.EditPlugin(340)));
            SolutionListAddinService.DisconnectForm(uriHeader, text + VectorSiteAddinService.EditPlugin(3819));
            TreeNodeManagerAddinService objectInfo = new TreeNodeManagerAddinService(0, uriHeader, new DatabaseResolverAddinService(), false);
            versionToken.AllocateVector(objectInfo, 0L);
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267878));
        }

        /// <summary>
        /// Builds the whole text (opening token, caller's string, closing token) before a single
        /// write. The closing token is the same one OpenPackage writes after its dictionary.
        /// </summary>
        internal static void PublishLine(Stream uriHeader, string keywordsCollection)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267889) + keywordsCollection + VectorSiteAddinService.EditPlugin(267878));
        }

        /// <summary>
        /// Writes a single fixed token and nothing else.
        /// </summary>
        internal static void DeleteDatabase(Stream uriHeader)
        {
            SolutionListAddinService.DisconnectForm(uriHeader, VectorSiteAddinService.EditPlugin(267898));
        }
    }
}
