/*
 * Composes a Hebrew base letter and a following point or mark into one precomposed
 * presentation-form code point, and reorders one run of three classified characters, as an
 * override of MenuItemSite. FormatOptions first defers to DirectorySerializer.SaveQueue. It falls
 * back to its own table only when SaveQueue fails and textItem.SelectActivator.ListActivator is
 * false. RemoveServer walks a span of response.ToggleSelection and swaps one pair of entries in
 * place.
 */
using System.Xml.Serialization;

namespace MivaFen.Wpf
{
    internal class PartitionCollection : MenuItemSite
    {
        /// <summary>
        /// Only lastOutput and rootUserData start out true; the two selector fields take values
        /// from other types.
        /// </summary>
        internal PartitionCollection()
        {
            this.messageToken = false;
            this.firstVersion = false;
            this.outputInstance = false;
            this.variableInstance = false;
            this.currentLine = false;
            this.rootLog = false;
            this.lastOutput = true;
            this.urlList = false;
            this.rootUserData = true;
            this.uriMap = VectorList.messageToken;
            this.timerID = ContextAttribute.uriMap;
        }

        /// <summary>
        /// Indexed by base letter minus U+05D0, covering the 27 letters U+05D0 to U+05EA; a 0 entry
        /// has no dagesh form, and FormatOptions then reports no composition.
        /// </summary>
        private static int[] rootValues = new int[] {
            0xFB30,  // Alef with Dagesh;
            0xFB31,  // Bet with Dagesh;
            0xFB32,  // Gimel with Dagesh;
            0xFB33,  // Dalet with Dagesh;
            0xFB34,  // He with Dagesh;
            0xFB35,  // Vav with Dagesh;
            0xFB36,  // Zayin with Dagesh;
            0,       // Het with Dagesh (undefined);
            0xFB38,  // Tet with Dagesh;
            0xFB39,  // Yod with Dagesh;
            0xFB3A,  // Final Kaf with Dagesh;
            0xFB3B,  // Kaf with Dagesh;
            0xFB3C,  // Lamed with Dagesh;
            0,       // Final Mem with Dagesh (undefined);
            0xFB3E,  // Mem with Dagesh;
            0,       // Final Nun with Dagesh (undefined);
            0xFB40,  // Nun with Dagesh;
            0xFB41,  // Samekh with Dagesh;
            0,       // Ayin with Dagesh (undefined);
            0xFB43,  // Final Pe with Dagesh;
            0xFB44,  // Pe with Dagesh;
            0,       // Final Tsadi with Dagesh (undefined);
            0xFB46,  // Tsadi with Dagesh;
            0xFB47,  // Qof with Dagesh;
            0xFB48,  // Resh with Dagesh;
            0xFB49,  // Shin with Dagesh;
            0xFB4A,  // Tav with Dagesh;
        };

