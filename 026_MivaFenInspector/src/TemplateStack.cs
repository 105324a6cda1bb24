/*
 * Fills a rows-by-columns byte grid from the payload and renders it. FreeEditor copies payload
 * bytes into each row and stamps row numbers, two grid-wide checksums and a per-row checksum.
 * EnableDisk then draws the grid lines and one lookup-table symbol per cell. Rows (SearchDialog)
 * and columns (UnregisterNode) default to 32 and are limited to 0–127. ExitStub and ViewDeployment
 * report the extent of the drawing, scaled by handlerHandle, and share the row-height rule with
 * EnableDisk, so the copies must change together.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class TemplateStack : ImageTree
    {

        private static short versionToken = 1024;
        private static short reasonInstance = 153;
        /// <summary>
        /// EnableDisk indexes this array by cell value; it has 94 entries, so a cell value of 94 or
        /// more throws IndexOutOfRangeException there.
        /// </summary>
        private static short[] variableInstance = { 2047,
                                                 2439, 2436, 2434, 2433, 2061,
                                                 2432, 2049, 2050, 2051, 2052, 2053,
                                                 2437, 2064, 2075, 2304, 2287, 2306, 2303, 2122, 2123, 2124, 2125, 2126, 2127,
                                                 2736, 2286, 2307, 2119, 2305, 2128, 2129, 2130, 2131, 2132, 2133,
                                                 
                                                 2435, 2096, 2118, 2309, 2308, 2310, 2302, 2318, 2319, 2320, 2321, 2322, 2323,
                                                 
                                                 2438, 2362, 2376, 2360, 2363, 2378, 2311, 2358, 2359, 2383, 2384, 2385, 2386, 2387, 2388,
                                                 2361, 2390, 2388, 2419, 2389, 2315, 2316, 2394, 2421, 2417, 2420, 2312, 2313, 2314, 2395,
                                                 2317, 2425, 2418, 2435, 2424, 2396, 2397, 2398, 2423, 2422, 2424, 2426, 2427, 2428, 2429
                                               };
        private static string log = ImageOptionsAspectDesigner.BuildDomain(52191);
        private static string rootUserData = ImageOptionsAspectDesigner.BuildDomain(52385);
        /// <summary>
        /// Codes compared against the first byte of a row; FreeEditor uses 2 to 5 as modes, and 0
        /// and 1 are not referenced in this class.
        /// </summary>
        private static byte timerID = 0;
        private static byte lockDisposed = 1;
        private static byte generatorCollection = 2;
        private static byte containerHandle = 3;
        private static byte currentLog = 4;
        private static byte cancelCache = 5;
        /// <summary>
        /// Only the constructor and the range-checked setters assign the row and column counts, so
        /// both stay within 0 to 127.
        /// </summary>
        private int userDataCount;
        private int reasonHeader;

        public TemplateStack()
            : base()
        {
            userDataCount = 32;
            reasonHeader = 32;
            DisableOutline.Publish = DisableOutline.ReduceAspect = 0.0;
        }

        public double DisposeMenuItem
        {
            get { return rootPropStore; }
            set { rootPropStore = value; }
        }


        public int SearchDialog
        {
            get
            {
                return userDataCount;
            }

            set
            {
                // The 127 cap also keeps rows + 1 within a byte when FreeEditor stores row
                // numbers.
                if (0 <= value && value <= 127)
                {
                    userDataCount = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(51508), ImageOptionsAspectDesigner.BuildDomain(51892));
                }
            }
        }


        public int UnregisterNode
        {
            get
            {
                return reasonHeader;
            }

            set
            {
                if (0 <= value && value <= 127)
                {
                    reasonHeader = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(51679), ImageOptionsAspectDesigner.BuildDomain(51985));
                }
            }
        }


        /// <summary>
        /// Fifteen units per column plus 4, plus the inherited PublishDisk and CleanBitmap, all
        /// times handlerHandle; 32 columns at scale 1 give 484 plus those two terms.
        /// </summary>
        protected override double ExitStub()
        {
            return (15.0 * reasonHeader + 2.0 + 2.0 + PublishDisk + CleanBitmap) * handlerHandle;
        }

        protected override double ViewDeployment()
        {
            double firstContainer = rootPropStore;

            // A value of exactly 15.0 means no explicit row height, so the larger of 15 ×
            // handlerHandle and 62 × (columns − 1) + 284 is used: 32 columns at scale 1 give 2206.
            if (firstContainer == 15.0)
            {
                firstContainer = ((15.0) * handlerHandle) > ((62.0) * (reasonHeader - 1.0) + 284) ? 15 * handlerHandle : 62.0 * (reasonHeader - 1.0) + 284;
            }

            // Row height times row count, plus the inherited UnregisterToolbar and RebuildProject
            // terms scaled by handlerHandle.
            return firstContainer * userDataCount + (UnregisterToolbar + RebuildProject) * handlerHandle;
        }

        /// <summary>
        /// Returns rows × columns bytes in row-major order, or null when the payload does not fit;
        /// UpdateControl must return a payload.
        /// </summary>
        private byte[] FreeEditor()
        {
            byte[] firstContainer = new byte[userDataCount * reasonHeader];

            byte[] activeAddress = UpdateControl();

            // userDataDisposed is the read position in the payload and currentNode the active
            // mode, starting at 5.
            int userDataDisposed = 0;
            byte currentNode = cancelCache;

            int addressSet = 0;
            for (int addressMap = 0; addressMap < userDataCount; addressMap++)
            {
                // Column 0 of each row comes from DisposeControl at the current read position.
                firstContainer[addressMap * reasonHeader] = DisposeControl(activeAddress, userDataDisposed);

                // Only code 2 switches the mode; any other first byte leaves the mode as it was.
                if (firstContainer[addressMap * reasonHeader] == generatorCollection)
                    currentNode = firstContainer[addressMap * reasonHeader];

                if (addressMap == 0)
                {
                    // Row 0 stores rows − 1 at offset 18 in mode 3, or rows + 1 at offset 22 in
                    // modes 4 and 5; the rows < 128 test always holds because the setter caps rows
                    // at 127.
                    if (currentNode == containerHandle)
                        firstContainer[addressMap * reasonHeader + 18] = (byte)(userDataCount - 1);

                    if (currentNode == cancelCache || currentNode == currentLog)
                    {
                        if (userDataCount < 128)
                            firstContainer[addressMap * reasonHeader + 22] = (byte)(userDataCount + 1);
                        else
                            firstContainer[addressMap * reasonHeader + 22] = (byte)(userDataCount - 1);
                    }
                }


                if (addressMap > 0)
                {
                    // Later rows store 10 plus their index, so row 5 gets 15.
                    if (currentNode == containerHandle)
                        firstContainer[addressMap * reasonHeader + 18] = (byte)(10 + addressMap);

                    if (currentNode == cancelCache || currentNode == currentLog)
                        firstContainer[addressMap * reasonHeader + 22] = (byte)(10 + addressMap);

                }



                // CheckNode gets the row span from column 6 for columns − 14 bytes and returns a
                // packed int: the low 15 bits count payload bytes consumed, and the next 15 bits
                // go to addressSet.
                int timer = CheckNode(currentNode, firstContainer, addressMap * reasonHeader + 6, reasonHeader - 14, activeAddress, userDataDisposed);
                userDataDisposed += timer & 0x7fff;
                addressSet = (timer >> 15) & 0x7fff;
            }


            // Unread payload left over means the grid was too small for the data, so no grid is
            // returned.
            if (userDataDisposed < activeAddress.Length)
            {
                return null;
            }
            if (addressSet < 0)
            {
                return null;
            }

            int queryHeader = 0;
            int addressMap1 = 0;
            int queryHeader2;


            for (queryHeader2 = 0; queryHeader2 < activeAddress.Length; queryHeader2++)
            {
                // Two weighted sums over the data bytes, each reduced modulo 127, form the
                // grid-level checksums.
                queryHeader += (queryHeader2 + 1) * activeAddress[queryHeader2];
                addressMap1 += queryHeader2 * activeAddress[queryHeader2];
            }


            int userData = queryHeader % 127;
            int secure = addressMap1 % 127;

            // Scans the last row every 9 columns (0, 9, 18, 27 for 32 columns) and keeps the last
            // code 3, 4 or 5 seen; with no match the mode stays 5, so exactly one of the two
            // blocks below runs.
            currentNode = cancelCache;
            for (int queryHeader1 = (userDataCount - 1) * reasonHeader; queryHeader1 < userDataCount * reasonHeader - 2; queryHeader1 += 9)
            {
                if (firstContainer[queryHeader1] == cancelCache)
                {
                    currentNode = cancelCache;
                }
                else
                {
                    if (firstContainer[queryHeader1] == currentLog)
                    {
                        currentNode = currentLog;
                    }
                    else
                    {
                        if (firstContainer[queryHeader1] == containerHandle)
                        {
                            currentNode = containerHandle;
                        }
                    }
                }
            }


            // In modes 4 and 5 each checksum (0–126) is shifted by 64, so 10 is stored as 74 and
            // 100 as 36, at the second-to-last and seventh-to-last grid bytes.
            if (currentNode == cancelCache || currentNode == currentLog)
            {
                if (userData < 64)
                    firstContainer[userDataCount * reasonHeader - 2] = (byte)(64 + userData);
                else
                    firstContainer[userDataCount * reasonHeader - 2] = (byte)(userData - 64);

                if (secure < 64)
                    firstContainer[userDataCount * reasonHeader - 7] = (byte)(64 + secure);
                else
                    firstContainer[userDataCount * reasonHeader - 7] = (byte)(secure - 64);
            }


            // Mode 3 stores the checksums unchanged at the same two positions.
            if (currentNode == containerHandle)
            {
                firstContainer[userDataCount * reasonHeader - 2] = (byte)(userData);
                firstContainer[userDataCount * reasonHeader - 7] = (byte)(secure);
            }

            // This runs last so each row checksum covers the row numbers and grid checksums
            // written above. It sums byte × (column + 1) over the whole row, including the final
            // column's prior value, takes the result mod 127 and stores it in that final column.
            for (int addressMap2 = 0; addressMap2 < userDataCount; addressMap2++)
            {
                int activeAddress1 = 0;
                for (int checkSize = 0; checkSize < reasonHeader; checkSize++)
                {
                    activeAddress1 += (firstContainer[addressMap2 * reasonHeader + checkSize]) * (checkSize + 1);
                }
                firstContainer[addressMap2 * reasonHeader + reasonHeader - 1] = (byte)(activeAddress1 % 127);
            }


            return firstContainer;
        }

        /// <summary>
        /// Builds the grid, then draws two leading symbols, rows + 1 horizontal lines and one
        /// symbol per cell. Everything is placed relative to an origin shifted by the inherited
        /// offsets and scaled by handlerHandle.
        /// </summary>
        protected internal override void EnableDisk()
        {
            byte[] firstContainer = FreeEditor();

            if (firstContainer == null)
                throw new PackageFactory("Cannot create items representing the columns. ");

            double activeAddress = handlerHandle;
            double userDataDisposed = rootPropStore;

            // Same row-height rule as ViewDeployment; keep the two in step.
            if (userDataDisposed == 15.0)
            {
                userDataDisposed = ((15.0) * handlerHandle) > ((62.0) * (reasonHeader - 1.0) + 284) ? 15 * handlerHandle : 62.0 * (reasonHeader - 1.0) + 284;
            }

            double currentNode = userDataDisposed;

            if (childVersion != null)
            {
                userDataToken.OrderPackage(outputPosition, managerPosition, FreeResource, UpdateAddin, childVersion);
            }


            // Drawing origin: the inherited positions plus the PublishDisk and UnregisterToolbar
            // offsets, scaled.
            double addressSet = outputPosition + PublishDisk * handlerHandle;
            double queryHeader = managerPosition + UnregisterToolbar * handlerHandle;

            double addressMap = ToggleView(DisableEmulator(versionToken, 0x7f, 0x22, 0x00), addressSet, queryHeader, activeAddress, userDataCount * currentNode, true);
            // Cells start 18 × 18 = 324 units right of the origin, so 18 × (columns + 18) places
            // this symbol one cell step past the last column.
            double timer = ToggleView(DisableEmulator(reasonInstance, 0x34, 0x78, 0xc7), addressSet + 18.0 * (reasonHeader + 18.0) * activeAddress, queryHeader, activeAddress, userDataCount * currentNode, true);


            // The inclusive bound draws one line above each row and one below the last. The outer
            // lines start at the origin, while inner ones start and end 144 units further right,
            // so every line spans 18 × columns + 162 units.
            for (int disposeApp = 0; disposeApp <= userDataCount; disposeApp++)
            {
                double pointY = 18.0 * reasonHeader * activeAddress;
                if (disposeApp == 0 || disposeApp == userDataCount)
                {
                    pointY += 162.0 * activeAddress;
                    userDataToken.HideSolution(addressSet, queryHeader + disposeApp * currentNode, addressSet + pointY, queryHeader + disposeApp * currentNode, sessionInstance);
                }
                else
                {
                    userDataToken.HideSolution(addressSet + 144.0 * activeAddress, queryHeader + disposeApp * currentNode, addressSet + 306.0 * activeAddress + pointY, queryHeader + disposeApp * currentNode, sessionInstance);
                }
            }

            for (int columns = 0; columns < userDataCount; columns++)
            {
                for (int column = 0; column < reasonHeader; column++)
                {
                    // Each cell's byte picks a symbol from variableInstance, drawn at 18 × (column
                    // + 18) across and row × row height down.
                    byte variable = firstContainer[columns * reasonHeader + column];

                    double view = ToggleView(DisableEmulator(variableInstance[variable], 0x46, 0x5f, 0xbe), addressSet + 18.0 * (column + 18.0) * activeAddress, queryHeader + columns * currentNode, activeAddress, currentNode, true);
                }
            }
        }
    }
}
