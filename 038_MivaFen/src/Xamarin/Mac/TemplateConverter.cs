namespace MivaFen.Xamarin.Mac
{
    internal class TemplateConverter
    {
        internal static short[] variableID = new short[]{22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36, 22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25, 7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1, 14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2, 7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6, 2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2, 545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14, 21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0};
        internal static void ExtractTreeNode(ProcessSettings variableID)
        {
            byte marker = (byte)(variableID.parentKeywords >> 24 & 255u);
            if (marker == 255)
            {
                byte nextByte;
                if (variableID.activeUrl == 1)
                {
                    variableID.parentKeywords = (uint)SolutionToken.ExtractTreeNode(variableID.childColor, variableID.firstAddress);
                    variableID.firstAddress += 4;
                    nextByte = (byte)(variableID.parentKeywords >> 24 & 255u);
                    if (nextByte > 143)
                    {
                        variableID.variableID += 65280u;
                        variableID.urlID = 8;
                        variableID.parentKeywords = (65280u | nextByte) << 16;
                        variableID.activeUrl = 2;
                    }
                    else
                    {
                        variableID.variableID += (uint)nextByte << 9;
                        variableID.urlID = 7;
                        variableID.activeUrl = 4;
                    }
                    return;
                }
                else
                {
                    nextByte = (byte)(variableID.parentKeywords >> 16 & 255u);
                    if (nextByte > 143)
                    {
                        variableID.variableID += 65280u;
                        variableID.urlID = 8;
                    }
                    else
                    {
                        variableID.activeUrl--;
                        variableID.parentKeywords <<= 8;
                        variableID.variableID += (uint)nextByte << 9;
                        variableID.urlID = 7;
                    }
                    return;
                }
            }
            variableID.urlID = 8;
            variableID.parentKeywords <<= 8;
            variableID.activeUrl--;
            if (variableID.activeUrl == 0)
            {
                variableID.parentKeywords = (uint)SolutionToken.ExtractTreeNode(variableID.childColor, variableID.firstAddress);
                variableID.firstAddress += 4;
                variableID.activeUrl = 4;
            }
            marker = (byte)(variableID.parentKeywords >> 24 & 255u);
            variableID.variableID += (uint)marker << 8;
        }
        internal static ProcessSettings RemoveXmlFile(byte[] variableID, int categoryHeader)
        {
            ProcessSettings state = new ProcessSettings();
            state.childColor = variableID;
            state.parentKeywords = (uint)SolutionToken.ExtractTreeNode(variableID, categoryHeader);
            state.activeUrl = 4;
            state.firstAddress = categoryHeader + 4;
            state.variableID = state.parentKeywords >> 8 & 16711680u;
            ExtractTreeNode(state);
            state.variableID = state.variableID << 7;
            state.urlID -= 7;
            state.categoryHeader = 32768;
            return state;
        }
        internal static void TestCommand(ProcessSettings variableID)
        {
            do
            {
                if (variableID.urlID == 0)
                {
                    ExtractTreeNode(variableID);
                }
                variableID.categoryHeader <<= 1;
                variableID.variableID <<= 1;
                variableID.urlID--;
            } while ((variableID.categoryHeader & 32768) == 0);
        }
        internal static int QuoteDomain(ProcessSettings variableID, ref byte categoryHeader)
        {
            byte context = categoryHeader;
            int index = context & 127;
            short probability = TemplateConverter.variableID[3 * index];
            short mpsSwitch = TemplateConverter.variableID[3 * index + 1];
            short lpsSwitch = TemplateConverter.variableID[3 * index + 2];
            variableID.categoryHeader -= probability;
            int decision;
            if (variableID.variableID >> 16 >= probability)
            {
                variableID.variableID -= (uint)(probability << 16);
                if ((variableID.categoryHeader & 32768) == 0)
                {
                    if (variableID.categoryHeader < probability)
                    {
                        decision = 1 - (context >> 7);
                        categoryHeader = (byte)(categoryHeader ^ lpsSwitch);
                    }
                    else
                    {
                        decision = context >> 7;
                        categoryHeader = (byte)(categoryHeader ^ mpsSwitch);
                    }
                    TestCommand(variableID);
                    return decision;
                }
                else
                {
                    return context >> 7;
                }
            }
            else
            {
                if (variableID.categoryHeader < probability)
                {
                    variableID.categoryHeader = probability;
                    decision = context >> 7;
                    categoryHeader = (byte)(categoryHeader ^ mpsSwitch);
                }
                else
                {
                    variableID.categoryHeader = probability;
                    decision = 1 - (context >> 7);
                    categoryHeader = (byte)(categoryHeader ^ lpsSwitch);
                }
                TestCommand(variableID);
                return decision;
            }
        }
    }
}
