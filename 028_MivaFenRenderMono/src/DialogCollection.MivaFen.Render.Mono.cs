/*
 * Builds a lookup table from strings to small integer indices, as one part of the partial
 * DialogCollection class. The single static method replaces the uriLength field with a new
 * Dictionary<string,int>. It then fills it with one assignment per index from 0 to 223, each key
 * being the string PaneStack.CloneDirectory returns for an integer argument. Every assignment uses
 * the dictionary indexer rather than Add, so a key produced twice keeps the index of its last
 * assignment instead of throwing. Each call discards the earlier dictionary rather than merging
 * into it.
 */
namespace MivaFen.Render.Mono {
	using System.Collections.Generic;
	using MivaFen.Graphics.Shading;
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics.Text.Standard;
	using MivaFen.Primitives;
	using MivaFen.Content;
	internal partial class DialogCollection : PluginResolver {
		/// <summary>
		/// Takes no arguments and returns nothing; its whole effect is the dictionary it leaves in
		/// uriLength. Each line pairs one CloneDirectory argument with the next index in sequence.
		/// The value stored for a key is therefore the zero-based position of its assignment,
		/// unless a later line writes the same key again.
		/// </summary>
		static void SortMemory() {
			// A fresh dictionary is created on every call, so entries from an earlier call are not
			// carried over, and any reference taken to the previous dictionary keeps its old
			// contents. With no comparer passed, keys match by exact, case-sensitive ordinal
			// string equality, so two strings differing only in case become separate entries.
			uriLength = new Dictionary<string, int>();
			// Each key is whatever string CloneDirectory returns for the argument. The dictionary
			// indexer throws ArgumentNullException if that string is null, which would end the
			// method with uriLength already pointing at the new, partly filled dictionary.
			uriLength[PaneStack.CloneDirectory(29100)] = 0;
			uriLength[PaneStack.CloneDirectory(29111)] = 1;
			uriLength[PaneStack.CloneDirectory(29124)] = 2;
			uriLength[PaneStack.CloneDirectory(29141)] = 3;
			uriLength[PaneStack.CloneDirectory(29162)] = 4;
			uriLength[PaneStack.CloneDirectory(29175)] = 5;
			uriLength[PaneStack.CloneDirectory(29190)] = 6;
			uriLength[PaneStack.CloneDirectory(29991)] = 7;
			uriLength[PaneStack.CloneDirectory(29230)] = 8;
			uriLength[PaneStack.CloneDirectory(29249)] = 9;
			uriLength[PaneStack.CloneDirectory(29270)] = 10;
			uriLength[PaneStack.CloneDirectory(29287)] = 11;
			uriLength[PaneStack.CloneDirectory(29296)] = 12;
			uriLength[PaneStack.CloneDirectory(29307)] = 13;
			uriLength[PaneStack.CloneDirectory(29320)] = 14;
			uriLength[PaneStack.CloneDirectory(29333)] = 15;
			uriLength[PaneStack.CloneDirectory(29344)] = 16;
			uriLength[PaneStack.CloneDirectory(29353)] = 17;
			uriLength[PaneStack.CloneDirectory(29360)] = 18;
			uriLength[PaneStack.CloneDirectory(29367)] = 19;
			uriLength[PaneStack.CloneDirectory(29378)] = 20;
			uriLength[PaneStack.CloneDirectory(29387)] = 21;
			uriLength[PaneStack.CloneDirectory(29396)] = 22;
			uriLength[PaneStack.CloneDirectory(29403)] = 23;
			uriLength[PaneStack.CloneDirectory(29414)] = 24;
			uriLength[PaneStack.CloneDirectory(29425)] = 25;
			uriLength[PaneStack.CloneDirectory(29434)] = 26;
			uriLength[PaneStack.CloneDirectory(29445)] = 27;
			uriLength[PaneStack.CloneDirectory(29464)] = 28;
			uriLength[PaneStack.CloneDirectory(29473)] = 29;
			uriLength[PaneStack.CloneDirectory(29484)] = 30;
			uriLength[PaneStack.CloneDirectory(29499)] = 31;
			uriLength[PaneStack.CloneDirectory(29516)] = 32;
			uriLength[PaneStack.CloneDirectory(29521)] = 33;
			uriLength[PaneStack.CloneDirectory(29524)] = 34;
			uriLength[PaneStack.CloneDirectory(29527)] = 35;
			uriLength[PaneStack.CloneDirectory(29530)] = 36;
			uriLength[PaneStack.CloneDirectory(29533)] = 37;
			uriLength[PaneStack.CloneDirectory(29536)] = 38;
			uriLength[PaneStack.CloneDirectory(29539)] = 39;
			uriLength[PaneStack.CloneDirectory(29542)] = 40;
			uriLength[PaneStack.CloneDirectory(29545)] = 41;
			uriLength[PaneStack.CloneDirectory(29548)] = 42;
			uriLength[PaneStack.CloneDirectory(29551)] = 43;
			uriLength[PaneStack.CloneDirectory(29554)] = 44;
			uriLength[PaneStack.CloneDirectory(29557)] = 45;
			uriLength[PaneStack.CloneDirectory(29560)] = 46;
			uriLength[PaneStack.CloneDirectory(29563)] = 47;
			uriLength[PaneStack.CloneDirectory(29566)] = 48;
			uriLength[PaneStack.CloneDirectory(29569)] = 49;
			uriLength[PaneStack.CloneDirectory(29572)] = 50;
			uriLength[PaneStack.CloneDirectory(29575)] = 51;
			uriLength[PaneStack.CloneDirectory(29578)] = 52;
			uriLength[PaneStack.CloneDirectory(29581)] = 53;
			uriLength[PaneStack.CloneDirectory(29584)] = 54;
			uriLength[PaneStack.CloneDirectory(29587)] = 55;
			uriLength[PaneStack.CloneDirectory(29590)] = 56;
			uriLength[PaneStack.CloneDirectory(29593)] = 57;
			uriLength[PaneStack.CloneDirectory(29596)] = 58;
			uriLength[PaneStack.CloneDirectory(29599)] = 59;
			uriLength[PaneStack.CloneDirectory(29622)] = 60;
			uriLength[PaneStack.CloneDirectory(29641)] = 61;
			uriLength[PaneStack.CloneDirectory(29666)] = 62;
			uriLength[PaneStack.CloneDirectory(29689)] = 63;
			// The arguments are not in ascending order here (30413 sits between 29689 and 29729),
			// so the index comes from line position and not from the size of the argument. Every
			// value is a literal, so inserting or moving a line does not renumber any other entry.
			uriLength[PaneStack.CloneDirectory(30413)] = 64;
			uriLength[PaneStack.CloneDirectory(29729)] = 65;
			uriLength[PaneStack.CloneDirectory(29732)] = 66;
			uriLength[PaneStack.CloneDirectory(29735)] = 67;
			uriLength[PaneStack.CloneDirectory(29738)] = 68;
			uriLength[PaneStack.CloneDirectory(29741)] = 69;
			uriLength[PaneStack.CloneDirectory(29744)] = 70;
			uriLength[PaneStack.CloneDirectory(29747)] = 71;
			uriLength[PaneStack.CloneDirectory(29750)] = 72;
			uriLength[PaneStack.CloneDirectory(29753)] = 73;
			uriLength[PaneStack.CloneDirectory(29756)] = 74;
			uriLength[PaneStack.CloneDirectory(29759)] = 75;
			uriLength[PaneStack.CloneDirectory(29762)] = 76;
			uriLength[PaneStack.CloneDirectory(29765)] = 77;
			uriLength[PaneStack.CloneDirectory(29768)] = 78;
			uriLength[PaneStack.CloneDirectory(29771)] = 79;
			uriLength[PaneStack.CloneDirectory(29774)] = 80;
			uriLength[PaneStack.CloneDirectory(29777)] = 81;
			uriLength[PaneStack.CloneDirectory(29780)] = 82;
			uriLength[PaneStack.CloneDirectory(29783)] = 83;
			uriLength[PaneStack.CloneDirectory(29786)] = 84;
			uriLength[PaneStack.CloneDirectory(29789)] = 85;
			uriLength[PaneStack.CloneDirectory(29792)] = 86;
			uriLength[PaneStack.CloneDirectory(29795)] = 87;
			uriLength[PaneStack.CloneDirectory(29798)] = 88;
			uriLength[PaneStack.CloneDirectory(29801)] = 89;
			uriLength[PaneStack.CloneDirectory(29804)] = 90;
			uriLength[PaneStack.CloneDirectory(29807)] = 91;
			uriLength[PaneStack.CloneDirectory(29826)] = 92;
			uriLength[PaneStack.CloneDirectory(29833)] = 93;
			uriLength[PaneStack.CloneDirectory(29854)] = 94;
			// The argument 30225 is passed here and again for indices 97, 109, 111, 112, 117 and
			// 125. If CloneDirectory returns the same string each time, each of these writes
			// overwrites the previous one and that key ends up mapped to 125. The values 95, 97,
			// 109, 111, 112 and 117 would then belong to no key, since each value is written only
			// once in the whole list.
			uriLength[PaneStack.CloneDirectory(30225)] = 95;
			uriLength[PaneStack.CloneDirectory(36199)] = 96;
			uriLength[PaneStack.CloneDirectory(30225)] = 97;
			uriLength[PaneStack.CloneDirectory(30238)] = 98;
			uriLength[PaneStack.CloneDirectory(29946)] = 99;
			uriLength[PaneStack.CloneDirectory(30267)] = 100;
			uriLength[PaneStack.CloneDirectory(30348)] = 101;
			uriLength[PaneStack.CloneDirectory(30145)] = 102;
			uriLength[PaneStack.CloneDirectory(30158)] = 103;
			uriLength[PaneStack.CloneDirectory(30435)] = 104;
			uriLength[PaneStack.CloneDirectory(30365)] = 105;
			uriLength[PaneStack.CloneDirectory(31459)] = 106;
			uriLength[PaneStack.CloneDirectory(30066)] = 107;
			uriLength[PaneStack.CloneDirectory(30667)] = 108;
			uriLength[PaneStack.CloneDirectory(30225)] = 109;
			uriLength[PaneStack.CloneDirectory(31572)] = 110;
			// Indices 111 and 112 write the same argument on consecutive lines, so when the
			// strings are equal the value 111 is replaced at once and is never visible after the
			// method returns.
			uriLength[PaneStack.CloneDirectory(30225)] = 111;
			uriLength[PaneStack.CloneDirectory(30225)] = 112;
			uriLength[PaneStack.CloneDirectory(29710)] = 113;
			uriLength[PaneStack.CloneDirectory(29209)] = 114;
			uriLength[PaneStack.CloneDirectory(30014)] = 115;
			uriLength[PaneStack.CloneDirectory(30292)] = 116;
			uriLength[PaneStack.CloneDirectory(30225)] = 117;
			uriLength[PaneStack.CloneDirectory(30132)] = 118;
			uriLength[PaneStack.CloneDirectory(30600)] = 119;
			uriLength[PaneStack.CloneDirectory(30456)] = 120;
			uriLength[PaneStack.CloneDirectory(30820)] = 121;
			uriLength[PaneStack.CloneDirectory(31924)] = 122;
			uriLength[PaneStack.CloneDirectory(30093)] = 123;
			uriLength[PaneStack.CloneDirectory(30745)] = 124;
			// This is the last write made with the 30225 argument. Moving any of its lines would
			// change which index that key keeps, so the order of these lines is part of the
			// table's content, not only its layout.
			uriLength[PaneStack.CloneDirectory(30225)] = 125;
			uriLength[PaneStack.CloneDirectory(32037)] = 126;
			uriLength[PaneStack.CloneDirectory(31553)] = 127;
			uriLength[PaneStack.CloneDirectory(29875)] = 128;
			uriLength[PaneStack.CloneDirectory(29896)] = 129;
			uriLength[PaneStack.CloneDirectory(29905)] = 130;
			uriLength[PaneStack.CloneDirectory(29974)] = 131;
			uriLength[PaneStack.CloneDirectory(29939)] = 132;
			uriLength[PaneStack.CloneDirectory(30925)] = 133;
			uriLength[PaneStack.CloneDirectory(29959)] = 134;
			uriLength[PaneStack.CloneDirectory(30510)] = 135;
			uriLength[PaneStack.CloneDirectory(31101)] = 136;
			uriLength[PaneStack.CloneDirectory(30618)] = 137;
			uriLength[PaneStack.CloneDirectory(30039)] = 138;
			uriLength[PaneStack.CloneDirectory(30794)] = 139;
			// The argument 29307 was already used for index 13. If it yields the same string, this
			// line replaces 13 with 140 for that key, and no key keeps 13.
			uriLength[PaneStack.CloneDirectory(29307)] = 140;
			uriLength[PaneStack.CloneDirectory(31018)] = 141;
			uriLength[PaneStack.CloneDirectory(30467)] = 142;
			uriLength[PaneStack.CloneDirectory(30944)] = 143;
			uriLength[PaneStack.CloneDirectory(30861)] = 144;
			uriLength[PaneStack.CloneDirectory(30995)] = 145;
			uriLength[PaneStack.CloneDirectory(31074)] = 146;
			uriLength[PaneStack.CloneDirectory(30424)] = 147;
			uriLength[PaneStack.CloneDirectory(30815)] = 148;
			uriLength[PaneStack.CloneDirectory(30206)] = 149;
			uriLength[PaneStack.CloneDirectory(30177)] = 150;
			uriLength[PaneStack.CloneDirectory(30536)] = 151;
			uriLength[PaneStack.CloneDirectory(30771)] = 152;
			uriLength[PaneStack.CloneDirectory(30672)] = 153;
			uriLength[PaneStack.CloneDirectory(30319)] = 154;
			uriLength[PaneStack.CloneDirectory(30891)] = 155;
			uriLength[PaneStack.CloneDirectory(30846)] = 156;
			uriLength[PaneStack.CloneDirectory(30968)] = 157;
			uriLength[PaneStack.CloneDirectory(30388)] = 158;
			uriLength[PaneStack.CloneDirectory(31175)] = 159;
			uriLength[PaneStack.CloneDirectory(31120)] = 160;
			uriLength[PaneStack.CloneDirectory(31133)] = 161;
			uriLength[PaneStack.CloneDirectory(31199)] = 162;
			uriLength[PaneStack.CloneDirectory(31156)] = 163;
			uriLength[PaneStack.CloneDirectory(31188)] = 164;
			uriLength[PaneStack.CloneDirectory(30613)] = 165;
			uriLength[PaneStack.CloneDirectory(31212)] = 166;
			uriLength[PaneStack.CloneDirectory(31284)] = 167;
			uriLength[PaneStack.CloneDirectory(31229)] = 168;
			uriLength[PaneStack.CloneDirectory(31242)] = 169;
			uriLength[PaneStack.CloneDirectory(31265)] = 170;
			uriLength[PaneStack.CloneDirectory(31352)] = 171;
			uriLength[PaneStack.CloneDirectory(31297)] = 172;
			uriLength[PaneStack.CloneDirectory(31310)] = 173;
			uriLength[PaneStack.CloneDirectory(31333)] = 174;
			uriLength[PaneStack.CloneDirectory(30839)] = 175;
			uriLength[PaneStack.CloneDirectory(31365)] = 176;
			uriLength[PaneStack.CloneDirectory(31433)] = 177;
			uriLength[PaneStack.CloneDirectory(31378)] = 178;
			uriLength[PaneStack.CloneDirectory(31391)] = 179;
			uriLength[PaneStack.CloneDirectory(31446)] = 180;
			uriLength[PaneStack.CloneDirectory(31414)] = 181;
			uriLength[PaneStack.CloneDirectory(31057)] = 182;
			uriLength[PaneStack.CloneDirectory(30654)] = 183;
			uriLength[PaneStack.CloneDirectory(31527)] = 184;
			uriLength[PaneStack.CloneDirectory(31472)] = 185;
			uriLength[PaneStack.CloneDirectory(31485)] = 186;
			uriLength[PaneStack.CloneDirectory(31508)] = 187;
			uriLength[PaneStack.CloneDirectory(31540)] = 188;
			uriLength[PaneStack.CloneDirectory(30880)] = 189;
			uriLength[PaneStack.CloneDirectory(30750)] = 190;
			uriLength[PaneStack.CloneDirectory(31640)] = 191;
			uriLength[PaneStack.CloneDirectory(31585)] = 192;
			uriLength[PaneStack.CloneDirectory(31598)] = 193;
			uriLength[PaneStack.CloneDirectory(31664)] = 194;
			uriLength[PaneStack.CloneDirectory(31621)] = 195;
			uriLength[PaneStack.CloneDirectory(31653)] = 196;
			uriLength[PaneStack.CloneDirectory(30697)] = 197;
			// Because equal keys collapse into one entry, the dictionary's Count can be below 224
			// even though the values reach 223. Count therefore cannot be used as one more than
			// the largest stored value, and not every integer in 0 to 223 is guaranteed to appear
			// as a value.
			uriLength[PaneStack.CloneDirectory(31677)] = 198;
			uriLength[PaneStack.CloneDirectory(31749)] = 199;
			uriLength[PaneStack.CloneDirectory(31694)] = 200;
			uriLength[PaneStack.CloneDirectory(31707)] = 201;
			uriLength[PaneStack.CloneDirectory(31730)] = 202;
			uriLength[PaneStack.CloneDirectory(31817)] = 203;
			uriLength[PaneStack.CloneDirectory(31762)] = 204;
			uriLength[PaneStack.CloneDirectory(31775)] = 205;
			uriLength[PaneStack.CloneDirectory(31798)] = 206;
			uriLength[PaneStack.CloneDirectory(31050)] = 207;
			uriLength[PaneStack.CloneDirectory(31830)] = 208;
			uriLength[PaneStack.CloneDirectory(31898)] = 209;
			uriLength[PaneStack.CloneDirectory(31843)] = 210;
			uriLength[PaneStack.CloneDirectory(31856)] = 211;
			uriLength[PaneStack.CloneDirectory(31911)] = 212;
			uriLength[PaneStack.CloneDirectory(31879)] = 213;
			uriLength[PaneStack.CloneDirectory(30912)] = 214;
			uriLength[PaneStack.CloneDirectory(30732)] = 215;
			uriLength[PaneStack.CloneDirectory(31992)] = 216;
			uriLength[PaneStack.CloneDirectory(31937)] = 217;
			uriLength[PaneStack.CloneDirectory(31950)] = 218;
			uriLength[PaneStack.CloneDirectory(31973)] = 219;
			uriLength[PaneStack.CloneDirectory(32005)] = 220;
			uriLength[PaneStack.CloneDirectory(30957)] = 221;
			uriLength[PaneStack.CloneDirectory(32018)] = 222;
			// Final entry, index 223. A new line appended after it would take 224 to continue the
			// sequence. If its argument yields a string already present, the new line replaces
			// that key's earlier index instead of adding an entry.
			uriLength[PaneStack.CloneDirectory(31039)] = 223;
		}
	}
}
