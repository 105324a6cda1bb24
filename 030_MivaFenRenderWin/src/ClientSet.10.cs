/*
 * Builds a string-to-integer lookup table in the shared static field rootCancel. One private
 * static method allocates a fresh Dictionary<string, int>, stores it in that field, and then makes
 * 223 indexer assignments whose values run from 0 to 222 in source order. Each key is whatever
 * PartitionAttribute.ListMethod returns for a numeric argument, so what the table holds depends on
 * that method's output. Because entries go in through the indexer rather than Add, a key produced
 * more than once keeps the last value written instead of raising an error. Any reader of
 * rootCancel sees the table built by the most recent call.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ClientSet : DomainManager
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is on rootCancel. Running it again
		/// discards the earlier table and builds an equivalent one, provided ListMethod returns the
		/// same strings each time, so repeated calls are harmless apart from the allocation.
		/// </summary>
		private static void QuoteCommand()
		{
			// The new dictionary is assigned to the static field before any entry is added, so
			// rootCancel is empty until the assignments below complete. It uses the default string
			// comparer, which makes lookups ordinal and case-sensitive: a key differing only in
			// letter case from one added here is not found. If ListMethod ever returned null, the
			// indexer would throw ArgumentNullException and leave the table partly filled.
			ClientSet.rootCancel = new System.Collections.Generic.Dictionary<string, int>();
			// Each line maps the string for one argument to the next integer in sequence, so the
			// value doubles as the entry's position in this list. For example, the key from
			// ListMethod(30069) gets 0 and the key from ListMethod(30080) gets 1. The arguments do
			// not rise steadily and there is no arithmetic link between argument and value, so
			// inserting or reordering lines shifts every later code.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30069)] = 0;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30080)] = 1;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30093)] = 2;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30110)] = 3;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30131)] = 4;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30144)] = 5;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30159)] = 6;
			// This argument breaks the mostly rising run around it, which is 30159, then 30954,
			// then 30199. The value depends only on the line's place in the list, not on the
			// argument's size. Keep the pairing exactly as written when editing nearby lines.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30954)] = 7;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30199)] = 8;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30218)] = 9;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30239)] = 10;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30256)] = 11;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30265)] = 12;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30276)] = 13;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30289)] = 14;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30302)] = 15;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30313)] = 16;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30322)] = 17;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30329)] = 18;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30336)] = 19;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30347)] = 20;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30356)] = 21;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30365)] = 22;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30372)] = 23;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30383)] = 24;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30394)] = 25;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30403)] = 26;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30414)] = 27;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30433)] = 28;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30442)] = 29;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30453)] = 30;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30468)] = 31;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30485)] = 32;
			// From here to value 59 the arguments step by exactly 3 (30490, 30493, and so on up to
			// 30568). The values still come from line order, not from that step. Do not try to
			// compute a value from an argument, because the pattern breaks again at value 60.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30490)] = 33;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30493)] = 34;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30496)] = 35;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30499)] = 36;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30502)] = 37;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30505)] = 38;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30508)] = 39;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30511)] = 40;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30514)] = 41;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30517)] = 42;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30520)] = 43;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30523)] = 44;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30526)] = 45;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30529)] = 46;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30532)] = 47;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30535)] = 48;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30538)] = 49;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30541)] = 50;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30544)] = 51;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30547)] = 52;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30550)] = 53;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30553)] = 54;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30556)] = 55;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30559)] = 56;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30562)] = 57;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30565)] = 58;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30568)] = 59;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30591)] = 60;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30610)] = 61;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30635)] = 62;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30658)] = 63;
			// The argument jumps well out of the surrounding range here (31376 between 30658 and
			// 30698). A lookup by that string gets 64 only if no later line produces the same
			// string, since the indexer lets a later assignment replace it.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31376)] = 64;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30698)] = 65;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30701)] = 66;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30704)] = 67;
			// Arguments below the main run, such as 28812 here and 29210 a few lines down, are
			// mixed in. They receive the next value in order like any other line.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(28812)] = 68;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30707)] = 69;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30710)] = 70;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(29210)] = 71;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30713)] = 72;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30716)] = 73;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30719)] = 74;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30722)] = 75;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30725)] = 76;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30728)] = 77;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30731)] = 78;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30734)] = 79;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30737)] = 80;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30740)] = 81;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30743)] = 82;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30746)] = 83;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30749)] = 84;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30752)] = 85;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30755)] = 86;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30758)] = 87;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30761)] = 88;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30764)] = 89;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30767)] = 90;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30770)] = 91;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30789)] = 92;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30796)] = 93;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30817)] = 94;
			// ListMethod(31188) is called here and again for values 97, 109, 111, 112, 117 and
			// 125. If it returns the same string for the same argument, each later line overwrites
			// this one. The key ends up mapped to 125, and 95, 97, 109, 111, 112 and 117 are then
			// never stored for any key. The table would hold fewer than 223 entries.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 95;
			// The arguments in this stretch are spread widely, from about 30100 to above 37000. No
			// ordering between arguments and values can be assumed past this point.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(37162)] = 96;
			// This is the second use of argument 31188. Under the indexer rule above, the value 97
			// set here lasts only until the next line that produces the same key.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 97;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31201)] = 98;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30909)] = 99;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31230)] = 100;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31311)] = 101;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31108)] = 102;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31121)] = 103;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31398)] = 104;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31328)] = 105;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32422)] = 106;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31029)] = 107;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31630)] = 108;
			// This is the third use of argument 31188. Value 109 stays in the table only if this
			// string differs from the one produced on the later 31188 lines.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 109;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32535)] = 110;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 111;
			// Two assignments in a row with the same argument mean that, for equal strings, 111 is
			// replaced by 112 at once. The indexer does not throw on a repeated key, which is why
			// these lines run without error.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 112;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30679)] = 113;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30178)] = 114;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30977)] = 115;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31255)] = 116;
			// This is another repeat of 31188. Anything reading the table after this method
			// returns sees only the final value written for that key, which is 125 two lines
			// further on.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 117;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31095)] = 118;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31563)] = 119;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31419)] = 120;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31783)] = 121;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32887)] = 122;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31056)] = 123;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31708)] = 124;
			// This is the last assignment for argument 31188, so this value, 125, is the one that
			// stays. Reordering these lines would change which code the shared key keeps.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31188)] = 125;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(33000)] = 126;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32516)] = 127;
			// From value 128 on, the arguments run roughly from 30800 to 33000 with no repeat of
			// 31188. Each line here adds a new entry unless ListMethod maps two different
			// arguments to the same string.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30838)] = 128;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30859)] = 129;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30868)] = 130;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30937)] = 131;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30902)] = 132;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31888)] = 133;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(30922)] = 134;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31473)] = 135;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32064)] = 136;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31581)] = 137;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31002)] = 138;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31757)] = 139;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32002)] = 140;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31981)] = 141;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31430)] = 142;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31907)] = 143;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31824)] = 144;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31958)] = 145;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32037)] = 146;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31387)] = 147;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31778)] = 148;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31169)] = 149;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31140)] = 150;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31499)] = 151;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31734)] = 152;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31635)] = 153;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31282)] = 154;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31854)] = 155;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31809)] = 156;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31931)] = 157;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31351)] = 158;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32138)] = 159;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32083)] = 160;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32096)] = 161;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32162)] = 162;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32119)] = 163;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32151)] = 164;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31576)] = 165;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32175)] = 166;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32247)] = 167;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32192)] = 168;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32205)] = 169;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32228)] = 170;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32315)] = 171;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32260)] = 172;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32273)] = 173;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32296)] = 174;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31802)] = 175;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32328)] = 176;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32396)] = 177;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32341)] = 178;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32354)] = 179;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32409)] = 180;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32377)] = 181;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32020)] = 182;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31617)] = 183;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32490)] = 184;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32435)] = 185;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32448)] = 186;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32471)] = 187;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32503)] = 188;
			// Lookups for a string not added here fail. The indexer throws KeyNotFoundException,
			// while TryGetValue returns false and yields 0. A caller treating a missing key as 0
			// would mix it up with the key mapped to 0 on the first assignment.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31843)] = 189;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31713)] = 190;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32603)] = 191;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32548)] = 192;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32561)] = 193;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32627)] = 194;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32584)] = 195;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32616)] = 196;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31660)] = 197;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32640)] = 198;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32712)] = 199;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32657)] = 200;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32670)] = 201;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32693)] = 202;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32780)] = 203;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32725)] = 204;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32738)] = 205;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32761)] = 206;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32013)] = 207;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32793)] = 208;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32861)] = 209;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32806)] = 210;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32819)] = 211;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32874)] = 212;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32842)] = 213;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31875)] = 214;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31695)] = 215;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32955)] = 216;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32900)] = 217;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32913)] = 218;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32936)] = 219;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32968)] = 220;
			ClientSet.rootCancel[PartitionAttribute.ListMethod(31920)] = 221;
			// This is the final assignment; 222 is the largest value stored. Do not rely on the
			// dictionary's enumeration order to recover the line order or to count entries,
			// because the order of a Dictionary is not guaranteed. Look entries up by key instead.
			ClientSet.rootCancel[PartitionAttribute.ListMethod(32981)] = 222;
		}
	}
}
