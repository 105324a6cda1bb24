/*
 * Builds a static lookup table that maps strings to small integer indices from 0 to 222, for the
 * class's other code to query by key. Each key string comes from ConfigStream.SplitClient, given a
 * numeric argument, and each value is written literally beside it. The whole table is built in one
 * pass by AllocateView, so nothing can read it before that method has run at least once. Most
 * indices get two keys, a few get only one, and index 128 is never assigned. When the same key
 * string is produced twice, the later assignment replaces the earlier one, so the order of the
 * lines decides the final value.
 */
using System.Collections.Generic;

using CoreGraphics;
using UIKit;
using Foundation;
using CoreAnimation;
using ObjCRuntime;
using CoreText;

using Mivoza.Render;
using MivaFen;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Derives from ControlEditor, and its only members here are the static key table and the
	/// method that fills it. Because both are static, the table belongs to the type rather than to
	/// any LineTree instance, and every instance sees the same contents.
	/// </summary>
	internal class LineTree : ControlEditor
	{
		/// <summary>
		/// Holds null until AllocateView runs, and every instance of the type shares it. Several
		/// keys may map to the same integer, so this is a many-to-one mapping and cannot be
		/// reversed by value without losing keys. Keys are compared with the default string
		/// comparer, which is ordinal and case-sensitive, so two strings that differ only in case
		/// count as separate entries.
		/// </summary>
		static Dictionary<string, int> fontHeader;
		/// <summary>
		/// Takes no arguments and returns nothing. Its result is the side effect of replacing
		/// fontHeader with a freshly filled dictionary. It runs every assignment in order, and the
		/// order matters: when two lines produce equal key strings, the later line's value is the
		/// one left in the table.
		/// </summary>
		static void AllocateView()
		{

		// Assigns a new dictionary instead of clearing the old one, so a second call throws away
		// every earlier entry, including any added outside this method, and starts again from
		// empty. Code that keeps a reference to the previous dictionary goes on seeing the old
		// contents.
		fontHeader = new Dictionary<string, int>();

		// The indexer setter adds the key if it is missing and overwrites the value if it is
		// present, so unlike Dictionary.Add it never throws on a duplicate key. Index 0 gets only
		// this single key, unlike the paired lines that follow.
		fontHeader[ConfigStream.SplitClient(30922)] = 0;
		// From here up to index 94, the lines come in consecutive pairs that give the same value
		// to two different keys. For example, the strings from SplitClient(40260) and
		// SplitClient(30933) both map to 1, so a lookup by either returns 1.
		fontHeader[ConfigStream.SplitClient(40260)] = 1;
		fontHeader[ConfigStream.SplitClient(30933)] = 1;
		fontHeader[ConfigStream.SplitClient(40265)] = 2;
		fontHeader[ConfigStream.SplitClient(30946)] = 2;
		fontHeader[ConfigStream.SplitClient(40270)] = 3;
		fontHeader[ConfigStream.SplitClient(30963)] = 3;
		fontHeader[ConfigStream.SplitClient(40279)] = 4;
		fontHeader[ConfigStream.SplitClient(30984)] = 4;
		fontHeader[ConfigStream.SplitClient(40284)] = 5;
		fontHeader[ConfigStream.SplitClient(30997)] = 5;
		fontHeader[ConfigStream.SplitClient(40289)] = 6;
		fontHeader[ConfigStream.SplitClient(31012)] = 6;
		fontHeader[ConfigStream.SplitClient(40294)] = 7;
		fontHeader[ConfigStream.SplitClient(31807)] = 7;
		fontHeader[ConfigStream.SplitClient(40303)] = 8;
		fontHeader[ConfigStream.SplitClient(31052)] = 8;
		fontHeader[ConfigStream.SplitClient(40312)] = 9;
		fontHeader[ConfigStream.SplitClient(31071)] = 9;
		fontHeader[ConfigStream.SplitClient(40321)] = 10;
		fontHeader[ConfigStream.SplitClient(31092)] = 10;
		fontHeader[ConfigStream.SplitClient(40328)] = 11;
		fontHeader[ConfigStream.SplitClient(31109)] = 11;
		fontHeader[ConfigStream.SplitClient(40335)] = 12;
		fontHeader[ConfigStream.SplitClient(31118)] = 12;
		fontHeader[ConfigStream.SplitClient(40342)] = 13;
		// The argument 31129 is passed again further down, for index 141. If SplitClient returns
		// equal strings for equal arguments, that later line replaces this value. The key would
		// then map to 141 when the method finishes, leaving index 13 reachable only through the
		// key from 40342.
		fontHeader[ConfigStream.SplitClient(31129)] = 13;
		fontHeader[ConfigStream.SplitClient(40349)] = 14;
		fontHeader[ConfigStream.SplitClient(31142)] = 14;
		fontHeader[ConfigStream.SplitClient(40356)] = 15;
		fontHeader[ConfigStream.SplitClient(31155)] = 15;
		fontHeader[ConfigStream.SplitClient(40363)] = 16;
		fontHeader[ConfigStream.SplitClient(31166)] = 16;
		fontHeader[ConfigStream.SplitClient(40372)] = 17;
		fontHeader[ConfigStream.SplitClient(31175)] = 17;
		fontHeader[ConfigStream.SplitClient(40379)] = 18;
		fontHeader[ConfigStream.SplitClient(31182)] = 18;
		fontHeader[ConfigStream.SplitClient(40386)] = 19;
		fontHeader[ConfigStream.SplitClient(31189)] = 19;
		fontHeader[ConfigStream.SplitClient(40393)] = 20;
		fontHeader[ConfigStream.SplitClient(31200)] = 20;
		fontHeader[ConfigStream.SplitClient(40400)] = 21;
		fontHeader[ConfigStream.SplitClient(31209)] = 21;
		fontHeader[ConfigStream.SplitClient(40407)] = 22;
		fontHeader[ConfigStream.SplitClient(31218)] = 22;
		fontHeader[ConfigStream.SplitClient(40414)] = 23;
		fontHeader[ConfigStream.SplitClient(31225)] = 23;
		fontHeader[ConfigStream.SplitClient(40421)] = 24;
		fontHeader[ConfigStream.SplitClient(31236)] = 24;
		fontHeader[ConfigStream.SplitClient(40428)] = 25;
		fontHeader[ConfigStream.SplitClient(31247)] = 25;
		fontHeader[ConfigStream.SplitClient(40435)] = 26;
		fontHeader[ConfigStream.SplitClient(31256)] = 26;
		fontHeader[ConfigStream.SplitClient(40442)] = 27;
		fontHeader[ConfigStream.SplitClient(31267)] = 27;
		fontHeader[ConfigStream.SplitClient(40449)] = 28;
		fontHeader[ConfigStream.SplitClient(31286)] = 28;
		fontHeader[ConfigStream.SplitClient(40456)] = 29;
		fontHeader[ConfigStream.SplitClient(31295)] = 29;
		fontHeader[ConfigStream.SplitClient(40461)] = 30;
		fontHeader[ConfigStream.SplitClient(31306)] = 30;
		fontHeader[ConfigStream.SplitClient(40466)] = 31;
		fontHeader[ConfigStream.SplitClient(31321)] = 31;
		fontHeader[ConfigStream.SplitClient(40471)] = 32;
		fontHeader[ConfigStream.SplitClient(31338)] = 32;
		fontHeader[ConfigStream.SplitClient(40476)] = 33;
		fontHeader[ConfigStream.SplitClient(31343)] = 33;
		fontHeader[ConfigStream.SplitClient(40483)] = 34;
		fontHeader[ConfigStream.SplitClient(31346)] = 34;
		fontHeader[ConfigStream.SplitClient(40490)] = 35;
		fontHeader[ConfigStream.SplitClient(31349)] = 35;
		fontHeader[ConfigStream.SplitClient(40497)] = 36;
		fontHeader[ConfigStream.SplitClient(31352)] = 36;
		fontHeader[ConfigStream.SplitClient(40504)] = 37;
		fontHeader[ConfigStream.SplitClient(31355)] = 37;
		fontHeader[ConfigStream.SplitClient(40511)] = 38;
		fontHeader[ConfigStream.SplitClient(31358)] = 38;
		fontHeader[ConfigStream.SplitClient(40518)] = 39;
		fontHeader[ConfigStream.SplitClient(31361)] = 39;
		fontHeader[ConfigStream.SplitClient(40525)] = 40;
		// Pairs are matched by their position in the list, not by how close their arguments are,
		// so these two lines both yield 40 like every other pair in this run.
		fontHeader[ConfigStream.SplitClient(166)] = 40;
		fontHeader[ConfigStream.SplitClient(40532)] = 41;
		fontHeader[ConfigStream.SplitClient(31364)] = 41;
		fontHeader[ConfigStream.SplitClient(40539)] = 42;
		fontHeader[ConfigStream.SplitClient(31367)] = 42;
		fontHeader[ConfigStream.SplitClient(40546)] = 43;
		fontHeader[ConfigStream.SplitClient(31370)] = 43;
		fontHeader[ConfigStream.SplitClient(40553)] = 44;
		fontHeader[ConfigStream.SplitClient(31373)] = 44;
		fontHeader[ConfigStream.SplitClient(40560)] = 45;
		fontHeader[ConfigStream.SplitClient(31376)] = 45;
		fontHeader[ConfigStream.SplitClient(40567)] = 46;
		fontHeader[ConfigStream.SplitClient(31379)] = 46;
		fontHeader[ConfigStream.SplitClient(40574)] = 47;
		fontHeader[ConfigStream.SplitClient(31382)] = 47;
		fontHeader[ConfigStream.SplitClient(40581)] = 48;
		fontHeader[ConfigStream.SplitClient(31385)] = 48;
		fontHeader[ConfigStream.SplitClient(40588)] = 49;
		fontHeader[ConfigStream.SplitClient(31388)] = 49;
		fontHeader[ConfigStream.SplitClient(40595)] = 50;
		fontHeader[ConfigStream.SplitClient(31391)] = 50;
		fontHeader[ConfigStream.SplitClient(40602)] = 51;
		fontHeader[ConfigStream.SplitClient(31394)] = 51;
		fontHeader[ConfigStream.SplitClient(40609)] = 52;
		fontHeader[ConfigStream.SplitClient(31397)] = 52;
		fontHeader[ConfigStream.SplitClient(40616)] = 53;
		fontHeader[ConfigStream.SplitClient(31400)] = 53;
		fontHeader[ConfigStream.SplitClient(40623)] = 54;
		// Like index 40, index 54 pairs a key from a short argument with one from the longer run,
		// and both keys end up mapping to 54.
		fontHeader[ConfigStream.SplitClient(163)] = 54;
		fontHeader[ConfigStream.SplitClient(40630)] = 55;
		fontHeader[ConfigStream.SplitClient(31403)] = 55;
		fontHeader[ConfigStream.SplitClient(40637)] = 56;
		fontHeader[ConfigStream.SplitClient(31406)] = 56;
		fontHeader[ConfigStream.SplitClient(40644)] = 57;
		fontHeader[ConfigStream.SplitClient(31409)] = 57;
		fontHeader[ConfigStream.SplitClient(40651)] = 58;
		fontHeader[ConfigStream.SplitClient(31412)] = 58;
		fontHeader[ConfigStream.SplitClient(40658)] = 59;
		fontHeader[ConfigStream.SplitClient(31415)] = 59;
		fontHeader[ConfigStream.SplitClient(40665)] = 60;
		fontHeader[ConfigStream.SplitClient(31438)] = 60;
		fontHeader[ConfigStream.SplitClient(40672)] = 61;
		fontHeader[ConfigStream.SplitClient(31457)] = 61;
		fontHeader[ConfigStream.SplitClient(40679)] = 62;
		fontHeader[ConfigStream.SplitClient(31482)] = 62;
		fontHeader[ConfigStream.SplitClient(40686)] = 63;
		fontHeader[ConfigStream.SplitClient(31505)] = 63;
		fontHeader[ConfigStream.SplitClient(40693)] = 64;
		fontHeader[ConfigStream.SplitClient(32229)] = 64;
		fontHeader[ConfigStream.SplitClient(40700)] = 65;
		fontHeader[ConfigStream.SplitClient(31545)] = 65;
		fontHeader[ConfigStream.SplitClient(40707)] = 66;
		fontHeader[ConfigStream.SplitClient(31548)] = 66;
		fontHeader[ConfigStream.SplitClient(40714)] = 67;
		fontHeader[ConfigStream.SplitClient(31551)] = 67;
		fontHeader[ConfigStream.SplitClient(40721)] = 68;
		fontHeader[ConfigStream.SplitClient(31554)] = 68;
		fontHeader[ConfigStream.SplitClient(40728)] = 69;
		fontHeader[ConfigStream.SplitClient(31557)] = 69;
		fontHeader[ConfigStream.SplitClient(40735)] = 70;
		fontHeader[ConfigStream.SplitClient(31560)] = 70;
		fontHeader[ConfigStream.SplitClient(40742)] = 71;
		fontHeader[ConfigStream.SplitClient(31563)] = 71;
		fontHeader[ConfigStream.SplitClient(40749)] = 72;
		fontHeader[ConfigStream.SplitClient(31566)] = 72;
		fontHeader[ConfigStream.SplitClient(40756)] = 73;
		fontHeader[ConfigStream.SplitClient(31569)] = 73;
		fontHeader[ConfigStream.SplitClient(40763)] = 74;
		fontHeader[ConfigStream.SplitClient(31572)] = 74;
		fontHeader[ConfigStream.SplitClient(40770)] = 75;
		fontHeader[ConfigStream.SplitClient(31575)] = 75;
		fontHeader[ConfigStream.SplitClient(40777)] = 76;
		fontHeader[ConfigStream.SplitClient(31578)] = 76;
		fontHeader[ConfigStream.SplitClient(40784)] = 77;
		fontHeader[ConfigStream.SplitClient(31581)] = 77;
		fontHeader[ConfigStream.SplitClient(40791)] = 78;
		fontHeader[ConfigStream.SplitClient(31584)] = 78;
		fontHeader[ConfigStream.SplitClient(40798)] = 79;
		fontHeader[ConfigStream.SplitClient(31587)] = 79;
		fontHeader[ConfigStream.SplitClient(40805)] = 80;
		fontHeader[ConfigStream.SplitClient(31590)] = 80;
		fontHeader[ConfigStream.SplitClient(40814)] = 81;
		fontHeader[ConfigStream.SplitClient(31593)] = 81;
		fontHeader[ConfigStream.SplitClient(40821)] = 82;
		fontHeader[ConfigStream.SplitClient(31596)] = 82;
		fontHeader[ConfigStream.SplitClient(40830)] = 83;
		fontHeader[ConfigStream.SplitClient(31599)] = 83;
		fontHeader[ConfigStream.SplitClient(40837)] = 84;
		fontHeader[ConfigStream.SplitClient(31602)] = 84;
		fontHeader[ConfigStream.SplitClient(40844)] = 85;
		fontHeader[ConfigStream.SplitClient(31605)] = 85;
		fontHeader[ConfigStream.SplitClient(40851)] = 86;
		fontHeader[ConfigStream.SplitClient(31608)] = 86;
		fontHeader[ConfigStream.SplitClient(40858)] = 87;
		fontHeader[ConfigStream.SplitClient(31611)] = 87;
		fontHeader[ConfigStream.SplitClient(40865)] = 88;
		fontHeader[ConfigStream.SplitClient(31614)] = 88;
		fontHeader[ConfigStream.SplitClient(40872)] = 89;
		fontHeader[ConfigStream.SplitClient(31617)] = 89;
		fontHeader[ConfigStream.SplitClient(40879)] = 90;
		fontHeader[ConfigStream.SplitClient(31620)] = 90;
		fontHeader[ConfigStream.SplitClient(40886)] = 91;
		fontHeader[ConfigStream.SplitClient(31623)] = 91;
		fontHeader[ConfigStream.SplitClient(40893)] = 92;
		fontHeader[ConfigStream.SplitClient(31642)] = 92;
		fontHeader[ConfigStream.SplitClient(40900)] = 93;
		fontHeader[ConfigStream.SplitClient(31649)] = 93;
		fontHeader[ConfigStream.SplitClient(40907)] = 94;
		fontHeader[ConfigStream.SplitClient(31670)] = 94;
		// Index 95 gets a single key, from argument 32041. The same argument is passed again for
		// 97, 109, 111, 112, 117 and 125. If it yields the same string each time, each write
		// replaces the one before it, and the key ends up mapping to 125. Index 95 would then have
		// no key left at all.
		fontHeader[ConfigStream.SplitClient(32041)] = 95;
		fontHeader[ConfigStream.SplitClient(40916)] = 96;
		fontHeader[ConfigStream.SplitClient(38015)] = 96;
		fontHeader[ConfigStream.SplitClient(40923)] = 97;
		// This is the second write for argument 32041. Tracing it: the key held 95, now holds 97,
		// and is replaced again at 109. Index 97 keeps only the key from argument 40923.
		fontHeader[ConfigStream.SplitClient(32041)] = 97;
		fontHeader[ConfigStream.SplitClient(40930)] = 98;
		fontHeader[ConfigStream.SplitClient(32054)] = 98;
		fontHeader[ConfigStream.SplitClient(40937)] = 99;
		fontHeader[ConfigStream.SplitClient(31762)] = 99;
		fontHeader[ConfigStream.SplitClient(40944)] = 100;
		fontHeader[ConfigStream.SplitClient(32083)] = 100;
		fontHeader[ConfigStream.SplitClient(40951)] = 101;
		fontHeader[ConfigStream.SplitClient(32164)] = 101;
		fontHeader[ConfigStream.SplitClient(40958)] = 102;
		fontHeader[ConfigStream.SplitClient(31961)] = 102;
		fontHeader[ConfigStream.SplitClient(40967)] = 103;
		fontHeader[ConfigStream.SplitClient(31974)] = 103;
		fontHeader[ConfigStream.SplitClient(40974)] = 104;
		fontHeader[ConfigStream.SplitClient(32251)] = 104;
		fontHeader[ConfigStream.SplitClient(40983)] = 105;
		fontHeader[ConfigStream.SplitClient(32181)] = 105;
		fontHeader[ConfigStream.SplitClient(40990)] = 106;
		fontHeader[ConfigStream.SplitClient(33275)] = 106;
		fontHeader[ConfigStream.SplitClient(40997)] = 107;
		fontHeader[ConfigStream.SplitClient(31882)] = 107;
		fontHeader[ConfigStream.SplitClient(41004)] = 108;
		fontHeader[ConfigStream.SplitClient(32483)] = 108;
		fontHeader[ConfigStream.SplitClient(41011)] = 109;
		// This is the third write for argument 32041, which moves the shared key from 97 to 109.
		// Index 109 therefore depends on the key from 41011 once the later writes have run.
		fontHeader[ConfigStream.SplitClient(32041)] = 109;
		// From 110 through 127 each value gets exactly one key, with no partner line. Looking up
		// one of these values by a second key name finds nothing.
		fontHeader[ConfigStream.SplitClient(33388)] = 110;
		// Both 111 and 112 are written with argument 32041, one after the other, so the key moves
		// from 109 to 111 and then to 112. Neither value survives the later assignments to that
		// same key.
		fontHeader[ConfigStream.SplitClient(32041)] = 111;
		fontHeader[ConfigStream.SplitClient(32041)] = 112;
		fontHeader[ConfigStream.SplitClient(31526)] = 113;
		fontHeader[ConfigStream.SplitClient(31031)] = 114;
		fontHeader[ConfigStream.SplitClient(31830)] = 115;
		fontHeader[ConfigStream.SplitClient(32108)] = 116;
		// Argument 32041 is written once more here, moving the shared key from 112 to 117. Because
		// this is still not the last such line, index 117 also loses it later.
		fontHeader[ConfigStream.SplitClient(32041)] = 117;
		fontHeader[ConfigStream.SplitClient(31948)] = 118;
		fontHeader[ConfigStream.SplitClient(32416)] = 119;
		fontHeader[ConfigStream.SplitClient(32272)] = 120;
		fontHeader[ConfigStream.SplitClient(32636)] = 121;
		fontHeader[ConfigStream.SplitClient(33740)] = 122;
		fontHeader[ConfigStream.SplitClient(31909)] = 123;
		fontHeader[ConfigStream.SplitClient(32561)] = 124;
		// This is the final write for argument 32041 in the method. The shared key keeps 125, and
		// that value is what a lookup by this key returns after AllocateView completes.
		fontHeader[ConfigStream.SplitClient(32041)] = 125;
		fontHeader[ConfigStream.SplitClient(33853)] = 126;
		// Index 127 closes the run of single-key entries that started at 110.
		fontHeader[ConfigStream.SplitClient(33369)] = 127;

		// Index 128 is never written, so the numbering jumps straight from 127 to 129. No key in
		// this table yields 128. From here the two-key pairs resume, one key from each argument
		// range for each value.
		fontHeader[ConfigStream.SplitClient(41018)] = 129;
		fontHeader[ConfigStream.SplitClient(31691)] = 129;
		fontHeader[ConfigStream.SplitClient(41027)] = 130;
		fontHeader[ConfigStream.SplitClient(31712)] = 130;
		fontHeader[ConfigStream.SplitClient(41036)] = 131;
		fontHeader[ConfigStream.SplitClient(31721)] = 131;
		fontHeader[ConfigStream.SplitClient(41045)] = 132;
		fontHeader[ConfigStream.SplitClient(31790)] = 132;
		fontHeader[ConfigStream.SplitClient(41054)] = 133;
		fontHeader[ConfigStream.SplitClient(31755)] = 133;
		fontHeader[ConfigStream.SplitClient(41063)] = 134;
		fontHeader[ConfigStream.SplitClient(32741)] = 134;
		fontHeader[ConfigStream.SplitClient(41072)] = 135;
		fontHeader[ConfigStream.SplitClient(31775)] = 135;
		fontHeader[ConfigStream.SplitClient(41081)] = 136;
		fontHeader[ConfigStream.SplitClient(32326)] = 136;
		fontHeader[ConfigStream.SplitClient(41090)] = 137;
		fontHeader[ConfigStream.SplitClient(32917)] = 137;
		fontHeader[ConfigStream.SplitClient(41099)] = 138;
		fontHeader[ConfigStream.SplitClient(32434)] = 138;
		fontHeader[ConfigStream.SplitClient(41108)] = 139;
		fontHeader[ConfigStream.SplitClient(31855)] = 139;
		fontHeader[ConfigStream.SplitClient(41117)] = 140;
		fontHeader[ConfigStream.SplitClient(32610)] = 140;
		fontHeader[ConfigStream.SplitClient(41126)] = 141;
		// This is the second appearance of argument 31129, first used for index 13. Being later,
		// this write decides that key's final value: 141 instead of 13.
		fontHeader[ConfigStream.SplitClient(31129)] = 141;
		fontHeader[ConfigStream.SplitClient(41135)] = 142;
		fontHeader[ConfigStream.SplitClient(32834)] = 142;
		fontHeader[ConfigStream.SplitClient(41144)] = 143;
		fontHeader[ConfigStream.SplitClient(32283)] = 143;
		fontHeader[ConfigStream.SplitClient(41153)] = 144;
		fontHeader[ConfigStream.SplitClient(32760)] = 144;
		fontHeader[ConfigStream.SplitClient(41162)] = 145;
		fontHeader[ConfigStream.SplitClient(32677)] = 145;
		fontHeader[ConfigStream.SplitClient(41171)] = 146;
		fontHeader[ConfigStream.SplitClient(32811)] = 146;
		fontHeader[ConfigStream.SplitClient(41180)] = 147;
		fontHeader[ConfigStream.SplitClient(32890)] = 147;
		fontHeader[ConfigStream.SplitClient(41189)] = 148;
		fontHeader[ConfigStream.SplitClient(32240)] = 148;
		fontHeader[ConfigStream.SplitClient(41198)] = 149;
		fontHeader[ConfigStream.SplitClient(32631)] = 149;
		fontHeader[ConfigStream.SplitClient(41207)] = 150;
		fontHeader[ConfigStream.SplitClient(32022)] = 150;
		fontHeader[ConfigStream.SplitClient(41216)] = 151;
		fontHeader[ConfigStream.SplitClient(31993)] = 151;
		fontHeader[ConfigStream.SplitClient(41225)] = 152;
		fontHeader[ConfigStream.SplitClient(32352)] = 152;
		fontHeader[ConfigStream.SplitClient(41234)] = 153;
		fontHeader[ConfigStream.SplitClient(32587)] = 153;
		fontHeader[ConfigStream.SplitClient(41243)] = 154;
		fontHeader[ConfigStream.SplitClient(32488)] = 154;
		fontHeader[ConfigStream.SplitClient(41252)] = 155;
		fontHeader[ConfigStream.SplitClient(32135)] = 155;
		fontHeader[ConfigStream.SplitClient(41261)] = 156;
		fontHeader[ConfigStream.SplitClient(32707)] = 156;
		fontHeader[ConfigStream.SplitClient(41270)] = 157;
		fontHeader[ConfigStream.SplitClient(32662)] = 157;
		fontHeader[ConfigStream.SplitClient(41279)] = 158;
		fontHeader[ConfigStream.SplitClient(32784)] = 158;
		fontHeader[ConfigStream.SplitClient(41288)] = 159;
		fontHeader[ConfigStream.SplitClient(32204)] = 159;
		fontHeader[ConfigStream.SplitClient(41297)] = 160;
		fontHeader[ConfigStream.SplitClient(32991)] = 160;
		// The pairing continues unchanged here. Both keys on this line and the next map to 161,
		// whatever the spacing between their arguments.
		fontHeader[ConfigStream.SplitClient(41315)] = 161;
		fontHeader[ConfigStream.SplitClient(32949)] = 161;
		fontHeader[ConfigStream.SplitClient(41324)] = 162;
		fontHeader[ConfigStream.SplitClient(33015)] = 162;
		fontHeader[ConfigStream.SplitClient(41333)] = 163;
		fontHeader[ConfigStream.SplitClient(32972)] = 163;
		fontHeader[ConfigStream.SplitClient(41342)] = 164;
		fontHeader[ConfigStream.SplitClient(33004)] = 164;
		fontHeader[ConfigStream.SplitClient(41351)] = 165;
		fontHeader[ConfigStream.SplitClient(32429)] = 165;
		fontHeader[ConfigStream.SplitClient(41360)] = 166;
		fontHeader[ConfigStream.SplitClient(33028)] = 166;
		fontHeader[ConfigStream.SplitClient(41369)] = 167;
		fontHeader[ConfigStream.SplitClient(33100)] = 167;
		fontHeader[ConfigStream.SplitClient(41378)] = 168;
		fontHeader[ConfigStream.SplitClient(33045)] = 168;
		fontHeader[ConfigStream.SplitClient(41387)] = 169;
		fontHeader[ConfigStream.SplitClient(33058)] = 169;
		fontHeader[ConfigStream.SplitClient(41396)] = 170;
		fontHeader[ConfigStream.SplitClient(33081)] = 170;
		fontHeader[ConfigStream.SplitClient(41405)] = 171;
		fontHeader[ConfigStream.SplitClient(33168)] = 171;
		fontHeader[ConfigStream.SplitClient(41414)] = 172;
		fontHeader[ConfigStream.SplitClient(33113)] = 172;
		fontHeader[ConfigStream.SplitClient(41423)] = 173;
		fontHeader[ConfigStream.SplitClient(33126)] = 173;
		fontHeader[ConfigStream.SplitClient(41432)] = 174;
		fontHeader[ConfigStream.SplitClient(33149)] = 174;
		fontHeader[ConfigStream.SplitClient(41441)] = 175;
		fontHeader[ConfigStream.SplitClient(32655)] = 175;
		fontHeader[ConfigStream.SplitClient(41450)] = 176;
		fontHeader[ConfigStream.SplitClient(33181)] = 176;
		fontHeader[ConfigStream.SplitClient(41459)] = 177;
		fontHeader[ConfigStream.SplitClient(33249)] = 177;
		fontHeader[ConfigStream.SplitClient(41468)] = 178;
		fontHeader[ConfigStream.SplitClient(33194)] = 178;
		fontHeader[ConfigStream.SplitClient(41477)] = 179;
		fontHeader[ConfigStream.SplitClient(33207)] = 179;
		fontHeader[ConfigStream.SplitClient(41486)] = 180;
		fontHeader[ConfigStream.SplitClient(33262)] = 180;
		fontHeader[ConfigStream.SplitClient(41495)] = 181;
		fontHeader[ConfigStream.SplitClient(33230)] = 181;
		fontHeader[ConfigStream.SplitClient(41504)] = 182;
		fontHeader[ConfigStream.SplitClient(32873)] = 182;
		fontHeader[ConfigStream.SplitClient(41513)] = 183;
		fontHeader[ConfigStream.SplitClient(32470)] = 183;
		fontHeader[ConfigStream.SplitClient(41522)] = 184;
		fontHeader[ConfigStream.SplitClient(33343)] = 184;
		fontHeader[ConfigStream.SplitClient(41531)] = 185;
		fontHeader[ConfigStream.SplitClient(33288)] = 185;
		fontHeader[ConfigStream.SplitClient(41540)] = 186;
		fontHeader[ConfigStream.SplitClient(33301)] = 186;
		fontHeader[ConfigStream.SplitClient(41549)] = 187;
		fontHeader[ConfigStream.SplitClient(33324)] = 187;
		fontHeader[ConfigStream.SplitClient(41558)] = 188;
		fontHeader[ConfigStream.SplitClient(33356)] = 188;
		fontHeader[ConfigStream.SplitClient(41567)] = 189;
		fontHeader[ConfigStream.SplitClient(32696)] = 189;
		fontHeader[ConfigStream.SplitClient(41576)] = 190;
		fontHeader[ConfigStream.SplitClient(32566)] = 190;
		fontHeader[ConfigStream.SplitClient(41585)] = 191;
		fontHeader[ConfigStream.SplitClient(33456)] = 191;
		fontHeader[ConfigStream.SplitClient(41594)] = 192;
		fontHeader[ConfigStream.SplitClient(33401)] = 192;
		fontHeader[ConfigStream.SplitClient(41603)] = 193;
		fontHeader[ConfigStream.SplitClient(33414)] = 193;
		fontHeader[ConfigStream.SplitClient(41612)] = 194;
		fontHeader[ConfigStream.SplitClient(33480)] = 194;
		fontHeader[ConfigStream.SplitClient(41621)] = 195;
		fontHeader[ConfigStream.SplitClient(33437)] = 195;
		fontHeader[ConfigStream.SplitClient(41630)] = 196;
		fontHeader[ConfigStream.SplitClient(33469)] = 196;
		fontHeader[ConfigStream.SplitClient(41639)] = 197;
		fontHeader[ConfigStream.SplitClient(32513)] = 197;
		fontHeader[ConfigStream.SplitClient(41648)] = 198;
		fontHeader[ConfigStream.SplitClient(33493)] = 198;
		fontHeader[ConfigStream.SplitClient(41657)] = 199;
		fontHeader[ConfigStream.SplitClient(33565)] = 199;
		fontHeader[ConfigStream.SplitClient(41666)] = 200;
		fontHeader[ConfigStream.SplitClient(33510)] = 200;
		fontHeader[ConfigStream.SplitClient(41675)] = 201;
		fontHeader[ConfigStream.SplitClient(33523)] = 201;
		fontHeader[ConfigStream.SplitClient(41684)] = 202;
		fontHeader[ConfigStream.SplitClient(33546)] = 202;
		fontHeader[ConfigStream.SplitClient(41693)] = 203;
		fontHeader[ConfigStream.SplitClient(33633)] = 203;
		fontHeader[ConfigStream.SplitClient(41702)] = 204;
		fontHeader[ConfigStream.SplitClient(33578)] = 204;
		fontHeader[ConfigStream.SplitClient(41711)] = 205;
		fontHeader[ConfigStream.SplitClient(33591)] = 205;
		fontHeader[ConfigStream.SplitClient(41720)] = 206;
		fontHeader[ConfigStream.SplitClient(33614)] = 206;
		// Index 207 gets one key only, from argument 32866, breaking the two-key pattern for a
		// single value. Pairs pick up again at 208.
		fontHeader[ConfigStream.SplitClient(32866)] = 207;
		fontHeader[ConfigStream.SplitClient(41729)] = 208;
		fontHeader[ConfigStream.SplitClient(33646)] = 208;
		fontHeader[ConfigStream.SplitClient(41738)] = 209;
		fontHeader[ConfigStream.SplitClient(33714)] = 209;
		fontHeader[ConfigStream.SplitClient(41747)] = 210;
		fontHeader[ConfigStream.SplitClient(33659)] = 210;
		fontHeader[ConfigStream.SplitClient(41756)] = 211;
		fontHeader[ConfigStream.SplitClient(33672)] = 211;
		fontHeader[ConfigStream.SplitClient(41765)] = 212;
		fontHeader[ConfigStream.SplitClient(33727)] = 212;
		fontHeader[ConfigStream.SplitClient(41774)] = 213;
		fontHeader[ConfigStream.SplitClient(33695)] = 213;
		fontHeader[ConfigStream.SplitClient(41783)] = 214;
		fontHeader[ConfigStream.SplitClient(32728)] = 214;
		fontHeader[ConfigStream.SplitClient(41792)] = 215;
		fontHeader[ConfigStream.SplitClient(32548)] = 215;
		fontHeader[ConfigStream.SplitClient(41801)] = 216;
		fontHeader[ConfigStream.SplitClient(33808)] = 216;
		fontHeader[ConfigStream.SplitClient(41810)] = 217;
		fontHeader[ConfigStream.SplitClient(33753)] = 217;
		fontHeader[ConfigStream.SplitClient(41819)] = 218;
		fontHeader[ConfigStream.SplitClient(33766)] = 218;
		fontHeader[ConfigStream.SplitClient(41828)] = 219;
		fontHeader[ConfigStream.SplitClient(33789)] = 219;
		fontHeader[ConfigStream.SplitClient(41837)] = 220;
		fontHeader[ConfigStream.SplitClient(33821)] = 220;
		fontHeader[ConfigStream.SplitClient(41846)] = 221;
		// This is the last two-key pair. Both keys map to 221, and neither argument appears
		// anywhere else in the method, so no later line overwrites them.
		fontHeader[ConfigStream.SplitClient(32773)] = 221;

		// This last assignment gives the highest value in the table, 222, to a single key. After
		// this line the method ends, so every value from 0 to 222 except 128 has been written at
		// least once, though some writes are replaced by later ones.
		fontHeader[ConfigStream.SplitClient(33834)] = 222;

		}
	}
}
