/*
 * Builds a static lookup table that maps strings to consecutive integer positions, 0 through 222.
 * Each key comes from ReferenceAttribute.CopyFunction, called with a fixed integer argument, and
 * each value is the order in which that statement runs. Allocate is the only code here that writes
 * the table, so rootWindow holds null until Allocate has run at least once. Every statement uses
 * the dictionary indexer, so a key produced more than once ends up holding the value of its last
 * assignment. Whatever reads the table needs Allocate to have run first.
 */
using MivaFen.Wpf;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using MivaFen.Actions;
using MivaFen.GraphicsPath;
using MivaFen.Primitives;
using MivaFen.Graphics;
using MivaFen.Graphics.Patterns;
using MivaFen.Graphics.Text;
using MivaFen.Advanced;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using MivaFen.Graphics.Images;
using System.Windows.Ink;
using System.Windows.Media.Effects;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Graphics.Text.Fonts;
using MivaFen.Advanced.Forms.Signatures;
using MivaFen.Content;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace SeldaZo
{
	/// <summary>
	/// Adds one static table and its filler on top of ConditionSerializer; no instance state is
	/// declared, so every instance sees the same rootWindow.
	/// </summary>
	internal class ServerInvoker : ConditionSerializer
	{
		/// <summary>
		/// Shared string-to-position table, created with the default string comparer, so keys match
		/// only with exact ordinal, case-sensitive equality. Null until Allocate assigns it; after
		/// that it holds at most 223 entries, fewer when CopyFunction yields the same string more
		/// than once.
		/// </summary>
		private static Dictionary<string, int> rootWindow;

		/// <summary>
		/// Rebuilds the table from scratch with a fixed sequence of 223 indexer assignments; it
		/// takes no input and returns nothing, so its only effect is the new contents of
		/// rootWindow. Because the value written is the statement's position, inserting or removing
		/// a line shifts every later value by one, and code that depends on those numbers would
		/// then see different results.
		/// </summary>
		private static void Allocate()
		{
			// A new Dictionary replaces any earlier one instead of clearing it, so calling
			// Allocate again starts from empty and never mixes old entries with new ones.
			rootWindow = new Dictionary<string, int>();
			// The indexer setter adds a missing key or overwrites an existing one, where Add would
			// throw ArgumentException on a repeat; that lets the repeated arguments further down
			// run without an exception. If CopyFunction ever returned null, the setter would throw
			// ArgumentNullException and leave the table partly filled.
			rootWindow[ReferenceAttribute.CopyFunction(31891)] = 0;
			rootWindow[ReferenceAttribute.CopyFunction(31902)] = 1;
			rootWindow[ReferenceAttribute.CopyFunction(31915)] = 2;
			rootWindow[ReferenceAttribute.CopyFunction(31932)] = 3;
			rootWindow[ReferenceAttribute.CopyFunction(31953)] = 4;
			rootWindow[ReferenceAttribute.CopyFunction(31966)] = 5;
			rootWindow[ReferenceAttribute.CopyFunction(31981)] = 6;
			// Values follow statement order, not the size or order of the CopyFunction arguments,
			// so this entry gets 7 even though its argument is far larger than its neighbours'.
			rootWindow[ReferenceAttribute.CopyFunction(32770)] = 7;
			rootWindow[ReferenceAttribute.CopyFunction(32021)] = 8;
			rootWindow[ReferenceAttribute.CopyFunction(32040)] = 9;
			rootWindow[ReferenceAttribute.CopyFunction(32061)] = 10;
			rootWindow[ReferenceAttribute.CopyFunction(32078)] = 11;
			rootWindow[ReferenceAttribute.CopyFunction(32087)] = 12;
			rootWindow[ReferenceAttribute.CopyFunction(32098)] = 13;
			rootWindow[ReferenceAttribute.CopyFunction(32111)] = 14;
			rootWindow[ReferenceAttribute.CopyFunction(32124)] = 15;
			rootWindow[ReferenceAttribute.CopyFunction(32135)] = 16;
			rootWindow[ReferenceAttribute.CopyFunction(32144)] = 17;
			rootWindow[ReferenceAttribute.CopyFunction(32151)] = 18;
			rootWindow[ReferenceAttribute.CopyFunction(32158)] = 19;
			rootWindow[ReferenceAttribute.CopyFunction(32169)] = 20;
			rootWindow[ReferenceAttribute.CopyFunction(32178)] = 21;
			rootWindow[ReferenceAttribute.CopyFunction(32187)] = 22;
			rootWindow[ReferenceAttribute.CopyFunction(32194)] = 23;
			rootWindow[ReferenceAttribute.CopyFunction(32205)] = 24;
			rootWindow[ReferenceAttribute.CopyFunction(32216)] = 25;
			rootWindow[ReferenceAttribute.CopyFunction(32225)] = 26;
			rootWindow[ReferenceAttribute.CopyFunction(32236)] = 27;
			rootWindow[ReferenceAttribute.CopyFunction(32255)] = 28;
			rootWindow[ReferenceAttribute.CopyFunction(32264)] = 29;
			rootWindow[ReferenceAttribute.CopyFunction(32275)] = 30;
			rootWindow[ReferenceAttribute.CopyFunction(32290)] = 31;
			rootWindow[ReferenceAttribute.CopyFunction(32307)] = 32;
			rootWindow[ReferenceAttribute.CopyFunction(32312)] = 33;
			rootWindow[ReferenceAttribute.CopyFunction(32315)] = 34;
			rootWindow[ReferenceAttribute.CopyFunction(32318)] = 35;
			rootWindow[ReferenceAttribute.CopyFunction(32321)] = 36;
			rootWindow[ReferenceAttribute.CopyFunction(32324)] = 37;
			rootWindow[ReferenceAttribute.CopyFunction(32327)] = 38;
			rootWindow[ReferenceAttribute.CopyFunction(32330)] = 39;
			// A small argument does not change the pattern: the value is still simply the next
			// position, 40.
			rootWindow[ReferenceAttribute.CopyFunction(166)] = 40;
			rootWindow[ReferenceAttribute.CopyFunction(32333)] = 41;
			rootWindow[ReferenceAttribute.CopyFunction(32336)] = 42;
			rootWindow[ReferenceAttribute.CopyFunction(32339)] = 43;
			rootWindow[ReferenceAttribute.CopyFunction(32342)] = 44;
			rootWindow[ReferenceAttribute.CopyFunction(32345)] = 45;
			rootWindow[ReferenceAttribute.CopyFunction(32348)] = 46;
			rootWindow[ReferenceAttribute.CopyFunction(32351)] = 47;
			rootWindow[ReferenceAttribute.CopyFunction(32354)] = 48;
			rootWindow[ReferenceAttribute.CopyFunction(32357)] = 49;
			rootWindow[ReferenceAttribute.CopyFunction(32360)] = 50;
			rootWindow[ReferenceAttribute.CopyFunction(32363)] = 51;
			rootWindow[ReferenceAttribute.CopyFunction(32366)] = 52;
			rootWindow[ReferenceAttribute.CopyFunction(32369)] = 53;
			// Same rule again: this entry takes position 54 regardless of its small argument.
			rootWindow[ReferenceAttribute.CopyFunction(163)] = 54;
			rootWindow[ReferenceAttribute.CopyFunction(32372)] = 55;
			rootWindow[ReferenceAttribute.CopyFunction(32375)] = 56;
			rootWindow[ReferenceAttribute.CopyFunction(32378)] = 57;
			rootWindow[ReferenceAttribute.CopyFunction(32381)] = 58;
			rootWindow[ReferenceAttribute.CopyFunction(32384)] = 59;
			rootWindow[ReferenceAttribute.CopyFunction(32407)] = 60;
			rootWindow[ReferenceAttribute.CopyFunction(32426)] = 61;
			rootWindow[ReferenceAttribute.CopyFunction(32451)] = 62;
			rootWindow[ReferenceAttribute.CopyFunction(32474)] = 63;
			rootWindow[ReferenceAttribute.CopyFunction(33192)] = 64;
			rootWindow[ReferenceAttribute.CopyFunction(32514)] = 65;
			rootWindow[ReferenceAttribute.CopyFunction(32517)] = 66;
			rootWindow[ReferenceAttribute.CopyFunction(32520)] = 67;
			rootWindow[ReferenceAttribute.CopyFunction(30634)] = 68;
			rootWindow[ReferenceAttribute.CopyFunction(32523)] = 69;
			rootWindow[ReferenceAttribute.CopyFunction(32526)] = 70;
			rootWindow[ReferenceAttribute.CopyFunction(31032)] = 71;
			rootWindow[ReferenceAttribute.CopyFunction(32529)] = 72;
			rootWindow[ReferenceAttribute.CopyFunction(32532)] = 73;
			rootWindow[ReferenceAttribute.CopyFunction(32535)] = 74;
			rootWindow[ReferenceAttribute.CopyFunction(32538)] = 75;
			rootWindow[ReferenceAttribute.CopyFunction(32541)] = 76;
			rootWindow[ReferenceAttribute.CopyFunction(32544)] = 77;
			rootWindow[ReferenceAttribute.CopyFunction(32547)] = 78;
			rootWindow[ReferenceAttribute.CopyFunction(32550)] = 79;
			rootWindow[ReferenceAttribute.CopyFunction(32553)] = 80;
			rootWindow[ReferenceAttribute.CopyFunction(32556)] = 81;
			rootWindow[ReferenceAttribute.CopyFunction(32559)] = 82;
			rootWindow[ReferenceAttribute.CopyFunction(32562)] = 83;
			rootWindow[ReferenceAttribute.CopyFunction(32565)] = 84;
			rootWindow[ReferenceAttribute.CopyFunction(32568)] = 85;
			rootWindow[ReferenceAttribute.CopyFunction(32571)] = 86;
			rootWindow[ReferenceAttribute.CopyFunction(32574)] = 87;
			rootWindow[ReferenceAttribute.CopyFunction(32577)] = 88;
			rootWindow[ReferenceAttribute.CopyFunction(32580)] = 89;
			rootWindow[ReferenceAttribute.CopyFunction(32583)] = 90;
			rootWindow[ReferenceAttribute.CopyFunction(32586)] = 91;
			rootWindow[ReferenceAttribute.CopyFunction(32605)] = 92;
			rootWindow[ReferenceAttribute.CopyFunction(32612)] = 93;
			rootWindow[ReferenceAttribute.CopyFunction(32633)] = 94;
			// First of seven assignments in this method that pass 33004 to CopyFunction, at
			// positions 95, 97, 109, 111, 112, 117 and 125. If equal arguments give equal strings,
			// each later one replaces the earlier value, so this 95 does not survive.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 95;
			rootWindow[ReferenceAttribute.CopyFunction(38978)] = 96;
			// Repeats the argument used for position 95, so under equal strings the key now maps
			// to 97 and the 95 written two lines above is gone.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 97;
			rootWindow[ReferenceAttribute.CopyFunction(33017)] = 98;
			rootWindow[ReferenceAttribute.CopyFunction(32725)] = 99;
			rootWindow[ReferenceAttribute.CopyFunction(33046)] = 100;
			rootWindow[ReferenceAttribute.CopyFunction(33127)] = 101;
			rootWindow[ReferenceAttribute.CopyFunction(32924)] = 102;
			rootWindow[ReferenceAttribute.CopyFunction(32937)] = 103;
			rootWindow[ReferenceAttribute.CopyFunction(33214)] = 104;
			rootWindow[ReferenceAttribute.CopyFunction(33144)] = 105;
			rootWindow[ReferenceAttribute.CopyFunction(34238)] = 106;
			rootWindow[ReferenceAttribute.CopyFunction(32845)] = 107;
			rootWindow[ReferenceAttribute.CopyFunction(33446)] = 108;
			// Third write with the 33004 argument; the value moves from 97 to 109.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 109;
			rootWindow[ReferenceAttribute.CopyFunction(34351)] = 110;
			// Fourth write for the same argument; 109 becomes 111.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 111;
			// Fifth write, right after the fourth, so 111 is replaced by 112 straight away.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 112;
			// Back to a distinct argument; this key is first written here and keeps 113 unless a
			// later line produces the same string.
			rootWindow[ReferenceAttribute.CopyFunction(32495)] = 113;
			rootWindow[ReferenceAttribute.CopyFunction(32000)] = 114;
			rootWindow[ReferenceAttribute.CopyFunction(32793)] = 115;
			rootWindow[ReferenceAttribute.CopyFunction(33071)] = 116;
			// Sixth write for the 33004 argument; the value becomes 117.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 117;
			rootWindow[ReferenceAttribute.CopyFunction(32911)] = 118;
			rootWindow[ReferenceAttribute.CopyFunction(33379)] = 119;
			rootWindow[ReferenceAttribute.CopyFunction(33235)] = 120;
			rootWindow[ReferenceAttribute.CopyFunction(33599)] = 121;
			rootWindow[ReferenceAttribute.CopyFunction(34703)] = 122;
			rootWindow[ReferenceAttribute.CopyFunction(32872)] = 123;
			rootWindow[ReferenceAttribute.CopyFunction(33524)] = 124;
			// Last write for the 33004 argument, so the key keeps 125. Traced in order the value
			// goes 95, 97, 109, 111, 112, 117, 125. A lookup of that string returns 125, and with
			// equal strings for equal arguments none of the other six numbers is reachable through
			// that key.
			rootWindow[ReferenceAttribute.CopyFunction(33004)] = 125;
			rootWindow[ReferenceAttribute.CopyFunction(34816)] = 126;
			rootWindow[ReferenceAttribute.CopyFunction(34332)] = 127;
			rootWindow[ReferenceAttribute.CopyFunction(32654)] = 128;
			rootWindow[ReferenceAttribute.CopyFunction(32675)] = 129;
			rootWindow[ReferenceAttribute.CopyFunction(32684)] = 130;
			rootWindow[ReferenceAttribute.CopyFunction(32753)] = 131;
			rootWindow[ReferenceAttribute.CopyFunction(32718)] = 132;
			rootWindow[ReferenceAttribute.CopyFunction(33704)] = 133;
			rootWindow[ReferenceAttribute.CopyFunction(32738)] = 134;
			rootWindow[ReferenceAttribute.CopyFunction(33289)] = 135;
			rootWindow[ReferenceAttribute.CopyFunction(33880)] = 136;
			rootWindow[ReferenceAttribute.CopyFunction(33397)] = 137;
			rootWindow[ReferenceAttribute.CopyFunction(32818)] = 138;
			rootWindow[ReferenceAttribute.CopyFunction(33573)] = 139;
			// Passes the same argument as position 13 (32098), so with equal strings the key ends
			// at 140 and 13 is no longer stored. Counting only the repeated arguments visible
			// here, 33004 six extra times and 32098 once, the table would hold 223 - 7 = 216
			// entries, assuming distinct arguments give distinct strings.
			rootWindow[ReferenceAttribute.CopyFunction(32098)] = 140;
			rootWindow[ReferenceAttribute.CopyFunction(33797)] = 141;
			rootWindow[ReferenceAttribute.CopyFunction(33246)] = 142;
			rootWindow[ReferenceAttribute.CopyFunction(33723)] = 143;
			rootWindow[ReferenceAttribute.CopyFunction(33640)] = 144;
			rootWindow[ReferenceAttribute.CopyFunction(33774)] = 145;
			rootWindow[ReferenceAttribute.CopyFunction(33853)] = 146;
			rootWindow[ReferenceAttribute.CopyFunction(33203)] = 147;
			rootWindow[ReferenceAttribute.CopyFunction(33594)] = 148;
			rootWindow[ReferenceAttribute.CopyFunction(32985)] = 149;
			rootWindow[ReferenceAttribute.CopyFunction(32956)] = 150;
			rootWindow[ReferenceAttribute.CopyFunction(33315)] = 151;
			rootWindow[ReferenceAttribute.CopyFunction(33550)] = 152;
			rootWindow[ReferenceAttribute.CopyFunction(33451)] = 153;
			rootWindow[ReferenceAttribute.CopyFunction(33098)] = 154;
			rootWindow[ReferenceAttribute.CopyFunction(33670)] = 155;
			rootWindow[ReferenceAttribute.CopyFunction(33625)] = 156;
			rootWindow[ReferenceAttribute.CopyFunction(33747)] = 157;
			rootWindow[ReferenceAttribute.CopyFunction(33167)] = 158;
			rootWindow[ReferenceAttribute.CopyFunction(33954)] = 159;
			rootWindow[ReferenceAttribute.CopyFunction(33899)] = 160;
			rootWindow[ReferenceAttribute.CopyFunction(33912)] = 161;
			rootWindow[ReferenceAttribute.CopyFunction(33978)] = 162;
			rootWindow[ReferenceAttribute.CopyFunction(33935)] = 163;
			// Entries from here on keep following statement order without gaps, so each value is
			// one more than the line before; this one is 200.
			rootWindow[ReferenceAttribute.CopyFunction(33967)] = 164;
			rootWindow[ReferenceAttribute.CopyFunction(33392)] = 165;
			rootWindow[ReferenceAttribute.CopyFunction(33991)] = 166;
			rootWindow[ReferenceAttribute.CopyFunction(34063)] = 167;
			rootWindow[ReferenceAttribute.CopyFunction(34008)] = 168;
			rootWindow[ReferenceAttribute.CopyFunction(34021)] = 169;
			rootWindow[ReferenceAttribute.CopyFunction(34044)] = 170;
			rootWindow[ReferenceAttribute.CopyFunction(34131)] = 171;
			rootWindow[ReferenceAttribute.CopyFunction(34076)] = 172;
			rootWindow[ReferenceAttribute.CopyFunction(34089)] = 173;
			rootWindow[ReferenceAttribute.CopyFunction(34112)] = 174;
			rootWindow[ReferenceAttribute.CopyFunction(33618)] = 175;
			rootWindow[ReferenceAttribute.CopyFunction(34144)] = 176;
			rootWindow[ReferenceAttribute.CopyFunction(34212)] = 177;
			rootWindow[ReferenceAttribute.CopyFunction(34157)] = 178;
			rootWindow[ReferenceAttribute.CopyFunction(34170)] = 179;
			rootWindow[ReferenceAttribute.CopyFunction(34225)] = 180;
			rootWindow[ReferenceAttribute.CopyFunction(34193)] = 181;
			rootWindow[ReferenceAttribute.CopyFunction(33836)] = 182;
			rootWindow[ReferenceAttribute.CopyFunction(33433)] = 183;
			rootWindow[ReferenceAttribute.CopyFunction(34306)] = 184;
			rootWindow[ReferenceAttribute.CopyFunction(34251)] = 185;
			// Values stay contiguous near the end: 222 minus this entry's 186 leaves 36 more
			// statements, all of them distinct arguments in this method.
			rootWindow[ReferenceAttribute.CopyFunction(34264)] = 186;
			rootWindow[ReferenceAttribute.CopyFunction(34287)] = 187;
			rootWindow[ReferenceAttribute.CopyFunction(34319)] = 188;
			rootWindow[ReferenceAttribute.CopyFunction(33659)] = 189;
			rootWindow[ReferenceAttribute.CopyFunction(33529)] = 190;
			rootWindow[ReferenceAttribute.CopyFunction(34419)] = 191;
			rootWindow[ReferenceAttribute.CopyFunction(34364)] = 192;
			rootWindow[ReferenceAttribute.CopyFunction(34377)] = 193;
			rootWindow[ReferenceAttribute.CopyFunction(34443)] = 194;
			rootWindow[ReferenceAttribute.CopyFunction(34400)] = 195;
			rootWindow[ReferenceAttribute.CopyFunction(34432)] = 196;
			rootWindow[ReferenceAttribute.CopyFunction(33476)] = 197;
			rootWindow[ReferenceAttribute.CopyFunction(34456)] = 198;
			rootWindow[ReferenceAttribute.CopyFunction(34528)] = 199;
			rootWindow[ReferenceAttribute.CopyFunction(34473)] = 200;
			rootWindow[ReferenceAttribute.CopyFunction(34486)] = 201;
			rootWindow[ReferenceAttribute.CopyFunction(34509)] = 202;
			rootWindow[ReferenceAttribute.CopyFunction(34596)] = 203;
			// Position 204; any new entry appended after the last line would get 223 so that
			// numbering stays consecutive.
			rootWindow[ReferenceAttribute.CopyFunction(34541)] = 204;
			rootWindow[ReferenceAttribute.CopyFunction(34554)] = 205;
			rootWindow[ReferenceAttribute.CopyFunction(34577)] = 206;
			rootWindow[ReferenceAttribute.CopyFunction(33829)] = 207;
			rootWindow[ReferenceAttribute.CopyFunction(34609)] = 208;
			rootWindow[ReferenceAttribute.CopyFunction(34677)] = 209;
			rootWindow[ReferenceAttribute.CopyFunction(34622)] = 210;
			rootWindow[ReferenceAttribute.CopyFunction(34635)] = 211;
			rootWindow[ReferenceAttribute.CopyFunction(34690)] = 212;
			rootWindow[ReferenceAttribute.CopyFunction(34658)] = 213;
			rootWindow[ReferenceAttribute.CopyFunction(33691)] = 214;
			rootWindow[ReferenceAttribute.CopyFunction(33511)] = 215;
			rootWindow[ReferenceAttribute.CopyFunction(34771)] = 216;
			rootWindow[ReferenceAttribute.CopyFunction(34716)] = 217;
			rootWindow[ReferenceAttribute.CopyFunction(34729)] = 218;
			rootWindow[ReferenceAttribute.CopyFunction(34752)] = 219;
			rootWindow[ReferenceAttribute.CopyFunction(34784)] = 220;
			rootWindow[ReferenceAttribute.CopyFunction(33736)] = 221;
			// Final assignment, so 222 is the largest value the table can hold. No argument after
			// the 176 statement repeats one seen earlier in this method, which means this entry
			// cannot be overwritten within Allocate.
			rootWindow[ReferenceAttribute.CopyFunction(34797)] = 222;
		}
	}
}
