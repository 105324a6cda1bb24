using System.Collections.Generic;

namespace MivaFen.Render.Mono {
    internal partial class PluginInvoker : DirectoryOptions {
        
        /// <summary>
        /// Builds a fresh lookup table and assigns it to rootOptions, mapping each string returned
        /// by PathEditor.TestAddin to an index from 0 to 222. The field is replaced, not cleared,
        /// so code still holding the old dictionary keeps seeing the old entries. Indices are
        /// assigned in call order, so inserting or removing a line shifts every later value.
        /// </summary>
        private static void DisposeDeployment() {
            // The default string comparer is ordinal and case-sensitive. Keys must match the
            // returned strings exactly, character for character.
            rootOptions = new Dictionary<string, int>();
            // Entries are written with the indexer, not Add. A repeated key silently overwrites
            // the earlier value instead of throwing. Only the last index written for a key
            // survives. A null key would still throw ArgumentNullException.
            rootOptions[PathEditor.TestAddin(29062)] = 0;
            rootOptions[PathEditor.TestAddin(29073)] = 1;
            rootOptions[PathEditor.TestAddin(29086)] = 2;
            rootOptions[PathEditor.TestAddin(29103)] = 3;
            rootOptions[PathEditor.TestAddin(29124)] = 4;
            rootOptions[PathEditor.TestAddin(29137)] = 5;
            rootOptions[PathEditor.TestAddin(29152)] = 6;
            rootOptions[PathEditor.TestAddin(29932)] = 7;
            rootOptions[PathEditor.TestAddin(29192)] = 8;
            rootOptions[PathEditor.TestAddin(29211)] = 9;
            rootOptions[PathEditor.TestAddin(29232)] = 10;
            rootOptions[PathEditor.TestAddin(29249)] = 11;
            rootOptions[PathEditor.TestAddin(29258)] = 12;
            rootOptions[PathEditor.TestAddin(29269)] = 13;
            rootOptions[PathEditor.TestAddin(29282)] = 14;
            rootOptions[PathEditor.TestAddin(29295)] = 15;
            rootOptions[PathEditor.TestAddin(29306)] = 16;
            rootOptions[PathEditor.TestAddin(29315)] = 17;
            rootOptions[PathEditor.TestAddin(29322)] = 18;
            rootOptions[PathEditor.TestAddin(29329)] = 19;
            rootOptions[PathEditor.TestAddin(29340)] = 20;
            rootOptions[PathEditor.TestAddin(29349)] = 21;
            rootOptions[PathEditor.TestAddin(29358)] = 22;
            rootOptions[PathEditor.TestAddin(29365)] = 23;
            rootOptions[PathEditor.TestAddin(29376)] = 24;
            rootOptions[PathEditor.TestAddin(29387)] = 25;
            rootOptions[PathEditor.TestAddin(29396)] = 26;
            rootOptions[PathEditor.TestAddin(29407)] = 27;
            rootOptions[PathEditor.TestAddin(29426)] = 28;
            rootOptions[PathEditor.TestAddin(29435)] = 29;
            rootOptions[PathEditor.TestAddin(29446)] = 30;
            rootOptions[PathEditor.TestAddin(29461)] = 31;
            rootOptions[PathEditor.TestAddin(29478)] = 32;
            rootOptions[PathEditor.TestAddin(29483)] = 33;
            rootOptions[PathEditor.TestAddin(29486)] = 34;
            rootOptions[PathEditor.TestAddin(29489)] = 35;
            rootOptions[PathEditor.TestAddin(29492)] = 36;
            rootOptions[PathEditor.TestAddin(29495)] = 37;
            rootOptions[PathEditor.TestAddin(29498)] = 38;
            rootOptions[PathEditor.TestAddin(29501)] = 39;
            rootOptions[PathEditor.TestAddin(29504)] = 40;
            rootOptions[PathEditor.TestAddin(29507)] = 41;
            rootOptions[PathEditor.TestAddin(29510)] = 42;
            rootOptions[PathEditor.TestAddin(29513)] = 43;
            rootOptions[PathEditor.TestAddin(29516)] = 44;
            rootOptions[PathEditor.TestAddin(29519)] = 45;
            rootOptions[PathEditor.TestAddin(29522)] = 46;
            rootOptions[PathEditor.TestAddin(29525)] = 47;
            rootOptions[PathEditor.TestAddin(29528)] = 48;
            rootOptions[PathEditor.TestAddin(29531)] = 49;
            rootOptions[PathEditor.TestAddin(29534)] = 50;
            rootOptions[PathEditor.TestAddin(29537)] = 51;
            rootOptions[PathEditor.TestAddin(29540)] = 52;
            rootOptions[PathEditor.TestAddin(29543)] = 53;
            rootOptions[PathEditor.TestAddin(29546)] = 54;
            rootOptions[PathEditor.TestAddin(29549)] = 55;
            // The arguments are not in ascending order; some lower ones, such as 28992, appear
            // between higher ones. Each index depends only on the position of its line, not on the
            // numeric argument.
            rootOptions[PathEditor.TestAddin(28992)] = 56;
            rootOptions[PathEditor.TestAddin(29552)] = 57;
            rootOptions[PathEditor.TestAddin(29555)] = 58;
            rootOptions[PathEditor.TestAddin(29558)] = 59;
            rootOptions[PathEditor.TestAddin(29581)] = 60;
            rootOptions[PathEditor.TestAddin(29600)] = 61;
            rootOptions[PathEditor.TestAddin(29625)] = 62;
            rootOptions[PathEditor.TestAddin(29648)] = 63;
            rootOptions[PathEditor.TestAddin(30354)] = 64;
            rootOptions[PathEditor.TestAddin(29688)] = 65;
            rootOptions[PathEditor.TestAddin(29691)] = 66;
            rootOptions[PathEditor.TestAddin(29001)] = 67;
            rootOptions[PathEditor.TestAddin(29694)] = 68;
            rootOptions[PathEditor.TestAddin(29697)] = 69;
            rootOptions[PathEditor.TestAddin(29700)] = 70;
            rootOptions[PathEditor.TestAddin(29703)] = 71;
            rootOptions[PathEditor.TestAddin(29010)] = 72;
            rootOptions[PathEditor.TestAddin(29706)] = 73;
            rootOptions[PathEditor.TestAddin(29709)] = 74;
            rootOptions[PathEditor.TestAddin(29712)] = 75;
            rootOptions[PathEditor.TestAddin(28998)] = 76;
            rootOptions[PathEditor.TestAddin(28995)] = 77;
            rootOptions[PathEditor.TestAddin(29715)] = 78;
            rootOptions[PathEditor.TestAddin(29718)] = 79;
            rootOptions[PathEditor.TestAddin(29721)] = 80;
            rootOptions[PathEditor.TestAddin(29724)] = 81;
            rootOptions[PathEditor.TestAddin(29727)] = 82;
            rootOptions[PathEditor.TestAddin(29730)] = 83;
            rootOptions[PathEditor.TestAddin(29733)] = 84;
            rootOptions[PathEditor.TestAddin(29736)] = 85;
            rootOptions[PathEditor.TestAddin(29004)] = 86;
            rootOptions[PathEditor.TestAddin(29739)] = 87;
            rootOptions[PathEditor.TestAddin(29742)] = 88;
            rootOptions[PathEditor.TestAddin(29007)] = 89;
            rootOptions[PathEditor.TestAddin(29745)] = 90;
            rootOptions[PathEditor.TestAddin(29748)] = 91;
            rootOptions[PathEditor.TestAddin(29767)] = 92;
            rootOptions[PathEditor.TestAddin(29774)] = 93;
            rootOptions[PathEditor.TestAddin(29795)] = 94;
            // Argument 30166 is passed again at indices 97, 109, 111, 112, 117 and 125. Because
            // the indexer overwrites, the key it returns ends up mapped to 125. Indices 95, 97,
            // 109, 111, 112 and 117 are then not reachable through that key. The dictionary holds
            // fewer than 223 entries, although values run from 0 to 222.
            rootOptions[PathEditor.TestAddin(30166)] = 95;
            // Argument 36140 lies well outside the range used by the neighbouring lines. It is
            // still just one more key mapped by position, here to 96.
            rootOptions[PathEditor.TestAddin(36140)] = 96;
            // This overwrites the value stored two lines above. The same key now maps to 97, until
            // a later line overwrites it again.
            rootOptions[PathEditor.TestAddin(30166)] = 97;
            rootOptions[PathEditor.TestAddin(30179)] = 98;
            rootOptions[PathEditor.TestAddin(29887)] = 99;
            rootOptions[PathEditor.TestAddin(30208)] = 100;
            rootOptions[PathEditor.TestAddin(30289)] = 101;
            rootOptions[PathEditor.TestAddin(30086)] = 102;
            rootOptions[PathEditor.TestAddin(30099)] = 103;
            rootOptions[PathEditor.TestAddin(30376)] = 104;
            rootOptions[PathEditor.TestAddin(30306)] = 105;
            rootOptions[PathEditor.TestAddin(31400)] = 106;
            rootOptions[PathEditor.TestAddin(30007)] = 107;
            rootOptions[PathEditor.TestAddin(30608)] = 108;
            rootOptions[PathEditor.TestAddin(30166)] = 109;
            rootOptions[PathEditor.TestAddin(31513)] = 110;
            rootOptions[PathEditor.TestAddin(30166)] = 111;
            rootOptions[PathEditor.TestAddin(30166)] = 112;
            // This is the last write for argument 30166, so the final value for that key is 125.
            rootOptions[PathEditor.TestAddin(29669)] = 113;
            rootOptions[PathEditor.TestAddin(29171)] = 114;
            rootOptions[PathEditor.TestAddin(29955)] = 115;
            rootOptions[PathEditor.TestAddin(30233)] = 116;
            rootOptions[PathEditor.TestAddin(30166)] = 117;
            rootOptions[PathEditor.TestAddin(30073)] = 118;
            rootOptions[PathEditor.TestAddin(30541)] = 119;
            rootOptions[PathEditor.TestAddin(30397)] = 120;
            rootOptions[PathEditor.TestAddin(30761)] = 121;
            rootOptions[PathEditor.TestAddin(31865)] = 122;
            rootOptions[PathEditor.TestAddin(30034)] = 123;
            rootOptions[PathEditor.TestAddin(30686)] = 124;
            rootOptions[PathEditor.TestAddin(30166)] = 125;
            rootOptions[PathEditor.TestAddin(31978)] = 126;
            rootOptions[PathEditor.TestAddin(31494)] = 127;
            rootOptions[PathEditor.TestAddin(29816)] = 128;
            rootOptions[PathEditor.TestAddin(29837)] = 129;
            rootOptions[PathEditor.TestAddin(29846)] = 130;
            rootOptions[PathEditor.TestAddin(29915)] = 131;
            rootOptions[PathEditor.TestAddin(29880)] = 132;
            rootOptions[PathEditor.TestAddin(30866)] = 133;
            rootOptions[PathEditor.TestAddin(29900)] = 134;
            rootOptions[PathEditor.TestAddin(30451)] = 135;
            rootOptions[PathEditor.TestAddin(31042)] = 136;
            rootOptions[PathEditor.TestAddin(30559)] = 137;
            rootOptions[PathEditor.TestAddin(29980)] = 138;
            rootOptions[PathEditor.TestAddin(30735)] = 139;
            rootOptions[PathEditor.TestAddin(30980)] = 140;
            rootOptions[PathEditor.TestAddin(30959)] = 141;
            rootOptions[PathEditor.TestAddin(30408)] = 142;
            rootOptions[PathEditor.TestAddin(30885)] = 143;
            rootOptions[PathEditor.TestAddin(30802)] = 144;
            rootOptions[PathEditor.TestAddin(30936)] = 145;
            rootOptions[PathEditor.TestAddin(31015)] = 146;
            rootOptions[PathEditor.TestAddin(30365)] = 147;
            rootOptions[PathEditor.TestAddin(30756)] = 148;
            rootOptions[PathEditor.TestAddin(30147)] = 149;
            rootOptions[PathEditor.TestAddin(30118)] = 150;
            rootOptions[PathEditor.TestAddin(30477)] = 151;
            rootOptions[PathEditor.TestAddin(30712)] = 152;
            rootOptions[PathEditor.TestAddin(30613)] = 153;
            rootOptions[PathEditor.TestAddin(30260)] = 154;
            rootOptions[PathEditor.TestAddin(30832)] = 155;
            rootOptions[PathEditor.TestAddin(30787)] = 156;
            rootOptions[PathEditor.TestAddin(30909)] = 157;
            rootOptions[PathEditor.TestAddin(30329)] = 158;
            rootOptions[PathEditor.TestAddin(31116)] = 159;
            rootOptions[PathEditor.TestAddin(31061)] = 160;
            rootOptions[PathEditor.TestAddin(31074)] = 161;
            rootOptions[PathEditor.TestAddin(31140)] = 162;
            rootOptions[PathEditor.TestAddin(31097)] = 163;
            rootOptions[PathEditor.TestAddin(31129)] = 164;
            rootOptions[PathEditor.TestAddin(30554)] = 165;
            rootOptions[PathEditor.TestAddin(31153)] = 166;
            rootOptions[PathEditor.TestAddin(31225)] = 167;
            rootOptions[PathEditor.TestAddin(31170)] = 168;
            rootOptions[PathEditor.TestAddin(31183)] = 169;
            rootOptions[PathEditor.TestAddin(31206)] = 170;
            rootOptions[PathEditor.TestAddin(31293)] = 171;
            rootOptions[PathEditor.TestAddin(31238)] = 172;
            rootOptions[PathEditor.TestAddin(31251)] = 173;
            rootOptions[PathEditor.TestAddin(31274)] = 174;
            rootOptions[PathEditor.TestAddin(30780)] = 175;
            rootOptions[PathEditor.TestAddin(31306)] = 176;
            rootOptions[PathEditor.TestAddin(31374)] = 177;
            rootOptions[PathEditor.TestAddin(31319)] = 178;
            rootOptions[PathEditor.TestAddin(31332)] = 179;
            rootOptions[PathEditor.TestAddin(31387)] = 180;
            rootOptions[PathEditor.TestAddin(31355)] = 181;
            rootOptions[PathEditor.TestAddin(30998)] = 182;
            rootOptions[PathEditor.TestAddin(30595)] = 183;
            rootOptions[PathEditor.TestAddin(31468)] = 184;
            rootOptions[PathEditor.TestAddin(31413)] = 185;
            rootOptions[PathEditor.TestAddin(31426)] = 186;
            rootOptions[PathEditor.TestAddin(31449)] = 187;
            rootOptions[PathEditor.TestAddin(31481)] = 188;
            rootOptions[PathEditor.TestAddin(30821)] = 189;
            rootOptions[PathEditor.TestAddin(30691)] = 190;
            rootOptions[PathEditor.TestAddin(31581)] = 191;
            rootOptions[PathEditor.TestAddin(31526)] = 192;
            rootOptions[PathEditor.TestAddin(31539)] = 193;
            rootOptions[PathEditor.TestAddin(31605)] = 194;
            rootOptions[PathEditor.TestAddin(31562)] = 195;
            rootOptions[PathEditor.TestAddin(31594)] = 196;
            rootOptions[PathEditor.TestAddin(30638)] = 197;
            rootOptions[PathEditor.TestAddin(31618)] = 198;
            rootOptions[PathEditor.TestAddin(31690)] = 199;
            rootOptions[PathEditor.TestAddin(31635)] = 200;
            rootOptions[PathEditor.TestAddin(31648)] = 201;
            rootOptions[PathEditor.TestAddin(31671)] = 202;
            rootOptions[PathEditor.TestAddin(31758)] = 203;
            rootOptions[PathEditor.TestAddin(31703)] = 204;
            rootOptions[PathEditor.TestAddin(31716)] = 205;
            rootOptions[PathEditor.TestAddin(31739)] = 206;
            rootOptions[PathEditor.TestAddin(30991)] = 207;
            rootOptions[PathEditor.TestAddin(31771)] = 208;
            rootOptions[PathEditor.TestAddin(31839)] = 209;
            rootOptions[PathEditor.TestAddin(31784)] = 210;
            rootOptions[PathEditor.TestAddin(31797)] = 211;
            rootOptions[PathEditor.TestAddin(31852)] = 212;
            rootOptions[PathEditor.TestAddin(31820)] = 213;
            rootOptions[PathEditor.TestAddin(30853)] = 214;
            rootOptions[PathEditor.TestAddin(30673)] = 215;
            rootOptions[PathEditor.TestAddin(31933)] = 216;
            rootOptions[PathEditor.TestAddin(31878)] = 217;
            rootOptions[PathEditor.TestAddin(31891)] = 218;
            rootOptions[PathEditor.TestAddin(31914)] = 219;
            rootOptions[PathEditor.TestAddin(31946)] = 220;
            rootOptions[PathEditor.TestAddin(30898)] = 221;
            rootOptions[PathEditor.TestAddin(31959)] = 222;
        }
        
