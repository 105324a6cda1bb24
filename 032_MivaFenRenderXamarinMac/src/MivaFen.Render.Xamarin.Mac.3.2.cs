/*
 * Builds a lookup table from strings to small integer indices. A static method replaces the shared
 * field handlerInitialized with a new Dictionary<string, int> and fills it with one indexer
 * assignment per entry. Each key is the string produced by MethodInvoker.ExtractTreeNode for an
 * integer argument, so the table's contents depend entirely on that call; nothing else here reads
 * any state. Most indices from 0 to 222 get two keys, so two distinct strings resolve to one
 * index, while a few get only one. Because every entry uses the indexer rather than Add, a
 * repeated key overwrites its earlier value instead of throwing, and statement order decides which
 * value such a key ends with.
 */
using System.Collections.Generic;
using System.Reflection;
namespace MivaFen.Render.Xamarin.Mac
{
	partial class ActionInvoker : ReferenceHelper
	{

		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is to rebuild
		/// handlerInitialized. Each call drops the dictionary the field held before and builds
		/// every entry again, so any reference taken to the old instance keeps seeing the old
		/// table. Two calls give equal tables provided ExtractTreeNode returns the same string for
		/// the same argument each time.
		/// </summary>
		private static void EnableProcess()
		{
			// The dictionary is created with the default string comparer, so keys match by exact,
			// case-sensitive ordinal comparison, and two strings differing only in letter case
			// would be separate entries. Assigning the empty instance before any insertion means
			// every following line writes into this fresh table rather than into an earlier one.
			handlerInitialized = new Dictionary<string, int>();
			// Index 0 has only this key. From the next line on, most indices are set twice: once
			// from one argument series (40260, 40265, ...) and once from another (30933, 30946,
			// ...). For example, index 1 is reached from both ExtractTreeNode(40260) and
			// ExtractTreeNode(30933). If ExtractTreeNode returned null here or on any later line,
			// this indexer would throw ArgumentNullException and stop the method part-way, leaving
			// the field with only the entries written so far.
			handlerInitialized[MethodInvoker.ExtractTreeNode(30922)] = 0;
			// If both calls of a pair return the same string, this second assignment rewrites that
			// entry with the same value. The table then holds one entry instead of two, but
			// lookups still give the same index.
			handlerInitialized[MethodInvoker.ExtractTreeNode(40260)] = 1;
			handlerInitialized[MethodInvoker.ExtractTreeNode(30933)] = 1;
			// The two keys of a pair are independent lookups. Removing one line of a pair leaves
			// its index reachable through the other key; removing both lines means no key in the
			// table yields that index.
			handlerInitialized[MethodInvoker.ExtractTreeNode(40265)] = 2;
			handlerInitialized[MethodInvoker.ExtractTreeNode(30946)] = 2;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40270)] = 3;
			handlerInitialized[MethodInvoker.ExtractTreeNode(30963)] = 3;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40279)] = 4;
			handlerInitialized[MethodInvoker.ExtractTreeNode(30984)] = 4;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40284)] = 5;
			handlerInitialized[MethodInvoker.ExtractTreeNode(30997)] = 5;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40289)] = 6;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31012)] = 6;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40294)] = 7;
			// 31807 breaks the otherwise rising run of second-series arguments (31012 before,
			// 31052 after). Only the pairing matters, so index 7 is reached from
			// ExtractTreeNode(40294) and from this key alike.
			handlerInitialized[MethodInvoker.ExtractTreeNode(31807)] = 7;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40303)] = 8;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31052)] = 8;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40312)] = 9;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31071)] = 9;
			// For index 10, ExtractTreeNode(40321) and then ExtractTreeNode(31092) are both set to
			// 10. The first-series argument grew by 9 from the previous pair's 40312, while
			// earlier steps were 5 or 7. The arguments therefore do not follow a fixed stride and
			// cannot be computed from the index.
			handlerInitialized[MethodInvoker.ExtractTreeNode(40321)] = 10;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31092)] = 10;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40328)] = 11;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31109)] = 11;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40335)] = 12;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31118)] = 12;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40342)] = 13;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31129)] = 13;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40349)] = 14;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31142)] = 14;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40356)] = 15;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31155)] = 15;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40363)] = 16;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31166)] = 16;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40372)] = 17;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31175)] = 17;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40379)] = 18;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31182)] = 18;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40386)] = 19;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31189)] = 19;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40393)] = 20;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31200)] = 20;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40400)] = 21;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31209)] = 21;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40407)] = 22;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31218)] = 22;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40414)] = 23;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31225)] = 23;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40421)] = 24;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31236)] = 24;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40428)] = 25;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31247)] = 25;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40435)] = 26;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31256)] = 26;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40442)] = 27;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31267)] = 27;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40449)] = 28;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31286)] = 28;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40456)] = 29;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31295)] = 29;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40461)] = 30;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31306)] = 30;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40466)] = 31;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31321)] = 31;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40471)] = 32;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31338)] = 32;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40476)] = 33;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31343)] = 33;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40483)] = 34;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31346)] = 34;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40490)] = 35;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31349)] = 35;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40497)] = 36;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31352)] = 36;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40504)] = 37;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31355)] = 37;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40511)] = 38;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31358)] = 38;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40518)] = 39;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31361)] = 39;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40525)] = 40;
			// Unlike its neighbours, this partner key comes from the small argument 166. The index
			// is still 40, matching ExtractTreeNode(40525) on the line above, so the size of an
			// argument has no bearing on the index it maps to.
			handlerInitialized[MethodInvoker.ExtractTreeNode(166)] = 40;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40532)] = 41;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31364)] = 41;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40539)] = 42;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31367)] = 42;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40546)] = 43;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31370)] = 43;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40553)] = 44;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31373)] = 44;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40560)] = 45;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31376)] = 45;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40567)] = 46;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31379)] = 46;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40574)] = 47;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31382)] = 47;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40581)] = 48;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31385)] = 48;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40588)] = 49;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31388)] = 49;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40595)] = 50;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31391)] = 50;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40602)] = 51;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31394)] = 51;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40609)] = 52;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31397)] = 52;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40616)] = 53;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31400)] = 53;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40623)] = 54;
			// As with 166 for index 40, the small argument 163 here is simply the second key for
			// index 54.
			handlerInitialized[MethodInvoker.ExtractTreeNode(163)] = 54;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40630)] = 55;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31403)] = 55;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40637)] = 56;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31406)] = 56;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40644)] = 57;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31409)] = 57;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40651)] = 58;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31412)] = 58;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40658)] = 59;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31415)] = 59;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40665)] = 60;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31438)] = 60;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40672)] = 61;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31457)] = 61;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40679)] = 62;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31482)] = 62;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40686)] = 63;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31505)] = 63;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40693)] = 64;
			// 32229 jumps well past the neighbouring second-series arguments (31505 before, 31545
			// after). The table only records the pairing, so index 64 is reached from both keys
			// regardless of where the argument falls.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32229)] = 64;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40700)] = 65;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31545)] = 65;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40707)] = 66;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31548)] = 66;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40714)] = 67;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31551)] = 67;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40721)] = 68;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31554)] = 68;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40728)] = 69;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31557)] = 69;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40735)] = 70;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31560)] = 70;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40742)] = 71;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31563)] = 71;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40749)] = 72;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31566)] = 72;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40756)] = 73;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31569)] = 73;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40763)] = 74;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31572)] = 74;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40770)] = 75;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31575)] = 75;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40777)] = 76;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31578)] = 76;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40784)] = 77;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31581)] = 77;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40791)] = 78;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31584)] = 78;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40798)] = 79;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31587)] = 79;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40805)] = 80;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31590)] = 80;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40814)] = 81;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31593)] = 81;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40821)] = 82;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31596)] = 82;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40830)] = 83;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31599)] = 83;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40837)] = 84;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31602)] = 84;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40844)] = 85;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31605)] = 85;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40851)] = 86;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31608)] = 86;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40858)] = 87;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31611)] = 87;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40865)] = 88;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31614)] = 88;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40872)] = 89;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31617)] = 89;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40879)] = 90;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31620)] = 90;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40886)] = 91;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31623)] = 91;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40893)] = 92;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31642)] = 92;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40900)] = 93;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31649)] = 93;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40907)] = 94;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31670)] = 94;
			// The single argument 32041 recurs from here on. It is written with 95 here, then with
			// 97, 109, 111, 112, 117 and finally 125. If equal arguments give equal strings, each
			// write replaces the previous value, so after the method finishes that string maps to
			// 125 and index 95 has no key at all.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 95;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40916)] = 96;
			// The large argument 38015 is the partner key for index 96. It sits beside
			// ExtractTreeNode(40916) in the usual pattern, whatever the size of its argument.
			handlerInitialized[MethodInvoker.ExtractTreeNode(38015)] = 96;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40923)] = 97;
			// This is the second write of ExtractTreeNode(32041), moving its value from 95 to 97.
			// Index 97 also keeps ExtractTreeNode(40923) from the line above, so 97 stays
			// reachable after 32041 moves on.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 97;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40930)] = 98;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32054)] = 98;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40937)] = 99;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31762)] = 99;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40944)] = 100;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32083)] = 100;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40951)] = 101;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32164)] = 101;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40958)] = 102;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31961)] = 102;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40967)] = 103;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31974)] = 103;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40974)] = 104;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32251)] = 104;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40983)] = 105;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32181)] = 105;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40990)] = 106;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33275)] = 106;
			handlerInitialized[MethodInvoker.ExtractTreeNode(40997)] = 107;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31882)] = 107;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41004)] = 108;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32483)] = 108;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41011)] = 109;
			// Third write of the 32041 key, now with 109. ExtractTreeNode(41011) keeps index 109
			// reachable after that key is moved again below.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 109;
			// Indices 110 to 127 each get a single key, with no partner from the 40xxx/41xxx
			// series. Any value in this run whose key is later overwritten is left with no key.
			handlerInitialized[MethodInvoker.ExtractTreeNode(33388)] = 110;
			// Two consecutive writes of the 32041 key: 111 is replaced by 112 on the very next
			// line. With equal strings, no key yields index 111 once that line has run.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 111;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 112;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31526)] = 113;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31031)] = 114;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31830)] = 115;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32108)] = 116;
			// The 32041 key is set to 117 here, a value that lasts only until the write of 125
			// further down.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 117;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31948)] = 118;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32416)] = 119;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32272)] = 120;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32636)] = 121;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33740)] = 122;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31909)] = 123;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32561)] = 124;
			// This is the final write of ExtractTreeNode(32041), since no later line uses that
			// argument, so its value is 125 when the method returns. Reordering any of the lines
			// that use 32041 would change which index the key ends with.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32041)] = 125;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33853)] = 126;
			// Index 127 is the last of the single-key run.
			handlerInitialized[MethodInvoker.ExtractTreeNode(33369)] = 127;
			// No line assigns 128, so no key in the table maps to it. The paired pattern resumes
			// here at 129.
			handlerInitialized[MethodInvoker.ExtractTreeNode(41018)] = 129;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31691)] = 129;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41027)] = 130;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31712)] = 130;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41036)] = 131;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31721)] = 131;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41045)] = 132;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31790)] = 132;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41054)] = 133;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31755)] = 133;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41063)] = 134;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32741)] = 134;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41072)] = 135;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31775)] = 135;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41081)] = 136;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32326)] = 136;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41090)] = 137;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32917)] = 137;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41099)] = 138;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32434)] = 138;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41108)] = 139;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31855)] = 139;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41117)] = 140;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32610)] = 140;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41126)] = 141;
			// ExtractTreeNode(31129) was already written with 13 near the top. This write replaces
			// it, so if the string is the same both times the key ends at 141, and index 13 stays
			// reachable only through ExtractTreeNode(40342).
			handlerInitialized[MethodInvoker.ExtractTreeNode(31129)] = 141;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41135)] = 142;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32834)] = 142;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41144)] = 143;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32283)] = 143;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41153)] = 144;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32760)] = 144;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41162)] = 145;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32677)] = 145;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41171)] = 146;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32811)] = 146;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41180)] = 147;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32890)] = 147;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41189)] = 148;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32240)] = 148;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41198)] = 149;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32631)] = 149;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41207)] = 150;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32022)] = 150;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41216)] = 151;
			handlerInitialized[MethodInvoker.ExtractTreeNode(31993)] = 151;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41225)] = 152;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32352)] = 152;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41234)] = 153;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32587)] = 153;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41243)] = 154;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32488)] = 154;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41252)] = 155;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32135)] = 155;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41261)] = 156;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32707)] = 156;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41270)] = 157;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32662)] = 157;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41279)] = 158;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32784)] = 158;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41288)] = 159;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32204)] = 159;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41297)] = 160;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32991)] = 160;
			// The first-series argument steps from 41297 to 41315, a gap of 18 instead of the
			// usual 9. As everywhere else, only the pairing with index 161 has any effect on the
			// table.
			handlerInitialized[MethodInvoker.ExtractTreeNode(41315)] = 161;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32949)] = 161;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41324)] = 162;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33015)] = 162;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41333)] = 163;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32972)] = 163;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41342)] = 164;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33004)] = 164;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41351)] = 165;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32429)] = 165;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41360)] = 166;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33028)] = 166;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41369)] = 167;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33100)] = 167;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41378)] = 168;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33045)] = 168;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41387)] = 169;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33058)] = 169;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41396)] = 170;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33081)] = 170;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41405)] = 171;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33168)] = 171;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41414)] = 172;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33113)] = 172;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41423)] = 173;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33126)] = 173;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41432)] = 174;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33149)] = 174;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41441)] = 175;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32655)] = 175;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41450)] = 176;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33181)] = 176;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41459)] = 177;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33249)] = 177;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41468)] = 178;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33194)] = 178;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41477)] = 179;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33207)] = 179;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41486)] = 180;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33262)] = 180;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41495)] = 181;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33230)] = 181;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41504)] = 182;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32873)] = 182;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41513)] = 183;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32470)] = 183;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41522)] = 184;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33343)] = 184;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41531)] = 185;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33288)] = 185;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41540)] = 186;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33301)] = 186;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41549)] = 187;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33324)] = 187;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41558)] = 188;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33356)] = 188;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41567)] = 189;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32696)] = 189;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41576)] = 190;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32566)] = 190;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41585)] = 191;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33456)] = 191;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41594)] = 192;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33401)] = 192;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41603)] = 193;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33414)] = 193;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41612)] = 194;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33480)] = 194;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41621)] = 195;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33437)] = 195;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41630)] = 196;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33469)] = 196;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41639)] = 197;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32513)] = 197;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41648)] = 198;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33493)] = 198;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41657)] = 199;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33565)] = 199;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41666)] = 200;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33510)] = 200;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41675)] = 201;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33523)] = 201;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41684)] = 202;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33546)] = 202;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41693)] = 203;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33633)] = 203;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41702)] = 204;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33578)] = 204;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41711)] = 205;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33591)] = 205;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41720)] = 206;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33614)] = 206;
			// Index 207 has only this key; the paired pattern resumes at 208.
			handlerInitialized[MethodInvoker.ExtractTreeNode(32866)] = 207;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41729)] = 208;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33646)] = 208;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41738)] = 209;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33714)] = 209;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41747)] = 210;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33659)] = 210;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41756)] = 211;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33672)] = 211;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41765)] = 212;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33727)] = 212;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41774)] = 213;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33695)] = 213;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41783)] = 214;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32728)] = 214;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41792)] = 215;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32548)] = 215;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41801)] = 216;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33808)] = 216;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41810)] = 217;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33753)] = 217;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41819)] = 218;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33766)] = 218;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41828)] = 219;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33789)] = 219;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41837)] = 220;
			handlerInitialized[MethodInvoker.ExtractTreeNode(33821)] = 220;
			handlerInitialized[MethodInvoker.ExtractTreeNode(41846)] = 221;
			handlerInitialized[MethodInvoker.ExtractTreeNode(32773)] = 221;
			// This last entry gives index 222 a single key, so the values in the table run from 0
			// to 222. Nothing follows, so the method's whole result is the state of
			// handlerInitialized after this line.
			handlerInitialized[MethodInvoker.ExtractTreeNode(33834)] = 222;
		}
	}
}
