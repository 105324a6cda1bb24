/*
 * Static lookup tables that EmulatorSerializerAddinService reads to build its Type0 font
 * dictionaries and to compute cap height. The name table has 32 entries addressed by the full face
 * index. Every other table has 8 rows addressed by face index / 4, so the same position across
 * these tables describes one group of four faces. The static constructor fills all tables before
 * any static member is first read, and the instance constructor adds no state.
 */
namespace MivaFen.Win

{
    internal class PathSerializerAddinService

    {

        // Font names

        internal static string[] uriHeader;

        // Registry, ordering, supplement and panose for each font type

        internal static string[][] keywordsCollection;

        // Encodings

        internal static string[] versionToken;

        // Glyph widths

        internal static string[] dataHeader;

        // Descriptor flags

        internal static int[] currentCaption;

        // Font bounding boxes

        internal static string[] namesInstance;

        // Descriptor metrics

        internal static double[][] currentName;



        public PathSerializerAddinService ()

        {

        }



        static PathSerializerAddinService ()

        {

            // Indexed by the full face index 0–31 and used for both FontName and BaseFont, so each
            // of the four faces in a group gets its own name while sharing the group's other
            // values.
            uriHeader = new string[]

            {

                VectorSiteAddinService.EditPlugin (253202), VectorSiteAddinService.EditPlugin (253235), VectorSiteAddinService.EditPlugin (253278), VectorSiteAddinService.EditPlugin (253325),

                VectorSiteAddinService.EditPlugin (253380), VectorSiteAddinService.EditPlugin (253407), VectorSiteAddinService.EditPlugin (253444), VectorSiteAddinService.EditPlugin (253485),

                VectorSiteAddinService.EditPlugin (253534), VectorSiteAddinService.EditPlugin (253575), VectorSiteAddinService.EditPlugin (253626), VectorSiteAddinService.EditPlugin (253681),

                VectorSiteAddinService.EditPlugin (253744), VectorSiteAddinService.EditPlugin (253777), VectorSiteAddinService.EditPlugin (253820), VectorSiteAddinService.EditPlugin (253867),

                VectorSiteAddinService.EditPlugin (253922), VectorSiteAddinService.EditPlugin (253961), VectorSiteAddinService.EditPlugin (254010), VectorSiteAddinService.EditPlugin (254063),

                VectorSiteAddinService.EditPlugin (254124), VectorSiteAddinService.EditPlugin (254149), VectorSiteAddinService.EditPlugin (254184), VectorSiteAddinService.EditPlugin (254223),

                VectorSiteAddinService.EditPlugin (254270), VectorSiteAddinService.EditPlugin (254295), VectorSiteAddinService.EditPlugin (254330), VectorSiteAddinService.EditPlugin (254369),

                VectorSiteAddinService.EditPlugin (254416), VectorSiteAddinService.EditPlugin (254443), VectorSiteAddinService.EditPlugin (254480), VectorSiteAddinService.EditPlugin (254521)

            };



            // Columns 0, 1 and 2 of each row become Registry, Ordering and Supplement in
            // CIDSystemInfo, and column 3 becomes the Panose entry of the style dictionary. All
            // eight rows share the same column 0.
            keywordsCollection = new string[][]

            {

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254570), VectorSiteAddinService.EditPlugin (115229), VectorSiteAddinService.EditPlugin (254583) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254570), VectorSiteAddinService.EditPlugin (115229), VectorSiteAddinService.EditPlugin (254608) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254570), VectorSiteAddinService.EditPlugin (120420), VectorSiteAddinService.EditPlugin (254583) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254633), VectorSiteAddinService.EditPlugin (115248), VectorSiteAddinService.EditPlugin (254583) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254633), VectorSiteAddinService.EditPlugin (115248), VectorSiteAddinService.EditPlugin (254608) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254646), VectorSiteAddinService.EditPlugin (120417), VectorSiteAddinService.EditPlugin (254583) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254646), VectorSiteAddinService.EditPlugin (120417), VectorSiteAddinService.EditPlugin (254608) },

                new string[] { VectorSiteAddinService.EditPlugin (108598), VectorSiteAddinService.EditPlugin (254655), VectorSiteAddinService.EditPlugin (115229), VectorSiteAddinService.EditPlugin (254608) }

            };



            // One Encoding name per row; rows 0–2, 3–4 and 5–6 each repeat one value, and row 7
            // has its own.
            versionToken = new string[]

            {

                VectorSiteAddinService.EditPlugin (106779), VectorSiteAddinService.EditPlugin (106779), VectorSiteAddinService.EditPlugin (106779), VectorSiteAddinService.EditPlugin (106839),

                VectorSiteAddinService.EditPlugin (106839), VectorSiteAddinService.EditPlugin (106866), VectorSiteAddinService.EditPlugin (106866), VectorSiteAddinService.EditPlugin (106895)

            };



            // Width strings written as W, grouped the same way as the encodings: rows 0–2, 3–4,
            // 5–6 and 7.
            dataHeader = new string[]

            {

                VectorSiteAddinService.EditPlugin (254662), VectorSiteAddinService.EditPlugin (254662), VectorSiteAddinService.EditPlugin (254662), VectorSiteAddinService.EditPlugin (254711),

                VectorSiteAddinService.EditPlugin (254711), VectorSiteAddinService.EditPlugin (254764), VectorSiteAddinService.EditPlugin (254764), VectorSiteAddinService.EditPlugin (254821)

            };



            // Written as the descriptor Flags number; 6 is the bit of value 4 plus the bit of
            // value 2.
            currentCaption = new int[] { 4, 6, 4, 4, 6, 4, 6, 6 };



            // Kept as strings and written wrapped in ToolbarListAddinService, so LoadFontMetrics
            // later splits and parses them back into four numbers.
            namesInstance = new string[]

            {

                VectorSiteAddinService.EditPlugin (254922), VectorSiteAddinService.EditPlugin (254961), VectorSiteAddinService.EditPlugin (255002), VectorSiteAddinService.EditPlugin (255045),

                VectorSiteAddinService.EditPlugin (255082), VectorSiteAddinService.EditPlugin (255117), VectorSiteAddinService.EditPlugin (255156), VectorSiteAddinService.EditPlugin (255197)

            };



            // Columns 0–10 are ItalicAngle, Ascent, Descent, Leading, CapHeight, XHeight, StemV,
            // StemH, AvgWidth, MaxWidth and MissingWidth, in the order CreateFontDictionary writes
            // them. Column 4 also feeds ExtractQueue's cap-height value, and rows 3 to 7 hold
            // identical numbers.
            currentName = new double[][]

            {

                new double[] { 0d, 875d, -125d, 250d, 718d, 500d, 93d, 93d, 689d, 1000d, 500d },

                new double[] { 0d, 857d, -143d, 250d, 718d, 500d, 93d, 93d, 702d, 1000d, 500d },

                new double[] { 0d, 1317d, -340d, 250d, 742d, 501d, 80d, 0d, 500d, 1000d, 500d },

                new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },

                new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },

                new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },

                new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d },

                new double[] { 0d, 880d, -120d, 250d, 880d, 616d, 93d, 93d, 1000d, 1000d, 500d }

            };

        }

    }

}
