#region namespaces

using System.Collections.Generic;
using System.Linq;
using System.Text;
#endregion

namespace MivaFen.Inspector
{
    public class SelectionProvider : MenuEditor
    {
        public SelectionProvider()
        {
        }
        public SelectionProvider(string firstContainer)
            : base(firstContainer)
        {
        }

        protected override void CopyAssembly()
        {
            activeReason = (char)PaneScopeAspectDesigner.HideSolution(1274236);
            syncObject = (char)PaneScopeAspectDesigner.HideSolution(1274240);
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            colorToken = PaneScopeAspectDesigner.ReduceAspect(1274244);
            urlHandle = PaneScopeAspectDesigner.ReduceAspect(1274252);
            RegisterSymbol(1274260, 1274264, 1274268, 1274272, 1274276);
            RegisterSymbol(1274287, 1274291, 1274295, 1274299, 1274303);
            RegisterSymbol(1274314, 1274318, 1274322, 1274326, 1274330);
            RegisterSymbol(1274341, 1274345, 1274349, 1274353, 1274357);
            RegisterSymbol(1274368, 1274372, 1274376, 1274380, 1274384);
            RegisterSymbol(1274395, 1274399, 1274403, 1274407, 1274411);
            RegisterSymbol(1274422, 1274426, 1274430, 1274434, 1274438);
            RegisterSymbol(1274449, 1274453, 1274457, 1274461, 1274465);
            RegisterSymbol(1274476, 1274480, 1274484, 1274488, 1274492);
            RegisterSymbol(1274503, 1274507, 1274511, 1274515, 1274519);
            RegisterSymbol(1274530, 1274534, 1274538, 1274542, 1274546);
            RegisterSymbol(1274557, 1274561, 1274565, 1274569, 1274573);
            RegisterSymbol(1274584, 1274588, 1274592, 1274596, 1274600);
            RegisterSymbol(1274611, 1274615, 1274619, 1274623, 1274627);
            RegisterSymbol(1274638, 1274642, 1274646, 1274650, 1274654);
            RegisterSymbol(1274665, 1274669, 1274673, 1274677, 1274681);
            RegisterSymbol(1274692, 1274696, 1274700, 1274704, 1274708);
            RegisterSymbol(1274719, 1274723, 1274727, 1274731, 1274735);
            RegisterSymbol(1274746, 1274750, 1274754, 1274758, 1274762);
            RegisterSymbol(1274773, 1274777, 1274781, 1274785, 1274789);
            RegisterSymbol(1274800, 1274804, 1274808, 1274812, 1274816);
            RegisterSymbol(1274827, 1274831, 1274835, 1274839, 1274843);
            RegisterSymbol(1274854, 1274858, 1274862, 1274866, 1274870);
            RegisterSymbol(1274881, 1274885, 1274889, 1274893, 1274897);
            RegisterSymbol(1274908, 1274912, 1274916, 1274920, 1274924);
            RegisterSymbol(1274935, 1274939, 1274943, 1274947, 1274951);
            RegisterSymbol(1274962, 1274966, 1274970, 1274974, 1274978);
            RegisterSymbol(1274989, 1274993, 1274997, 1275001, 1275005);
            RegisterSymbol(1275016, 1275020, 1275024, 1275028, 1275032);
            RegisterSymbol(1275043, 1275047, 1275051, 1275055, 1275059);
            RegisterSymbol(1275070, 1275074, 1275078, 1275082, 1275086);
            RegisterSymbol(1275097, 1275101, 1275105, 1275109, 1275113);
            RegisterSymbol(1275124, 1275128, 1275132, 1275136, 1275140);
            RegisterSymbol(1275151, 1275155, 1275159, 1275163, 1275167);
            RegisterSymbol(1275178, 1275182, 1275186, 1275190, 1275194);
            RegisterSymbol(1275205, 1275209, 1275213, 1275217, 1275221);
            RegisterSymbol(1275232, 1275236, 1275240, 1275244, 1275248);
            RegisterSymbol(1275259, 1275263, 1275267, 1275271, 1275275);
            RegisterSymbol(1275286, 1275290, 1275294, 1275298, 1275302);
            RegisterSymbol(1275313, 1275317, 1275321, 1275325, 1275329);
            RegisterSymbol(1275340, 1275344, 1275348, 1275352, 1275356);
            RegisterSymbol(1275367, 1275371, 1275375, 1275379, 1275383);
            RegisterSymbol(1275394, 1275398, 1275402, 1275406, 1275410);
            RegisterSymbol(1275421, 1275425, 1275429, 1275433, 1275437);
            RegisterSymbol(1275448, 1275452, 1275456, 1275460, 1275464);
            RegisterSymbol(1275475, 1275479, 1275483, 1275487, 1275491);
            RegisterSymbol(1275502, 1275506, 1275510, 1275514, 1275518);
            RegisterSymbol(1275529, 1275533, 1275537, 1275541, 1275545);
            RegisterSymbol(1275556, 1275560, 1275564, 1275568, 1275572);
            RegisterSymbol(1275583, 1275587, 1275591, 1275595, 1275599);
            RegisterSymbol(1275610, 1275614, 1275618, 1275622, 1275626);
            RegisterSymbol(1275637, 1275641, 1275645, 1275649, 1275653);
            RegisterSymbol(1275664, 1275668, 1275672, 1275676, 1275680);
            RegisterSymbol(1275691, 1275695, 1275699, 1275703, 1275707);
            RegisterSymbol(1275718, 1275722, 1275726, 1275730, 1275734);
            RegisterSymbol(1275745, 1275749, 1275753, 1275757, 1275761);
            RegisterSymbol(1275772, 1275776, 1275780, 1275784, 1275788);
            RegisterSymbol(1275799, 1275803, 1275807, 1275811, 1275815);
            RegisterSymbol(1275826, 1275830, 1275834, 1275838, 1275842);
            RegisterSymbol(1275853, 1275857, 1275861, 1275865, 1275869);
            RegisterSymbol(1275880, 1275884, 1275888, 1275892, 1275896);
            RegisterSymbol(1275907, 1275911, 1275915, 1275919, 1275923);
            RegisterSymbol(1275934, 1275938, 1275942, 1275946, 1275950);
            RegisterSymbol(1275961, 1275965, 1275969, 1275973, 1275977);
            RegisterSymbol(1275988, 1275992, 1275996, 1276000, 1276004);
            RegisterSymbol(1276015, 1276019, 1276023, 1276027, 1276031);
            RegisterSymbol(1276042, 1276046, 1276050, 1276054, 1276058);
            RegisterSymbol(1276069, 1276073, 1276077, 1276081, 1276085);
            RegisterSymbol(1276096, 1276100, 1276104, 1276108, 1276112);
            RegisterSymbol(1276123, 1276127, 1276131, 1276135, 1276139);
            RegisterSymbol(1276150, 1276154, 1276158, 1276162, 1276166);
            RegisterSymbol(1276177, 1276181, 1276185, 1276189, 1276193);
            RegisterSymbol(1276204, 1276208, 1276212, 1276216, 1276220);
            RegisterSymbol(1276231, 1276235, 1276239, 1276243, 1276247);
            RegisterSymbol(1276258, 1276262, 1276266, 1276270, 1276274);
            RegisterSymbol(1276285, 1276289, 1276293, 1276297, 1276301);
            RegisterSymbol(1276312, 1276316, 1276320, 1276324, 1276328);
            RegisterSymbol(1276339, 1276343, 1276347, 1276351, 1276355);
            RegisterSymbol(1276366, 1276370, 1276374, 1276378, 1276382);
            RegisterSymbol(1276393, 1276397, 1276401, 1276405, 1276409);
            RegisterSymbol(1276420, 1276424, 1276428, 1276432, 1276436);
            RegisterSymbol(1276447, 1276451, 1276455, 1276459, 1276463);
            RegisterSymbol(1276474, 1276478, 1276482, 1276486, 1276490);
            RegisterSymbol(1276501, 1276505, 1276509, 1276513, 1276517);
            RegisterSymbol(1276528, 1276532, 1276536, 1276540, 1276544);
            RegisterSymbol(1276555, 1276559, 1276563, 1276567, 1276571);
            RegisterSymbol(1276582, 1276586, 1276590, 1276594, 1276598);
            RegisterSymbol(1276609, 1276613, 1276617, 1276621, 1276625);
            RegisterSymbol(1276636, 1276640, 1276644, 1276648, 1276652);
            RegisterSymbol(1276663, 1276667, 1276671, 1276675, 1276679);
            RegisterSymbol(1276690, 1276694, 1276698, 1276702, 1276706);
            RegisterSymbol(1276717, 1276721, 1276725, 1276729, 1276733);
            RegisterSymbol(1276744, 1276748, 1276752, 1276756, 1276760);
            RegisterSymbol(1276771, 1276775, 1276779, 1276783, 1276787);
            RegisterSymbol(1276798, 1276802, 1276806, 1276810, 1276814);
            RegisterSymbol(1276825, 1276829, 1276833, 1276837, 1276841);
            RegisterSymbol(1276852, 1276856, 1276860, 1276864, 1276868);
            RegisterSymbol(1276879, 1276883, 1276887, 1276891, 1276895);
            RegisterSymbol(1276906, 1276910, 1276914, 1276918, 1276922);
            RegisterSymbol(1276933, 1276937, 1276941, 1276945, 1276949);
            RegisterSymbol(1276960, 1276964, 1276968, 1276972, 1276976);
            RegisterSymbol(1276981, 1276985, 1276989, 1276993, 1276997);
        }

