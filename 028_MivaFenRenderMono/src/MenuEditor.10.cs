/*
 * Builds a lookup table that maps strings, each returned by ServerEventArgs.ShowConfig for an
 * integer argument, to the indexes 0 through 222 in the order they are listed. ConnectDockingPane
 * does all the work. It puts a new dictionary in the fontHeader field and fills it with 223
 * indexer assignments, so the map is complete only after the method has run. Code that reads
 * fontHeader depends on that call happening first, and on its key strings matching what ShowConfig
 * returns for the listed arguments. Some arguments are listed more than once, which decides the
 * index such a key ends up holding.
 */
namespace MivaFen.Render.Mono
{
	partial class MenuEditor: ToolbarProvider
	{
		/// <summary>
		/// Static, with no parameters and no return value; its whole effect is on the shared
		/// fontHeader field. Calling it again throws the earlier map away and builds a new one from
		/// scratch.
		/// </summary>
		static void ConnectDockingPane()
		{
			// The new instance uses the default string comparer, which is ordinal and
			// case-sensitive. The field holds this empty dictionary from this line on, so a lookup
			// made before the method returns can miss keys that are only added further down.
			fontHeader = new System.Collections.Generic.Dictionary<string, int>();
			// Each line uses the indexer setter rather than Add. An absent key is inserted, and a
			// key already present has its value replaced instead of raising ArgumentException. A
			// null string from ShowConfig would make the assignment throw ArgumentNullException.
			// Example: after the method runs, fontHeader[ServerEventArgs.ShowConfig(29100)] yields
			// 0, provided ShowConfig returns the same string at lookup time.
			fontHeader[ServerEventArgs.ShowConfig(29100)] = 0;
			fontHeader[ServerEventArgs.ShowConfig(29111)] = 1;
			fontHeader[ServerEventArgs.ShowConfig(29124)] = 2;
			fontHeader[ServerEventArgs.ShowConfig(29141)] = 3;
			fontHeader[ServerEventArgs.ShowConfig(29162)] = 4;
			fontHeader[ServerEventArgs.ShowConfig(29175)] = 5;
			fontHeader[ServerEventArgs.ShowConfig(29190)] = 6;
			fontHeader[ServerEventArgs.ShowConfig(29991)] = 7;
			fontHeader[ServerEventArgs.ShowConfig(29230)] = 8;
			fontHeader[ServerEventArgs.ShowConfig(29249)] = 9;
			fontHeader[ServerEventArgs.ShowConfig(29270)] = 10;
			fontHeader[ServerEventArgs.ShowConfig(29287)] = 11;
			fontHeader[ServerEventArgs.ShowConfig(29296)] = 12;
			fontHeader[ServerEventArgs.ShowConfig(29307)] = 13;
			fontHeader[ServerEventArgs.ShowConfig(29320)] = 14;
			fontHeader[ServerEventArgs.ShowConfig(29333)] = 15;
			fontHeader[ServerEventArgs.ShowConfig(29344)] = 16;
			fontHeader[ServerEventArgs.ShowConfig(29353)] = 17;
			fontHeader[ServerEventArgs.ShowConfig(29360)] = 18;
			fontHeader[ServerEventArgs.ShowConfig(29367)] = 19;
			fontHeader[ServerEventArgs.ShowConfig(29378)] = 20;
			fontHeader[ServerEventArgs.ShowConfig(29387)] = 21;
			fontHeader[ServerEventArgs.ShowConfig(29396)] = 22;
			fontHeader[ServerEventArgs.ShowConfig(29403)] = 23;
			fontHeader[ServerEventArgs.ShowConfig(29414)] = 24;
			fontHeader[ServerEventArgs.ShowConfig(29425)] = 25;
			fontHeader[ServerEventArgs.ShowConfig(29434)] = 26;
			fontHeader[ServerEventArgs.ShowConfig(29445)] = 27;
			fontHeader[ServerEventArgs.ShowConfig(29464)] = 28;
			fontHeader[ServerEventArgs.ShowConfig(29473)] = 29;
			fontHeader[ServerEventArgs.ShowConfig(29484)] = 30;
			fontHeader[ServerEventArgs.ShowConfig(29499)] = 31;
			fontHeader[ServerEventArgs.ShowConfig(29516)] = 32;
			fontHeader[ServerEventArgs.ShowConfig(29521)] = 33;
			fontHeader[ServerEventArgs.ShowConfig(29524)] = 34;
			fontHeader[ServerEventArgs.ShowConfig(29527)] = 35;
			fontHeader[ServerEventArgs.ShowConfig(29530)] = 36;
			fontHeader[ServerEventArgs.ShowConfig(29533)] = 37;
			fontHeader[ServerEventArgs.ShowConfig(29536)] = 38;
			fontHeader[ServerEventArgs.ShowConfig(29539)] = 39;
			fontHeader[ServerEventArgs.ShowConfig(29542)] = 40;
			fontHeader[ServerEventArgs.ShowConfig(29545)] = 41;
			fontHeader[ServerEventArgs.ShowConfig(29548)] = 42;
			fontHeader[ServerEventArgs.ShowConfig(29551)] = 43;
			fontHeader[ServerEventArgs.ShowConfig(29554)] = 44;
			fontHeader[ServerEventArgs.ShowConfig(29557)] = 45;
			fontHeader[ServerEventArgs.ShowConfig(29560)] = 46;
			fontHeader[ServerEventArgs.ShowConfig(29563)] = 47;
			fontHeader[ServerEventArgs.ShowConfig(29566)] = 48;
			fontHeader[ServerEventArgs.ShowConfig(29569)] = 49;
			fontHeader[ServerEventArgs.ShowConfig(29572)] = 50;
			fontHeader[ServerEventArgs.ShowConfig(29575)] = 51;
			fontHeader[ServerEventArgs.ShowConfig(29578)] = 52;
			fontHeader[ServerEventArgs.ShowConfig(29581)] = 53;
			fontHeader[ServerEventArgs.ShowConfig(29584)] = 54;
			fontHeader[ServerEventArgs.ShowConfig(29587)] = 55;
			fontHeader[ServerEventArgs.ShowConfig(29590)] = 56;
			fontHeader[ServerEventArgs.ShowConfig(29593)] = 57;
			fontHeader[ServerEventArgs.ShowConfig(29596)] = 58;
			fontHeader[ServerEventArgs.ShowConfig(29599)] = 59;
			fontHeader[ServerEventArgs.ShowConfig(29622)] = 60;
			fontHeader[ServerEventArgs.ShowConfig(29641)] = 61;
			fontHeader[ServerEventArgs.ShowConfig(29666)] = 62;
			fontHeader[ServerEventArgs.ShowConfig(29689)] = 63;
			fontHeader[ServerEventArgs.ShowConfig(30413)] = 64;
			fontHeader[ServerEventArgs.ShowConfig(29729)] = 65;
			fontHeader[ServerEventArgs.ShowConfig(29732)] = 66;
			fontHeader[ServerEventArgs.ShowConfig(29735)] = 67;
			fontHeader[ServerEventArgs.ShowConfig(29738)] = 68;
			fontHeader[ServerEventArgs.ShowConfig(29741)] = 69;
			fontHeader[ServerEventArgs.ShowConfig(29744)] = 70;
			fontHeader[ServerEventArgs.ShowConfig(29747)] = 71;
			fontHeader[ServerEventArgs.ShowConfig(29750)] = 72;
			fontHeader[ServerEventArgs.ShowConfig(29753)] = 73;
			fontHeader[ServerEventArgs.ShowConfig(29756)] = 74;
			fontHeader[ServerEventArgs.ShowConfig(29759)] = 75;
			fontHeader[ServerEventArgs.ShowConfig(29762)] = 76;
			fontHeader[ServerEventArgs.ShowConfig(29765)] = 77;
			fontHeader[ServerEventArgs.ShowConfig(29768)] = 78;
			fontHeader[ServerEventArgs.ShowConfig(29771)] = 79;
			fontHeader[ServerEventArgs.ShowConfig(29774)] = 80;
			fontHeader[ServerEventArgs.ShowConfig(29777)] = 81;
			fontHeader[ServerEventArgs.ShowConfig(29780)] = 82;
			fontHeader[ServerEventArgs.ShowConfig(29783)] = 83;
			fontHeader[ServerEventArgs.ShowConfig(29786)] = 84;
			fontHeader[ServerEventArgs.ShowConfig(29789)] = 85;
			fontHeader[ServerEventArgs.ShowConfig(29792)] = 86;
			fontHeader[ServerEventArgs.ShowConfig(29795)] = 87;
			fontHeader[ServerEventArgs.ShowConfig(29798)] = 88;
			fontHeader[ServerEventArgs.ShowConfig(29801)] = 89;
			fontHeader[ServerEventArgs.ShowConfig(29804)] = 90;
			fontHeader[ServerEventArgs.ShowConfig(29807)] = 91;
			fontHeader[ServerEventArgs.ShowConfig(29826)] = 92;
			fontHeader[ServerEventArgs.ShowConfig(29833)] = 93;
			fontHeader[ServerEventArgs.ShowConfig(29854)] = 94;
			// This is the first of seven assignments with argument 30225; the others carry 97,
			// 109, 111, 112, 117 and 125. If ShowConfig yields the same string each time, every
			// later assignment overwrites the one before it, and the key ends up holding 125. In
			// that case no key maps to 95, 97, 109, 111, 112 or 117.
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 95;
			fontHeader[ServerEventArgs.ShowConfig(36199)] = 96;
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 97;
			fontHeader[ServerEventArgs.ShowConfig(30238)] = 98;
			fontHeader[ServerEventArgs.ShowConfig(29946)] = 99;
			fontHeader[ServerEventArgs.ShowConfig(30267)] = 100;
			fontHeader[ServerEventArgs.ShowConfig(30348)] = 101;
			fontHeader[ServerEventArgs.ShowConfig(30145)] = 102;
			fontHeader[ServerEventArgs.ShowConfig(30158)] = 103;
			fontHeader[ServerEventArgs.ShowConfig(30435)] = 104;
			fontHeader[ServerEventArgs.ShowConfig(30365)] = 105;
			fontHeader[ServerEventArgs.ShowConfig(31459)] = 106;
			fontHeader[ServerEventArgs.ShowConfig(30066)] = 107;
			fontHeader[ServerEventArgs.ShowConfig(30667)] = 108;
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 109;
			fontHeader[ServerEventArgs.ShowConfig(31572)] = 110;
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 111;
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 112;
			fontHeader[ServerEventArgs.ShowConfig(29710)] = 113;
			// Indexes follow listing order, not argument order. 29209 falls between 29190 (index
			// 6) and 29230 (index 8), yet it receives 114, so an index cannot be worked out from
			// its argument.
			fontHeader[ServerEventArgs.ShowConfig(29209)] = 114;
			fontHeader[ServerEventArgs.ShowConfig(30014)] = 115;
			fontHeader[ServerEventArgs.ShowConfig(30292)] = 116;
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 117;
			fontHeader[ServerEventArgs.ShowConfig(30132)] = 118;
			fontHeader[ServerEventArgs.ShowConfig(30600)] = 119;
			fontHeader[ServerEventArgs.ShowConfig(30456)] = 120;
			fontHeader[ServerEventArgs.ShowConfig(30820)] = 121;
			fontHeader[ServerEventArgs.ShowConfig(31924)] = 122;
			fontHeader[ServerEventArgs.ShowConfig(30093)] = 123;
			fontHeader[ServerEventArgs.ShowConfig(30745)] = 124;
			fontHeader[ServerEventArgs.ShowConfig(30225)] = 125;
			fontHeader[ServerEventArgs.ShowConfig(32037)] = 126;
			fontHeader[ServerEventArgs.ShowConfig(31553)] = 127;
			fontHeader[ServerEventArgs.ShowConfig(29875)] = 128;
			fontHeader[ServerEventArgs.ShowConfig(29896)] = 129;
			fontHeader[ServerEventArgs.ShowConfig(29905)] = 130;
			fontHeader[ServerEventArgs.ShowConfig(29974)] = 131;
			fontHeader[ServerEventArgs.ShowConfig(29939)] = 132;
			fontHeader[ServerEventArgs.ShowConfig(30925)] = 133;
			fontHeader[ServerEventArgs.ShowConfig(29959)] = 134;
			fontHeader[ServerEventArgs.ShowConfig(30510)] = 135;
			fontHeader[ServerEventArgs.ShowConfig(31101)] = 136;
			fontHeader[ServerEventArgs.ShowConfig(30618)] = 137;
			fontHeader[ServerEventArgs.ShowConfig(30039)] = 138;
			fontHeader[ServerEventArgs.ShowConfig(30794)] = 139;
			// Argument 29307 was also given index 13 near the top. If ShowConfig returns the same
			// string both times, this assignment replaces 13 with 140 and leaves index 13 without
			// a key.
			fontHeader[ServerEventArgs.ShowConfig(29307)] = 140;
			fontHeader[ServerEventArgs.ShowConfig(31018)] = 141;
			fontHeader[ServerEventArgs.ShowConfig(30467)] = 142;
			fontHeader[ServerEventArgs.ShowConfig(30944)] = 143;
			fontHeader[ServerEventArgs.ShowConfig(30861)] = 144;
			fontHeader[ServerEventArgs.ShowConfig(30995)] = 145;
			fontHeader[ServerEventArgs.ShowConfig(31074)] = 146;
			fontHeader[ServerEventArgs.ShowConfig(30424)] = 147;
			fontHeader[ServerEventArgs.ShowConfig(30815)] = 148;
			fontHeader[ServerEventArgs.ShowConfig(30206)] = 149;
			fontHeader[ServerEventArgs.ShowConfig(30177)] = 150;
			fontHeader[ServerEventArgs.ShowConfig(30536)] = 151;
			fontHeader[ServerEventArgs.ShowConfig(30771)] = 152;
			fontHeader[ServerEventArgs.ShowConfig(30672)] = 153;
			fontHeader[ServerEventArgs.ShowConfig(30319)] = 154;
			fontHeader[ServerEventArgs.ShowConfig(30891)] = 155;
			fontHeader[ServerEventArgs.ShowConfig(30846)] = 156;
			fontHeader[ServerEventArgs.ShowConfig(30968)] = 157;
			fontHeader[ServerEventArgs.ShowConfig(30388)] = 158;
			fontHeader[ServerEventArgs.ShowConfig(31175)] = 159;
			fontHeader[ServerEventArgs.ShowConfig(31120)] = 160;
			fontHeader[ServerEventArgs.ShowConfig(31133)] = 161;
			fontHeader[ServerEventArgs.ShowConfig(31199)] = 162;
			fontHeader[ServerEventArgs.ShowConfig(31156)] = 163;
			fontHeader[ServerEventArgs.ShowConfig(31188)] = 164;
			fontHeader[ServerEventArgs.ShowConfig(30613)] = 165;
			fontHeader[ServerEventArgs.ShowConfig(31212)] = 166;
			fontHeader[ServerEventArgs.ShowConfig(31284)] = 167;
			fontHeader[ServerEventArgs.ShowConfig(31229)] = 168;
			fontHeader[ServerEventArgs.ShowConfig(31242)] = 169;
			fontHeader[ServerEventArgs.ShowConfig(31265)] = 170;
			fontHeader[ServerEventArgs.ShowConfig(31352)] = 171;
			fontHeader[ServerEventArgs.ShowConfig(31297)] = 172;
			fontHeader[ServerEventArgs.ShowConfig(31310)] = 173;
			fontHeader[ServerEventArgs.ShowConfig(31333)] = 174;
			fontHeader[ServerEventArgs.ShowConfig(30839)] = 175;
			fontHeader[ServerEventArgs.ShowConfig(31365)] = 176;
			fontHeader[ServerEventArgs.ShowConfig(31433)] = 177;
			fontHeader[ServerEventArgs.ShowConfig(31378)] = 178;
			fontHeader[ServerEventArgs.ShowConfig(31391)] = 179;
			fontHeader[ServerEventArgs.ShowConfig(31446)] = 180;
			fontHeader[ServerEventArgs.ShowConfig(31414)] = 181;
			fontHeader[ServerEventArgs.ShowConfig(31057)] = 182;
			fontHeader[ServerEventArgs.ShowConfig(30654)] = 183;
			fontHeader[ServerEventArgs.ShowConfig(31527)] = 184;
			fontHeader[ServerEventArgs.ShowConfig(31472)] = 185;
			fontHeader[ServerEventArgs.ShowConfig(31485)] = 186;
			fontHeader[ServerEventArgs.ShowConfig(31508)] = 187;
			fontHeader[ServerEventArgs.ShowConfig(31540)] = 188;
			fontHeader[ServerEventArgs.ShowConfig(30880)] = 189;
			fontHeader[ServerEventArgs.ShowConfig(30750)] = 190;
			fontHeader[ServerEventArgs.ShowConfig(31640)] = 191;
			fontHeader[ServerEventArgs.ShowConfig(31585)] = 192;
			fontHeader[ServerEventArgs.ShowConfig(31598)] = 193;
			fontHeader[ServerEventArgs.ShowConfig(31664)] = 194;
			fontHeader[ServerEventArgs.ShowConfig(31621)] = 195;
			fontHeader[ServerEventArgs.ShowConfig(31653)] = 196;
			fontHeader[ServerEventArgs.ShowConfig(30697)] = 197;
			fontHeader[ServerEventArgs.ShowConfig(31677)] = 198;
			fontHeader[ServerEventArgs.ShowConfig(31749)] = 199;
			fontHeader[ServerEventArgs.ShowConfig(31694)] = 200;
			fontHeader[ServerEventArgs.ShowConfig(31707)] = 201;
			fontHeader[ServerEventArgs.ShowConfig(31730)] = 202;
			fontHeader[ServerEventArgs.ShowConfig(31817)] = 203;
			fontHeader[ServerEventArgs.ShowConfig(31762)] = 204;
			fontHeader[ServerEventArgs.ShowConfig(31775)] = 205;
			fontHeader[ServerEventArgs.ShowConfig(31798)] = 206;
			fontHeader[ServerEventArgs.ShowConfig(31050)] = 207;
			fontHeader[ServerEventArgs.ShowConfig(31830)] = 208;
			fontHeader[ServerEventArgs.ShowConfig(31898)] = 209;
			fontHeader[ServerEventArgs.ShowConfig(31843)] = 210;
			fontHeader[ServerEventArgs.ShowConfig(31856)] = 211;
			fontHeader[ServerEventArgs.ShowConfig(31911)] = 212;
			fontHeader[ServerEventArgs.ShowConfig(31879)] = 213;
			fontHeader[ServerEventArgs.ShowConfig(30912)] = 214;
			fontHeader[ServerEventArgs.ShowConfig(30732)] = 215;
			fontHeader[ServerEventArgs.ShowConfig(31992)] = 216;
			fontHeader[ServerEventArgs.ShowConfig(31937)] = 217;
			fontHeader[ServerEventArgs.ShowConfig(31950)] = 218;
			fontHeader[ServerEventArgs.ShowConfig(31973)] = 219;
			fontHeader[ServerEventArgs.ShowConfig(32005)] = 220;
			fontHeader[ServerEventArgs.ShowConfig(30957)] = 221;
			// This final assignment sets the highest index, 222. Repeated or equal keys collapse
			// into one entry, so readers should not assume Count is 223 or that every index from 0
			// to 222 has a key. A string that was never added throws KeyNotFoundException through
			// the indexer, while TryGetValue returns false.
			fontHeader[ServerEventArgs.ShowConfig(32018)] = 222;
		}
	}
}