        /// <summary>
        /// response is the base character and menuToken the mark; on success, blockOptions holds
        /// the composed code point. Both orders of marks on shin reach the same form: U+05E9 with
        /// U+05C1 gives U+FB2A, which then takes dagesh U+05BC to give U+FB2C, while U+FB49 (shin
        /// with dagesh) with U+05C1 also gives U+FB2C.
        /// </summary>
        internal override bool FormatOptions(OutlineSet textItem, int response, int menuToken, out int blockOptions)
        {
            bool negotiationInput = DirectorySerializer.SaveQueue(textItem, response, menuToken, out blockOptions);
            if (negotiationInput)
            {
                return negotiationInput;
            }
            // When ListActivator is set, only SaveQueue's result counts.
            if (!textItem.SelectActivator.ListActivator)
            {
                switch (menuToken)
                {
                    case 0x05B4:
                        if (response == 0x05D9)
                        {
                            blockOptions = 0xFB1D;
                            negotiationInput = true;
                        }
                        break;

                    case 0x05B7:
                        if (response == 0x05F2)
                        {
                            blockOptions = 0xFB1F;
                            negotiationInput = true;
                        }
                        else if (response == 0x05D0)
                        {
                            blockOptions = 0xFB2E;
                            negotiationInput = true;
                        }
                        break;

                    case 0x05B8:
                        if (response == 0x05D0)
                        {
                            blockOptions = 0xFB2F;
                            negotiationInput = true;
                        }
                        break;

                    case 0x05B9:
                        if (response == 0x05D5)
                        {
                            blockOptions = 0xFB4B;
                            negotiationInput = true;
                        }
                        break;

                    case 0x05BC:
                        // For example, bet U+05D1 gives index 1 and U+FB31, while U+05D7 gives
                        // index 7, which holds 0, so the result is false with blockOptions left at
                        // 0.
                        if (response >= 0x05D0 && response <= 0x05EA)
                        {
                            blockOptions = rootValues[response - 0x05D0];
                            negotiationInput = (blockOptions != 0);
                        }
                        else if (response == 0xFB2A)
                        {
                            // Shin that already carries its shin dot (U+FB2A) or sin dot (U+FB2B)
                            // takes the dagesh to give U+FB2C or U+FB2D.
                            blockOptions = 0xFB2C;
                            negotiationInput = true;
                        }
                        else if (response == 0xFB2B)
                        {
                            blockOptions = 0xFB2D;
                            negotiationInput = true;
                        }
                        break;

                    case 0x05BF:
                        switch (response)
                        {
                            case 0x05D1:
                                blockOptions = 0xFB4C;
                                negotiationInput = true;
                                break;

                            case 0x05DB:
                                blockOptions = 0xFB4D;
                                negotiationInput = true;
                                break;

                            case 0x05E4:
                                blockOptions = 0xFB4E;
                                negotiationInput = true;
                                break;
                        }
                        break;

                    case 0x05C1:
                        if (response == 0x05E9)
                        {
                            blockOptions = 0xFB2A;
                            negotiationInput = true;
                        }
                        else if (response == 0xFB49)
                        {
                            blockOptions = 0xFB2C;
                            negotiationInput = true;
                        }
                        break;

                    case 0x05C2:
                        if (response == 0x05E9)
                        {
                            blockOptions = 0xFB2B;
                            negotiationInput = true;
                        }
                        else if (response == 0xFB49)
                        {
                            blockOptions = 0xFB2D;
                            negotiationInput = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            // On false, blockOptions keeps whatever SaveQueue or the dagesh table put there.
            return negotiationInput;
        }

        /// <summary>
        /// Scans every window of three consecutive entries that starts between menuToken and
        /// prefixEntry - 3, classifying each entry with EditCommand. For menuToken 0 and
        /// prefixEntry 5, the windows are 0-2, 1-3 and 2-4; a span of fewer than three entries has
        /// no window. The first window whose classes are 20 or 21, then 22 or 23, then 25 or 220
        /// has its last two entries swapped, and the scan stops there, so a call makes at most one
        /// swap.
        /// </summary>
        internal override void RemoveServer(DialogList textItem, FormContext response, int menuToken, int prefixEntry)
        {
            AspectTable[] attachSelection = response.ToggleSelection;
            for (int keyCollection = menuToken + 2; keyCollection < prefixEntry; keyCollection++)
            {
                int iconDocument = attachSelection[keyCollection - 2].EditCommand();
                int buttonInstance = attachSelection[keyCollection - 1].EditCommand();
                int operationIcon = attachSelection[keyCollection].EditCommand();
                if (iconDocument == 20 || iconDocument == 21)
                {
                    if (buttonInstance == 22 || buttonInstance == 23)
                    {
                        if (operationIcon == 25 || operationIcon == 220)
                        {
                            // ShowNode receives keyCollection - 1 and keyCollection + 1, the
                            // bounds around the pair, before the two entries are exchanged.
                            response.ShowNode(keyCollection - 1, keyCollection + 1);
                            AspectTable systemQueue = attachSelection[keyCollection];
                            attachSelection[keyCollection] = attachSelection[keyCollection - 1];
                            attachSelection[keyCollection - 1] = systemQueue;
                            break;
                        }
                    }
                }
            }
        }
    }
}
