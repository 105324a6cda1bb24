using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace SeldaZo
{
	partial class VectorSite
		: DatabaseList
	{
		/// <summary>
		/// Fills the static activeMessage table, which maps each string returned by
		/// Activity.ExtractEditor to a running integer from 0 to 222, in the order the assignments
		/// are written. The method takes no input and returns nothing; its only effect is to
		/// replace the shared static field. Code that reads activeMessage depends on this having
		/// run first, since the table is built here and not where the field is declared. A reader
		/// that runs earlier sees whatever the field held before.
		/// </summary>
		private static void ShowControl()
		{
			// A fresh dictionary is created on every call, so running the method again discards
			// all earlier entries instead of merging into them. Code that kept a reference to the
			// old dictionary still holds the old instance. The default string comparer is used, so
			// keys match by exact, case-sensitive ordinal comparison.
			VectorSite.activeMessage = new Dictionary<String, Int32>();
			// Each entry is written through the indexer rather than Add. If a key is already
			// present, the new value silently replaces the old one instead of throwing. A null
			// string from ExtractEditor would make the indexer throw ArgumentNullException,
			// leaving the table half filled. The numbers passed to ExtractEditor only select which
			// string is produced; the value stored is the right-hand integer.
			VectorSite.activeMessage[Activity.ExtractEditor(31891)] = 0;
			VectorSite.activeMessage[Activity.ExtractEditor(31902)] = 1;
			VectorSite.activeMessage[Activity.ExtractEditor(31915)] = 2;
			VectorSite.activeMessage[Activity.ExtractEditor(31932)] = 3;
			VectorSite.activeMessage[Activity.ExtractEditor(31953)] = 4;
			VectorSite.activeMessage[Activity.ExtractEditor(31966)] = 5;
			VectorSite.activeMessage[Activity.ExtractEditor(31981)] = 6;
			VectorSite.activeMessage[Activity.ExtractEditor(32770)] = 7;
			VectorSite.activeMessage[Activity.ExtractEditor(32021)] = 8;
			VectorSite.activeMessage[Activity.ExtractEditor(32040)] = 9;
			VectorSite.activeMessage[Activity.ExtractEditor(32061)] = 10;
			VectorSite.activeMessage[Activity.ExtractEditor(32078)] = 11;
			VectorSite.activeMessage[Activity.ExtractEditor(32087)] = 12;
			VectorSite.activeMessage[Activity.ExtractEditor(32098)] = 13;
			VectorSite.activeMessage[Activity.ExtractEditor(32111)] = 14;
			VectorSite.activeMessage[Activity.ExtractEditor(32124)] = 15;
			VectorSite.activeMessage[Activity.ExtractEditor(32135)] = 16;
			VectorSite.activeMessage[Activity.ExtractEditor(32144)] = 17;
			VectorSite.activeMessage[Activity.ExtractEditor(32151)] = 18;
			VectorSite.activeMessage[Activity.ExtractEditor(32158)] = 19;
			VectorSite.activeMessage[Activity.ExtractEditor(32169)] = 20;
			VectorSite.activeMessage[Activity.ExtractEditor(32178)] = 21;
			VectorSite.activeMessage[Activity.ExtractEditor(32187)] = 22;
			VectorSite.activeMessage[Activity.ExtractEditor(32194)] = 23;
			VectorSite.activeMessage[Activity.ExtractEditor(32205)] = 24;
			VectorSite.activeMessage[Activity.ExtractEditor(32216)] = 25;
			VectorSite.activeMessage[Activity.ExtractEditor(32225)] = 26;
			VectorSite.activeMessage[Activity.ExtractEditor(32236)] = 27;
			VectorSite.activeMessage[Activity.ExtractEditor(32255)] = 28;
			VectorSite.activeMessage[Activity.ExtractEditor(32264)] = 29;
			VectorSite.activeMessage[Activity.ExtractEditor(32275)] = 30;
			VectorSite.activeMessage[Activity.ExtractEditor(32290)] = 31;
			VectorSite.activeMessage[Activity.ExtractEditor(32307)] = 32;
			VectorSite.activeMessage[Activity.ExtractEditor(32312)] = 33;
			VectorSite.activeMessage[Activity.ExtractEditor(32315)] = 34;
			VectorSite.activeMessage[Activity.ExtractEditor(32318)] = 35;
			VectorSite.activeMessage[Activity.ExtractEditor(32321)] = 36;
			VectorSite.activeMessage[Activity.ExtractEditor(32324)] = 37;
			VectorSite.activeMessage[Activity.ExtractEditor(32327)] = 38;
			VectorSite.activeMessage[Activity.ExtractEditor(32330)] = 39;
			// The argument here lies far below the surrounding run of arguments, but the stored
			// value still follows the sequence, giving 40 after 39. The argument chosen has no
			// effect on the numbering.
			VectorSite.activeMessage[Activity.ExtractEditor(166)] = 40;
			VectorSite.activeMessage[Activity.ExtractEditor(32333)] = 41;
			VectorSite.activeMessage[Activity.ExtractEditor(32336)] = 42;
			VectorSite.activeMessage[Activity.ExtractEditor(32339)] = 43;
			VectorSite.activeMessage[Activity.ExtractEditor(32342)] = 44;
			VectorSite.activeMessage[Activity.ExtractEditor(32345)] = 45;
			VectorSite.activeMessage[Activity.ExtractEditor(32348)] = 46;
			VectorSite.activeMessage[Activity.ExtractEditor(32351)] = 47;
			VectorSite.activeMessage[Activity.ExtractEditor(32354)] = 48;
			VectorSite.activeMessage[Activity.ExtractEditor(32357)] = 49;
			VectorSite.activeMessage[Activity.ExtractEditor(32360)] = 50;
			VectorSite.activeMessage[Activity.ExtractEditor(32363)] = 51;
			VectorSite.activeMessage[Activity.ExtractEditor(32366)] = 52;
			VectorSite.activeMessage[Activity.ExtractEditor(32369)] = 53;
			// As with entry 40, a small argument sits inside the larger run, and the stored value
			// continues the count at 54.
			VectorSite.activeMessage[Activity.ExtractEditor(163)] = 54;
			VectorSite.activeMessage[Activity.ExtractEditor(32372)] = 55;
			VectorSite.activeMessage[Activity.ExtractEditor(32375)] = 56;
			VectorSite.activeMessage[Activity.ExtractEditor(32378)] = 57;
			VectorSite.activeMessage[Activity.ExtractEditor(32381)] = 58;
			VectorSite.activeMessage[Activity.ExtractEditor(32384)] = 59;
			VectorSite.activeMessage[Activity.ExtractEditor(32407)] = 60;
			VectorSite.activeMessage[Activity.ExtractEditor(32426)] = 61;
			VectorSite.activeMessage[Activity.ExtractEditor(32451)] = 62;
			VectorSite.activeMessage[Activity.ExtractEditor(32474)] = 63;
			VectorSite.activeMessage[Activity.ExtractEditor(33192)] = 64;
			VectorSite.activeMessage[Activity.ExtractEditor(32514)] = 65;
			VectorSite.activeMessage[Activity.ExtractEditor(32517)] = 66;
			VectorSite.activeMessage[Activity.ExtractEditor(32520)] = 67;
			VectorSite.activeMessage[Activity.ExtractEditor(30634)] = 68;
			VectorSite.activeMessage[Activity.ExtractEditor(32523)] = 69;
			VectorSite.activeMessage[Activity.ExtractEditor(32526)] = 70;
			VectorSite.activeMessage[Activity.ExtractEditor(31032)] = 71;
			VectorSite.activeMessage[Activity.ExtractEditor(32529)] = 72;
			VectorSite.activeMessage[Activity.ExtractEditor(32532)] = 73;
			VectorSite.activeMessage[Activity.ExtractEditor(32535)] = 74;
			VectorSite.activeMessage[Activity.ExtractEditor(32538)] = 75;
			VectorSite.activeMessage[Activity.ExtractEditor(32541)] = 76;
			VectorSite.activeMessage[Activity.ExtractEditor(32544)] = 77;
			VectorSite.activeMessage[Activity.ExtractEditor(32547)] = 78;
			VectorSite.activeMessage[Activity.ExtractEditor(32550)] = 79;
			VectorSite.activeMessage[Activity.ExtractEditor(32553)] = 80;
			VectorSite.activeMessage[Activity.ExtractEditor(32556)] = 81;
			VectorSite.activeMessage[Activity.ExtractEditor(32559)] = 82;
			VectorSite.activeMessage[Activity.ExtractEditor(32562)] = 83;
			VectorSite.activeMessage[Activity.ExtractEditor(32565)] = 84;
			VectorSite.activeMessage[Activity.ExtractEditor(32568)] = 85;
			VectorSite.activeMessage[Activity.ExtractEditor(32571)] = 86;
			VectorSite.activeMessage[Activity.ExtractEditor(32574)] = 87;
			VectorSite.activeMessage[Activity.ExtractEditor(32577)] = 88;
			VectorSite.activeMessage[Activity.ExtractEditor(32580)] = 89;
			VectorSite.activeMessage[Activity.ExtractEditor(32583)] = 90;
			VectorSite.activeMessage[Activity.ExtractEditor(32586)] = 91;
			VectorSite.activeMessage[Activity.ExtractEditor(32605)] = 92;
			VectorSite.activeMessage[Activity.ExtractEditor(32612)] = 93;
			VectorSite.activeMessage[Activity.ExtractEditor(32633)] = 94;
			// The argument 33004 first appears here, with value 95. It is passed again for values
			// 97, 109, 111, 112, 117 and 125. If ExtractEditor returns the same string for the
			// same argument, each repeat overwrites the previous value. That key then ends at 125,
			// and values 95, 97, 109, 111, 112 and 117 cannot be found under any key afterwards.
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 95;
			// Between the repeats, other arguments still receive their own values. Here the key
			// for 38978 gets 96.
			VectorSite.activeMessage[Activity.ExtractEditor(38978)] = 96;
			// This is the second write for argument 33004. Under the overwrite rule, the 95 stored
			// above is replaced by 97.
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 97;
			VectorSite.activeMessage[Activity.ExtractEditor(33017)] = 98;
			VectorSite.activeMessage[Activity.ExtractEditor(32725)] = 99;
			VectorSite.activeMessage[Activity.ExtractEditor(33046)] = 100;
			VectorSite.activeMessage[Activity.ExtractEditor(33127)] = 101;
			VectorSite.activeMessage[Activity.ExtractEditor(32924)] = 102;
			VectorSite.activeMessage[Activity.ExtractEditor(32937)] = 103;
			VectorSite.activeMessage[Activity.ExtractEditor(33214)] = 104;
			VectorSite.activeMessage[Activity.ExtractEditor(33144)] = 105;
			VectorSite.activeMessage[Activity.ExtractEditor(34238)] = 106;
			VectorSite.activeMessage[Activity.ExtractEditor(32845)] = 107;
			VectorSite.activeMessage[Activity.ExtractEditor(33446)] = 108;
			// Argument 33004 again: 97 is replaced by 109.
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 109;
			VectorSite.activeMessage[Activity.ExtractEditor(34351)] = 110;
			// Argument 33004 is written for both 111 and 112 on consecutive lines, so only 112
			// survives past the next line.
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 111;
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 112;
			VectorSite.activeMessage[Activity.ExtractEditor(32495)] = 113;
			VectorSite.activeMessage[Activity.ExtractEditor(32000)] = 114;
			VectorSite.activeMessage[Activity.ExtractEditor(32793)] = 115;
			VectorSite.activeMessage[Activity.ExtractEditor(33071)] = 116;
			// Argument 33004 again, now with 117.
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 117;
			VectorSite.activeMessage[Activity.ExtractEditor(32911)] = 118;
			VectorSite.activeMessage[Activity.ExtractEditor(33379)] = 119;
			VectorSite.activeMessage[Activity.ExtractEditor(33235)] = 120;
			VectorSite.activeMessage[Activity.ExtractEditor(33599)] = 121;
			VectorSite.activeMessage[Activity.ExtractEditor(34703)] = 122;
			VectorSite.activeMessage[Activity.ExtractEditor(32872)] = 123;
			VectorSite.activeMessage[Activity.ExtractEditor(33524)] = 124;
			// This is the last write for argument 33004. Because later writes win, its key
			// finishes at 125 once the method returns.
			VectorSite.activeMessage[Activity.ExtractEditor(33004)] = 125;
			VectorSite.activeMessage[Activity.ExtractEditor(34816)] = 126;
			VectorSite.activeMessage[Activity.ExtractEditor(34332)] = 127;
			VectorSite.activeMessage[Activity.ExtractEditor(32654)] = 128;
			VectorSite.activeMessage[Activity.ExtractEditor(32675)] = 129;
			VectorSite.activeMessage[Activity.ExtractEditor(32684)] = 130;
			VectorSite.activeMessage[Activity.ExtractEditor(32753)] = 131;
			VectorSite.activeMessage[Activity.ExtractEditor(32718)] = 132;
			VectorSite.activeMessage[Activity.ExtractEditor(33704)] = 133;
			VectorSite.activeMessage[Activity.ExtractEditor(32738)] = 134;
			VectorSite.activeMessage[Activity.ExtractEditor(33289)] = 135;
			VectorSite.activeMessage[Activity.ExtractEditor(33880)] = 136;
			VectorSite.activeMessage[Activity.ExtractEditor(33397)] = 137;
			VectorSite.activeMessage[Activity.ExtractEditor(32818)] = 138;
			VectorSite.activeMessage[Activity.ExtractEditor(33573)] = 139;
			// Argument 32098 was already used for value 13. If it yields the same string, this
			// line moves that key from 13 to 140, and 13 is left with no key.
			VectorSite.activeMessage[Activity.ExtractEditor(32098)] = 140;
			VectorSite.activeMessage[Activity.ExtractEditor(33797)] = 141;
			VectorSite.activeMessage[Activity.ExtractEditor(33246)] = 142;
			VectorSite.activeMessage[Activity.ExtractEditor(33723)] = 143;
			VectorSite.activeMessage[Activity.ExtractEditor(33640)] = 144;
			VectorSite.activeMessage[Activity.ExtractEditor(33774)] = 145;
			VectorSite.activeMessage[Activity.ExtractEditor(33853)] = 146;
			VectorSite.activeMessage[Activity.ExtractEditor(33203)] = 147;
			VectorSite.activeMessage[Activity.ExtractEditor(33594)] = 148;
			VectorSite.activeMessage[Activity.ExtractEditor(32985)] = 149;
			VectorSite.activeMessage[Activity.ExtractEditor(32956)] = 150;
			VectorSite.activeMessage[Activity.ExtractEditor(33315)] = 151;
			VectorSite.activeMessage[Activity.ExtractEditor(33550)] = 152;
			VectorSite.activeMessage[Activity.ExtractEditor(33451)] = 153;
			VectorSite.activeMessage[Activity.ExtractEditor(33098)] = 154;
			VectorSite.activeMessage[Activity.ExtractEditor(33670)] = 155;
			VectorSite.activeMessage[Activity.ExtractEditor(33625)] = 156;
			VectorSite.activeMessage[Activity.ExtractEditor(33747)] = 157;
			VectorSite.activeMessage[Activity.ExtractEditor(33167)] = 158;
			VectorSite.activeMessage[Activity.ExtractEditor(33954)] = 159;
			VectorSite.activeMessage[Activity.ExtractEditor(33899)] = 160;
			VectorSite.activeMessage[Activity.ExtractEditor(33912)] = 161;
			VectorSite.activeMessage[Activity.ExtractEditor(33978)] = 162;
			VectorSite.activeMessage[Activity.ExtractEditor(33935)] = 163;
			VectorSite.activeMessage[Activity.ExtractEditor(33967)] = 164;
			VectorSite.activeMessage[Activity.ExtractEditor(33392)] = 165;
			VectorSite.activeMessage[Activity.ExtractEditor(33991)] = 166;
			VectorSite.activeMessage[Activity.ExtractEditor(34063)] = 167;
			VectorSite.activeMessage[Activity.ExtractEditor(34008)] = 168;
			VectorSite.activeMessage[Activity.ExtractEditor(34021)] = 169;
			VectorSite.activeMessage[Activity.ExtractEditor(34044)] = 170;
			VectorSite.activeMessage[Activity.ExtractEditor(34131)] = 171;
			VectorSite.activeMessage[Activity.ExtractEditor(34076)] = 172;
			VectorSite.activeMessage[Activity.ExtractEditor(34089)] = 173;
			VectorSite.activeMessage[Activity.ExtractEditor(34112)] = 174;
			VectorSite.activeMessage[Activity.ExtractEditor(33618)] = 175;
			VectorSite.activeMessage[Activity.ExtractEditor(34144)] = 176;
			VectorSite.activeMessage[Activity.ExtractEditor(34212)] = 177;
			VectorSite.activeMessage[Activity.ExtractEditor(34157)] = 178;
			VectorSite.activeMessage[Activity.ExtractEditor(34170)] = 179;
			VectorSite.activeMessage[Activity.ExtractEditor(34225)] = 180;
			VectorSite.activeMessage[Activity.ExtractEditor(34193)] = 181;
			VectorSite.activeMessage[Activity.ExtractEditor(33836)] = 182;
			VectorSite.activeMessage[Activity.ExtractEditor(33433)] = 183;
			VectorSite.activeMessage[Activity.ExtractEditor(34306)] = 184;
			VectorSite.activeMessage[Activity.ExtractEditor(34251)] = 185;
			VectorSite.activeMessage[Activity.ExtractEditor(34264)] = 186;
			VectorSite.activeMessage[Activity.ExtractEditor(34287)] = 187;
			VectorSite.activeMessage[Activity.ExtractEditor(34319)] = 188;
			VectorSite.activeMessage[Activity.ExtractEditor(33659)] = 189;
			VectorSite.activeMessage[Activity.ExtractEditor(33529)] = 190;
			VectorSite.activeMessage[Activity.ExtractEditor(34419)] = 191;
			VectorSite.activeMessage[Activity.ExtractEditor(34364)] = 192;
			VectorSite.activeMessage[Activity.ExtractEditor(34377)] = 193;
			VectorSite.activeMessage[Activity.ExtractEditor(34443)] = 194;
			VectorSite.activeMessage[Activity.ExtractEditor(34400)] = 195;
			VectorSite.activeMessage[Activity.ExtractEditor(34432)] = 196;
			VectorSite.activeMessage[Activity.ExtractEditor(33476)] = 197;
			VectorSite.activeMessage[Activity.ExtractEditor(34456)] = 198;
			VectorSite.activeMessage[Activity.ExtractEditor(34528)] = 199;
			VectorSite.activeMessage[Activity.ExtractEditor(34473)] = 200;
			VectorSite.activeMessage[Activity.ExtractEditor(34486)] = 201;
			VectorSite.activeMessage[Activity.ExtractEditor(34509)] = 202;
			VectorSite.activeMessage[Activity.ExtractEditor(34596)] = 203;
			VectorSite.activeMessage[Activity.ExtractEditor(34541)] = 204;
			VectorSite.activeMessage[Activity.ExtractEditor(34554)] = 205;
			VectorSite.activeMessage[Activity.ExtractEditor(34577)] = 206;
			VectorSite.activeMessage[Activity.ExtractEditor(33829)] = 207;
			VectorSite.activeMessage[Activity.ExtractEditor(34609)] = 208;
			VectorSite.activeMessage[Activity.ExtractEditor(34677)] = 209;
			VectorSite.activeMessage[Activity.ExtractEditor(34622)] = 210;
			VectorSite.activeMessage[Activity.ExtractEditor(34635)] = 211;
			VectorSite.activeMessage[Activity.ExtractEditor(34690)] = 212;
			VectorSite.activeMessage[Activity.ExtractEditor(34658)] = 213;
			VectorSite.activeMessage[Activity.ExtractEditor(33691)] = 214;
			VectorSite.activeMessage[Activity.ExtractEditor(33511)] = 215;
			VectorSite.activeMessage[Activity.ExtractEditor(34771)] = 216;
			VectorSite.activeMessage[Activity.ExtractEditor(34716)] = 217;
			VectorSite.activeMessage[Activity.ExtractEditor(34729)] = 218;
			VectorSite.activeMessage[Activity.ExtractEditor(34752)] = 219;
			VectorSite.activeMessage[Activity.ExtractEditor(34784)] = 220;
			VectorSite.activeMessage[Activity.ExtractEditor(33736)] = 221;
			VectorSite.activeMessage[Activity.ExtractEditor(34797)] = 222;
		}
		/// <summary>
		/// Builds lastColor with exactly the same sequence of ExtractEditor arguments and integer
		/// values as ShowControl uses for activeMessage. The two static dictionaries are separate
		/// objects with no shared reference, so changing one never affects the other. They hold
		/// equal mappings only if ExtractEditor returns the same strings on both runs. Editing the
		/// list in one method without the other will make the two tables disagree.
		/// </summary>
		private static void ToggleTreeNode()
		{
			// As in ShowControl, each call creates a new dictionary, so a later call resets
			// lastColor completely. The default ordinal, case-sensitive comparer applies.
			VectorSite.lastColor = new Dictionary<String, Int32>();
			// Entries are stored through the indexer, so a repeated key replaces its earlier value
			// instead of throwing.
			VectorSite.lastColor[Activity.ExtractEditor(31891)] = 0;
			VectorSite.lastColor[Activity.ExtractEditor(31902)] = 1;
			VectorSite.lastColor[Activity.ExtractEditor(31915)] = 2;
			VectorSite.lastColor[Activity.ExtractEditor(31932)] = 3;
			VectorSite.lastColor[Activity.ExtractEditor(31953)] = 4;
			VectorSite.lastColor[Activity.ExtractEditor(31966)] = 5;
			VectorSite.lastColor[Activity.ExtractEditor(31981)] = 6;
			VectorSite.lastColor[Activity.ExtractEditor(32770)] = 7;
			VectorSite.lastColor[Activity.ExtractEditor(32021)] = 8;
			VectorSite.lastColor[Activity.ExtractEditor(32040)] = 9;
			VectorSite.lastColor[Activity.ExtractEditor(32061)] = 10;
			VectorSite.lastColor[Activity.ExtractEditor(32078)] = 11;
			VectorSite.lastColor[Activity.ExtractEditor(32087)] = 12;
			VectorSite.lastColor[Activity.ExtractEditor(32098)] = 13;
			VectorSite.lastColor[Activity.ExtractEditor(32111)] = 14;
			VectorSite.lastColor[Activity.ExtractEditor(32124)] = 15;
			VectorSite.lastColor[Activity.ExtractEditor(32135)] = 16;
			VectorSite.lastColor[Activity.ExtractEditor(32144)] = 17;
			VectorSite.lastColor[Activity.ExtractEditor(32151)] = 18;
			VectorSite.lastColor[Activity.ExtractEditor(32158)] = 19;
			VectorSite.lastColor[Activity.ExtractEditor(32169)] = 20;
			VectorSite.lastColor[Activity.ExtractEditor(32178)] = 21;
			VectorSite.lastColor[Activity.ExtractEditor(32187)] = 22;
			VectorSite.lastColor[Activity.ExtractEditor(32194)] = 23;
			VectorSite.lastColor[Activity.ExtractEditor(32205)] = 24;
			VectorSite.lastColor[Activity.ExtractEditor(32216)] = 25;
			VectorSite.lastColor[Activity.ExtractEditor(32225)] = 26;
			VectorSite.lastColor[Activity.ExtractEditor(32236)] = 27;
			VectorSite.lastColor[Activity.ExtractEditor(32255)] = 28;
			VectorSite.lastColor[Activity.ExtractEditor(32264)] = 29;
			VectorSite.lastColor[Activity.ExtractEditor(32275)] = 30;
			VectorSite.lastColor[Activity.ExtractEditor(32290)] = 31;
			VectorSite.lastColor[Activity.ExtractEditor(32307)] = 32;
			VectorSite.lastColor[Activity.ExtractEditor(32312)] = 33;
			VectorSite.lastColor[Activity.ExtractEditor(32315)] = 34;
			VectorSite.lastColor[Activity.ExtractEditor(32318)] = 35;
			VectorSite.lastColor[Activity.ExtractEditor(32321)] = 36;
			VectorSite.lastColor[Activity.ExtractEditor(32324)] = 37;
			VectorSite.lastColor[Activity.ExtractEditor(32327)] = 38;
			VectorSite.lastColor[Activity.ExtractEditor(32330)] = 39;
			// The same small argument as in the other table produces entry 40 here, keeping the
			// two tables aligned position by position.
			VectorSite.lastColor[Activity.ExtractEditor(166)] = 40;
			VectorSite.lastColor[Activity.ExtractEditor(32333)] = 41;
			VectorSite.lastColor[Activity.ExtractEditor(32336)] = 42;
			VectorSite.lastColor[Activity.ExtractEditor(32339)] = 43;
			VectorSite.lastColor[Activity.ExtractEditor(32342)] = 44;
			VectorSite.lastColor[Activity.ExtractEditor(32345)] = 45;
			VectorSite.lastColor[Activity.ExtractEditor(32348)] = 46;
			VectorSite.lastColor[Activity.ExtractEditor(32351)] = 47;
			VectorSite.lastColor[Activity.ExtractEditor(32354)] = 48;
			VectorSite.lastColor[Activity.ExtractEditor(32357)] = 49;
			VectorSite.lastColor[Activity.ExtractEditor(32360)] = 50;
			VectorSite.lastColor[Activity.ExtractEditor(32363)] = 51;
			VectorSite.lastColor[Activity.ExtractEditor(32366)] = 52;
			VectorSite.lastColor[Activity.ExtractEditor(32369)] = 53;
			// The other small argument sits at 54, matching activeMessage.
			VectorSite.lastColor[Activity.ExtractEditor(163)] = 54;
			VectorSite.lastColor[Activity.ExtractEditor(32372)] = 55;
			VectorSite.lastColor[Activity.ExtractEditor(32375)] = 56;
			VectorSite.lastColor[Activity.ExtractEditor(32378)] = 57;
			VectorSite.lastColor[Activity.ExtractEditor(32381)] = 58;
			VectorSite.lastColor[Activity.ExtractEditor(32384)] = 59;
			VectorSite.lastColor[Activity.ExtractEditor(32407)] = 60;
			VectorSite.lastColor[Activity.ExtractEditor(32426)] = 61;
			VectorSite.lastColor[Activity.ExtractEditor(32451)] = 62;
			VectorSite.lastColor[Activity.ExtractEditor(32474)] = 63;
			VectorSite.lastColor[Activity.ExtractEditor(33192)] = 64;
			VectorSite.lastColor[Activity.ExtractEditor(32514)] = 65;
			VectorSite.lastColor[Activity.ExtractEditor(32517)] = 66;
			VectorSite.lastColor[Activity.ExtractEditor(32520)] = 67;
			VectorSite.lastColor[Activity.ExtractEditor(30634)] = 68;
			VectorSite.lastColor[Activity.ExtractEditor(32523)] = 69;
			VectorSite.lastColor[Activity.ExtractEditor(32526)] = 70;
			VectorSite.lastColor[Activity.ExtractEditor(31032)] = 71;
			VectorSite.lastColor[Activity.ExtractEditor(32529)] = 72;
			VectorSite.lastColor[Activity.ExtractEditor(32532)] = 73;
			VectorSite.lastColor[Activity.ExtractEditor(32535)] = 74;
			VectorSite.lastColor[Activity.ExtractEditor(32538)] = 75;
			VectorSite.lastColor[Activity.ExtractEditor(32541)] = 76;
			VectorSite.lastColor[Activity.ExtractEditor(32544)] = 77;
			VectorSite.lastColor[Activity.ExtractEditor(32547)] = 78;
			VectorSite.lastColor[Activity.ExtractEditor(32550)] = 79;
			VectorSite.lastColor[Activity.ExtractEditor(32553)] = 80;
			VectorSite.lastColor[Activity.ExtractEditor(32556)] = 81;
			VectorSite.lastColor[Activity.ExtractEditor(32559)] = 82;
			VectorSite.lastColor[Activity.ExtractEditor(32562)] = 83;
			VectorSite.lastColor[Activity.ExtractEditor(32565)] = 84;
			VectorSite.lastColor[Activity.ExtractEditor(32568)] = 85;
			VectorSite.lastColor[Activity.ExtractEditor(32571)] = 86;
			VectorSite.lastColor[Activity.ExtractEditor(32574)] = 87;
			VectorSite.lastColor[Activity.ExtractEditor(32577)] = 88;
			VectorSite.lastColor[Activity.ExtractEditor(32580)] = 89;
			VectorSite.lastColor[Activity.ExtractEditor(32583)] = 90;
			VectorSite.lastColor[Activity.ExtractEditor(32586)] = 91;
			VectorSite.lastColor[Activity.ExtractEditor(32605)] = 92;
			VectorSite.lastColor[Activity.ExtractEditor(32612)] = 93;
			VectorSite.lastColor[Activity.ExtractEditor(32633)] = 94;
			// The 33004 argument starts here at 95. Its later writes at 97, 109, 111, 112, 117 and
			// 125 follow the same overwrite rule, so its key ends at 125 in this table as well.
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 95;
			VectorSite.lastColor[Activity.ExtractEditor(38978)] = 96;
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 97;
			VectorSite.lastColor[Activity.ExtractEditor(33017)] = 98;
			VectorSite.lastColor[Activity.ExtractEditor(32725)] = 99;
			VectorSite.lastColor[Activity.ExtractEditor(33046)] = 100;
			VectorSite.lastColor[Activity.ExtractEditor(33127)] = 101;
			VectorSite.lastColor[Activity.ExtractEditor(32924)] = 102;
			VectorSite.lastColor[Activity.ExtractEditor(32937)] = 103;
			VectorSite.lastColor[Activity.ExtractEditor(33214)] = 104;
			VectorSite.lastColor[Activity.ExtractEditor(33144)] = 105;
			VectorSite.lastColor[Activity.ExtractEditor(34238)] = 106;
			VectorSite.lastColor[Activity.ExtractEditor(32845)] = 107;
			VectorSite.lastColor[Activity.ExtractEditor(33446)] = 108;
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 109;
			VectorSite.lastColor[Activity.ExtractEditor(34351)] = 110;
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 111;
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 112;
			VectorSite.lastColor[Activity.ExtractEditor(32495)] = 113;
			VectorSite.lastColor[Activity.ExtractEditor(32000)] = 114;
			VectorSite.lastColor[Activity.ExtractEditor(32793)] = 115;
			VectorSite.lastColor[Activity.ExtractEditor(33071)] = 116;
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 117;
			VectorSite.lastColor[Activity.ExtractEditor(32911)] = 118;
			VectorSite.lastColor[Activity.ExtractEditor(33379)] = 119;
			VectorSite.lastColor[Activity.ExtractEditor(33235)] = 120;
			VectorSite.lastColor[Activity.ExtractEditor(33599)] = 121;
			VectorSite.lastColor[Activity.ExtractEditor(34703)] = 122;
			VectorSite.lastColor[Activity.ExtractEditor(32872)] = 123;
			VectorSite.lastColor[Activity.ExtractEditor(33524)] = 124;
			// This is the last write for 33004 in lastColor, so its final value matches the one it
			// ends with in activeMessage.
			VectorSite.lastColor[Activity.ExtractEditor(33004)] = 125;
			VectorSite.lastColor[Activity.ExtractEditor(34816)] = 126;
			VectorSite.lastColor[Activity.ExtractEditor(34332)] = 127;
			VectorSite.lastColor[Activity.ExtractEditor(32654)] = 128;
			VectorSite.lastColor[Activity.ExtractEditor(32675)] = 129;
			VectorSite.lastColor[Activity.ExtractEditor(32684)] = 130;
			VectorSite.lastColor[Activity.ExtractEditor(32753)] = 131;
			VectorSite.lastColor[Activity.ExtractEditor(32718)] = 132;
			VectorSite.lastColor[Activity.ExtractEditor(33704)] = 133;
			VectorSite.lastColor[Activity.ExtractEditor(32738)] = 134;
			VectorSite.lastColor[Activity.ExtractEditor(33289)] = 135;
			VectorSite.lastColor[Activity.ExtractEditor(33880)] = 136;
			VectorSite.lastColor[Activity.ExtractEditor(33397)] = 137;
			VectorSite.lastColor[Activity.ExtractEditor(32818)] = 138;
			VectorSite.lastColor[Activity.ExtractEditor(33573)] = 139;
			// Reusing 32098 moves its key from 13 to 140, exactly as in the other table.
			VectorSite.lastColor[Activity.ExtractEditor(32098)] = 140;
			VectorSite.lastColor[Activity.ExtractEditor(33797)] = 141;
			VectorSite.lastColor[Activity.ExtractEditor(33246)] = 142;
			VectorSite.lastColor[Activity.ExtractEditor(33723)] = 143;
			VectorSite.lastColor[Activity.ExtractEditor(33640)] = 144;
			VectorSite.lastColor[Activity.ExtractEditor(33774)] = 145;
			VectorSite.lastColor[Activity.ExtractEditor(33853)] = 146;
			VectorSite.lastColor[Activity.ExtractEditor(33203)] = 147;
			VectorSite.lastColor[Activity.ExtractEditor(33594)] = 148;
			VectorSite.lastColor[Activity.ExtractEditor(32985)] = 149;
			VectorSite.lastColor[Activity.ExtractEditor(32956)] = 150;
			VectorSite.lastColor[Activity.ExtractEditor(33315)] = 151;
			VectorSite.lastColor[Activity.ExtractEditor(33550)] = 152;
			VectorSite.lastColor[Activity.ExtractEditor(33451)] = 153;
			VectorSite.lastColor[Activity.ExtractEditor(33098)] = 154;
			VectorSite.lastColor[Activity.ExtractEditor(33670)] = 155;
			VectorSite.lastColor[Activity.ExtractEditor(33625)] = 156;
			VectorSite.lastColor[Activity.ExtractEditor(33747)] = 157;
			VectorSite.lastColor[Activity.ExtractEditor(33167)] = 158;
			VectorSite.lastColor[Activity.ExtractEditor(33954)] = 159;
			VectorSite.lastColor[Activity.ExtractEditor(33899)] = 160;
			VectorSite.lastColor[Activity.ExtractEditor(33912)] = 161;
			VectorSite.lastColor[Activity.ExtractEditor(33978)] = 162;
			VectorSite.lastColor[Activity.ExtractEditor(33935)] = 163;
			VectorSite.lastColor[Activity.ExtractEditor(33967)] = 164;
			VectorSite.lastColor[Activity.ExtractEditor(33392)] = 165;
			VectorSite.lastColor[Activity.ExtractEditor(33991)] = 166;
			VectorSite.lastColor[Activity.ExtractEditor(34063)] = 167;
			VectorSite.lastColor[Activity.ExtractEditor(34008)] = 168;
			VectorSite.lastColor[Activity.ExtractEditor(34021)] = 169;
			VectorSite.lastColor[Activity.ExtractEditor(34044)] = 170;
			VectorSite.lastColor[Activity.ExtractEditor(34131)] = 171;
			VectorSite.lastColor[Activity.ExtractEditor(34076)] = 172;
			VectorSite.lastColor[Activity.ExtractEditor(34089)] = 173;
			VectorSite.lastColor[Activity.ExtractEditor(34112)] = 174;
			VectorSite.lastColor[Activity.ExtractEditor(33618)] = 175;
			VectorSite.lastColor[Activity.ExtractEditor(34144)] = 176;
			VectorSite.lastColor[Activity.ExtractEditor(34212)] = 177;
			VectorSite.lastColor[Activity.ExtractEditor(34157)] = 178;
			VectorSite.lastColor[Activity.ExtractEditor(34170)] = 179;
			VectorSite.lastColor[Activity.ExtractEditor(34225)] = 180;
			VectorSite.lastColor[Activity.ExtractEditor(34193)] = 181;
			VectorSite.lastColor[Activity.ExtractEditor(33836)] = 182;
			VectorSite.lastColor[Activity.ExtractEditor(33433)] = 183;
			VectorSite.lastColor[Activity.ExtractEditor(34306)] = 184;
			VectorSite.lastColor[Activity.ExtractEditor(34251)] = 185;
			VectorSite.lastColor[Activity.ExtractEditor(34264)] = 186;
			VectorSite.lastColor[Activity.ExtractEditor(34287)] = 187;
			VectorSite.lastColor[Activity.ExtractEditor(34319)] = 188;
			VectorSite.lastColor[Activity.ExtractEditor(33659)] = 189;
			VectorSite.lastColor[Activity.ExtractEditor(33529)] = 190;
			VectorSite.lastColor[Activity.ExtractEditor(34419)] = 191;
			VectorSite.lastColor[Activity.ExtractEditor(34364)] = 192;
			VectorSite.lastColor[Activity.ExtractEditor(34377)] = 193;
			VectorSite.lastColor[Activity.ExtractEditor(34443)] = 194;
			VectorSite.lastColor[Activity.ExtractEditor(34400)] = 195;
			VectorSite.lastColor[Activity.ExtractEditor(34432)] = 196;
			VectorSite.lastColor[Activity.ExtractEditor(33476)] = 197;
			VectorSite.lastColor[Activity.ExtractEditor(34456)] = 198;
			VectorSite.lastColor[Activity.ExtractEditor(34528)] = 199;
			VectorSite.lastColor[Activity.ExtractEditor(34473)] = 200;
			VectorSite.lastColor[Activity.ExtractEditor(34486)] = 201;
			VectorSite.lastColor[Activity.ExtractEditor(34509)] = 202;
			VectorSite.lastColor[Activity.ExtractEditor(34596)] = 203;
			VectorSite.lastColor[Activity.ExtractEditor(34541)] = 204;
			VectorSite.lastColor[Activity.ExtractEditor(34554)] = 205;
			VectorSite.lastColor[Activity.ExtractEditor(34577)] = 206;
			VectorSite.lastColor[Activity.ExtractEditor(33829)] = 207;
			VectorSite.lastColor[Activity.ExtractEditor(34609)] = 208;
			VectorSite.lastColor[Activity.ExtractEditor(34677)] = 209;
			VectorSite.lastColor[Activity.ExtractEditor(34622)] = 210;
			VectorSite.lastColor[Activity.ExtractEditor(34635)] = 211;
			VectorSite.lastColor[Activity.ExtractEditor(34690)] = 212;
			VectorSite.lastColor[Activity.ExtractEditor(34658)] = 213;
			VectorSite.lastColor[Activity.ExtractEditor(33691)] = 214;
			VectorSite.lastColor[Activity.ExtractEditor(33511)] = 215;
			VectorSite.lastColor[Activity.ExtractEditor(34771)] = 216;
			VectorSite.lastColor[Activity.ExtractEditor(34716)] = 217;
			VectorSite.lastColor[Activity.ExtractEditor(34729)] = 218;
			VectorSite.lastColor[Activity.ExtractEditor(34752)] = 219;
			VectorSite.lastColor[Activity.ExtractEditor(34784)] = 220;
			VectorSite.lastColor[Activity.ExtractEditor(33736)] = 221;
			// Closes the table at value 222. After this line, lastColor has the same key set and
			// final values as activeMessage built by ShowControl, provided both ran against
			// identical ExtractEditor results.
			VectorSite.lastColor[Activity.ExtractEditor(34797)] = 222;
		}
		/// <summary>
		/// Overrides the base member with a read-only view of the instance field activeVariable. No
		/// copy or check is made on the way out.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SearchCommand
		{
			// The getter has no side effects and no caching, so each read returns whatever
			// activeVariable currently holds.
			get
			{
				// The array reference itself is handed out. A caller that changes its elements
				// changes the instance's own data, and the result is null whenever the field is
				// null.
				return this.activeVariable;
			}
		}
	}
}
