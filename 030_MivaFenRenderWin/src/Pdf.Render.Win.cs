/*
 * Builds a static lookup table in LineInvoker that maps strings returned by
 * ProjectList.DeployAspect to small integer codes. RegisterQueue is the only code here that writes
 * the table. It creates a new Dictionary and fills it with 223 assignments whose values run from 0
 * to 222 in source order, and it writes each value exactly once. The dictionary is static, so it
 * is the one piece of state shared by every member of the class, whatever the instance. Code that
 * looks strings up must run after RegisterQueue, because the field is null until then and any
 * lookup on it throws NullReferenceException.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Generic;

    internal partial class LineInvoker : DatabaseSerializer
    {
        /// <summary>
        /// Maps each key string to the position at which RegisterQueue wrote it. Keys use the
        /// default string comparer of Dictionary, so matching is ordinal and case-sensitive: a
        /// lookup string must equal the DeployAspect result exactly, character for character. For a
        /// missing key, the indexer getter throws KeyNotFoundException, while TryGetValue returns
        /// false and leaves the out value at 0. Because 0 is also a real code here, callers that
        /// use TryGetValue must check its return value rather than the number.
        /// </summary>
        static Dictionary<string, int> valuesDisposed;
        /// <summary>
        /// Every call builds a brand-new table and points the field at it, so repeated calls
        /// replace the dictionary rather than add to it. The content comes out the same only if
        /// DeployAspect returns the same strings for the same arguments each time. A reference to
        /// the earlier instance, kept elsewhere, goes on seeing the earlier content. The method
        /// takes no input and returns nothing; its whole effect is the new value of the static
        /// field.
        /// </summary>
        static void RegisterQueue()
        {
            // The field gets the empty instance before any entry is added. If a DeployAspect call
            // or an insert throws partway through, the field is left holding a partly filled
            // dictionary, not null and not the previous table. Later lookups then fail with
            // KeyNotFoundException instead of NullReferenceException.
            valuesDisposed = new Dictionary<string, int>();
            // Entries are written with the indexer setter, not Add. When two calls yield equal key
            // strings, the later value replaces the earlier one without throwing
            // ArgumentException. A null key would make the setter throw ArgumentNullException.
            // Example: after the method finishes, looking up the string returned for argument
            // 30069 gives 0, and the one for 30080 gives 1.
            valuesDisposed[ProjectList.DeployAspect(30069)] = 0;
            valuesDisposed[ProjectList.DeployAspect(30080)] = 1;
            valuesDisposed[ProjectList.DeployAspect(30093)] = 2;
            valuesDisposed[ProjectList.DeployAspect(30110)] = 3;
            valuesDisposed[ProjectList.DeployAspect(30131)] = 4;
            valuesDisposed[ProjectList.DeployAspect(30144)] = 5;
            valuesDisposed[ProjectList.DeployAspect(30159)] = 6;
            valuesDisposed[ProjectList.DeployAspect(30954)] = 7;
            valuesDisposed[ProjectList.DeployAspect(30199)] = 8;
            valuesDisposed[ProjectList.DeployAspect(30218)] = 9;
            valuesDisposed[ProjectList.DeployAspect(30239)] = 10;
            valuesDisposed[ProjectList.DeployAspect(30256)] = 11;
            valuesDisposed[ProjectList.DeployAspect(30265)] = 12;
            // Argument 30276 is passed again further down with value 140. If both calls return the
            // same string, that later write wins, so the key ends up mapped to 140 and no key
            // keeps the code 13.
            valuesDisposed[ProjectList.DeployAspect(30276)] = 13;
            valuesDisposed[ProjectList.DeployAspect(30289)] = 14;
            valuesDisposed[ProjectList.DeployAspect(30302)] = 15;
            valuesDisposed[ProjectList.DeployAspect(30313)] = 16;
            valuesDisposed[ProjectList.DeployAspect(30322)] = 17;
            valuesDisposed[ProjectList.DeployAspect(30329)] = 18;
            valuesDisposed[ProjectList.DeployAspect(30336)] = 19;
            valuesDisposed[ProjectList.DeployAspect(30347)] = 20;
            valuesDisposed[ProjectList.DeployAspect(30356)] = 21;
            valuesDisposed[ProjectList.DeployAspect(30365)] = 22;
            valuesDisposed[ProjectList.DeployAspect(30372)] = 23;
            valuesDisposed[ProjectList.DeployAspect(30383)] = 24;
            valuesDisposed[ProjectList.DeployAspect(30394)] = 25;
            valuesDisposed[ProjectList.DeployAspect(30403)] = 26;
            valuesDisposed[ProjectList.DeployAspect(30414)] = 27;
            valuesDisposed[ProjectList.DeployAspect(30433)] = 28;
            valuesDisposed[ProjectList.DeployAspect(30442)] = 29;
            valuesDisposed[ProjectList.DeployAspect(30453)] = 30;
            valuesDisposed[ProjectList.DeployAspect(30468)] = 31;
            valuesDisposed[ProjectList.DeployAspect(30485)] = 32;
            valuesDisposed[ProjectList.DeployAspect(30490)] = 33;
            valuesDisposed[ProjectList.DeployAspect(30493)] = 34;
            valuesDisposed[ProjectList.DeployAspect(30496)] = 35;
            valuesDisposed[ProjectList.DeployAspect(30499)] = 36;
            valuesDisposed[ProjectList.DeployAspect(30502)] = 37;
            valuesDisposed[ProjectList.DeployAspect(30505)] = 38;
            valuesDisposed[ProjectList.DeployAspect(30508)] = 39;
            valuesDisposed[ProjectList.DeployAspect(30511)] = 40;
            valuesDisposed[ProjectList.DeployAspect(30514)] = 41;
            valuesDisposed[ProjectList.DeployAspect(30517)] = 42;
            valuesDisposed[ProjectList.DeployAspect(30520)] = 43;
            valuesDisposed[ProjectList.DeployAspect(30523)] = 44;
            valuesDisposed[ProjectList.DeployAspect(30526)] = 45;
            valuesDisposed[ProjectList.DeployAspect(30529)] = 46;
            valuesDisposed[ProjectList.DeployAspect(30532)] = 47;
            valuesDisposed[ProjectList.DeployAspect(30535)] = 48;
            valuesDisposed[ProjectList.DeployAspect(30538)] = 49;
            valuesDisposed[ProjectList.DeployAspect(30541)] = 50;
            valuesDisposed[ProjectList.DeployAspect(30544)] = 51;
            valuesDisposed[ProjectList.DeployAspect(30547)] = 52;
            valuesDisposed[ProjectList.DeployAspect(30550)] = 53;
            valuesDisposed[ProjectList.DeployAspect(30553)] = 54;
            valuesDisposed[ProjectList.DeployAspect(30556)] = 55;
            valuesDisposed[ProjectList.DeployAspect(30559)] = 56;
            valuesDisposed[ProjectList.DeployAspect(30562)] = 57;
            valuesDisposed[ProjectList.DeployAspect(30565)] = 58;
            valuesDisposed[ProjectList.DeployAspect(30568)] = 59;
            valuesDisposed[ProjectList.DeployAspect(30591)] = 60;
            valuesDisposed[ProjectList.DeployAspect(30610)] = 61;
            valuesDisposed[ProjectList.DeployAspect(30635)] = 62;
            valuesDisposed[ProjectList.DeployAspect(30658)] = 63;
            valuesDisposed[ProjectList.DeployAspect(31376)] = 64;
            valuesDisposed[ProjectList.DeployAspect(30698)] = 65;
            valuesDisposed[ProjectList.DeployAspect(30701)] = 66;
            valuesDisposed[ProjectList.DeployAspect(30704)] = 67;
            valuesDisposed[ProjectList.DeployAspect(28812)] = 68;
            valuesDisposed[ProjectList.DeployAspect(30707)] = 69;
            valuesDisposed[ProjectList.DeployAspect(30710)] = 70;
            valuesDisposed[ProjectList.DeployAspect(29210)] = 71;
            valuesDisposed[ProjectList.DeployAspect(30713)] = 72;
            valuesDisposed[ProjectList.DeployAspect(30716)] = 73;
            valuesDisposed[ProjectList.DeployAspect(30719)] = 74;
            valuesDisposed[ProjectList.DeployAspect(30722)] = 75;
            valuesDisposed[ProjectList.DeployAspect(30725)] = 76;
            valuesDisposed[ProjectList.DeployAspect(30728)] = 77;
            valuesDisposed[ProjectList.DeployAspect(30731)] = 78;
            valuesDisposed[ProjectList.DeployAspect(30734)] = 79;
            valuesDisposed[ProjectList.DeployAspect(30737)] = 80;
            valuesDisposed[ProjectList.DeployAspect(30740)] = 81;
            valuesDisposed[ProjectList.DeployAspect(30743)] = 82;
            valuesDisposed[ProjectList.DeployAspect(30746)] = 83;
            valuesDisposed[ProjectList.DeployAspect(30749)] = 84;
            valuesDisposed[ProjectList.DeployAspect(30752)] = 85;
            valuesDisposed[ProjectList.DeployAspect(30755)] = 86;
            valuesDisposed[ProjectList.DeployAspect(30758)] = 87;
            valuesDisposed[ProjectList.DeployAspect(30761)] = 88;
            valuesDisposed[ProjectList.DeployAspect(30764)] = 89;
            valuesDisposed[ProjectList.DeployAspect(30767)] = 90;
            valuesDisposed[ProjectList.DeployAspect(30770)] = 91;
            valuesDisposed[ProjectList.DeployAspect(30789)] = 92;
            valuesDisposed[ProjectList.DeployAspect(30796)] = 93;
            valuesDisposed[ProjectList.DeployAspect(30817)] = 94;
            // Argument 31188 appears seven times in this sequence, with values 95, 97, 109, 111,
            // 112, 117 and 125. With equal strings for equal arguments, each write overwrites the
            // one before. After the method returns, the key maps to 125, and none of the six
            // earlier codes can be reached through any key, since each code is written only once.
            valuesDisposed[ProjectList.DeployAspect(31188)] = 95;
            valuesDisposed[ProjectList.DeployAspect(37162)] = 96;
            // Second write for argument 31188. Given equal strings, it replaces 95 with 97 under
            // the same key, only two writes after the first.
            valuesDisposed[ProjectList.DeployAspect(31188)] = 97;
            valuesDisposed[ProjectList.DeployAspect(31201)] = 98;
            valuesDisposed[ProjectList.DeployAspect(30909)] = 99;
            valuesDisposed[ProjectList.DeployAspect(31230)] = 100;
            valuesDisposed[ProjectList.DeployAspect(31311)] = 101;
            valuesDisposed[ProjectList.DeployAspect(31108)] = 102;
            valuesDisposed[ProjectList.DeployAspect(31121)] = 103;
            valuesDisposed[ProjectList.DeployAspect(31398)] = 104;
            valuesDisposed[ProjectList.DeployAspect(31328)] = 105;
            valuesDisposed[ProjectList.DeployAspect(32422)] = 106;
            valuesDisposed[ProjectList.DeployAspect(31029)] = 107;
            valuesDisposed[ProjectList.DeployAspect(31630)] = 108;
            // Third write for argument 31188, replacing 97 with 109. A lookup made while the
            // method is still running would see whichever of the seven values was written last.
            valuesDisposed[ProjectList.DeployAspect(31188)] = 109;
            valuesDisposed[ProjectList.DeployAspect(32535)] = 110;
            valuesDisposed[ProjectList.DeployAspect(31188)] = 111;
            // Two back-to-back writes for argument 31188, with 111 on the line above and 112 here.
            // The first is overwritten at once, and both are overwritten again later by 117 and
            // 125.
            valuesDisposed[ProjectList.DeployAspect(31188)] = 112;
            valuesDisposed[ProjectList.DeployAspect(30679)] = 113;
            valuesDisposed[ProjectList.DeployAspect(30178)] = 114;
            valuesDisposed[ProjectList.DeployAspect(30977)] = 115;
            valuesDisposed[ProjectList.DeployAspect(31255)] = 116;
            valuesDisposed[ProjectList.DeployAspect(31188)] = 117;
            valuesDisposed[ProjectList.DeployAspect(31095)] = 118;
            valuesDisposed[ProjectList.DeployAspect(31563)] = 119;
            valuesDisposed[ProjectList.DeployAspect(31419)] = 120;
            valuesDisposed[ProjectList.DeployAspect(31783)] = 121;
            valuesDisposed[ProjectList.DeployAspect(32887)] = 122;
            valuesDisposed[ProjectList.DeployAspect(31056)] = 123;
            valuesDisposed[ProjectList.DeployAspect(31708)] = 124;
            // Final write for argument 31188. No later line passes 31188, so under the
            // equal-strings condition this key keeps 125 once the method returns.
            valuesDisposed[ProjectList.DeployAspect(31188)] = 125;
            valuesDisposed[ProjectList.DeployAspect(33000)] = 126;
            valuesDisposed[ProjectList.DeployAspect(32516)] = 127;
            valuesDisposed[ProjectList.DeployAspect(30838)] = 128;
            valuesDisposed[ProjectList.DeployAspect(30859)] = 129;
            valuesDisposed[ProjectList.DeployAspect(30868)] = 130;
            valuesDisposed[ProjectList.DeployAspect(30937)] = 131;
            valuesDisposed[ProjectList.DeployAspect(30902)] = 132;
            valuesDisposed[ProjectList.DeployAspect(31888)] = 133;
            valuesDisposed[ProjectList.DeployAspect(30922)] = 134;
            valuesDisposed[ProjectList.DeployAspect(31473)] = 135;
            valuesDisposed[ProjectList.DeployAspect(32064)] = 136;
            valuesDisposed[ProjectList.DeployAspect(31581)] = 137;
            valuesDisposed[ProjectList.DeployAspect(31002)] = 138;
            valuesDisposed[ProjectList.DeployAspect(31757)] = 139;
            // Repeat of argument 30276, first used with value 13. Given equal strings, this write
            // replaces 13 with 140, and that is the value lookups will see.
            valuesDisposed[ProjectList.DeployAspect(30276)] = 140;
            valuesDisposed[ProjectList.DeployAspect(31981)] = 141;
            valuesDisposed[ProjectList.DeployAspect(31430)] = 142;
            valuesDisposed[ProjectList.DeployAspect(31907)] = 143;
            valuesDisposed[ProjectList.DeployAspect(31824)] = 144;
            valuesDisposed[ProjectList.DeployAspect(31958)] = 145;
            valuesDisposed[ProjectList.DeployAspect(32037)] = 146;
            valuesDisposed[ProjectList.DeployAspect(31387)] = 147;
            valuesDisposed[ProjectList.DeployAspect(31778)] = 148;
            valuesDisposed[ProjectList.DeployAspect(31169)] = 149;
            valuesDisposed[ProjectList.DeployAspect(31140)] = 150;
            valuesDisposed[ProjectList.DeployAspect(31499)] = 151;
            valuesDisposed[ProjectList.DeployAspect(31734)] = 152;
            valuesDisposed[ProjectList.DeployAspect(31635)] = 153;
            valuesDisposed[ProjectList.DeployAspect(31282)] = 154;
            valuesDisposed[ProjectList.DeployAspect(31854)] = 155;
            valuesDisposed[ProjectList.DeployAspect(31809)] = 156;
            valuesDisposed[ProjectList.DeployAspect(31931)] = 157;
            valuesDisposed[ProjectList.DeployAspect(31351)] = 158;
            valuesDisposed[ProjectList.DeployAspect(32138)] = 159;
            valuesDisposed[ProjectList.DeployAspect(32083)] = 160;
            valuesDisposed[ProjectList.DeployAspect(32096)] = 161;
            valuesDisposed[ProjectList.DeployAspect(32162)] = 162;
            valuesDisposed[ProjectList.DeployAspect(32119)] = 163;
            valuesDisposed[ProjectList.DeployAspect(32151)] = 164;
            valuesDisposed[ProjectList.DeployAspect(31576)] = 165;
            valuesDisposed[ProjectList.DeployAspect(32175)] = 166;
            valuesDisposed[ProjectList.DeployAspect(32247)] = 167;
            valuesDisposed[ProjectList.DeployAspect(32192)] = 168;
            valuesDisposed[ProjectList.DeployAspect(32205)] = 169;
            valuesDisposed[ProjectList.DeployAspect(32228)] = 170;
            valuesDisposed[ProjectList.DeployAspect(32315)] = 171;
            valuesDisposed[ProjectList.DeployAspect(32260)] = 172;
            valuesDisposed[ProjectList.DeployAspect(32273)] = 173;
            valuesDisposed[ProjectList.DeployAspect(32296)] = 174;
            valuesDisposed[ProjectList.DeployAspect(31802)] = 175;
            valuesDisposed[ProjectList.DeployAspect(32328)] = 176;
            valuesDisposed[ProjectList.DeployAspect(32396)] = 177;
            valuesDisposed[ProjectList.DeployAspect(32341)] = 178;
            valuesDisposed[ProjectList.DeployAspect(32354)] = 179;
            valuesDisposed[ProjectList.DeployAspect(32409)] = 180;
            valuesDisposed[ProjectList.DeployAspect(32377)] = 181;
            valuesDisposed[ProjectList.DeployAspect(32020)] = 182;
            valuesDisposed[ProjectList.DeployAspect(31617)] = 183;
            valuesDisposed[ProjectList.DeployAspect(32490)] = 184;
            valuesDisposed[ProjectList.DeployAspect(32435)] = 185;
            valuesDisposed[ProjectList.DeployAspect(32448)] = 186;
            valuesDisposed[ProjectList.DeployAspect(32471)] = 187;
            valuesDisposed[ProjectList.DeployAspect(32503)] = 188;
            valuesDisposed[ProjectList.DeployAspect(31843)] = 189;
            valuesDisposed[ProjectList.DeployAspect(31713)] = 190;
            valuesDisposed[ProjectList.DeployAspect(32603)] = 191;
            valuesDisposed[ProjectList.DeployAspect(32548)] = 192;
            valuesDisposed[ProjectList.DeployAspect(32561)] = 193;
            valuesDisposed[ProjectList.DeployAspect(32627)] = 194;
            valuesDisposed[ProjectList.DeployAspect(32584)] = 195;
            valuesDisposed[ProjectList.DeployAspect(32616)] = 196;
            valuesDisposed[ProjectList.DeployAspect(31660)] = 197;
            valuesDisposed[ProjectList.DeployAspect(32640)] = 198;
            valuesDisposed[ProjectList.DeployAspect(32712)] = 199;
            valuesDisposed[ProjectList.DeployAspect(32657)] = 200;
            valuesDisposed[ProjectList.DeployAspect(32670)] = 201;
            valuesDisposed[ProjectList.DeployAspect(32693)] = 202;
            valuesDisposed[ProjectList.DeployAspect(32780)] = 203;
            valuesDisposed[ProjectList.DeployAspect(32725)] = 204;
            valuesDisposed[ProjectList.DeployAspect(32738)] = 205;
            valuesDisposed[ProjectList.DeployAspect(32761)] = 206;
            valuesDisposed[ProjectList.DeployAspect(32013)] = 207;
            valuesDisposed[ProjectList.DeployAspect(32793)] = 208;
            valuesDisposed[ProjectList.DeployAspect(32861)] = 209;
            valuesDisposed[ProjectList.DeployAspect(32806)] = 210;
            valuesDisposed[ProjectList.DeployAspect(32819)] = 211;
            valuesDisposed[ProjectList.DeployAspect(32874)] = 212;
            valuesDisposed[ProjectList.DeployAspect(32842)] = 213;
            valuesDisposed[ProjectList.DeployAspect(31875)] = 214;
            valuesDisposed[ProjectList.DeployAspect(31695)] = 215;
            valuesDisposed[ProjectList.DeployAspect(32955)] = 216;
            valuesDisposed[ProjectList.DeployAspect(32900)] = 217;
            valuesDisposed[ProjectList.DeployAspect(32913)] = 218;
            valuesDisposed[ProjectList.DeployAspect(32936)] = 219;
            valuesDisposed[ProjectList.DeployAspect(32968)] = 220;
            valuesDisposed[ProjectList.DeployAspect(31920)] = 221;
            // Last assignment, with value 222. The 223 writes use 216 distinct arguments. If
            // DeployAspect returns equal strings for equal arguments and different strings for
            // different ones, the dictionary ends with 216 entries, and Count reports 216 rather
            // than 223. In that case the codes 13, 95, 97, 109, 111, 112 and 117 belong to no key.
            valuesDisposed[ProjectList.DeployAspect(32981)] = 222;
            // Leaves the field pointing at the filled dictionary. No status is returned, so a
            // caller learns of trouble only through an exception raised by DeployAspect or by the
            // indexer setter.
            return;
        }
    }
}