        /// <summary>
        /// Builds childCategory the same way rootOptions is built: a new dictionary that replaces
        /// the field, filled by indexer writes with indices 0 to 222. The sequence of arguments is
        /// the same as in DisposeDeployment except at index 140. A change to the order in one
        /// method is not reflected in the other.
        /// </summary>
        private static void GenerateAspect() {
            // Ordinal, case-sensitive matching applies here as well, because the default comparer
            // is used.
            childCategory = new Dictionary<string, int>();
            // Indexer writes mean duplicate keys overwrite rather than throw. As with rootOptions,
            // argument 30166 is written at 95, 97, 109, 111, 112, 117 and 125, and ends mapped to
            // 125.
            childCategory[PathEditor.TestAddin(29062)] = 0;
            childCategory[PathEditor.TestAddin(29073)] = 1;
            childCategory[PathEditor.TestAddin(29086)] = 2;
            childCategory[PathEditor.TestAddin(29103)] = 3;
            childCategory[PathEditor.TestAddin(29124)] = 4;
            childCategory[PathEditor.TestAddin(29137)] = 5;
            childCategory[PathEditor.TestAddin(29152)] = 6;
            childCategory[PathEditor.TestAddin(29932)] = 7;
            childCategory[PathEditor.TestAddin(29192)] = 8;
            childCategory[PathEditor.TestAddin(29211)] = 9;
            childCategory[PathEditor.TestAddin(29232)] = 10;
            childCategory[PathEditor.TestAddin(29249)] = 11;
            childCategory[PathEditor.TestAddin(29258)] = 12;
            // Argument 29269 is passed here with index 13 and again at index 140. The later write
            // wins, so in childCategory this key maps to 140, and no key maps to 13. In
            // rootOptions the same key keeps 13.
            childCategory[PathEditor.TestAddin(29269)] = 13;
            childCategory[PathEditor.TestAddin(29282)] = 14;
            childCategory[PathEditor.TestAddin(29295)] = 15;
            childCategory[PathEditor.TestAddin(29306)] = 16;
            childCategory[PathEditor.TestAddin(29315)] = 17;
            childCategory[PathEditor.TestAddin(29322)] = 18;
            childCategory[PathEditor.TestAddin(29329)] = 19;
            childCategory[PathEditor.TestAddin(29340)] = 20;
            childCategory[PathEditor.TestAddin(29349)] = 21;
            childCategory[PathEditor.TestAddin(29358)] = 22;
            childCategory[PathEditor.TestAddin(29365)] = 23;
            childCategory[PathEditor.TestAddin(29376)] = 24;
            childCategory[PathEditor.TestAddin(29387)] = 25;
            childCategory[PathEditor.TestAddin(29396)] = 26;
            childCategory[PathEditor.TestAddin(29407)] = 27;
            childCategory[PathEditor.TestAddin(29426)] = 28;
            childCategory[PathEditor.TestAddin(29435)] = 29;
            childCategory[PathEditor.TestAddin(29446)] = 30;
            childCategory[PathEditor.TestAddin(29461)] = 31;
            childCategory[PathEditor.TestAddin(29478)] = 32;
            childCategory[PathEditor.TestAddin(29483)] = 33;
            childCategory[PathEditor.TestAddin(29486)] = 34;
            childCategory[PathEditor.TestAddin(29489)] = 35;
            childCategory[PathEditor.TestAddin(29492)] = 36;
            childCategory[PathEditor.TestAddin(29495)] = 37;
            childCategory[PathEditor.TestAddin(29498)] = 38;
            childCategory[PathEditor.TestAddin(29501)] = 39;
            childCategory[PathEditor.TestAddin(29504)] = 40;
            childCategory[PathEditor.TestAddin(29507)] = 41;
            childCategory[PathEditor.TestAddin(29510)] = 42;
            childCategory[PathEditor.TestAddin(29513)] = 43;
            childCategory[PathEditor.TestAddin(29516)] = 44;
            childCategory[PathEditor.TestAddin(29519)] = 45;
            childCategory[PathEditor.TestAddin(29522)] = 46;
            childCategory[PathEditor.TestAddin(29525)] = 47;
            childCategory[PathEditor.TestAddin(29528)] = 48;
            childCategory[PathEditor.TestAddin(29531)] = 49;
            childCategory[PathEditor.TestAddin(29534)] = 50;
            childCategory[PathEditor.TestAddin(29537)] = 51;
            childCategory[PathEditor.TestAddin(29540)] = 52;
            childCategory[PathEditor.TestAddin(29543)] = 53;
            childCategory[PathEditor.TestAddin(29546)] = 54;
            childCategory[PathEditor.TestAddin(29549)] = 55;
            childCategory[PathEditor.TestAddin(28992)] = 56;
            childCategory[PathEditor.TestAddin(29552)] = 57;
            childCategory[PathEditor.TestAddin(29555)] = 58;
            childCategory[PathEditor.TestAddin(29558)] = 59;
            childCategory[PathEditor.TestAddin(29581)] = 60;
            childCategory[PathEditor.TestAddin(29600)] = 61;
            childCategory[PathEditor.TestAddin(29625)] = 62;
            childCategory[PathEditor.TestAddin(29648)] = 63;
            childCategory[PathEditor.TestAddin(30354)] = 64;
            childCategory[PathEditor.TestAddin(29688)] = 65;
            childCategory[PathEditor.TestAddin(29691)] = 66;
            childCategory[PathEditor.TestAddin(29001)] = 67;
            childCategory[PathEditor.TestAddin(29694)] = 68;
            childCategory[PathEditor.TestAddin(29697)] = 69;
            childCategory[PathEditor.TestAddin(29700)] = 70;
            childCategory[PathEditor.TestAddin(29703)] = 71;
            childCategory[PathEditor.TestAddin(29010)] = 72;
            childCategory[PathEditor.TestAddin(29706)] = 73;
            childCategory[PathEditor.TestAddin(29709)] = 74;
            childCategory[PathEditor.TestAddin(29712)] = 75;
            childCategory[PathEditor.TestAddin(28998)] = 76;
            childCategory[PathEditor.TestAddin(28995)] = 77;
            childCategory[PathEditor.TestAddin(29715)] = 78;
            childCategory[PathEditor.TestAddin(29718)] = 79;
            childCategory[PathEditor.TestAddin(29721)] = 80;
            childCategory[PathEditor.TestAddin(29724)] = 81;
            childCategory[PathEditor.TestAddin(29727)] = 82;
            childCategory[PathEditor.TestAddin(29730)] = 83;
            childCategory[PathEditor.TestAddin(29733)] = 84;
            childCategory[PathEditor.TestAddin(29736)] = 85;
            childCategory[PathEditor.TestAddin(29004)] = 86;
            childCategory[PathEditor.TestAddin(29739)] = 87;
            childCategory[PathEditor.TestAddin(29742)] = 88;
            childCategory[PathEditor.TestAddin(29007)] = 89;
            childCategory[PathEditor.TestAddin(29745)] = 90;
            childCategory[PathEditor.TestAddin(29748)] = 91;
            childCategory[PathEditor.TestAddin(29767)] = 92;
            childCategory[PathEditor.TestAddin(29774)] = 93;
            childCategory[PathEditor.TestAddin(29795)] = 94;
            childCategory[PathEditor.TestAddin(30166)] = 95;
            childCategory[PathEditor.TestAddin(36140)] = 96;
            childCategory[PathEditor.TestAddin(30166)] = 97;
            childCategory[PathEditor.TestAddin(30179)] = 98;
            childCategory[PathEditor.TestAddin(29887)] = 99;
            childCategory[PathEditor.TestAddin(30208)] = 100;
            childCategory[PathEditor.TestAddin(30289)] = 101;
            childCategory[PathEditor.TestAddin(30086)] = 102;
            childCategory[PathEditor.TestAddin(30099)] = 103;
            childCategory[PathEditor.TestAddin(30376)] = 104;
            childCategory[PathEditor.TestAddin(30306)] = 105;
            childCategory[PathEditor.TestAddin(31400)] = 106;
            childCategory[PathEditor.TestAddin(30007)] = 107;
            childCategory[PathEditor.TestAddin(30608)] = 108;
            childCategory[PathEditor.TestAddin(30166)] = 109;
            childCategory[PathEditor.TestAddin(31513)] = 110;
            childCategory[PathEditor.TestAddin(30166)] = 111;
            childCategory[PathEditor.TestAddin(30166)] = 112;
            childCategory[PathEditor.TestAddin(29669)] = 113;
            childCategory[PathEditor.TestAddin(29171)] = 114;
            childCategory[PathEditor.TestAddin(29955)] = 115;
            childCategory[PathEditor.TestAddin(30233)] = 116;
            childCategory[PathEditor.TestAddin(30166)] = 117;
            childCategory[PathEditor.TestAddin(30073)] = 118;
            childCategory[PathEditor.TestAddin(30541)] = 119;
            childCategory[PathEditor.TestAddin(30397)] = 120;
            childCategory[PathEditor.TestAddin(30761)] = 121;
            childCategory[PathEditor.TestAddin(31865)] = 122;
            childCategory[PathEditor.TestAddin(30034)] = 123;
            childCategory[PathEditor.TestAddin(30686)] = 124;
            // This is the final write for argument 30166 in childCategory, leaving that key mapped
            // to 125.
            childCategory[PathEditor.TestAddin(30166)] = 125;
            childCategory[PathEditor.TestAddin(31978)] = 126;
            childCategory[PathEditor.TestAddin(31494)] = 127;
            childCategory[PathEditor.TestAddin(29816)] = 128;
            childCategory[PathEditor.TestAddin(29837)] = 129;
            childCategory[PathEditor.TestAddin(29846)] = 130;
            childCategory[PathEditor.TestAddin(29915)] = 131;
            childCategory[PathEditor.TestAddin(29880)] = 132;
            childCategory[PathEditor.TestAddin(30866)] = 133;
            childCategory[PathEditor.TestAddin(29900)] = 134;
            childCategory[PathEditor.TestAddin(30451)] = 135;
            childCategory[PathEditor.TestAddin(31042)] = 136;
            childCategory[PathEditor.TestAddin(30559)] = 137;
            childCategory[PathEditor.TestAddin(29980)] = 138;
            childCategory[PathEditor.TestAddin(30735)] = 139;
            // Unlike the matching line in DisposeDeployment, which passes 30980, this line passes
            // 29269 again. The key for 30980 is therefore absent from childCategory, and the key
            // for 29269 is moved from 13 to 140. The two tables differ at exactly this point.
            childCategory[PathEditor.TestAddin(29269)] = 140;
            childCategory[PathEditor.TestAddin(30959)] = 141;
            childCategory[PathEditor.TestAddin(30408)] = 142;
            childCategory[PathEditor.TestAddin(30885)] = 143;
            childCategory[PathEditor.TestAddin(30802)] = 144;
            childCategory[PathEditor.TestAddin(30936)] = 145;
            childCategory[PathEditor.TestAddin(31015)] = 146;
            childCategory[PathEditor.TestAddin(30365)] = 147;
            childCategory[PathEditor.TestAddin(30756)] = 148;
            childCategory[PathEditor.TestAddin(30147)] = 149;
            childCategory[PathEditor.TestAddin(30118)] = 150;
            childCategory[PathEditor.TestAddin(30477)] = 151;
            childCategory[PathEditor.TestAddin(30712)] = 152;
            childCategory[PathEditor.TestAddin(30613)] = 153;
            childCategory[PathEditor.TestAddin(30260)] = 154;
            childCategory[PathEditor.TestAddin(30832)] = 155;
            childCategory[PathEditor.TestAddin(30787)] = 156;
            childCategory[PathEditor.TestAddin(30909)] = 157;
            childCategory[PathEditor.TestAddin(30329)] = 158;
            childCategory[PathEditor.TestAddin(31116)] = 159;
            childCategory[PathEditor.TestAddin(31061)] = 160;
            childCategory[PathEditor.TestAddin(31074)] = 161;
            childCategory[PathEditor.TestAddin(31140)] = 162;
            childCategory[PathEditor.TestAddin(31097)] = 163;
            childCategory[PathEditor.TestAddin(31129)] = 164;
            childCategory[PathEditor.TestAddin(30554)] = 165;
            childCategory[PathEditor.TestAddin(31153)] = 166;
            childCategory[PathEditor.TestAddin(31225)] = 167;
            childCategory[PathEditor.TestAddin(31170)] = 168;
            childCategory[PathEditor.TestAddin(31183)] = 169;
            childCategory[PathEditor.TestAddin(31206)] = 170;
            childCategory[PathEditor.TestAddin(31293)] = 171;
            childCategory[PathEditor.TestAddin(31238)] = 172;
            childCategory[PathEditor.TestAddin(31251)] = 173;
            childCategory[PathEditor.TestAddin(31274)] = 174;
            childCategory[PathEditor.TestAddin(30780)] = 175;
            childCategory[PathEditor.TestAddin(31306)] = 176;
            childCategory[PathEditor.TestAddin(31374)] = 177;
            childCategory[PathEditor.TestAddin(31319)] = 178;
            childCategory[PathEditor.TestAddin(31332)] = 179;
            childCategory[PathEditor.TestAddin(31387)] = 180;
            childCategory[PathEditor.TestAddin(31355)] = 181;
            childCategory[PathEditor.TestAddin(30998)] = 182;
            childCategory[PathEditor.TestAddin(30595)] = 183;
            childCategory[PathEditor.TestAddin(31468)] = 184;
            childCategory[PathEditor.TestAddin(31413)] = 185;
            childCategory[PathEditor.TestAddin(31426)] = 186;
            childCategory[PathEditor.TestAddin(31449)] = 187;
            childCategory[PathEditor.TestAddin(31481)] = 188;
            childCategory[PathEditor.TestAddin(30821)] = 189;
            childCategory[PathEditor.TestAddin(30691)] = 190;
            childCategory[PathEditor.TestAddin(31581)] = 191;
            childCategory[PathEditor.TestAddin(31526)] = 192;
            childCategory[PathEditor.TestAddin(31539)] = 193;
            childCategory[PathEditor.TestAddin(31605)] = 194;
            childCategory[PathEditor.TestAddin(31562)] = 195;
            childCategory[PathEditor.TestAddin(31594)] = 196;
            childCategory[PathEditor.TestAddin(30638)] = 197;
            childCategory[PathEditor.TestAddin(31618)] = 198;
            childCategory[PathEditor.TestAddin(31690)] = 199;
            childCategory[PathEditor.TestAddin(31635)] = 200;
            childCategory[PathEditor.TestAddin(31648)] = 201;
            childCategory[PathEditor.TestAddin(31671)] = 202;
            childCategory[PathEditor.TestAddin(31758)] = 203;
            childCategory[PathEditor.TestAddin(31703)] = 204;
            childCategory[PathEditor.TestAddin(31716)] = 205;
            childCategory[PathEditor.TestAddin(31739)] = 206;
            childCategory[PathEditor.TestAddin(30991)] = 207;
            childCategory[PathEditor.TestAddin(31771)] = 208;
            childCategory[PathEditor.TestAddin(31839)] = 209;
            childCategory[PathEditor.TestAddin(31784)] = 210;
            childCategory[PathEditor.TestAddin(31797)] = 211;
            childCategory[PathEditor.TestAddin(31852)] = 212;
            childCategory[PathEditor.TestAddin(31820)] = 213;
            childCategory[PathEditor.TestAddin(30853)] = 214;
            childCategory[PathEditor.TestAddin(30673)] = 215;
            childCategory[PathEditor.TestAddin(31933)] = 216;
            childCategory[PathEditor.TestAddin(31878)] = 217;
            childCategory[PathEditor.TestAddin(31891)] = 218;
            childCategory[PathEditor.TestAddin(31914)] = 219;
            childCategory[PathEditor.TestAddin(31946)] = 220;
            childCategory[PathEditor.TestAddin(30898)] = 221;
            childCategory[PathEditor.TestAddin(31959)] = 222;
        }
    }
}