        private void RegisterSymbol(int keyId, int symbolId, int widthId, int lengthId, int patternId)
        {
            Dictionary<char, ComponentAttribute> symbols = previousVariable;
            int key = PaneScopeAspectDesigner.HideSolution(keyId);
            int symbol = PaneScopeAspectDesigner.HideSolution(symbolId);
            int width = PaneScopeAspectDesigner.HideSolution(widthId);
            byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(lengthId)];
            PaneScopeAspectDesigner.SplitBookmark(pattern, patternId);
            symbols[(char)key] = new ComponentAttribute((char)symbol, width, pattern);
        }

        protected override string ExitFunction()
        {
            string statusModule = activeReason == 0 || nodeToken == false ? "" : new string(activeReason, PaneScopeAspectDesigner.HideSolution(1277001));
            string statusResult = syncObject == 0 || nodeToken == false ? "" : new string(syncObject, PaneScopeAspectDesigner.HideSolution(1277005));

            char[] result = null;
            string pathModule = "";
            result = SplitTeltanex();
            if (result != null)
            {
                for (int index = PaneScopeAspectDesigner.HideSolution(1277009); index < result.Length; index += PaneScopeAspectDesigner.HideSolution(1277013))
                {
                    pathModule = pathModule + result[index];
                }
            }

            string status = statusModule + DeleteResource(versionMap + pathModule) + statusResult;
            return status;
        }

        protected override string DeleteResource(string firstContainer)
        {
            StringBuilder resultResource = new StringBuilder();

            string convertCurrent = firstContainer;
            if (convertCurrent.Length % PaneScopeAspectDesigner.HideSolution(1277017) == PaneScopeAspectDesigner.HideSolution(1277021))
                convertCurrent = ImageOptionsAspectDesigner.BuildDomain(1305) + convertCurrent;

            for (int counter = PaneScopeAspectDesigner.HideSolution(1277025); counter < convertCurrent.Length; counter += PaneScopeAspectDesigner.HideSolution(1277033))
            {
                string valueCounter = convertCurrent.Substring(counter, PaneScopeAspectDesigner.HideSolution(1277029));
                char upFolder = (char)int.Parse(valueCounter);
                resultResource.Append(upFolder);
            }

            return resultResource.ToString();
        }
    }
}
