/*
 * Builds the class's static tables once, in the static constructor, before any static member is
 * used: two arrays of PartitionLayoutAspectDesigner, a text Encoding, unsigned and signed int
 * tables, a work table, two string arrays and two byte arrays. Every size, index and value comes
 * from integer tokens passed to PaneScopeAspectDesigner.HideSolution or SplitBookmark, and every
 * string from ImageOptionsAspectDesigner.BuildDomain. BuildLayouts and BuildNames share one
 * pattern: allocate an array sized by one token, then place each entry at the index HideSolution
 * returns for that entry's token.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    internal partial class EmulatorProviderAspectDesigner : IDisposable
    {
        static EmulatorProviderAspectDesigner()
        {
            PrimaryLayouts = BuildLayouts(2745115, 2745119, new int[]
            {
                757719, 757719, 757742, 757771, 757771, 749735, 749735, 665161, 665161, 756778,
                756778, 756231, 756231, 757792, 757819, 757838, 757859, 757878, 757903, 757936,
                757945, 749857, 749857, 749857, 652463, 757956, 757987, 757987, 750598, 750598,
                750598, 758012, 758041, 758070, 758093, 758116, 758155, 758172, 758191, 758210,
                758233, 758262, 758295, 758330, 495349, 758359, 758394, 758427, 758444, 758461,
                758474, 55033, 758499, 758542, 758559, 758586, 758586, 758605, 758605, 749882,
                749882, 758626, 758626, 758626, 758655, 758655, 758655, 758655, 756696, 758668,
                758685, 758710, 758710, 758727, 758754, 758754, 758779, 758804, 758835, 758866,
                758883, 758883, 758883, 758912, 758912, 758912, 758941, 758976, 759009, 759042,
                759042, 759081, 759100, 759117, 759134, 759134, 759155, 759155, 759174, 759203,
                759234, 759261, 759294, 759335, 759374, 759413, 759432, 759457, 759476, 759503,
                759526, 759551, 759566, 759617, 759638, 759675, 759710, 759710, 759751, 759778,
                759797, 759834, 759873, 759873, 759873, 759894, 759927, 759960, 759960, 759981,
                760006, 760039, 760039, 760039, 760074, 760074, 760074, 760105, 760130, 760155,
                760192, 760229, 760262, 760295, 760322, 760322, 760349, 760376, 760409, 760436,
                760471, 760502, 760541, 760578, 760595, 760628, 760663, 760686, 760715, 760746,
                760791, 760836, 760867, 760867, 760906, 760945, 760945, 760966, 760989, 761022,
                761067, 761102
            });
            SecondaryLayouts = BuildLayouts(2750623, 2750627, new int[]
            {
                761149, 761174, 761189, 761220, 761259, 761290, 761347, 761370, 761403, 761438,
                761485, 761530, 761565, 761592, 761623, 761658, 761691, 761722, 761747, 761770,
                761781, 761804, 761827, 761846, 761869, 761890, 761927, 761966, 101487, 761997,
                761997, 762028, 762028, 762059, 762092, 762115, 762164, 762207, 762250, 762299,
                762330, 762357, 762384, 762405, 762424, 762445, 762474, 762499, 762524, 762557,
                762600, 762633, 762656, 762673, 762694, 762713, 762762, 762803
            });
            // Encoding.GetEncoding throws if BuildDomain returns a name the runtime does not
            // recognise, and the class's static initialisation then fails.
            TextEncoding = Encoding.GetEncoding(ImageOptionsAspectDesigner.BuildDomain(762830));

            // Each filled table is built in a local array and assigned to its field only after
            // SplitBookmark has run on it.
            uint[] unsignedTable = new uint[PaneScopeAspectDesigner.HideSolution(2752483)];
            PaneScopeAspectDesigner.SplitBookmark(unsignedTable, 2752487);
            UnsignedTable = unsignedTable;

            int[] signedTable = new int[PaneScopeAspectDesigner.HideSolution(2752564)];
            PaneScopeAspectDesigner.SplitBookmark(signedTable, 2752568);
            SignedTable = signedTable;

            // WorkTable is only allocated, so every element starts at zero.
            WorkTable = new int[PaneScopeAspectDesigner.HideSolution(2752645)];

            PrimaryNames = BuildNames(2752649, 2752653, new int[]
            {
                762843, 762868, 762893, 762912, 762979, 763014, 763033, 763044, 763059
            });
            SecondaryNames = BuildNames(2752689, 2752693, new int[]
            {
                763080, 763095, 763136, 763177, 763224, 763271, 763312, 763353, 763400
            });

            byte[] primaryBytes = new byte[PaneScopeAspectDesigner.HideSolution(2752729)];
            PaneScopeAspectDesigner.SplitBookmark(primaryBytes, 2752733);
            PrimaryBytes = primaryBytes;

            byte[] secondaryBytes = new byte[PaneScopeAspectDesigner.HideSolution(2752991)];
            PaneScopeAspectDesigner.SplitBookmark(secondaryBytes, 2752995);
            SecondaryBytes = secondaryBytes;
        }

        /// <summary>
        /// The loop runs once per name id, not once per slot, so slots that no returned index
        /// targets stay null. Two entries given the same index leave only the later one, and an
        /// index outside the array throws IndexOutOfRangeException.
        /// </summary>
        static PartitionLayoutAspectDesigner[] BuildLayouts(int sizeToken, int firstToken, int[] nameIds)
        {
            PartitionLayoutAspectDesigner[] layouts = new PartitionLayoutAspectDesigner[PaneScopeAspectDesigner.HideSolution(sizeToken)];
            for (int i = 0; i < nameIds.Length; i++)
            {
                // Each record takes 32 token units: the token itself gives the slot index, and
                // offsets 4 through 28 give the seven fields, 4 units apart. With firstToken
                // 2745119 and i = 2, the token is 2745183 and the fields come from 2745187 to
                // 2745211.
                int token = firstToken + i * 32;
                // The short casts keep only the low 16 bits of each returned int, and the last two
                // flags are true for any nonzero value.
                layouts[PaneScopeAspectDesigner.HideSolution(token)] = new PartitionLayoutAspectDesigner(
                    (NetworkEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(token + 4),
                    (short)PaneScopeAspectDesigner.HideSolution(token + 8),
                    (short)PaneScopeAspectDesigner.HideSolution(token + 12),
                    (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(token + 16),
                    (short)PaneScopeAspectDesigner.HideSolution(token + 20),
                    PaneScopeAspectDesigner.HideSolution(token + 24) != 0,
                    PaneScopeAspectDesigner.HideSolution(token + 28) != 0,
                    ImageOptionsAspectDesigner.BuildDomain(nameIds[i]));
            }
            return layouts;
        }

        /// <summary>
        /// Records here take only 4 token units, because the token supplies just the slot index and
        /// the string comes from nameIds. With firstToken 2752653 and i = 3, the index is read from
        /// 2752665. As in BuildLayouts, slots that no index targets stay null.
        /// </summary>
        static string[] BuildNames(int sizeToken, int firstToken, int[] nameIds)
        {
            string[] names = new string[PaneScopeAspectDesigner.HideSolution(sizeToken)];
            for (int i = 0; i < nameIds.Length; i++)
            {
                names[PaneScopeAspectDesigner.HideSolution(firstToken + i * 4)] = ImageOptionsAspectDesigner.BuildDomain(nameIds[i]);
            }
            return names;
        }
    }
}
