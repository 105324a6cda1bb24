/*
 * Builds a static table from strings to small integers and turns stored glyph byte programs into
 * vector paths. FindProcess fills queryMap with strings returned by CommandResolver.ShowVector,
 * each paired with an integer from 0 to 222, and often two strings share one integer.
 * VectorDictionary holds an AssistantHelper and, for a code below 256, asks it through
 * TogglePackage for a byte program. It replays that program onto an ExtensibleGraphicPath between
 * EditMethod and AddMethod, attaches a matrix scaled by 1/FreeStream, and stores the path's
 * RegisterWindow result in a new GlyphDefinition. TogglePackage and FreeStream are the only
 * members of the helper that VectorDictionary reads.
 */
using System.Collections.Generic;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Emulation;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Text.FontTypes.PostScript;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class AssistantHelper: EmulatorDictionary
    {
        /// <summary>
        /// Static, so every AssistantHelper instance shares one table. It stays null until
        /// FindProcess runs, and an index or TryGetValue call on it before then throws
        /// NullReferenceException.
        /// </summary>
        private static Dictionary<string, int> queryMap;

        /// <summary>
        /// Fills queryMap from scratch. Each call allocates a new dictionary, so the entries are
        /// rebuilt rather than merged. The dictionary indexer setter replaces an existing value
        /// instead of throwing. If two lines produce the same key, the later line decides the
        /// stored value. For example, argument 31129 appears with 13 and later with 141, so if
        /// ShowVector returns the same string for equal arguments, that key ends at 141.
        /// </summary>
        private static void FindProcess ()
        {
            // Uses the default string comparer, so lookups are ordinal and case-sensitive. A key
            // only matches if it has exactly the characters ShowVector returned.
            queryMap = new Dictionary<string,int> ();

			// From here, values mostly come in pairs: one key from an argument in the 40xxx–41xxx
			// range, then one from a lower argument, both mapping to the same integer. A caller
			// can therefore reach one index through either string.
			queryMap [CommandResolver.ShowVector (30922)] = 0;
			queryMap [CommandResolver.ShowVector (40260)] = 1;
			queryMap [CommandResolver.ShowVector (30933)] = 1;
			queryMap [CommandResolver.ShowVector (40265)] = 2;
			queryMap [CommandResolver.ShowVector (30946)] = 2;
			queryMap [CommandResolver.ShowVector (40270)] = 3;
			queryMap [CommandResolver.ShowVector (30963)] = 3;
			queryMap [CommandResolver.ShowVector (40279)] = 4;
			queryMap [CommandResolver.ShowVector (30984)] = 4;
			queryMap [CommandResolver.ShowVector (40284)] = 5;
			queryMap [CommandResolver.ShowVector (30997)] = 5;
			queryMap [CommandResolver.ShowVector (40289)] = 6;
			queryMap [CommandResolver.ShowVector (31012)] = 6;
			queryMap [CommandResolver.ShowVector (40294)] = 7;
			queryMap [CommandResolver.ShowVector (31807)] = 7;
			queryMap [CommandResolver.ShowVector (40303)] = 8;
			queryMap [CommandResolver.ShowVector (31052)] = 8;
			queryMap [CommandResolver.ShowVector (40312)] = 9;
			queryMap [CommandResolver.ShowVector (31071)] = 9;
			queryMap [CommandResolver.ShowVector (40321)] = 10;
			queryMap [CommandResolver.ShowVector (31092)] = 10;
			queryMap [CommandResolver.ShowVector (40328)] = 11;
			queryMap [CommandResolver.ShowVector (31109)] = 11;
			queryMap [CommandResolver.ShowVector (40335)] = 12;
			queryMap [CommandResolver.ShowVector (31118)] = 12;
			queryMap [CommandResolver.ShowVector (40342)] = 13;
			queryMap [CommandResolver.ShowVector (31129)] = 13;
			queryMap [CommandResolver.ShowVector (40349)] = 14;
			queryMap [CommandResolver.ShowVector (31142)] = 14;
			queryMap [CommandResolver.ShowVector (40356)] = 15;
			queryMap [CommandResolver.ShowVector (31155)] = 15;
			queryMap [CommandResolver.ShowVector (40363)] = 16;
			queryMap [CommandResolver.ShowVector (31166)] = 16;
			queryMap [CommandResolver.ShowVector (40372)] = 17;
			queryMap [CommandResolver.ShowVector (31175)] = 17;
			queryMap [CommandResolver.ShowVector (40379)] = 18;
			queryMap [CommandResolver.ShowVector (31182)] = 18;
			queryMap [CommandResolver.ShowVector (40386)] = 19;
			queryMap [CommandResolver.ShowVector (31189)] = 19;
			queryMap [CommandResolver.ShowVector (40393)] = 20;
			queryMap [CommandResolver.ShowVector (31200)] = 20;
			queryMap [CommandResolver.ShowVector (40400)] = 21;
			queryMap [CommandResolver.ShowVector (31209)] = 21;
			queryMap [CommandResolver.ShowVector (40407)] = 22;
			queryMap [CommandResolver.ShowVector (31218)] = 22;
			queryMap [CommandResolver.ShowVector (40414)] = 23;
			queryMap [CommandResolver.ShowVector (31225)] = 23;
			queryMap [CommandResolver.ShowVector (40421)] = 24;
			queryMap [CommandResolver.ShowVector (31236)] = 24;
			queryMap [CommandResolver.ShowVector (40428)] = 25;
			queryMap [CommandResolver.ShowVector (31247)] = 25;
			queryMap [CommandResolver.ShowVector (40435)] = 26;
			queryMap [CommandResolver.ShowVector (31256)] = 26;
			queryMap [CommandResolver.ShowVector (40442)] = 27;
			queryMap [CommandResolver.ShowVector (31267)] = 27;
			queryMap [CommandResolver.ShowVector (40449)] = 28;
			queryMap [CommandResolver.ShowVector (31286)] = 28;
			queryMap [CommandResolver.ShowVector (40456)] = 29;
			queryMap [CommandResolver.ShowVector (31295)] = 29;
			queryMap [CommandResolver.ShowVector (40461)] = 30;
			queryMap [CommandResolver.ShowVector (31306)] = 30;
			queryMap [CommandResolver.ShowVector (40466)] = 31;
			queryMap [CommandResolver.ShowVector (31321)] = 31;
			queryMap [CommandResolver.ShowVector (40471)] = 32;
			queryMap [CommandResolver.ShowVector (31338)] = 32;
			queryMap [CommandResolver.ShowVector (40476)] = 33;
			queryMap [CommandResolver.ShowVector (31343)] = 33;
			queryMap [CommandResolver.ShowVector (40483)] = 34;
			queryMap [CommandResolver.ShowVector (31346)] = 34;
			queryMap [CommandResolver.ShowVector (40490)] = 35;
			queryMap [CommandResolver.ShowVector (31349)] = 35;
			queryMap [CommandResolver.ShowVector (40497)] = 36;
			queryMap [CommandResolver.ShowVector (31352)] = 36;
			queryMap [CommandResolver.ShowVector (40504)] = 37;
			queryMap [CommandResolver.ShowVector (31355)] = 37;
			queryMap [CommandResolver.ShowVector (40511)] = 38;
			queryMap [CommandResolver.ShowVector (31358)] = 38;
			queryMap [CommandResolver.ShowVector (40518)] = 39;
			queryMap [CommandResolver.ShowVector (31361)] = 39;
			queryMap [CommandResolver.ShowVector (40525)] = 40;
			queryMap [CommandResolver.ShowVector (166)] = 40;
			queryMap [CommandResolver.ShowVector (40532)] = 41;
			queryMap [CommandResolver.ShowVector (31364)] = 41;
			queryMap [CommandResolver.ShowVector (40539)] = 42;
			queryMap [CommandResolver.ShowVector (31367)] = 42;
			queryMap [CommandResolver.ShowVector (40546)] = 43;
			queryMap [CommandResolver.ShowVector (31370)] = 43;
			queryMap [CommandResolver.ShowVector (40553)] = 44;
			queryMap [CommandResolver.ShowVector (31373)] = 44;
			queryMap [CommandResolver.ShowVector (40560)] = 45;
			queryMap [CommandResolver.ShowVector (31376)] = 45;
			queryMap [CommandResolver.ShowVector (40567)] = 46;
			queryMap [CommandResolver.ShowVector (31379)] = 46;
			queryMap [CommandResolver.ShowVector (40574)] = 47;
			queryMap [CommandResolver.ShowVector (31382)] = 47;
			queryMap [CommandResolver.ShowVector (40581)] = 48;
			queryMap [CommandResolver.ShowVector (31385)] = 48;
			queryMap [CommandResolver.ShowVector (40588)] = 49;
			queryMap [CommandResolver.ShowVector (31388)] = 49;
			queryMap [CommandResolver.ShowVector (40595)] = 50;
			queryMap [CommandResolver.ShowVector (31391)] = 50;
			queryMap [CommandResolver.ShowVector (40602)] = 51;
			queryMap [CommandResolver.ShowVector (31394)] = 51;
			queryMap [CommandResolver.ShowVector (40609)] = 52;
			queryMap [CommandResolver.ShowVector (31397)] = 52;
			queryMap [CommandResolver.ShowVector (40616)] = 53;
			queryMap [CommandResolver.ShowVector (31400)] = 53;
			queryMap [CommandResolver.ShowVector (40623)] = 54;
			queryMap [CommandResolver.ShowVector (163)] = 54;
			queryMap [CommandResolver.ShowVector (40630)] = 55;
			queryMap [CommandResolver.ShowVector (31403)] = 55;
			queryMap [CommandResolver.ShowVector (40637)] = 56;
			queryMap [CommandResolver.ShowVector (31406)] = 56;
			queryMap [CommandResolver.ShowVector (40644)] = 57;
			queryMap [CommandResolver.ShowVector (31409)] = 57;
			queryMap [CommandResolver.ShowVector (40651)] = 58;
			queryMap [CommandResolver.ShowVector (31412)] = 58;
			queryMap [CommandResolver.ShowVector (40658)] = 59;
			queryMap [CommandResolver.ShowVector (31415)] = 59;
			queryMap [CommandResolver.ShowVector (40665)] = 60;
			queryMap [CommandResolver.ShowVector (31438)] = 60;
			queryMap [CommandResolver.ShowVector (40672)] = 61;
			queryMap [CommandResolver.ShowVector (31457)] = 61;
			queryMap [CommandResolver.ShowVector (40679)] = 62;
			queryMap [CommandResolver.ShowVector (31482)] = 62;
			queryMap [CommandResolver.ShowVector (40686)] = 63;
			queryMap [CommandResolver.ShowVector (31505)] = 63;
			queryMap [CommandResolver.ShowVector (40693)] = 64;
			queryMap [CommandResolver.ShowVector (32229)] = 64;
			queryMap [CommandResolver.ShowVector (40700)] = 65;
			queryMap [CommandResolver.ShowVector (31545)] = 65;
			queryMap [CommandResolver.ShowVector (40707)] = 66;
			queryMap [CommandResolver.ShowVector (31548)] = 66;
			queryMap [CommandResolver.ShowVector (40714)] = 67;
			queryMap [CommandResolver.ShowVector (31551)] = 67;
			queryMap [CommandResolver.ShowVector (40721)] = 68;
			queryMap [CommandResolver.ShowVector (31554)] = 68;
			queryMap [CommandResolver.ShowVector (40728)] = 69;
			queryMap [CommandResolver.ShowVector (31557)] = 69;
			queryMap [CommandResolver.ShowVector (40735)] = 70;
			queryMap [CommandResolver.ShowVector (31560)] = 70;
			queryMap [CommandResolver.ShowVector (40742)] = 71;
			queryMap [CommandResolver.ShowVector (31563)] = 71;
			queryMap [CommandResolver.ShowVector (40749)] = 72;
			queryMap [CommandResolver.ShowVector (31566)] = 72;
			queryMap [CommandResolver.ShowVector (40756)] = 73;
			queryMap [CommandResolver.ShowVector (31569)] = 73;
			queryMap [CommandResolver.ShowVector (40763)] = 74;
			queryMap [CommandResolver.ShowVector (31572)] = 74;
			queryMap [CommandResolver.ShowVector (40770)] = 75;
			queryMap [CommandResolver.ShowVector (31575)] = 75;
			queryMap [CommandResolver.ShowVector (40777)] = 76;
			queryMap [CommandResolver.ShowVector (31578)] = 76;
			queryMap [CommandResolver.ShowVector (40784)] = 77;
			queryMap [CommandResolver.ShowVector (31581)] = 77;
			queryMap [CommandResolver.ShowVector (40791)] = 78;
			queryMap [CommandResolver.ShowVector (31584)] = 78;
			queryMap [CommandResolver.ShowVector (40798)] = 79;
			queryMap [CommandResolver.ShowVector (31587)] = 79;
			queryMap [CommandResolver.ShowVector (40805)] = 80;
			queryMap [CommandResolver.ShowVector (31590)] = 80;
			queryMap [CommandResolver.ShowVector (40814)] = 81;
			queryMap [CommandResolver.ShowVector (31593)] = 81;
			queryMap [CommandResolver.ShowVector (40821)] = 82;
			queryMap [CommandResolver.ShowVector (31596)] = 82;
			queryMap [CommandResolver.ShowVector (40830)] = 83;
			queryMap [CommandResolver.ShowVector (31599)] = 83;
			queryMap [CommandResolver.ShowVector (40837)] = 84;
			queryMap [CommandResolver.ShowVector (31602)] = 84;
			queryMap [CommandResolver.ShowVector (40844)] = 85;
			queryMap [CommandResolver.ShowVector (31605)] = 85;
			queryMap [CommandResolver.ShowVector (40851)] = 86;
			queryMap [CommandResolver.ShowVector (31608)] = 86;
			queryMap [CommandResolver.ShowVector (40858)] = 87;
			queryMap [CommandResolver.ShowVector (31611)] = 87;
			queryMap [CommandResolver.ShowVector (40865)] = 88;
			queryMap [CommandResolver.ShowVector (31614)] = 88;
			queryMap [CommandResolver.ShowVector (40872)] = 89;
			queryMap [CommandResolver.ShowVector (31617)] = 89;
			queryMap [CommandResolver.ShowVector (40879)] = 90;
			queryMap [CommandResolver.ShowVector (31620)] = 90;
			queryMap [CommandResolver.ShowVector (40886)] = 91;
			queryMap [CommandResolver.ShowVector (31623)] = 91;
			queryMap [CommandResolver.ShowVector (40893)] = 92;
			queryMap [CommandResolver.ShowVector (31642)] = 92;
			queryMap [CommandResolver.ShowVector (40900)] = 93;
			queryMap [CommandResolver.ShowVector (31649)] = 93;
			queryMap [CommandResolver.ShowVector (40907)] = 94;
			queryMap [CommandResolver.ShowVector (31670)] = 94;
			// Value 95 gets a single key here, from argument 32041. That same argument is reused
			// further down with 97, 109, 111, 112, 117 and 125. Each later assignment overwrites
			// the one before if the key repeats, so after the whole method the entry holds 125.
			queryMap [CommandResolver.ShowVector (32041)] = 95;
			queryMap [CommandResolver.ShowVector (40916)] = 96;
			queryMap [CommandResolver.ShowVector (38015)] = 96;
			queryMap [CommandResolver.ShowVector (40923)] = 97;
			queryMap [CommandResolver.ShowVector (32041)] = 97;
			queryMap [CommandResolver.ShowVector (40930)] = 98;
			queryMap [CommandResolver.ShowVector (32054)] = 98;
			queryMap [CommandResolver.ShowVector (40937)] = 99;
			queryMap [CommandResolver.ShowVector (31762)] = 99;
			queryMap [CommandResolver.ShowVector (40944)] = 100;
			queryMap [CommandResolver.ShowVector (32083)] = 100;
			queryMap [CommandResolver.ShowVector (40951)] = 101;
			queryMap [CommandResolver.ShowVector (32164)] = 101;
			queryMap [CommandResolver.ShowVector (40958)] = 102;
			queryMap [CommandResolver.ShowVector (31961)] = 102;
			queryMap [CommandResolver.ShowVector (40967)] = 103;
			queryMap [CommandResolver.ShowVector (31974)] = 103;
			queryMap [CommandResolver.ShowVector (40974)] = 104;
			queryMap [CommandResolver.ShowVector (32251)] = 104;
			queryMap [CommandResolver.ShowVector (40983)] = 105;
			queryMap [CommandResolver.ShowVector (32181)] = 105;
			queryMap [CommandResolver.ShowVector (40990)] = 106;
			queryMap [CommandResolver.ShowVector (33275)] = 106;
			queryMap [CommandResolver.ShowVector (40997)] = 107;
			queryMap [CommandResolver.ShowVector (31882)] = 107;
			queryMap [CommandResolver.ShowVector (41004)] = 108;
			queryMap [CommandResolver.ShowVector (32483)] = 108;
			queryMap [CommandResolver.ShowVector (41011)] = 109;
			queryMap [CommandResolver.ShowVector (32041)] = 109;
			// Values 110 through 127 each get only one key, with no paired high-range argument.
			// Several of these lines pass 32041 again, which only rewrites that one entry.
			queryMap [CommandResolver.ShowVector (33388)] = 110;
			queryMap [CommandResolver.ShowVector (32041)] = 111;
			queryMap [CommandResolver.ShowVector (32041)] = 112;
			queryMap [CommandResolver.ShowVector (31526)] = 113;
			queryMap [CommandResolver.ShowVector (31031)] = 114;
			queryMap [CommandResolver.ShowVector (31830)] = 115;
			queryMap [CommandResolver.ShowVector (32108)] = 116;
			queryMap [CommandResolver.ShowVector (32041)] = 117;
			queryMap [CommandResolver.ShowVector (31948)] = 118;
			queryMap [CommandResolver.ShowVector (32416)] = 119;
			queryMap [CommandResolver.ShowVector (32272)] = 120;
			queryMap [CommandResolver.ShowVector (32636)] = 121;
			queryMap [CommandResolver.ShowVector (33740)] = 122;
			queryMap [CommandResolver.ShowVector (31909)] = 123;
			queryMap [CommandResolver.ShowVector (32561)] = 124;
			queryMap [CommandResolver.ShowVector (32041)] = 125;
			queryMap [CommandResolver.ShowVector (33853)] = 126;
			queryMap [CommandResolver.ShowVector (33369)] = 127;
			// Two keys per value resume here and run up to 221. No line in this method assigns
			// 128, so a lookup never yields that integer from this table.
			queryMap [CommandResolver.ShowVector (41018)] = 129;
			queryMap [CommandResolver.ShowVector (31691)] = 129;
			queryMap [CommandResolver.ShowVector (41027)] = 130;
			queryMap [CommandResolver.ShowVector (31712)] = 130;
			queryMap [CommandResolver.ShowVector (41036)] = 131;
			queryMap [CommandResolver.ShowVector (31721)] = 131;
			queryMap [CommandResolver.ShowVector (41045)] = 132;
			queryMap [CommandResolver.ShowVector (31790)] = 132;
			queryMap [CommandResolver.ShowVector (41054)] = 133;
			queryMap [CommandResolver.ShowVector (31755)] = 133;
			queryMap [CommandResolver.ShowVector (41063)] = 134;
			queryMap [CommandResolver.ShowVector (32741)] = 134;
			queryMap [CommandResolver.ShowVector (41072)] = 135;
			queryMap [CommandResolver.ShowVector (31775)] = 135;
			queryMap [CommandResolver.ShowVector (41081)] = 136;
			queryMap [CommandResolver.ShowVector (32326)] = 136;
			queryMap [CommandResolver.ShowVector (41090)] = 137;
			queryMap [CommandResolver.ShowVector (32917)] = 137;
			queryMap [CommandResolver.ShowVector (41099)] = 138;
			queryMap [CommandResolver.ShowVector (32434)] = 138;
			queryMap [CommandResolver.ShowVector (41108)] = 139;
			queryMap [CommandResolver.ShowVector (31855)] = 139;
			queryMap [CommandResolver.ShowVector (41117)] = 140;
			queryMap [CommandResolver.ShowVector (32610)] = 140;
			queryMap [CommandResolver.ShowVector (41126)] = 141;
			queryMap [CommandResolver.ShowVector (31129)] = 141;
			queryMap [CommandResolver.ShowVector (41135)] = 142;
			queryMap [CommandResolver.ShowVector (32834)] = 142;
			queryMap [CommandResolver.ShowVector (41144)] = 143;
			queryMap [CommandResolver.ShowVector (32283)] = 143;
			queryMap [CommandResolver.ShowVector (41153)] = 144;
			queryMap [CommandResolver.ShowVector (32760)] = 144;
			queryMap [CommandResolver.ShowVector (41162)] = 145;
			queryMap [CommandResolver.ShowVector (32677)] = 145;
			queryMap [CommandResolver.ShowVector (41171)] = 146;
			queryMap [CommandResolver.ShowVector (32811)] = 146;
			queryMap [CommandResolver.ShowVector (41180)] = 147;
			queryMap [CommandResolver.ShowVector (32890)] = 147;
			queryMap [CommandResolver.ShowVector (41189)] = 148;
			queryMap [CommandResolver.ShowVector (32240)] = 148;
			queryMap [CommandResolver.ShowVector (41198)] = 149;
			queryMap [CommandResolver.ShowVector (32631)] = 149;
			queryMap [CommandResolver.ShowVector (41207)] = 150;
			queryMap [CommandResolver.ShowVector (32022)] = 150;
			queryMap [CommandResolver.ShowVector (41216)] = 151;
			queryMap [CommandResolver.ShowVector (31993)] = 151;
			queryMap [CommandResolver.ShowVector (41225)] = 152;
			queryMap [CommandResolver.ShowVector (32352)] = 152;
			queryMap [CommandResolver.ShowVector (41234)] = 153;
			queryMap [CommandResolver.ShowVector (32587)] = 153;
			queryMap [CommandResolver.ShowVector (41243)] = 154;
			queryMap [CommandResolver.ShowVector (32488)] = 154;
			queryMap [CommandResolver.ShowVector (41252)] = 155;
			queryMap [CommandResolver.ShowVector (32135)] = 155;
			queryMap [CommandResolver.ShowVector (41261)] = 156;
			queryMap [CommandResolver.ShowVector (32707)] = 156;
			queryMap [CommandResolver.ShowVector (41270)] = 157;
			queryMap [CommandResolver.ShowVector (32662)] = 157;
			queryMap [CommandResolver.ShowVector (41279)] = 158;
			queryMap [CommandResolver.ShowVector (32784)] = 158;
			queryMap [CommandResolver.ShowVector (41288)] = 159;
			queryMap [CommandResolver.ShowVector (32204)] = 159;
			queryMap [CommandResolver.ShowVector (41297)] = 160;
			queryMap [CommandResolver.ShowVector (32991)] = 160;
			queryMap [CommandResolver.ShowVector (41315)] = 161;
			queryMap [CommandResolver.ShowVector (32949)] = 161;
			queryMap [CommandResolver.ShowVector (41324)] = 162;
			queryMap [CommandResolver.ShowVector (33015)] = 162;
			queryMap [CommandResolver.ShowVector (41333)] = 163;
			queryMap [CommandResolver.ShowVector (32972)] = 163;
			queryMap [CommandResolver.ShowVector (41342)] = 164;
			queryMap [CommandResolver.ShowVector (33004)] = 164;
			queryMap [CommandResolver.ShowVector (41351)] = 165;
			queryMap [CommandResolver.ShowVector (32429)] = 165;
			queryMap [CommandResolver.ShowVector (41360)] = 166;
			queryMap [CommandResolver.ShowVector (33028)] = 166;
			queryMap [CommandResolver.ShowVector (41369)] = 167;
			queryMap [CommandResolver.ShowVector (33100)] = 167;
			queryMap [CommandResolver.ShowVector (41378)] = 168;
			queryMap [CommandResolver.ShowVector (33045)] = 168;
			queryMap [CommandResolver.ShowVector (41387)] = 169;
			queryMap [CommandResolver.ShowVector (33058)] = 169;
			queryMap [CommandResolver.ShowVector (41396)] = 170;
			queryMap [CommandResolver.ShowVector (33081)] = 170;
			queryMap [CommandResolver.ShowVector (41405)] = 171;
			queryMap [CommandResolver.ShowVector (33168)] = 171;
			queryMap [CommandResolver.ShowVector (41414)] = 172;
			queryMap [CommandResolver.ShowVector (33113)] = 172;
			queryMap [CommandResolver.ShowVector (41423)] = 173;
			queryMap [CommandResolver.ShowVector (33126)] = 173;
			queryMap [CommandResolver.ShowVector (41432)] = 174;
			queryMap [CommandResolver.ShowVector (33149)] = 174;
			queryMap [CommandResolver.ShowVector (41441)] = 175;
			queryMap [CommandResolver.ShowVector (32655)] = 175;
			queryMap [CommandResolver.ShowVector (41450)] = 176;
			queryMap [CommandResolver.ShowVector (33181)] = 176;
			queryMap [CommandResolver.ShowVector (41459)] = 177;
			queryMap [CommandResolver.ShowVector (33249)] = 177;
			queryMap [CommandResolver.ShowVector (41468)] = 178;
			queryMap [CommandResolver.ShowVector (33194)] = 178;
			queryMap [CommandResolver.ShowVector (41477)] = 179;
			queryMap [CommandResolver.ShowVector (33207)] = 179;
			queryMap [CommandResolver.ShowVector (41486)] = 180;
			queryMap [CommandResolver.ShowVector (33262)] = 180;
			queryMap [CommandResolver.ShowVector (41495)] = 181;
			queryMap [CommandResolver.ShowVector (33230)] = 181;
			queryMap [CommandResolver.ShowVector (41504)] = 182;
			queryMap [CommandResolver.ShowVector (32873)] = 182;
			queryMap [CommandResolver.ShowVector (41513)] = 183;
			queryMap [CommandResolver.ShowVector (32470)] = 183;
			queryMap [CommandResolver.ShowVector (41522)] = 184;
			queryMap [CommandResolver.ShowVector (33343)] = 184;
			queryMap [CommandResolver.ShowVector (41531)] = 185;
			queryMap [CommandResolver.ShowVector (33288)] = 185;
			queryMap [CommandResolver.ShowVector (41540)] = 186;
			queryMap [CommandResolver.ShowVector (33301)] = 186;
			queryMap [CommandResolver.ShowVector (41549)] = 187;
			queryMap [CommandResolver.ShowVector (33324)] = 187;
			queryMap [CommandResolver.ShowVector (41558)] = 188;
			queryMap [CommandResolver.ShowVector (33356)] = 188;
			queryMap [CommandResolver.ShowVector (41567)] = 189;
			queryMap [CommandResolver.ShowVector (32696)] = 189;
			queryMap [CommandResolver.ShowVector (41576)] = 190;
			queryMap [CommandResolver.ShowVector (32566)] = 190;
			queryMap [CommandResolver.ShowVector (41585)] = 191;
			queryMap [CommandResolver.ShowVector (33456)] = 191;
			queryMap [CommandResolver.ShowVector (41594)] = 192;
			queryMap [CommandResolver.ShowVector (33401)] = 192;
			queryMap [CommandResolver.ShowVector (41603)] = 193;
			queryMap [CommandResolver.ShowVector (33414)] = 193;
			queryMap [CommandResolver.ShowVector (41612)] = 194;
			queryMap [CommandResolver.ShowVector (33480)] = 194;
			queryMap [CommandResolver.ShowVector (41621)] = 195;
			queryMap [CommandResolver.ShowVector (33437)] = 195;
			queryMap [CommandResolver.ShowVector (41630)] = 196;
			queryMap [CommandResolver.ShowVector (33469)] = 196;
			queryMap [CommandResolver.ShowVector (41639)] = 197;
			queryMap [CommandResolver.ShowVector (32513)] = 197;
			queryMap [CommandResolver.ShowVector (41648)] = 198;
			queryMap [CommandResolver.ShowVector (33493)] = 198;
			queryMap [CommandResolver.ShowVector (41657)] = 199;
			queryMap [CommandResolver.ShowVector (33565)] = 199;
			queryMap [CommandResolver.ShowVector (41666)] = 200;
			queryMap [CommandResolver.ShowVector (33510)] = 200;
			queryMap [CommandResolver.ShowVector (41675)] = 201;
			queryMap [CommandResolver.ShowVector (33523)] = 201;
			queryMap [CommandResolver.ShowVector (41684)] = 202;
			queryMap [CommandResolver.ShowVector (33546)] = 202;
			queryMap [CommandResolver.ShowVector (41693)] = 203;
			queryMap [CommandResolver.ShowVector (33633)] = 203;
			queryMap [CommandResolver.ShowVector (41702)] = 204;
			queryMap [CommandResolver.ShowVector (33578)] = 204;
			queryMap [CommandResolver.ShowVector (41711)] = 205;
			queryMap [CommandResolver.ShowVector (33591)] = 205;
			queryMap [CommandResolver.ShowVector (41720)] = 206;
			queryMap [CommandResolver.ShowVector (33614)] = 206;
			queryMap [CommandResolver.ShowVector (32866)] = 207;
			queryMap [CommandResolver.ShowVector (41729)] = 208;
			queryMap [CommandResolver.ShowVector (33646)] = 208;
			queryMap [CommandResolver.ShowVector (41738)] = 209;
			queryMap [CommandResolver.ShowVector (33714)] = 209;
			queryMap [CommandResolver.ShowVector (41747)] = 210;
			queryMap [CommandResolver.ShowVector (33659)] = 210;
			queryMap [CommandResolver.ShowVector (41756)] = 211;
			queryMap [CommandResolver.ShowVector (33672)] = 211;
			queryMap [CommandResolver.ShowVector (41765)] = 212;
			queryMap [CommandResolver.ShowVector (33727)] = 212;
			queryMap [CommandResolver.ShowVector (41774)] = 213;
			queryMap [CommandResolver.ShowVector (33695)] = 213;
			queryMap [CommandResolver.ShowVector (41783)] = 214;
			queryMap [CommandResolver.ShowVector (32728)] = 214;
			queryMap [CommandResolver.ShowVector (41792)] = 215;
			queryMap [CommandResolver.ShowVector (32548)] = 215;
			queryMap [CommandResolver.ShowVector (41801)] = 216;
			queryMap [CommandResolver.ShowVector (33808)] = 216;
			queryMap [CommandResolver.ShowVector (41810)] = 217;
			queryMap [CommandResolver.ShowVector (33753)] = 217;
			queryMap [CommandResolver.ShowVector (41819)] = 218;
			queryMap [CommandResolver.ShowVector (33766)] = 218;
			queryMap [CommandResolver.ShowVector (41828)] = 219;
			queryMap [CommandResolver.ShowVector (33789)] = 219;
			queryMap [CommandResolver.ShowVector (41837)] = 220;
			queryMap [CommandResolver.ShowVector (33821)] = 220;
			queryMap [CommandResolver.ShowVector (41846)] = 221;
			queryMap [CommandResolver.ShowVector (32773)] = 221;
			// The last and highest value, 222, gets a single key. After this line the table is
			// complete, and no other method shown here adds to it.
			queryMap [CommandResolver.ShowVector (33834)] = 222;
        }
    }


    /// <summary>
    /// Converts one glyph code into a GlyphDefinition, using the helper passed at construction to
    /// fetch its byte program and scale factor. It keeps no state besides that reference, so the
    /// same instance can be reused for any number of codes.
    /// </summary>
    internal class VectorDictionary
    {
        /// <summary>
        /// The helper that supplies byte programs through TogglePackage and the divisor FreeStream.
        /// It is set once in the constructor and never reassigned.
        /// </summary>
        private AssistantHelper previousMessage;


        /// <summary>
        /// Stores the helper reference with no null check. A null argument only fails later, when
        /// ShowVector is called with a code below 256 and dereferences it.
        /// </summary>
        internal VectorDictionary (AssistantHelper previousMessage)
        {
            this.previousMessage = previousMessage;
        }

        /// <summary>
        /// Here the int parameter previousMessage is the glyph code, while this.previousMessage is
        /// the helper field. Keep the this. prefix when editing, because dropping it silently
        /// refers to the integer. A GlyphDefinition is always returned, never null. It holds one
        /// entry when a program was found, and none for codes of 256 and above or for a missing or
        /// empty program.
        /// </summary>
        internal GlyphDefinition ShowVector (int previousMessage, ExtensibleGraphicPath firstColor)
        {
            GlyphDefinition definition = new GlyphDefinition ();

            // Codes of 256 and above return the empty definition before the helper or the path is
            // touched. Nothing is drawn and firstColor is left unchanged. Negative codes are not
            // caught here and go on to TogglePackage.
            if (previousMessage >= 256)
            {
                return definition;
            }

            // Fetches the byte program for this code. How the helper finds or caches it is up to
            // TogglePackage.
            byte[] req = this.previousMessage.TogglePackage (previousMessage);

            // Both null and a zero-length array skip all path calls. The definition is then
            // returned empty, just as for an out-of-range code.
            if (req != null && req.Length != 0)
            {
                // The replay is bracketed by EditMethod before and AddMethod after. The matrix and
                // RegisterWindow come only after AddMethod, so keep new drawing steps inside the
                // bracket.
                firstColor.EditMethod ();
                // Appends the program's move, line, curve and close commands to firstColor in the
                // order they appear in the buffer. An unknown byte stops it early, but execution
                // still continues to AddMethod.
                this.AttachNode (req, firstColor);
                firstColor.AddMethod ();

                // Builds an affine matrix in PDF order (a, b, c, d, e, f) with a and d both
                // 1/FreeStream and no skew or offset. With FreeStream 1000, a program coordinate
                // of 500 becomes 0.5 and −200 becomes −0.2 under this matrix. The literal 1.0
                // forces floating-point division, so a FreeStream of 0 gives infinity here rather
                // than an exception.
                PdfMatrix commandObj = new PdfMatrix (1.0 / this.previousMessage.FreeStream, 0.0, 0.0, 1.0 / this.previousMessage.FreeStream, 0.0, 0.0);

                // Attaches the scaling to the path after its commands are complete. The raw
                // coordinates from the program stay in program units until this matrix applies.
                firstColor.AddConnection (commandObj);

                // Stores whatever RegisterWindow returns as the definition's only entry, since
                // this line runs at most once per call.
                definition.ShowVector.Add (firstColor.RegisterWindow ());
            }

            return definition;
        }

        /// <summary>
        /// Walks the buffer as a sequence of commands, each starting with one opcode byte followed
        /// by fixed-size operands. Each coordinate is two bytes, high byte first, read as a signed
        /// 16-bit value. i always points at the next opcode, and each case advances it past its own
        /// operands.
        /// </summary>
        private void AttachNode (byte[] previousMessage, ExtensibleGraphicPath firstColor)
        {
            int i = 0;

            // The loop ends when i reaches the buffer length, or earlier through the default case.
            // An empty buffer never enters the loop, though ShowVector already filters that case
            // out.
            while (i < previousMessage.Length)
            {
                // Dispatches on the opcode byte. Only 109, 108, 99 and 104 are recognised, and
                // they differ only in operand count and in which path method receives the values.
                switch (previousMessage [i])
                {
                    case 109:
                        {
                            // The high byte is multiplied by 256 and the low byte added, then the
                            // int is cast to short to restore the sign. For example, bytes 0xFF
                            // 0x38 give 255*256+56 = 65336, which the cast turns into −200. Bytes
                            // 0x01 0xF4 give 500 unchanged.
                            double x = (short)(previousMessage[i + 1] * 256 + previousMessage[i + 2]);
                            double y = (short)(previousMessage[i + 3] * 256 + previousMessage[i + 4]);

                            // Opcode 109 passes one point to DisconnectDialog. The point is in
                            // program units, because the 1/FreeStream matrix is attached only
                            // after the replay.
                            firstColor.DisconnectDialog (x, y);
                            // Skips the opcode plus four operand bytes. If fewer than four bytes
                            // follow the opcode, the reads above index past the array and throw
                            // IndexOutOfRangeException before this line.
                            i += 5;
                            break;
                        }
                    // Opcode 108 uses the same five-byte layout as 109, but hands its point to
                    // RebuildContext instead.
                    case 108:
                        {
                            double x = (short)(previousMessage[i + 1] * 256 + previousMessage[i + 2]);
                            double y = (short)(previousMessage[i + 3] * 256 + previousMessage[i + 4]);

                            firstColor.RebuildContext (x, y);
                            i += 5;
                            break;
                        }
                    // Opcode 99 carries three points in twelve bytes, decoded in the order x1, y1,
                    // x2, y2, x3, y3. For example, operands 00 0A 00 14 00 1E 00 28 00 32 00 3C
                    // give (10, 20), (30, 40), (50, 60).
                    case 99:
                        {
                            double x1 = (short)(previousMessage[i + 1] * 256 + previousMessage[i + 2]);
                            double y1 = (short)(previousMessage[i + 3] * 256 + previousMessage[i + 4]);
                            double x2 = (short)(previousMessage[i + 5] * 256 + previousMessage[i + 6]);
                            double y2 = (short)(previousMessage[i + 7] * 256 + previousMessage[i + 8]);
                            double x3 = (short)(previousMessage[i + 9] * 256 + previousMessage[i + 10]);
                            double y3 = (short)(previousMessage[i + 11] * 256 + previousMessage[i + 12]);

                            // All six values are passed in the order they were read. Reordering
                            // either the reads or the arguments changes which point lands in which
                            // slot of TestIcon.
                            firstColor.TestIcon (x1, y1, x2, y2, x3, y3);
                            // Thirteen is the opcode byte plus six two-byte values. A buffer that
                            // ends inside these operands throws on the read, as with the five-byte
                            // commands.
                            i += 13;
                            break;
                        }
                    // Opcode 104 has no operands and only calls SearchClient. It can appear
                    // anywhere, including several times in one program.
                    case 104:
                        {
                            firstColor.SearchClient ();
                            // Advances past the single opcode byte, so a trailing 104 as the last
                            // byte ends the loop normally.
                            i += 1;
                            break;
                        }
                    // Any other byte ends parsing silently, with no exception. Commands already
                    // sent to firstColor stay on the path, and ShowVector still runs AddMethod,
                    // the matrix and RegisterWindow on that partial result.
                    default:
                        return;
                }
            }
        }
    }
}
