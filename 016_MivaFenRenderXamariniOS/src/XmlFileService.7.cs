/*
 * Builds a lookup table that maps strings to consecutive integers and stores it in the static
 * field lastName of this partial class. ClearDockingPane creates a new Dictionary<string, int>. It
 * then assigns each string returned by PackageProvider.CheckConnection, one call per listed
 * argument, the position of that call in the list, from 0 up to 222. The integer a key ends with
 * depends only on where its assignment stands and on whether a later line writes the same key
 * again. Every key comes from CheckConnection, so the table is only as stable as the strings that
 * call returns for each argument.
 */
using Foundation;
using System.Collections.Generic;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class XmlFileService : MenuScope
	{
	    /// <summary>
	    /// Static and parameterless, so it works only on class-level state. Each call throws away
	    /// the previous table and rebuilds every entry, so calling it again resets lastName to the
	    /// same contents as long as CheckConnection returns the same strings.
	    /// </summary>
	    static void ClearDockingPane()
        {
            // A fresh dictionary replaces the field before any entry is written, so nothing from
            // an earlier call survives. Only the field is reassigned, so code that kept a
            // reference to the old dictionary still sees the old one. The default string comparer
            // is used, so keys match by exact, case-sensitive ordinal content.
            lastName = new Dictionary<string, int>();
			// Entries are written with the indexer rather than Add, so writing a key that is
			// already stored overwrites its number instead of throwing. A null key from
			// CheckConnection would still throw ArgumentNullException and leave the table partly
			// filled. Each value is the entry's rank in this list: this first string maps to 0,
			// the next to 1, and so on.
			lastName[PackageProvider.CheckConnection(30922)] = 0;
			lastName[PackageProvider.CheckConnection(30933)] = 1;
			lastName[PackageProvider.CheckConnection(30946)] = 2;
			lastName[PackageProvider.CheckConnection(30963)] = 3;
			lastName[PackageProvider.CheckConnection(30984)] = 4;
			lastName[PackageProvider.CheckConnection(30997)] = 5;
			lastName[PackageProvider.CheckConnection(31012)] = 6;
			lastName[PackageProvider.CheckConnection(31807)] = 7;
			lastName[PackageProvider.CheckConnection(31052)] = 8;
			lastName[PackageProvider.CheckConnection(31071)] = 9;
			lastName[PackageProvider.CheckConnection(31092)] = 10;
			lastName[PackageProvider.CheckConnection(31109)] = 11;
			lastName[PackageProvider.CheckConnection(31118)] = 12;
			lastName[PackageProvider.CheckConnection(31129)] = 13;
			lastName[PackageProvider.CheckConnection(31142)] = 14;
			lastName[PackageProvider.CheckConnection(31155)] = 15;
			lastName[PackageProvider.CheckConnection(31166)] = 16;
			lastName[PackageProvider.CheckConnection(31175)] = 17;
			lastName[PackageProvider.CheckConnection(31182)] = 18;
			lastName[PackageProvider.CheckConnection(31189)] = 19;
			// Ranks follow line order with no gaps. Inserting or removing a line anywhere above
			// shifts the value of every later key by one. To keep existing values stable, append
			// new lines at the end and give them the next free number.
			lastName[PackageProvider.CheckConnection(31200)] = 20;
			lastName[PackageProvider.CheckConnection(31209)] = 21;
			lastName[PackageProvider.CheckConnection(31218)] = 22;
			lastName[PackageProvider.CheckConnection(31225)] = 23;
			lastName[PackageProvider.CheckConnection(31236)] = 24;
			lastName[PackageProvider.CheckConnection(31247)] = 25;
			lastName[PackageProvider.CheckConnection(31256)] = 26;
			lastName[PackageProvider.CheckConnection(31267)] = 27;
			lastName[PackageProvider.CheckConnection(31286)] = 28;
			lastName[PackageProvider.CheckConnection(31295)] = 29;
			lastName[PackageProvider.CheckConnection(31306)] = 30;
			lastName[PackageProvider.CheckConnection(31321)] = 31;
			lastName[PackageProvider.CheckConnection(31338)] = 32;
			lastName[PackageProvider.CheckConnection(31343)] = 33;
			lastName[PackageProvider.CheckConnection(31346)] = 34;
			lastName[PackageProvider.CheckConnection(31349)] = 35;
			lastName[PackageProvider.CheckConnection(31352)] = 36;
			lastName[PackageProvider.CheckConnection(31355)] = 37;
			lastName[PackageProvider.CheckConnection(31358)] = 38;
			lastName[PackageProvider.CheckConnection(31361)] = 39;
			// This argument, 166, is far below its neighbours, which rise in steps of three
			// (31361, then 31364). The key still gets the next rank, 40, because ranks come from
			// line order and not from the argument.
			lastName[PackageProvider.CheckConnection(166)] = 40;
			lastName[PackageProvider.CheckConnection(31364)] = 41;
			lastName[PackageProvider.CheckConnection(31367)] = 42;
			lastName[PackageProvider.CheckConnection(31370)] = 43;
			lastName[PackageProvider.CheckConnection(31373)] = 44;
			lastName[PackageProvider.CheckConnection(31376)] = 45;
			lastName[PackageProvider.CheckConnection(31379)] = 46;
			lastName[PackageProvider.CheckConnection(31382)] = 47;
			lastName[PackageProvider.CheckConnection(31385)] = 48;
			lastName[PackageProvider.CheckConnection(31388)] = 49;
			lastName[PackageProvider.CheckConnection(31391)] = 50;
			lastName[PackageProvider.CheckConnection(31394)] = 51;
			lastName[PackageProvider.CheckConnection(31397)] = 52;
			lastName[PackageProvider.CheckConnection(31400)] = 53;
			// As with the earlier small argument, 163 sits between 31400 and 31403 but still
			// receives rank 54 purely from its position in the list.
			lastName[PackageProvider.CheckConnection(163)] = 54;
			lastName[PackageProvider.CheckConnection(31403)] = 55;
			lastName[PackageProvider.CheckConnection(31406)] = 56;
			lastName[PackageProvider.CheckConnection(31409)] = 57;
			lastName[PackageProvider.CheckConnection(31412)] = 58;
			lastName[PackageProvider.CheckConnection(31415)] = 59;
			lastName[PackageProvider.CheckConnection(31438)] = 60;
			lastName[PackageProvider.CheckConnection(31457)] = 61;
			lastName[PackageProvider.CheckConnection(31482)] = 62;
			lastName[PackageProvider.CheckConnection(31505)] = 63;
			lastName[PackageProvider.CheckConnection(32229)] = 64;
			lastName[PackageProvider.CheckConnection(31545)] = 65;
			lastName[PackageProvider.CheckConnection(31548)] = 66;
			lastName[PackageProvider.CheckConnection(31551)] = 67;
			lastName[PackageProvider.CheckConnection(31554)] = 68;
			lastName[PackageProvider.CheckConnection(31557)] = 69;
			lastName[PackageProvider.CheckConnection(31560)] = 70;
			lastName[PackageProvider.CheckConnection(31563)] = 71;
			lastName[PackageProvider.CheckConnection(31566)] = 72;
			lastName[PackageProvider.CheckConnection(31569)] = 73;
			lastName[PackageProvider.CheckConnection(31572)] = 74;
			lastName[PackageProvider.CheckConnection(31575)] = 75;
			lastName[PackageProvider.CheckConnection(31578)] = 76;
			lastName[PackageProvider.CheckConnection(31581)] = 77;
			lastName[PackageProvider.CheckConnection(31584)] = 78;
			lastName[PackageProvider.CheckConnection(31587)] = 79;
			lastName[PackageProvider.CheckConnection(31590)] = 80;
			lastName[PackageProvider.CheckConnection(31593)] = 81;
			lastName[PackageProvider.CheckConnection(31596)] = 82;
			lastName[PackageProvider.CheckConnection(31599)] = 83;
			lastName[PackageProvider.CheckConnection(31602)] = 84;
			lastName[PackageProvider.CheckConnection(31605)] = 85;
			lastName[PackageProvider.CheckConnection(31608)] = 86;
			lastName[PackageProvider.CheckConnection(31611)] = 87;
			lastName[PackageProvider.CheckConnection(31614)] = 88;
			lastName[PackageProvider.CheckConnection(31617)] = 89;
			lastName[PackageProvider.CheckConnection(31620)] = 90;
			lastName[PackageProvider.CheckConnection(31623)] = 91;
			lastName[PackageProvider.CheckConnection(31642)] = 92;
			lastName[PackageProvider.CheckConnection(31649)] = 93;
			lastName[PackageProvider.CheckConnection(31670)] = 94;
			// CheckConnection(32041) is called here for rank 95 and again for ranks 97, 109, 111,
			// 112, 117 and 125. If it returns the same string each time, every later line
			// overwrites the earlier one. That key then ends with 125, ranks 95, 97, 109, 111, 112
			// and 117 cannot be reached through it, and the dictionary holds fewer entries than
			// there are lines.
			lastName[PackageProvider.CheckConnection(32041)] = 95;
			lastName[PackageProvider.CheckConnection(38015)] = 96;
			// Second write with argument 32041. If the string matches the one stored two lines up,
			// this replaces 95 with 97 for that key rather than adding a new entry.
			lastName[PackageProvider.CheckConnection(32041)] = 97;
			lastName[PackageProvider.CheckConnection(32054)] = 98;
			lastName[PackageProvider.CheckConnection(31762)] = 99;
			lastName[PackageProvider.CheckConnection(32083)] = 100;
			lastName[PackageProvider.CheckConnection(32164)] = 101;
			lastName[PackageProvider.CheckConnection(31961)] = 102;
			lastName[PackageProvider.CheckConnection(31974)] = 103;
			lastName[PackageProvider.CheckConnection(32251)] = 104;
			lastName[PackageProvider.CheckConnection(32181)] = 105;
			lastName[PackageProvider.CheckConnection(33275)] = 106;
			lastName[PackageProvider.CheckConnection(31882)] = 107;
			lastName[PackageProvider.CheckConnection(32483)] = 108;
			// Another repeat of argument 32041. Under the same-string assumption, the key's value
			// moves from 97 to 109 here, and on to 111 and 112 over the next lines.
			lastName[PackageProvider.CheckConnection(32041)] = 109;
			lastName[PackageProvider.CheckConnection(33388)] = 110;
			lastName[PackageProvider.CheckConnection(32041)] = 111;
			lastName[PackageProvider.CheckConnection(32041)] = 112;
			lastName[PackageProvider.CheckConnection(31526)] = 113;
			lastName[PackageProvider.CheckConnection(31031)] = 114;
			lastName[PackageProvider.CheckConnection(31830)] = 115;
			lastName[PackageProvider.CheckConnection(32108)] = 116;
			lastName[PackageProvider.CheckConnection(32041)] = 117;
			lastName[PackageProvider.CheckConnection(31948)] = 118;
			lastName[PackageProvider.CheckConnection(32416)] = 119;
			lastName[PackageProvider.CheckConnection(32272)] = 120;
			lastName[PackageProvider.CheckConnection(32636)] = 121;
			lastName[PackageProvider.CheckConnection(33740)] = 122;
			lastName[PackageProvider.CheckConnection(31909)] = 123;
			lastName[PackageProvider.CheckConnection(32561)] = 124;
			// This is the last write with argument 32041. If every call returned the same string,
			// the value read for that key after the method returns is 125.
			lastName[PackageProvider.CheckConnection(32041)] = 125;
			lastName[PackageProvider.CheckConnection(33853)] = 126;
			lastName[PackageProvider.CheckConnection(33369)] = 127;
			lastName[PackageProvider.CheckConnection(31691)] = 128;
			lastName[PackageProvider.CheckConnection(31712)] = 129;
			lastName[PackageProvider.CheckConnection(31721)] = 130;
			lastName[PackageProvider.CheckConnection(31790)] = 131;
			lastName[PackageProvider.CheckConnection(31755)] = 132;
			lastName[PackageProvider.CheckConnection(32741)] = 133;
			lastName[PackageProvider.CheckConnection(31775)] = 134;
			lastName[PackageProvider.CheckConnection(32326)] = 135;
			lastName[PackageProvider.CheckConnection(32917)] = 136;
			lastName[PackageProvider.CheckConnection(32434)] = 137;
			lastName[PackageProvider.CheckConnection(31855)] = 138;
			lastName[PackageProvider.CheckConnection(32610)] = 139;
			// Argument 31129 was already used for rank 13. If CheckConnection returns the same
			// string again, this line moves that key to 140, and rank 13 is no longer reachable
			// through any key.
			lastName[PackageProvider.CheckConnection(31129)] = 140;
			lastName[PackageProvider.CheckConnection(32834)] = 141;
			lastName[PackageProvider.CheckConnection(32283)] = 142;
			lastName[PackageProvider.CheckConnection(32760)] = 143;
			lastName[PackageProvider.CheckConnection(32677)] = 144;
			lastName[PackageProvider.CheckConnection(32811)] = 145;
			lastName[PackageProvider.CheckConnection(32890)] = 146;
			lastName[PackageProvider.CheckConnection(32240)] = 147;
			lastName[PackageProvider.CheckConnection(32631)] = 148;
			lastName[PackageProvider.CheckConnection(32022)] = 149;
			lastName[PackageProvider.CheckConnection(31993)] = 150;
			lastName[PackageProvider.CheckConnection(32352)] = 151;
			lastName[PackageProvider.CheckConnection(32587)] = 152;
			lastName[PackageProvider.CheckConnection(32488)] = 153;
			lastName[PackageProvider.CheckConnection(32135)] = 154;
			lastName[PackageProvider.CheckConnection(32707)] = 155;
			lastName[PackageProvider.CheckConnection(32662)] = 156;
			lastName[PackageProvider.CheckConnection(32784)] = 157;
			lastName[PackageProvider.CheckConnection(32204)] = 158;
			lastName[PackageProvider.CheckConnection(32991)] = 159;
			lastName[PackageProvider.CheckConnection(32936)] = 160;
			lastName[PackageProvider.CheckConnection(32949)] = 161;
			lastName[PackageProvider.CheckConnection(33015)] = 162;
			lastName[PackageProvider.CheckConnection(32972)] = 163;
			lastName[PackageProvider.CheckConnection(33004)] = 164;
			lastName[PackageProvider.CheckConnection(32429)] = 165;
			lastName[PackageProvider.CheckConnection(33028)] = 166;
			lastName[PackageProvider.CheckConnection(33100)] = 167;
			lastName[PackageProvider.CheckConnection(33045)] = 168;
			lastName[PackageProvider.CheckConnection(33058)] = 169;
			lastName[PackageProvider.CheckConnection(33081)] = 170;
			lastName[PackageProvider.CheckConnection(33168)] = 171;
			lastName[PackageProvider.CheckConnection(33113)] = 172;
			lastName[PackageProvider.CheckConnection(33126)] = 173;
			lastName[PackageProvider.CheckConnection(33149)] = 174;
			lastName[PackageProvider.CheckConnection(32655)] = 175;
			lastName[PackageProvider.CheckConnection(33181)] = 176;
			lastName[PackageProvider.CheckConnection(33249)] = 177;
			lastName[PackageProvider.CheckConnection(33194)] = 178;
			lastName[PackageProvider.CheckConnection(33207)] = 179;
			lastName[PackageProvider.CheckConnection(33262)] = 180;
			lastName[PackageProvider.CheckConnection(33230)] = 181;
			lastName[PackageProvider.CheckConnection(32873)] = 182;
			lastName[PackageProvider.CheckConnection(32470)] = 183;
			lastName[PackageProvider.CheckConnection(33343)] = 184;
			lastName[PackageProvider.CheckConnection(33288)] = 185;
			lastName[PackageProvider.CheckConnection(33301)] = 186;
			lastName[PackageProvider.CheckConnection(33324)] = 187;
			lastName[PackageProvider.CheckConnection(33356)] = 188;
			lastName[PackageProvider.CheckConnection(32696)] = 189;
			lastName[PackageProvider.CheckConnection(32566)] = 190;
			lastName[PackageProvider.CheckConnection(33456)] = 191;
			lastName[PackageProvider.CheckConnection(33401)] = 192;
			lastName[PackageProvider.CheckConnection(33414)] = 193;
			lastName[PackageProvider.CheckConnection(33480)] = 194;
			lastName[PackageProvider.CheckConnection(33437)] = 195;
			lastName[PackageProvider.CheckConnection(33469)] = 196;
			lastName[PackageProvider.CheckConnection(32513)] = 197;
			lastName[PackageProvider.CheckConnection(33493)] = 198;
			lastName[PackageProvider.CheckConnection(33565)] = 199;
			lastName[PackageProvider.CheckConnection(33510)] = 200;
			lastName[PackageProvider.CheckConnection(33523)] = 201;
			lastName[PackageProvider.CheckConnection(33546)] = 202;
			lastName[PackageProvider.CheckConnection(33633)] = 203;
			lastName[PackageProvider.CheckConnection(33578)] = 204;
			lastName[PackageProvider.CheckConnection(33591)] = 205;
			lastName[PackageProvider.CheckConnection(33614)] = 206;
			lastName[PackageProvider.CheckConnection(32866)] = 207;
			lastName[PackageProvider.CheckConnection(33646)] = 208;
			lastName[PackageProvider.CheckConnection(33714)] = 209;
			lastName[PackageProvider.CheckConnection(33659)] = 210;
			lastName[PackageProvider.CheckConnection(33672)] = 211;
			lastName[PackageProvider.CheckConnection(33727)] = 212;
			lastName[PackageProvider.CheckConnection(33695)] = 213;
			lastName[PackageProvider.CheckConnection(32728)] = 214;
			lastName[PackageProvider.CheckConnection(32548)] = 215;
			lastName[PackageProvider.CheckConnection(33808)] = 216;
			lastName[PackageProvider.CheckConnection(33753)] = 217;
			lastName[PackageProvider.CheckConnection(33766)] = 218;
			lastName[PackageProvider.CheckConnection(33789)] = 219;
			lastName[PackageProvider.CheckConnection(33821)] = 220;
			lastName[PackageProvider.CheckConnection(32773)] = 221;
			// The last write gives rank 222, the highest value in the table. There are 223
			// assignments, so the dictionary ends with at most 223 entries. It has fewer whenever
			// CheckConnection returns a string that is already stored, as the repeated arguments
			// above would if their results match.
			lastName[PackageProvider.CheckConnection(33834)] = 222;
        }
	}
}
