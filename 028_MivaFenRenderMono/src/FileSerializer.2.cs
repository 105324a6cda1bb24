/*
 * Sets up FileSerializer, a subclass of BitmapDictionary. Its constructor assigns two fixed
 * numbers, and a private static routine builds a lookup from strings to integers. The keys come
 * from GroupDictionary.PrintGroup, called with integer arguments. Each key is paired with its
 * position in the sequence, counting from 0 up to 222. The routine stores a new dictionary in
 * handlerEnabled each time it runs, so any earlier one in that field is replaced, not merged.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class FileSerializer : BitmapDictionary
	{
		/// <summary>
		/// C# runs the parameterless BitmapDictionary constructor before this body. So the two
		/// assignments below take effect after anything the base constructor set for the same
		/// members, and they override it.
		/// </summary>
		internal FileSerializer()
		{
			// Fixed starting value of 2048; the body does not compute or check it.
			reasonDisposed = 2048;
			// Fixed starting value of 256. It is assigned after reasonDisposed, but neither
			// assignment reads the other, so the order between them has no effect here.
			FreeSymbol = 256;
		}

		/// <summary>
		/// Fills handlerEnabled with one entry per line. Each key is the string PrintGroup returns
		/// for a given argument, and each value is that line's running index. A lookup by one of
		/// these strings yields its index, so the index depends only on where the line sits in this
		/// sequence. Inserting or removing a line shifts the number for every later key. Moving a
		/// line swaps numbers between keys.
		/// </summary>
		private static void UncheckDockingPane()
		{
			// A fresh Dictionary<string, int> is created on every call. Entries added by an
			// earlier call, or by any other code, are discarded instead of kept alongside the new
			// ones.
			handlerEnabled = new Dictionary<string, int>();
			// The indexer setter is used instead of Add. If a key already exists, the new value
			// overwrites the old one rather than raising an exception. Indices start at 0 here and
			// rise by one on each following line.
			handlerEnabled[GroupDictionary.PrintGroup(29100)] = 0;
			handlerEnabled[GroupDictionary.PrintGroup(29111)] = 1;
			handlerEnabled[GroupDictionary.PrintGroup(29124)] = 2;
			handlerEnabled[GroupDictionary.PrintGroup(29141)] = 3;
			handlerEnabled[GroupDictionary.PrintGroup(29162)] = 4;
			handlerEnabled[GroupDictionary.PrintGroup(29175)] = 5;
			handlerEnabled[GroupDictionary.PrintGroup(29190)] = 6;
			handlerEnabled[GroupDictionary.PrintGroup(29991)] = 7;
			handlerEnabled[GroupDictionary.PrintGroup(29230)] = 8;
			handlerEnabled[GroupDictionary.PrintGroup(29249)] = 9;
			handlerEnabled[GroupDictionary.PrintGroup(29270)] = 10;
			handlerEnabled[GroupDictionary.PrintGroup(29287)] = 11;
			handlerEnabled[GroupDictionary.PrintGroup(29296)] = 12;
			// The argument 29307 gets index 13 here, and the same argument is passed again later
			// with index 140. If PrintGroup returns the same string both times, the second write
			// replaces this one and the lookup ends at 140, not 13.
			handlerEnabled[GroupDictionary.PrintGroup(29307)] = 13;
			handlerEnabled[GroupDictionary.PrintGroup(29320)] = 14;
			handlerEnabled[GroupDictionary.PrintGroup(29333)] = 15;
			handlerEnabled[GroupDictionary.PrintGroup(29344)] = 16;
			handlerEnabled[GroupDictionary.PrintGroup(29353)] = 17;
			handlerEnabled[GroupDictionary.PrintGroup(29360)] = 18;
			handlerEnabled[GroupDictionary.PrintGroup(29367)] = 19;
			handlerEnabled[GroupDictionary.PrintGroup(29378)] = 20;
			handlerEnabled[GroupDictionary.PrintGroup(29387)] = 21;
			handlerEnabled[GroupDictionary.PrintGroup(29396)] = 22;
			handlerEnabled[GroupDictionary.PrintGroup(29403)] = 23;
			handlerEnabled[GroupDictionary.PrintGroup(29414)] = 24;
			handlerEnabled[GroupDictionary.PrintGroup(29425)] = 25;
			handlerEnabled[GroupDictionary.PrintGroup(29434)] = 26;
			handlerEnabled[GroupDictionary.PrintGroup(29445)] = 27;
			handlerEnabled[GroupDictionary.PrintGroup(29464)] = 28;
			handlerEnabled[GroupDictionary.PrintGroup(29473)] = 29;
			handlerEnabled[GroupDictionary.PrintGroup(29484)] = 30;
			handlerEnabled[GroupDictionary.PrintGroup(29499)] = 31;
			handlerEnabled[GroupDictionary.PrintGroup(29516)] = 32;
			handlerEnabled[GroupDictionary.PrintGroup(29521)] = 33;
			handlerEnabled[GroupDictionary.PrintGroup(29524)] = 34;
			handlerEnabled[GroupDictionary.PrintGroup(29527)] = 35;
			handlerEnabled[GroupDictionary.PrintGroup(29530)] = 36;
			handlerEnabled[GroupDictionary.PrintGroup(29533)] = 37;
			handlerEnabled[GroupDictionary.PrintGroup(29536)] = 38;
			handlerEnabled[GroupDictionary.PrintGroup(29539)] = 39;
			handlerEnabled[GroupDictionary.PrintGroup(29542)] = 40;
			handlerEnabled[GroupDictionary.PrintGroup(29545)] = 41;
			handlerEnabled[GroupDictionary.PrintGroup(29548)] = 42;
			handlerEnabled[GroupDictionary.PrintGroup(29551)] = 43;
			handlerEnabled[GroupDictionary.PrintGroup(29554)] = 44;
			handlerEnabled[GroupDictionary.PrintGroup(29557)] = 45;
			handlerEnabled[GroupDictionary.PrintGroup(29560)] = 46;
			handlerEnabled[GroupDictionary.PrintGroup(29563)] = 47;
			handlerEnabled[GroupDictionary.PrintGroup(29566)] = 48;
			handlerEnabled[GroupDictionary.PrintGroup(29569)] = 49;
			handlerEnabled[GroupDictionary.PrintGroup(29572)] = 50;
			handlerEnabled[GroupDictionary.PrintGroup(29575)] = 51;
			handlerEnabled[GroupDictionary.PrintGroup(29578)] = 52;
			handlerEnabled[GroupDictionary.PrintGroup(29581)] = 53;
			handlerEnabled[GroupDictionary.PrintGroup(29584)] = 54;
			handlerEnabled[GroupDictionary.PrintGroup(29587)] = 55;
			handlerEnabled[GroupDictionary.PrintGroup(29590)] = 56;
			handlerEnabled[GroupDictionary.PrintGroup(29593)] = 57;
			handlerEnabled[GroupDictionary.PrintGroup(29596)] = 58;
			handlerEnabled[GroupDictionary.PrintGroup(29599)] = 59;
			handlerEnabled[GroupDictionary.PrintGroup(29622)] = 60;
			handlerEnabled[GroupDictionary.PrintGroup(29641)] = 61;
			handlerEnabled[GroupDictionary.PrintGroup(29666)] = 62;
			handlerEnabled[GroupDictionary.PrintGroup(29689)] = 63;
			handlerEnabled[GroupDictionary.PrintGroup(30413)] = 64;
			handlerEnabled[GroupDictionary.PrintGroup(29729)] = 65;
			handlerEnabled[GroupDictionary.PrintGroup(29732)] = 66;
			handlerEnabled[GroupDictionary.PrintGroup(29735)] = 67;
			handlerEnabled[GroupDictionary.PrintGroup(29738)] = 68;
			handlerEnabled[GroupDictionary.PrintGroup(29741)] = 69;
			handlerEnabled[GroupDictionary.PrintGroup(29744)] = 70;
			handlerEnabled[GroupDictionary.PrintGroup(29747)] = 71;
			handlerEnabled[GroupDictionary.PrintGroup(29750)] = 72;
			handlerEnabled[GroupDictionary.PrintGroup(29753)] = 73;
			handlerEnabled[GroupDictionary.PrintGroup(29756)] = 74;
			handlerEnabled[GroupDictionary.PrintGroup(29759)] = 75;
			handlerEnabled[GroupDictionary.PrintGroup(29762)] = 76;
			handlerEnabled[GroupDictionary.PrintGroup(29765)] = 77;
			handlerEnabled[GroupDictionary.PrintGroup(29768)] = 78;
			handlerEnabled[GroupDictionary.PrintGroup(29771)] = 79;
			handlerEnabled[GroupDictionary.PrintGroup(29774)] = 80;
			handlerEnabled[GroupDictionary.PrintGroup(29777)] = 81;
			handlerEnabled[GroupDictionary.PrintGroup(29780)] = 82;
			handlerEnabled[GroupDictionary.PrintGroup(29783)] = 83;
			handlerEnabled[GroupDictionary.PrintGroup(29786)] = 84;
			handlerEnabled[GroupDictionary.PrintGroup(29789)] = 85;
			handlerEnabled[GroupDictionary.PrintGroup(29792)] = 86;
			handlerEnabled[GroupDictionary.PrintGroup(29795)] = 87;
			handlerEnabled[GroupDictionary.PrintGroup(29798)] = 88;
			handlerEnabled[GroupDictionary.PrintGroup(29801)] = 89;
			handlerEnabled[GroupDictionary.PrintGroup(29804)] = 90;
			handlerEnabled[GroupDictionary.PrintGroup(29807)] = 91;
			handlerEnabled[GroupDictionary.PrintGroup(29826)] = 92;
			handlerEnabled[GroupDictionary.PrintGroup(29833)] = 93;
			handlerEnabled[GroupDictionary.PrintGroup(29854)] = 94;
			// The argument 30225 first appears here with index 95. It is passed again with 97,
			// 109, 111, 112, 117 and 125. If PrintGroup gives the same string for the same
			// argument, each later line overwrites the previous value, so that key ends mapped to
			// 125. The earlier numbers are then not reachable through this dictionary.
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 95;
			// Index 96 comes between two uses of 30225. When both calls yield one string, a
			// reverse search by value would find 96 on this key but not 95 or 97.
			handlerEnabled[GroupDictionary.PrintGroup(36199)] = 96;
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 97;
			handlerEnabled[GroupDictionary.PrintGroup(30238)] = 98;
			handlerEnabled[GroupDictionary.PrintGroup(29946)] = 99;
			handlerEnabled[GroupDictionary.PrintGroup(30267)] = 100;
			handlerEnabled[GroupDictionary.PrintGroup(30348)] = 101;
			handlerEnabled[GroupDictionary.PrintGroup(30145)] = 102;
			handlerEnabled[GroupDictionary.PrintGroup(30158)] = 103;
			handlerEnabled[GroupDictionary.PrintGroup(30435)] = 104;
			handlerEnabled[GroupDictionary.PrintGroup(30365)] = 105;
			handlerEnabled[GroupDictionary.PrintGroup(31459)] = 106;
			handlerEnabled[GroupDictionary.PrintGroup(30066)] = 107;
			handlerEnabled[GroupDictionary.PrintGroup(30667)] = 108;
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 109;
			handlerEnabled[GroupDictionary.PrintGroup(31572)] = 110;
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 111;
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 112;
			handlerEnabled[GroupDictionary.PrintGroup(29710)] = 113;
			handlerEnabled[GroupDictionary.PrintGroup(29209)] = 114;
			handlerEnabled[GroupDictionary.PrintGroup(30014)] = 115;
			handlerEnabled[GroupDictionary.PrintGroup(30292)] = 116;
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 117;
			handlerEnabled[GroupDictionary.PrintGroup(30132)] = 118;
			handlerEnabled[GroupDictionary.PrintGroup(30600)] = 119;
			handlerEnabled[GroupDictionary.PrintGroup(30456)] = 120;
			handlerEnabled[GroupDictionary.PrintGroup(30820)] = 121;
			handlerEnabled[GroupDictionary.PrintGroup(31924)] = 122;
			handlerEnabled[GroupDictionary.PrintGroup(30093)] = 123;
			handlerEnabled[GroupDictionary.PrintGroup(30745)] = 124;
			// The last line that passes 30225, with index 125. Under the same-string condition,
			// 125 is the value that remains for that key once the method finishes.
			handlerEnabled[GroupDictionary.PrintGroup(30225)] = 125;
			handlerEnabled[GroupDictionary.PrintGroup(32037)] = 126;
			handlerEnabled[GroupDictionary.PrintGroup(31553)] = 127;
			handlerEnabled[GroupDictionary.PrintGroup(29875)] = 128;
			handlerEnabled[GroupDictionary.PrintGroup(29896)] = 129;
			handlerEnabled[GroupDictionary.PrintGroup(29905)] = 130;
			handlerEnabled[GroupDictionary.PrintGroup(29974)] = 131;
			handlerEnabled[GroupDictionary.PrintGroup(29939)] = 132;
			handlerEnabled[GroupDictionary.PrintGroup(30925)] = 133;
			handlerEnabled[GroupDictionary.PrintGroup(29959)] = 134;
			handlerEnabled[GroupDictionary.PrintGroup(30510)] = 135;
			handlerEnabled[GroupDictionary.PrintGroup(31101)] = 136;
			handlerEnabled[GroupDictionary.PrintGroup(30618)] = 137;
			handlerEnabled[GroupDictionary.PrintGroup(30039)] = 138;
			handlerEnabled[GroupDictionary.PrintGroup(30794)] = 139;
			// Second use of 29307; the earlier line gave it 13. This write decides the final
			// value, 140, whenever both calls produce one string.
			handlerEnabled[GroupDictionary.PrintGroup(29307)] = 140;
			handlerEnabled[GroupDictionary.PrintGroup(31018)] = 141;
			handlerEnabled[GroupDictionary.PrintGroup(30467)] = 142;
			handlerEnabled[GroupDictionary.PrintGroup(30944)] = 143;
			handlerEnabled[GroupDictionary.PrintGroup(30861)] = 144;
			handlerEnabled[GroupDictionary.PrintGroup(30995)] = 145;
			handlerEnabled[GroupDictionary.PrintGroup(31074)] = 146;
			handlerEnabled[GroupDictionary.PrintGroup(30424)] = 147;
			handlerEnabled[GroupDictionary.PrintGroup(30815)] = 148;
			handlerEnabled[GroupDictionary.PrintGroup(30206)] = 149;
			handlerEnabled[GroupDictionary.PrintGroup(30177)] = 150;
			handlerEnabled[GroupDictionary.PrintGroup(30536)] = 151;
			handlerEnabled[GroupDictionary.PrintGroup(30771)] = 152;
			handlerEnabled[GroupDictionary.PrintGroup(30672)] = 153;
			handlerEnabled[GroupDictionary.PrintGroup(30319)] = 154;
			handlerEnabled[GroupDictionary.PrintGroup(30891)] = 155;
			handlerEnabled[GroupDictionary.PrintGroup(30846)] = 156;
			handlerEnabled[GroupDictionary.PrintGroup(30968)] = 157;
			handlerEnabled[GroupDictionary.PrintGroup(30388)] = 158;
			handlerEnabled[GroupDictionary.PrintGroup(31175)] = 159;
			handlerEnabled[GroupDictionary.PrintGroup(31120)] = 160;
			handlerEnabled[GroupDictionary.PrintGroup(31133)] = 161;
			handlerEnabled[GroupDictionary.PrintGroup(31199)] = 162;
			handlerEnabled[GroupDictionary.PrintGroup(31156)] = 163;
			handlerEnabled[GroupDictionary.PrintGroup(31188)] = 164;
			handlerEnabled[GroupDictionary.PrintGroup(30613)] = 165;
			handlerEnabled[GroupDictionary.PrintGroup(31212)] = 166;
			handlerEnabled[GroupDictionary.PrintGroup(31284)] = 167;
			handlerEnabled[GroupDictionary.PrintGroup(31229)] = 168;
			handlerEnabled[GroupDictionary.PrintGroup(31242)] = 169;
			handlerEnabled[GroupDictionary.PrintGroup(31265)] = 170;
			handlerEnabled[GroupDictionary.PrintGroup(31352)] = 171;
			handlerEnabled[GroupDictionary.PrintGroup(31297)] = 172;
			handlerEnabled[GroupDictionary.PrintGroup(31310)] = 173;
			handlerEnabled[GroupDictionary.PrintGroup(31333)] = 174;
			handlerEnabled[GroupDictionary.PrintGroup(30839)] = 175;
			handlerEnabled[GroupDictionary.PrintGroup(31365)] = 176;
			handlerEnabled[GroupDictionary.PrintGroup(31433)] = 177;
			handlerEnabled[GroupDictionary.PrintGroup(31378)] = 178;
			handlerEnabled[GroupDictionary.PrintGroup(31391)] = 179;
			handlerEnabled[GroupDictionary.PrintGroup(31446)] = 180;
			handlerEnabled[GroupDictionary.PrintGroup(31414)] = 181;
			handlerEnabled[GroupDictionary.PrintGroup(31057)] = 182;
			handlerEnabled[GroupDictionary.PrintGroup(30654)] = 183;
			handlerEnabled[GroupDictionary.PrintGroup(31527)] = 184;
			handlerEnabled[GroupDictionary.PrintGroup(31472)] = 185;
			handlerEnabled[GroupDictionary.PrintGroup(31485)] = 186;
			handlerEnabled[GroupDictionary.PrintGroup(31508)] = 187;
			handlerEnabled[GroupDictionary.PrintGroup(31540)] = 188;
			handlerEnabled[GroupDictionary.PrintGroup(30880)] = 189;
			handlerEnabled[GroupDictionary.PrintGroup(30750)] = 190;
			handlerEnabled[GroupDictionary.PrintGroup(31640)] = 191;
			handlerEnabled[GroupDictionary.PrintGroup(31585)] = 192;
			handlerEnabled[GroupDictionary.PrintGroup(31598)] = 193;
			handlerEnabled[GroupDictionary.PrintGroup(31664)] = 194;
			handlerEnabled[GroupDictionary.PrintGroup(31621)] = 195;
			handlerEnabled[GroupDictionary.PrintGroup(31653)] = 196;
			handlerEnabled[GroupDictionary.PrintGroup(30697)] = 197;
			handlerEnabled[GroupDictionary.PrintGroup(31677)] = 198;
			handlerEnabled[GroupDictionary.PrintGroup(31749)] = 199;
			handlerEnabled[GroupDictionary.PrintGroup(31694)] = 200;
			handlerEnabled[GroupDictionary.PrintGroup(31707)] = 201;
			handlerEnabled[GroupDictionary.PrintGroup(31730)] = 202;
			handlerEnabled[GroupDictionary.PrintGroup(31817)] = 203;
			handlerEnabled[GroupDictionary.PrintGroup(31762)] = 204;
			handlerEnabled[GroupDictionary.PrintGroup(31775)] = 205;
			handlerEnabled[GroupDictionary.PrintGroup(31798)] = 206;
			handlerEnabled[GroupDictionary.PrintGroup(31050)] = 207;
			handlerEnabled[GroupDictionary.PrintGroup(31830)] = 208;
			handlerEnabled[GroupDictionary.PrintGroup(31898)] = 209;
			handlerEnabled[GroupDictionary.PrintGroup(31843)] = 210;
			handlerEnabled[GroupDictionary.PrintGroup(31856)] = 211;
			handlerEnabled[GroupDictionary.PrintGroup(31911)] = 212;
			handlerEnabled[GroupDictionary.PrintGroup(31879)] = 213;
			handlerEnabled[GroupDictionary.PrintGroup(30912)] = 214;
			handlerEnabled[GroupDictionary.PrintGroup(30732)] = 215;
			handlerEnabled[GroupDictionary.PrintGroup(31992)] = 216;
			handlerEnabled[GroupDictionary.PrintGroup(31937)] = 217;
			handlerEnabled[GroupDictionary.PrintGroup(31950)] = 218;
			handlerEnabled[GroupDictionary.PrintGroup(31973)] = 219;
			handlerEnabled[GroupDictionary.PrintGroup(32005)] = 220;
			handlerEnabled[GroupDictionary.PrintGroup(30957)] = 221;
			// The last assignment uses index 222, so the method makes 223 writes. If equal
			// arguments yield equal strings, 7 of them only overwrite an earlier key: one for
			// 29307 and six for 30225. The dictionary would then hold 216 entries. Different
			// arguments that happened to give equal strings would lower that count further.
			handlerEnabled[GroupDictionary.PrintGroup(32018)] = 222;
		}
	}
}
