/*
 * Builds a shared lookup table that maps strings returned by WindowQueue.ExitOptions, one call per
 * integer argument, to integer codes from 0 to 222. A single private static method fills the
 * table, and a single static field holds it, so all code in the class reads the same dictionary.
 * The method must run before any lookup, because the field stays null until then. Each run throws
 * away the previous table and fills a new one in source order. Because every entry is set through
 * the indexer rather than Add, a key met twice keeps the value of its last assignment instead of
 * throwing.
 */
using MivaFen.Parsing;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen;

using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Derives from AddinLoader. The table and its builder are static and use no instance state, so
	/// the table is the same for every PageTree instance, and it exists even when no instance has
	/// been created. Anything inherited from AddinLoader plays no part in building or reading the
	/// table.
	/// </summary>
	class PageTree : AddinLoader
	{
		/// <summary>
		/// Table from key string to integer code. It is null until ReplaceIcon first runs, so
		/// indexing it earlier throws NullReferenceException. It uses the default string comparer,
		/// which matches keys ordinally and case-sensitively, so strings that differ only in case
		/// are separate keys. Reading an absent key through the indexer throws
		/// KeyNotFoundException, while TryGetValue returns false and gives 0. A miss and a real
		/// entry for code 0 look alike unless the bool result is checked.
		/// </summary>
		static Dictionary<string, int> userDataToken;

		/// <summary>
		/// Rebuilds the table from scratch on every call by allocating a new dictionary. Any
		/// entries that other code put into the old table are lost. The field is reassigned
		/// wholesale, not cleared, so code that kept a reference to the old dictionary keeps seeing
		/// the old contents. Cost grows with the number of assignments, and each assignment makes
		/// one ExitOptions call. If one of those calls throws, the method stops there, and the
		/// partly filled table stays in the field.
		/// </summary>
		static void ReplaceIcon ()
		{
			// The field is replaced before any entry is added. Code that reads the field while the
			// statements below are still running sees a partly filled table, and a key may be
			// absent or may still hold a value that a later line will overwrite. A caller that
			// needs the finished table has to wait until this method returns.
			userDataToken = new Dictionary<string, int> ();
			// Code 0 gets one key. From code 1 on, most codes get two keys from consecutive lines.
			// The first comes from an argument that rises strictly from 40260 to 41837, and the
			// second from an argument mostly between 30900 and 33900. Since the first arguments
			// never repeat, any overwriting can only come from the second group or from a clash
			// between the strings the two groups return.
			userDataToken [WindowQueue.ExitOptions (30922)] = 0;
			// With two keys per code, a lookup by either string reaches code 1. Nothing maps back
			// from a code to its strings, so finding the keys for a code means scanning every
			// entry and comparing values.
			userDataToken [WindowQueue.ExitOptions (40260)] = 1;
			userDataToken [WindowQueue.ExitOptions (30933)] = 1;
			userDataToken [WindowQueue.ExitOptions (40265)] = 2;
			userDataToken [WindowQueue.ExitOptions (30946)] = 2;
			userDataToken [WindowQueue.ExitOptions (40270)] = 3;
			userDataToken [WindowQueue.ExitOptions (30963)] = 3;
			userDataToken [WindowQueue.ExitOptions (40279)] = 4;
			userDataToken [WindowQueue.ExitOptions (30984)] = 4;
			userDataToken [WindowQueue.ExitOptions (40284)] = 5;
			userDataToken [WindowQueue.ExitOptions (30997)] = 5;
			userDataToken [WindowQueue.ExitOptions (40289)] = 6;
			userDataToken [WindowQueue.ExitOptions (31012)] = 6;
			userDataToken [WindowQueue.ExitOptions (40294)] = 7;
			// The second arguments are not in rising order: 31807 here is followed by 31052 for
			// code 8. The numeric order of the arguments therefore says nothing about the codes.
			// Dictionary enumeration order is unspecified, so a loop over the table cannot be
			// relied on to list codes in ascending order.
			userDataToken [WindowQueue.ExitOptions (31807)] = 7;
			userDataToken [WindowQueue.ExitOptions (40303)] = 8;
			userDataToken [WindowQueue.ExitOptions (31052)] = 8;
			userDataToken [WindowQueue.ExitOptions (40312)] = 9;
			userDataToken [WindowQueue.ExitOptions (31071)] = 9;
			userDataToken [WindowQueue.ExitOptions (40321)] = 10;
			userDataToken [WindowQueue.ExitOptions (31092)] = 10;
			userDataToken [WindowQueue.ExitOptions (40328)] = 11;
			userDataToken [WindowQueue.ExitOptions (31109)] = 11;
			userDataToken [WindowQueue.ExitOptions (40335)] = 12;
			userDataToken [WindowQueue.ExitOptions (31118)] = 12;
			userDataToken [WindowQueue.ExitOptions (40342)] = 13;
			// The argument 31129 is used again for code 141, further down. If ExitOptions returns
			// equal strings for equal arguments, that later line replaces the 13 stored here, and
			// the key ends at 141. Code 13 is then reachable only through its first key.
			userDataToken [WindowQueue.ExitOptions (31129)] = 13;
			userDataToken [WindowQueue.ExitOptions (40349)] = 14;
			userDataToken [WindowQueue.ExitOptions (31142)] = 14;
			userDataToken [WindowQueue.ExitOptions (40356)] = 15;
			userDataToken [WindowQueue.ExitOptions (31155)] = 15;
			userDataToken [WindowQueue.ExitOptions (40363)] = 16;
			userDataToken [WindowQueue.ExitOptions (31166)] = 16;
			userDataToken [WindowQueue.ExitOptions (40372)] = 17;
			userDataToken [WindowQueue.ExitOptions (31175)] = 17;
			userDataToken [WindowQueue.ExitOptions (40379)] = 18;
			userDataToken [WindowQueue.ExitOptions (31182)] = 18;
			userDataToken [WindowQueue.ExitOptions (40386)] = 19;
			userDataToken [WindowQueue.ExitOptions (31189)] = 19;
			userDataToken [WindowQueue.ExitOptions (40393)] = 20;
			userDataToken [WindowQueue.ExitOptions (31200)] = 20;
			userDataToken [WindowQueue.ExitOptions (40400)] = 21;
			userDataToken [WindowQueue.ExitOptions (31209)] = 21;
			userDataToken [WindowQueue.ExitOptions (40407)] = 22;
			userDataToken [WindowQueue.ExitOptions (31218)] = 22;
			userDataToken [WindowQueue.ExitOptions (40414)] = 23;
			userDataToken [WindowQueue.ExitOptions (31225)] = 23;
			userDataToken [WindowQueue.ExitOptions (40421)] = 24;
			userDataToken [WindowQueue.ExitOptions (31236)] = 24;
			userDataToken [WindowQueue.ExitOptions (40428)] = 25;
			userDataToken [WindowQueue.ExitOptions (31247)] = 25;
			userDataToken [WindowQueue.ExitOptions (40435)] = 26;
			userDataToken [WindowQueue.ExitOptions (31256)] = 26;
			userDataToken [WindowQueue.ExitOptions (40442)] = 27;
			userDataToken [WindowQueue.ExitOptions (31267)] = 27;
			userDataToken [WindowQueue.ExitOptions (40449)] = 28;
			userDataToken [WindowQueue.ExitOptions (31286)] = 28;
			userDataToken [WindowQueue.ExitOptions (40456)] = 29;
			userDataToken [WindowQueue.ExitOptions (31295)] = 29;
			userDataToken [WindowQueue.ExitOptions (40461)] = 30;
			userDataToken [WindowQueue.ExitOptions (31306)] = 30;
			userDataToken [WindowQueue.ExitOptions (40466)] = 31;
			userDataToken [WindowQueue.ExitOptions (31321)] = 31;
			userDataToken [WindowQueue.ExitOptions (40471)] = 32;
			userDataToken [WindowQueue.ExitOptions (31338)] = 32;
			userDataToken [WindowQueue.ExitOptions (40476)] = 33;
			userDataToken [WindowQueue.ExitOptions (31343)] = 33;
			userDataToken [WindowQueue.ExitOptions (40483)] = 34;
			userDataToken [WindowQueue.ExitOptions (31346)] = 34;
			userDataToken [WindowQueue.ExitOptions (40490)] = 35;
			userDataToken [WindowQueue.ExitOptions (31349)] = 35;
			userDataToken [WindowQueue.ExitOptions (40497)] = 36;
			userDataToken [WindowQueue.ExitOptions (31352)] = 36;
			userDataToken [WindowQueue.ExitOptions (40504)] = 37;
			userDataToken [WindowQueue.ExitOptions (31355)] = 37;
			userDataToken [WindowQueue.ExitOptions (40511)] = 38;
			userDataToken [WindowQueue.ExitOptions (31358)] = 38;
			userDataToken [WindowQueue.ExitOptions (40518)] = 39;
			userDataToken [WindowQueue.ExitOptions (31361)] = 39;
			userDataToken [WindowQueue.ExitOptions (40525)] = 40;
			// Codes 40 and 54 take their second key from the small arguments 166 and 163 rather
			// than from the 31000s. The table treats these keys like any other, because only the
			// returned string matters for matching.
			userDataToken [WindowQueue.ExitOptions (166)] = 40;
			userDataToken [WindowQueue.ExitOptions (40532)] = 41;
			userDataToken [WindowQueue.ExitOptions (31364)] = 41;
			userDataToken [WindowQueue.ExitOptions (40539)] = 42;
			userDataToken [WindowQueue.ExitOptions (31367)] = 42;
			userDataToken [WindowQueue.ExitOptions (40546)] = 43;
			userDataToken [WindowQueue.ExitOptions (31370)] = 43;
			userDataToken [WindowQueue.ExitOptions (40553)] = 44;
			userDataToken [WindowQueue.ExitOptions (31373)] = 44;
			userDataToken [WindowQueue.ExitOptions (40560)] = 45;
			userDataToken [WindowQueue.ExitOptions (31376)] = 45;
			userDataToken [WindowQueue.ExitOptions (40567)] = 46;
			userDataToken [WindowQueue.ExitOptions (31379)] = 46;
			userDataToken [WindowQueue.ExitOptions (40574)] = 47;
			userDataToken [WindowQueue.ExitOptions (31382)] = 47;
			userDataToken [WindowQueue.ExitOptions (40581)] = 48;
			userDataToken [WindowQueue.ExitOptions (31385)] = 48;
			userDataToken [WindowQueue.ExitOptions (40588)] = 49;
			userDataToken [WindowQueue.ExitOptions (31388)] = 49;
			userDataToken [WindowQueue.ExitOptions (40595)] = 50;
			userDataToken [WindowQueue.ExitOptions (31391)] = 50;
			userDataToken [WindowQueue.ExitOptions (40602)] = 51;
			userDataToken [WindowQueue.ExitOptions (31394)] = 51;
			userDataToken [WindowQueue.ExitOptions (40609)] = 52;
			userDataToken [WindowQueue.ExitOptions (31397)] = 52;
			userDataToken [WindowQueue.ExitOptions (40616)] = 53;
			userDataToken [WindowQueue.ExitOptions (31400)] = 53;
			userDataToken [WindowQueue.ExitOptions (40623)] = 54;
			userDataToken [WindowQueue.ExitOptions (163)] = 54;
			userDataToken [WindowQueue.ExitOptions (40630)] = 55;
			userDataToken [WindowQueue.ExitOptions (31403)] = 55;
			userDataToken [WindowQueue.ExitOptions (40637)] = 56;
			userDataToken [WindowQueue.ExitOptions (31406)] = 56;
			userDataToken [WindowQueue.ExitOptions (40644)] = 57;
			userDataToken [WindowQueue.ExitOptions (31409)] = 57;
			userDataToken [WindowQueue.ExitOptions (40651)] = 58;
			userDataToken [WindowQueue.ExitOptions (31412)] = 58;
			userDataToken [WindowQueue.ExitOptions (40658)] = 59;
			userDataToken [WindowQueue.ExitOptions (31415)] = 59;
			userDataToken [WindowQueue.ExitOptions (40665)] = 60;
			userDataToken [WindowQueue.ExitOptions (31438)] = 60;
			userDataToken [WindowQueue.ExitOptions (40672)] = 61;
			userDataToken [WindowQueue.ExitOptions (31457)] = 61;
			userDataToken [WindowQueue.ExitOptions (40679)] = 62;
			userDataToken [WindowQueue.ExitOptions (31482)] = 62;
			userDataToken [WindowQueue.ExitOptions (40686)] = 63;
			userDataToken [WindowQueue.ExitOptions (31505)] = 63;
			userDataToken [WindowQueue.ExitOptions (40693)] = 64;
			// Code 64's second argument, 32229, jumps well above its neighbours 31505 and 31545.
			// This is another case where the argument order does not follow the codes.
			userDataToken [WindowQueue.ExitOptions (32229)] = 64;
			userDataToken [WindowQueue.ExitOptions (40700)] = 65;
			userDataToken [WindowQueue.ExitOptions (31545)] = 65;
			userDataToken [WindowQueue.ExitOptions (40707)] = 66;
			userDataToken [WindowQueue.ExitOptions (31548)] = 66;
			userDataToken [WindowQueue.ExitOptions (40714)] = 67;
			userDataToken [WindowQueue.ExitOptions (31551)] = 67;
			userDataToken [WindowQueue.ExitOptions (40721)] = 68;
			userDataToken [WindowQueue.ExitOptions (31554)] = 68;
			userDataToken [WindowQueue.ExitOptions (40728)] = 69;
			userDataToken [WindowQueue.ExitOptions (31557)] = 69;
			userDataToken [WindowQueue.ExitOptions (40735)] = 70;
			userDataToken [WindowQueue.ExitOptions (31560)] = 70;
			userDataToken [WindowQueue.ExitOptions (40742)] = 71;
			userDataToken [WindowQueue.ExitOptions (31563)] = 71;
			userDataToken [WindowQueue.ExitOptions (40749)] = 72;
			userDataToken [WindowQueue.ExitOptions (31566)] = 72;
			userDataToken [WindowQueue.ExitOptions (40756)] = 73;
			userDataToken [WindowQueue.ExitOptions (31569)] = 73;
			userDataToken [WindowQueue.ExitOptions (40763)] = 74;
			userDataToken [WindowQueue.ExitOptions (31572)] = 74;
			userDataToken [WindowQueue.ExitOptions (40770)] = 75;
			userDataToken [WindowQueue.ExitOptions (31575)] = 75;
			userDataToken [WindowQueue.ExitOptions (40777)] = 76;
			userDataToken [WindowQueue.ExitOptions (31578)] = 76;
			userDataToken [WindowQueue.ExitOptions (40784)] = 77;
			userDataToken [WindowQueue.ExitOptions (31581)] = 77;
			userDataToken [WindowQueue.ExitOptions (40791)] = 78;
			userDataToken [WindowQueue.ExitOptions (31584)] = 78;
			userDataToken [WindowQueue.ExitOptions (40798)] = 79;
			userDataToken [WindowQueue.ExitOptions (31587)] = 79;
			userDataToken [WindowQueue.ExitOptions (40805)] = 80;
			userDataToken [WindowQueue.ExitOptions (31590)] = 80;
			userDataToken [WindowQueue.ExitOptions (40814)] = 81;
			userDataToken [WindowQueue.ExitOptions (31593)] = 81;
			userDataToken [WindowQueue.ExitOptions (40821)] = 82;
			userDataToken [WindowQueue.ExitOptions (31596)] = 82;
			userDataToken [WindowQueue.ExitOptions (40830)] = 83;
			userDataToken [WindowQueue.ExitOptions (31599)] = 83;
			userDataToken [WindowQueue.ExitOptions (40837)] = 84;
			userDataToken [WindowQueue.ExitOptions (31602)] = 84;
			userDataToken [WindowQueue.ExitOptions (40844)] = 85;
			userDataToken [WindowQueue.ExitOptions (31605)] = 85;
			userDataToken [WindowQueue.ExitOptions (40851)] = 86;
			userDataToken [WindowQueue.ExitOptions (31608)] = 86;
			userDataToken [WindowQueue.ExitOptions (40858)] = 87;
			userDataToken [WindowQueue.ExitOptions (31611)] = 87;
			userDataToken [WindowQueue.ExitOptions (40865)] = 88;
			userDataToken [WindowQueue.ExitOptions (31614)] = 88;
			userDataToken [WindowQueue.ExitOptions (40872)] = 89;
			userDataToken [WindowQueue.ExitOptions (31617)] = 89;
			userDataToken [WindowQueue.ExitOptions (40879)] = 90;
			userDataToken [WindowQueue.ExitOptions (31620)] = 90;
			userDataToken [WindowQueue.ExitOptions (40886)] = 91;
			userDataToken [WindowQueue.ExitOptions (31623)] = 91;
			userDataToken [WindowQueue.ExitOptions (40893)] = 92;
			userDataToken [WindowQueue.ExitOptions (31642)] = 92;
			userDataToken [WindowQueue.ExitOptions (40900)] = 93;
			userDataToken [WindowQueue.ExitOptions (31649)] = 93;
			userDataToken [WindowQueue.ExitOptions (40907)] = 94;
			userDataToken [WindowQueue.ExitOptions (31670)] = 94;
			// Code 95 gets a single key, from argument 32041, with no partner from the 40000s
			// sequence. The same argument comes back for codes 97, 109, 111, 112, 117 and 125. If
			// equal arguments give equal strings, the value is overwritten in turn: 95, then 97,
			// 109, 111, 112, 117 and finally 125. Code 95 then has no key left in the finished
			// table.
			userDataToken [WindowQueue.ExitOptions (32041)] = 95;
			userDataToken [WindowQueue.ExitOptions (40916)] = 96;
			userDataToken [WindowQueue.ExitOptions (38015)] = 96;
			userDataToken [WindowQueue.ExitOptions (40923)] = 97;
			// This second use of 32041 turns the value from 95 into 97. Code 97 keeps its own
			// first key, from 40923, whatever later lines do to the shared one.
			userDataToken [WindowQueue.ExitOptions (32041)] = 97;
			userDataToken [WindowQueue.ExitOptions (40930)] = 98;
			userDataToken [WindowQueue.ExitOptions (32054)] = 98;
			userDataToken [WindowQueue.ExitOptions (40937)] = 99;
			userDataToken [WindowQueue.ExitOptions (31762)] = 99;
			userDataToken [WindowQueue.ExitOptions (40944)] = 100;
			userDataToken [WindowQueue.ExitOptions (32083)] = 100;
			userDataToken [WindowQueue.ExitOptions (40951)] = 101;
			userDataToken [WindowQueue.ExitOptions (32164)] = 101;
			userDataToken [WindowQueue.ExitOptions (40958)] = 102;
			userDataToken [WindowQueue.ExitOptions (31961)] = 102;
			userDataToken [WindowQueue.ExitOptions (40967)] = 103;
			userDataToken [WindowQueue.ExitOptions (31974)] = 103;
			userDataToken [WindowQueue.ExitOptions (40974)] = 104;
			userDataToken [WindowQueue.ExitOptions (32251)] = 104;
			userDataToken [WindowQueue.ExitOptions (40983)] = 105;
			userDataToken [WindowQueue.ExitOptions (32181)] = 105;
			userDataToken [WindowQueue.ExitOptions (40990)] = 106;
			// The second argument for code 106, 33275, sits far from those of its neighbours.
			// Lookups are unaffected, because the dictionary hashes the returned string and not
			// the argument.
			userDataToken [WindowQueue.ExitOptions (33275)] = 106;
			userDataToken [WindowQueue.ExitOptions (40997)] = 107;
			userDataToken [WindowQueue.ExitOptions (31882)] = 107;
			userDataToken [WindowQueue.ExitOptions (41004)] = 108;
			userDataToken [WindowQueue.ExitOptions (32483)] = 108;
			userDataToken [WindowQueue.ExitOptions (41011)] = 109;
			userDataToken [WindowQueue.ExitOptions (32041)] = 109;
			// Codes 110 to 127 each come from a single line and have no partner from the 40000s
			// sequence. Codes 111, 112, 117 and 125 all reuse argument 32041. The 40000s sequence
			// pauses here and resumes at 41018 with code 129.
			userDataToken [WindowQueue.ExitOptions (33388)] = 110;
			userDataToken [WindowQueue.ExitOptions (32041)] = 111;
			userDataToken [WindowQueue.ExitOptions (32041)] = 112;
			userDataToken [WindowQueue.ExitOptions (31526)] = 113;
			userDataToken [WindowQueue.ExitOptions (31031)] = 114;
			userDataToken [WindowQueue.ExitOptions (31830)] = 115;
			userDataToken [WindowQueue.ExitOptions (32108)] = 116;
			userDataToken [WindowQueue.ExitOptions (32041)] = 117;
			userDataToken [WindowQueue.ExitOptions (31948)] = 118;
			userDataToken [WindowQueue.ExitOptions (32416)] = 119;
			userDataToken [WindowQueue.ExitOptions (32272)] = 120;
			userDataToken [WindowQueue.ExitOptions (32636)] = 121;
			userDataToken [WindowQueue.ExitOptions (33740)] = 122;
			userDataToken [WindowQueue.ExitOptions (31909)] = 123;
			userDataToken [WindowQueue.ExitOptions (32561)] = 124;
			// This is the last assignment made with argument 32041. If equal arguments give equal
			// strings, that key maps to 125 once the method returns, and codes 111, 112 and 117
			// keep no key of their own.
			userDataToken [WindowQueue.ExitOptions (32041)] = 125;
			userDataToken [WindowQueue.ExitOptions (33853)] = 126;
			userDataToken [WindowQueue.ExitOptions (33369)] = 127;
			// No line ever assigns code 128, so the codes jump from 127 to 129. No key maps to
			// 128, and a scan for that value finds nothing.
			userDataToken [WindowQueue.ExitOptions (41018)] = 129;
			userDataToken [WindowQueue.ExitOptions (31691)] = 129;
			userDataToken [WindowQueue.ExitOptions (41027)] = 130;
			userDataToken [WindowQueue.ExitOptions (31712)] = 130;
			userDataToken [WindowQueue.ExitOptions (41036)] = 131;
			userDataToken [WindowQueue.ExitOptions (31721)] = 131;
			userDataToken [WindowQueue.ExitOptions (41045)] = 132;
			userDataToken [WindowQueue.ExitOptions (31790)] = 132;
			userDataToken [WindowQueue.ExitOptions (41054)] = 133;
			userDataToken [WindowQueue.ExitOptions (31755)] = 133;
			userDataToken [WindowQueue.ExitOptions (41063)] = 134;
			userDataToken [WindowQueue.ExitOptions (32741)] = 134;
			userDataToken [WindowQueue.ExitOptions (41072)] = 135;
			userDataToken [WindowQueue.ExitOptions (31775)] = 135;
			userDataToken [WindowQueue.ExitOptions (41081)] = 136;
			userDataToken [WindowQueue.ExitOptions (32326)] = 136;
			userDataToken [WindowQueue.ExitOptions (41090)] = 137;
			userDataToken [WindowQueue.ExitOptions (32917)] = 137;
			userDataToken [WindowQueue.ExitOptions (41099)] = 138;
			userDataToken [WindowQueue.ExitOptions (32434)] = 138;
			userDataToken [WindowQueue.ExitOptions (41108)] = 139;
			userDataToken [WindowQueue.ExitOptions (31855)] = 139;
			userDataToken [WindowQueue.ExitOptions (41117)] = 140;
			userDataToken [WindowQueue.ExitOptions (32610)] = 140;
			userDataToken [WindowQueue.ExitOptions (41126)] = 141;
			// This is the second use of argument 31129. If it yields the same string as at code
			// 13, the value becomes 141, and code 13 keeps only its key from argument 40342.
			userDataToken [WindowQueue.ExitOptions (31129)] = 141;
			userDataToken [WindowQueue.ExitOptions (41135)] = 142;
			userDataToken [WindowQueue.ExitOptions (32834)] = 142;
			userDataToken [WindowQueue.ExitOptions (41144)] = 143;
			userDataToken [WindowQueue.ExitOptions (32283)] = 143;
			userDataToken [WindowQueue.ExitOptions (41153)] = 144;
			userDataToken [WindowQueue.ExitOptions (32760)] = 144;
			userDataToken [WindowQueue.ExitOptions (41162)] = 145;
			userDataToken [WindowQueue.ExitOptions (32677)] = 145;
			userDataToken [WindowQueue.ExitOptions (41171)] = 146;
			userDataToken [WindowQueue.ExitOptions (32811)] = 146;
			userDataToken [WindowQueue.ExitOptions (41180)] = 147;
			userDataToken [WindowQueue.ExitOptions (32890)] = 147;
			userDataToken [WindowQueue.ExitOptions (41189)] = 148;
			userDataToken [WindowQueue.ExitOptions (32240)] = 148;
			userDataToken [WindowQueue.ExitOptions (41198)] = 149;
			userDataToken [WindowQueue.ExitOptions (32631)] = 149;
			userDataToken [WindowQueue.ExitOptions (41207)] = 150;
			userDataToken [WindowQueue.ExitOptions (32022)] = 150;
			userDataToken [WindowQueue.ExitOptions (41216)] = 151;
			userDataToken [WindowQueue.ExitOptions (31993)] = 151;
			userDataToken [WindowQueue.ExitOptions (41225)] = 152;
			userDataToken [WindowQueue.ExitOptions (32352)] = 152;
			userDataToken [WindowQueue.ExitOptions (41234)] = 153;
			userDataToken [WindowQueue.ExitOptions (32587)] = 153;
			userDataToken [WindowQueue.ExitOptions (41243)] = 154;
			userDataToken [WindowQueue.ExitOptions (32488)] = 154;
			userDataToken [WindowQueue.ExitOptions (41252)] = 155;
			userDataToken [WindowQueue.ExitOptions (32135)] = 155;
			userDataToken [WindowQueue.ExitOptions (41261)] = 156;
			userDataToken [WindowQueue.ExitOptions (32707)] = 156;
			userDataToken [WindowQueue.ExitOptions (41270)] = 157;
			userDataToken [WindowQueue.ExitOptions (32662)] = 157;
			userDataToken [WindowQueue.ExitOptions (41279)] = 158;
			userDataToken [WindowQueue.ExitOptions (32784)] = 158;
			userDataToken [WindowQueue.ExitOptions (41288)] = 159;
			userDataToken [WindowQueue.ExitOptions (32204)] = 159;
			userDataToken [WindowQueue.ExitOptions (41297)] = 160;
			userDataToken [WindowQueue.ExitOptions (32991)] = 160;
			userDataToken [WindowQueue.ExitOptions (41315)] = 161;
			userDataToken [WindowQueue.ExitOptions (32949)] = 161;
			userDataToken [WindowQueue.ExitOptions (41324)] = 162;
			userDataToken [WindowQueue.ExitOptions (33015)] = 162;
			userDataToken [WindowQueue.ExitOptions (41333)] = 163;
			userDataToken [WindowQueue.ExitOptions (32972)] = 163;
			userDataToken [WindowQueue.ExitOptions (41342)] = 164;
			userDataToken [WindowQueue.ExitOptions (33004)] = 164;
			userDataToken [WindowQueue.ExitOptions (41351)] = 165;
			userDataToken [WindowQueue.ExitOptions (32429)] = 165;
			userDataToken [WindowQueue.ExitOptions (41360)] = 166;
			userDataToken [WindowQueue.ExitOptions (33028)] = 166;
			userDataToken [WindowQueue.ExitOptions (41369)] = 167;
			userDataToken [WindowQueue.ExitOptions (33100)] = 167;
			userDataToken [WindowQueue.ExitOptions (41378)] = 168;
			userDataToken [WindowQueue.ExitOptions (33045)] = 168;
			userDataToken [WindowQueue.ExitOptions (41387)] = 169;
			userDataToken [WindowQueue.ExitOptions (33058)] = 169;
			userDataToken [WindowQueue.ExitOptions (41396)] = 170;
			userDataToken [WindowQueue.ExitOptions (33081)] = 170;
			userDataToken [WindowQueue.ExitOptions (41405)] = 171;
			userDataToken [WindowQueue.ExitOptions (33168)] = 171;
			userDataToken [WindowQueue.ExitOptions (41414)] = 172;
			userDataToken [WindowQueue.ExitOptions (33113)] = 172;
			userDataToken [WindowQueue.ExitOptions (41423)] = 173;
			userDataToken [WindowQueue.ExitOptions (33126)] = 173;
			userDataToken [WindowQueue.ExitOptions (41432)] = 174;
			userDataToken [WindowQueue.ExitOptions (33149)] = 174;
			userDataToken [WindowQueue.ExitOptions (41441)] = 175;
			userDataToken [WindowQueue.ExitOptions (32655)] = 175;
			userDataToken [WindowQueue.ExitOptions (41450)] = 176;
			userDataToken [WindowQueue.ExitOptions (33181)] = 176;
			userDataToken [WindowQueue.ExitOptions (41459)] = 177;
			userDataToken [WindowQueue.ExitOptions (33249)] = 177;
			userDataToken [WindowQueue.ExitOptions (41468)] = 178;
			userDataToken [WindowQueue.ExitOptions (33194)] = 178;
			userDataToken [WindowQueue.ExitOptions (41477)] = 179;
			userDataToken [WindowQueue.ExitOptions (33207)] = 179;
			userDataToken [WindowQueue.ExitOptions (41486)] = 180;
			userDataToken [WindowQueue.ExitOptions (33262)] = 180;
			userDataToken [WindowQueue.ExitOptions (41495)] = 181;
			userDataToken [WindowQueue.ExitOptions (33230)] = 181;
			userDataToken [WindowQueue.ExitOptions (41504)] = 182;
			userDataToken [WindowQueue.ExitOptions (32873)] = 182;
			userDataToken [WindowQueue.ExitOptions (41513)] = 183;
			userDataToken [WindowQueue.ExitOptions (32470)] = 183;
			userDataToken [WindowQueue.ExitOptions (41522)] = 184;
			userDataToken [WindowQueue.ExitOptions (33343)] = 184;
			userDataToken [WindowQueue.ExitOptions (41531)] = 185;
			userDataToken [WindowQueue.ExitOptions (33288)] = 185;
			userDataToken [WindowQueue.ExitOptions (41540)] = 186;
			userDataToken [WindowQueue.ExitOptions (33301)] = 186;
			userDataToken [WindowQueue.ExitOptions (41549)] = 187;
			userDataToken [WindowQueue.ExitOptions (33324)] = 187;
			userDataToken [WindowQueue.ExitOptions (41558)] = 188;
			userDataToken [WindowQueue.ExitOptions (33356)] = 188;
			userDataToken [WindowQueue.ExitOptions (41567)] = 189;
			userDataToken [WindowQueue.ExitOptions (32696)] = 189;
			userDataToken [WindowQueue.ExitOptions (41576)] = 190;
			userDataToken [WindowQueue.ExitOptions (32566)] = 190;
			userDataToken [WindowQueue.ExitOptions (41585)] = 191;
			userDataToken [WindowQueue.ExitOptions (33456)] = 191;
			userDataToken [WindowQueue.ExitOptions (41594)] = 192;
			userDataToken [WindowQueue.ExitOptions (33401)] = 192;
			userDataToken [WindowQueue.ExitOptions (41603)] = 193;
			userDataToken [WindowQueue.ExitOptions (33414)] = 193;
			userDataToken [WindowQueue.ExitOptions (41612)] = 194;
			userDataToken [WindowQueue.ExitOptions (33480)] = 194;
			userDataToken [WindowQueue.ExitOptions (41621)] = 195;
			userDataToken [WindowQueue.ExitOptions (33437)] = 195;
			userDataToken [WindowQueue.ExitOptions (41630)] = 196;
			userDataToken [WindowQueue.ExitOptions (33469)] = 196;
			userDataToken [WindowQueue.ExitOptions (41639)] = 197;
			userDataToken [WindowQueue.ExitOptions (32513)] = 197;
			userDataToken [WindowQueue.ExitOptions (41648)] = 198;
			userDataToken [WindowQueue.ExitOptions (33493)] = 198;
			userDataToken [WindowQueue.ExitOptions (41657)] = 199;
			userDataToken [WindowQueue.ExitOptions (33565)] = 199;
			userDataToken [WindowQueue.ExitOptions (41666)] = 200;
			userDataToken [WindowQueue.ExitOptions (33510)] = 200;
			userDataToken [WindowQueue.ExitOptions (41675)] = 201;
			userDataToken [WindowQueue.ExitOptions (33523)] = 201;
			userDataToken [WindowQueue.ExitOptions (41684)] = 202;
			userDataToken [WindowQueue.ExitOptions (33546)] = 202;
			userDataToken [WindowQueue.ExitOptions (41693)] = 203;
			userDataToken [WindowQueue.ExitOptions (33633)] = 203;
			userDataToken [WindowQueue.ExitOptions (41702)] = 204;
			userDataToken [WindowQueue.ExitOptions (33578)] = 204;
			userDataToken [WindowQueue.ExitOptions (41711)] = 205;
			userDataToken [WindowQueue.ExitOptions (33591)] = 205;
			userDataToken [WindowQueue.ExitOptions (41720)] = 206;
			userDataToken [WindowQueue.ExitOptions (33614)] = 206;
			// Code 207 has only this key from the 30000s group. The 40000s sequence moves on from
			// 41720 to 41729 for code 208 with its usual step of 9.
			userDataToken [WindowQueue.ExitOptions (32866)] = 207;
			userDataToken [WindowQueue.ExitOptions (41729)] = 208;
			userDataToken [WindowQueue.ExitOptions (33646)] = 208;
			userDataToken [WindowQueue.ExitOptions (41738)] = 209;
			userDataToken [WindowQueue.ExitOptions (33714)] = 209;
			userDataToken [WindowQueue.ExitOptions (41747)] = 210;
			userDataToken [WindowQueue.ExitOptions (33659)] = 210;
			userDataToken [WindowQueue.ExitOptions (41756)] = 211;
			userDataToken [WindowQueue.ExitOptions (33672)] = 211;
			userDataToken [WindowQueue.ExitOptions (41765)] = 212;
			userDataToken [WindowQueue.ExitOptions (33727)] = 212;
			userDataToken [WindowQueue.ExitOptions (41774)] = 213;
			userDataToken [WindowQueue.ExitOptions (33695)] = 213;
			userDataToken [WindowQueue.ExitOptions (41783)] = 214;
			userDataToken [WindowQueue.ExitOptions (32728)] = 214;
			userDataToken [WindowQueue.ExitOptions (41792)] = 215;
			userDataToken [WindowQueue.ExitOptions (32548)] = 215;
			userDataToken [WindowQueue.ExitOptions (41801)] = 216;
			userDataToken [WindowQueue.ExitOptions (33808)] = 216;
			userDataToken [WindowQueue.ExitOptions (41810)] = 217;
			userDataToken [WindowQueue.ExitOptions (33753)] = 217;
			userDataToken [WindowQueue.ExitOptions (41819)] = 218;
			userDataToken [WindowQueue.ExitOptions (33766)] = 218;
			userDataToken [WindowQueue.ExitOptions (41828)] = 219;
			userDataToken [WindowQueue.ExitOptions (33789)] = 219;
			userDataToken [WindowQueue.ExitOptions (41837)] = 220;
			userDataToken [WindowQueue.ExitOptions (33821)] = 220;
			userDataToken [WindowQueue.ExitOptions (41846)] = 221;
			userDataToken [WindowQueue.ExitOptions (32773)] = 221;
			// Code 222, the highest, gets one key. After this line the table holds one entry per
			// distinct string. Repeated strings, such as those from 32041 and 31129, make Count
			// smaller than the number of assignment lines.
			userDataToken [WindowQueue.ExitOptions (33834)] = 222;
		}
	}
}
