/*
 * Builds a static lookup table, lastPath, that turns strings from PackageDesigner.EditDockingPane
 * into small integer indexes running from 0 to 222. InsertPackage is the only method here, and it
 * writes to shared static state that other parts of WindowList read. It must have run before any
 * lookup in lastPath, or that lookup finds no table or an old one.
 */
namespace MivaFen.Render.Xamarin.Android
{
    #region Using Directives

    using Android.Graphics;
    using System;
    using System.Collections.Generic;

    #endregion

    #region Class WindowList

    internal partial class WindowList : StoreOptions
    {
        #region Static Methods

		/// <summary>
		/// Each call throws away whatever lastPath held and fills a fresh table, so calling it
		/// again resets the table rather than adding to it. Lookups are by exact string match,
		/// using the default ordinal, case-sensitive comparer for string keys. A string that never
		/// came out of these calls is not in the table, so reading it with the indexer throws
		/// KeyNotFoundException; TryGetValue or ContainsKey avoids that.
		/// </summary>
		static void InsertPackage ()
		{
			// The new dictionary is made with no starting capacity, so it grows as the 223
			// assignments below fill it. Any code still holding the old dictionary keeps seeing
			// the old contents.
			lastPath = new Dictionary<String, int> ();
			// Each line passes a numeric argument to EditDockingPane and stores the returned
			// string as a key, with the line's position in the list as its value. The value comes
			// from its place in the list, not from the argument, so putting a line in a new spot
			// changes the index that string maps to. A null return would make the indexer throw
			// ArgumentNullException and stop the fill partway through.
			lastPath [PackageDesigner.EditDockingPane (30922)] = 0;
			lastPath [PackageDesigner.EditDockingPane (30933)] = 1;
			lastPath [PackageDesigner.EditDockingPane (30946)] = 2;
			lastPath [PackageDesigner.EditDockingPane (30963)] = 3;
			lastPath [PackageDesigner.EditDockingPane (30984)] = 4;
			lastPath [PackageDesigner.EditDockingPane (30997)] = 5;
			lastPath [PackageDesigner.EditDockingPane (31012)] = 6;
			lastPath [PackageDesigner.EditDockingPane (31807)] = 7;
			lastPath [PackageDesigner.EditDockingPane (31052)] = 8;
			lastPath [PackageDesigner.EditDockingPane (31071)] = 9;
			lastPath [PackageDesigner.EditDockingPane (31092)] = 10;
			lastPath [PackageDesigner.EditDockingPane (31109)] = 11;
			lastPath [PackageDesigner.EditDockingPane (31118)] = 12;
			lastPath [PackageDesigner.EditDockingPane (31129)] = 13;
			lastPath [PackageDesigner.EditDockingPane (31142)] = 14;
			lastPath [PackageDesigner.EditDockingPane (31155)] = 15;
			lastPath [PackageDesigner.EditDockingPane (31166)] = 16;
			lastPath [PackageDesigner.EditDockingPane (31175)] = 17;
			lastPath [PackageDesigner.EditDockingPane (31182)] = 18;
			lastPath [PackageDesigner.EditDockingPane (31189)] = 19;
			lastPath [PackageDesigner.EditDockingPane (31200)] = 20;
			lastPath [PackageDesigner.EditDockingPane (31209)] = 21;
			lastPath [PackageDesigner.EditDockingPane (31218)] = 22;
			lastPath [PackageDesigner.EditDockingPane (31225)] = 23;
			lastPath [PackageDesigner.EditDockingPane (31236)] = 24;
			lastPath [PackageDesigner.EditDockingPane (31247)] = 25;
			lastPath [PackageDesigner.EditDockingPane (31256)] = 26;
			lastPath [PackageDesigner.EditDockingPane (31267)] = 27;
			lastPath [PackageDesigner.EditDockingPane (31286)] = 28;
			lastPath [PackageDesigner.EditDockingPane (31295)] = 29;
			lastPath [PackageDesigner.EditDockingPane (31306)] = 30;
			lastPath [PackageDesigner.EditDockingPane (31321)] = 31;
			lastPath [PackageDesigner.EditDockingPane (31338)] = 32;
			lastPath [PackageDesigner.EditDockingPane (31343)] = 33;
			lastPath [PackageDesigner.EditDockingPane (31346)] = 34;
			lastPath [PackageDesigner.EditDockingPane (31349)] = 35;
			lastPath [PackageDesigner.EditDockingPane (31352)] = 36;
			lastPath [PackageDesigner.EditDockingPane (31355)] = 37;
			lastPath [PackageDesigner.EditDockingPane (31358)] = 38;
			lastPath [PackageDesigner.EditDockingPane (31361)] = 39;
			// The arguments are not in rising order. Here a small argument sits among much larger
			// ones, so callers can't assume a larger argument gives a larger index.
			lastPath [PackageDesigner.EditDockingPane (166)] = 40;
			lastPath [PackageDesigner.EditDockingPane (31364)] = 41;
			lastPath [PackageDesigner.EditDockingPane (31367)] = 42;
			lastPath [PackageDesigner.EditDockingPane (31370)] = 43;
			lastPath [PackageDesigner.EditDockingPane (31373)] = 44;
			lastPath [PackageDesigner.EditDockingPane (31376)] = 45;
			lastPath [PackageDesigner.EditDockingPane (31379)] = 46;
			lastPath [PackageDesigner.EditDockingPane (31382)] = 47;
			lastPath [PackageDesigner.EditDockingPane (31385)] = 48;
			lastPath [PackageDesigner.EditDockingPane (31388)] = 49;
			lastPath [PackageDesigner.EditDockingPane (31391)] = 50;
			lastPath [PackageDesigner.EditDockingPane (31394)] = 51;
			lastPath [PackageDesigner.EditDockingPane (31397)] = 52;
			lastPath [PackageDesigner.EditDockingPane (31400)] = 53;
			lastPath [PackageDesigner.EditDockingPane (163)] = 54;
			lastPath [PackageDesigner.EditDockingPane (31403)] = 55;
			lastPath [PackageDesigner.EditDockingPane (31406)] = 56;
			lastPath [PackageDesigner.EditDockingPane (31409)] = 57;
			lastPath [PackageDesigner.EditDockingPane (31412)] = 58;
			lastPath [PackageDesigner.EditDockingPane (31415)] = 59;
			lastPath [PackageDesigner.EditDockingPane (31438)] = 60;
			lastPath [PackageDesigner.EditDockingPane (31457)] = 61;
			lastPath [PackageDesigner.EditDockingPane (31482)] = 62;
			lastPath [PackageDesigner.EditDockingPane (31505)] = 63;
			lastPath [PackageDesigner.EditDockingPane (32229)] = 64;
			lastPath [PackageDesigner.EditDockingPane (31545)] = 65;
			lastPath [PackageDesigner.EditDockingPane (31548)] = 66;
			lastPath [PackageDesigner.EditDockingPane (31551)] = 67;
			lastPath [PackageDesigner.EditDockingPane (31554)] = 68;
			lastPath [PackageDesigner.EditDockingPane (31557)] = 69;
			lastPath [PackageDesigner.EditDockingPane (31560)] = 70;
			lastPath [PackageDesigner.EditDockingPane (31563)] = 71;
			lastPath [PackageDesigner.EditDockingPane (31566)] = 72;
			lastPath [PackageDesigner.EditDockingPane (31569)] = 73;
			lastPath [PackageDesigner.EditDockingPane (31572)] = 74;
			lastPath [PackageDesigner.EditDockingPane (31575)] = 75;
			lastPath [PackageDesigner.EditDockingPane (31578)] = 76;
			lastPath [PackageDesigner.EditDockingPane (31581)] = 77;
			lastPath [PackageDesigner.EditDockingPane (31584)] = 78;
			lastPath [PackageDesigner.EditDockingPane (31587)] = 79;
			lastPath [PackageDesigner.EditDockingPane (31590)] = 80;
			lastPath [PackageDesigner.EditDockingPane (31593)] = 81;
			lastPath [PackageDesigner.EditDockingPane (31596)] = 82;
			lastPath [PackageDesigner.EditDockingPane (31599)] = 83;
			lastPath [PackageDesigner.EditDockingPane (31602)] = 84;
			lastPath [PackageDesigner.EditDockingPane (31605)] = 85;
			lastPath [PackageDesigner.EditDockingPane (31608)] = 86;
			lastPath [PackageDesigner.EditDockingPane (31611)] = 87;
			lastPath [PackageDesigner.EditDockingPane (31614)] = 88;
			lastPath [PackageDesigner.EditDockingPane (31617)] = 89;
			lastPath [PackageDesigner.EditDockingPane (31620)] = 90;
			lastPath [PackageDesigner.EditDockingPane (31623)] = 91;
			lastPath [PackageDesigner.EditDockingPane (31642)] = 92;
			lastPath [PackageDesigner.EditDockingPane (31649)] = 93;
			lastPath [PackageDesigner.EditDockingPane (31670)] = 94;
			// Writing through the indexer replaces an existing entry instead of throwing. If two
			// calls return the same string, the key keeps the value from the later line. The
			// argument on this line appears again below.
			lastPath [PackageDesigner.EditDockingPane (32041)] = 95;
			lastPath [PackageDesigner.EditDockingPane (38015)] = 96;
			// This is the same argument as two lines above. If EditDockingPane returns the same
			// string both times, this line overwrites 95 with 97.
			lastPath [PackageDesigner.EditDockingPane (32041)] = 97;
			lastPath [PackageDesigner.EditDockingPane (32054)] = 98;
			lastPath [PackageDesigner.EditDockingPane (31762)] = 99;
			lastPath [PackageDesigner.EditDockingPane (32083)] = 100;
			lastPath [PackageDesigner.EditDockingPane (32164)] = 101;
			lastPath [PackageDesigner.EditDockingPane (31961)] = 102;
			lastPath [PackageDesigner.EditDockingPane (31974)] = 103;
			lastPath [PackageDesigner.EditDockingPane (32251)] = 104;
			lastPath [PackageDesigner.EditDockingPane (32181)] = 105;
			lastPath [PackageDesigner.EditDockingPane (33275)] = 106;
			lastPath [PackageDesigner.EditDockingPane (31882)] = 107;
			lastPath [PackageDesigner.EditDockingPane (32483)] = 108;
			// The same argument comes up again here and at several later positions, the last at
			// 125. Under the overwrite rule, that key ends up with the value from its final line,
			// 125. The earlier values, such as 95 and 97, then can't be reached through this
			// table.
			lastPath [PackageDesigner.EditDockingPane (32041)] = 109;
			lastPath [PackageDesigner.EditDockingPane (33388)] = 110;
			lastPath [PackageDesigner.EditDockingPane (32041)] = 111;
			lastPath [PackageDesigner.EditDockingPane (32041)] = 112;
			lastPath [PackageDesigner.EditDockingPane (31526)] = 113;
			lastPath [PackageDesigner.EditDockingPane (31031)] = 114;
			lastPath [PackageDesigner.EditDockingPane (31830)] = 115;
			lastPath [PackageDesigner.EditDockingPane (32108)] = 116;
			lastPath [PackageDesigner.EditDockingPane (32041)] = 117;
			lastPath [PackageDesigner.EditDockingPane (31948)] = 118;
			lastPath [PackageDesigner.EditDockingPane (32416)] = 119;
			lastPath [PackageDesigner.EditDockingPane (32272)] = 120;
			lastPath [PackageDesigner.EditDockingPane (32636)] = 121;
			lastPath [PackageDesigner.EditDockingPane (33740)] = 122;
			lastPath [PackageDesigner.EditDockingPane (31909)] = 123;
			lastPath [PackageDesigner.EditDockingPane (32561)] = 124;
			lastPath [PackageDesigner.EditDockingPane (32041)] = 125;
			lastPath [PackageDesigner.EditDockingPane (33853)] = 126;
			lastPath [PackageDesigner.EditDockingPane (33369)] = 127;
			lastPath [PackageDesigner.EditDockingPane (31691)] = 128;
			lastPath [PackageDesigner.EditDockingPane (31712)] = 129;
			lastPath [PackageDesigner.EditDockingPane (31721)] = 130;
			lastPath [PackageDesigner.EditDockingPane (31790)] = 131;
			lastPath [PackageDesigner.EditDockingPane (31755)] = 132;
			lastPath [PackageDesigner.EditDockingPane (32741)] = 133;
			lastPath [PackageDesigner.EditDockingPane (31775)] = 134;
			lastPath [PackageDesigner.EditDockingPane (32326)] = 135;
			lastPath [PackageDesigner.EditDockingPane (32917)] = 136;
			lastPath [PackageDesigner.EditDockingPane (32434)] = 137;
			lastPath [PackageDesigner.EditDockingPane (31855)] = 138;
			lastPath [PackageDesigner.EditDockingPane (32610)] = 139;
			// This argument also appears near the top, at value 13. If both calls give the same
			// string, this later line leaves it at 140, and no key maps to 13.
			lastPath [PackageDesigner.EditDockingPane (31129)] = 140;
			lastPath [PackageDesigner.EditDockingPane (32834)] = 141;
			lastPath [PackageDesigner.EditDockingPane (32283)] = 142;
			lastPath [PackageDesigner.EditDockingPane (32760)] = 143;
			lastPath [PackageDesigner.EditDockingPane (32677)] = 144;
			lastPath [PackageDesigner.EditDockingPane (32811)] = 145;
			lastPath [PackageDesigner.EditDockingPane (32890)] = 146;
			lastPath [PackageDesigner.EditDockingPane (32240)] = 147;
			lastPath [PackageDesigner.EditDockingPane (32631)] = 148;
			lastPath [PackageDesigner.EditDockingPane (32022)] = 149;
			lastPath [PackageDesigner.EditDockingPane (31993)] = 150;
			lastPath [PackageDesigner.EditDockingPane (32352)] = 151;
			lastPath [PackageDesigner.EditDockingPane (32587)] = 152;
			lastPath [PackageDesigner.EditDockingPane (32488)] = 153;
			lastPath [PackageDesigner.EditDockingPane (32135)] = 154;
			lastPath [PackageDesigner.EditDockingPane (32707)] = 155;
			lastPath [PackageDesigner.EditDockingPane (32662)] = 156;
			lastPath [PackageDesigner.EditDockingPane (32784)] = 157;
			lastPath [PackageDesigner.EditDockingPane (32204)] = 158;
			lastPath [PackageDesigner.EditDockingPane (32991)] = 159;
			lastPath [PackageDesigner.EditDockingPane (32936)] = 160;
			lastPath [PackageDesigner.EditDockingPane (32949)] = 161;
			lastPath [PackageDesigner.EditDockingPane (33015)] = 162;
			lastPath [PackageDesigner.EditDockingPane (32972)] = 163;
			lastPath [PackageDesigner.EditDockingPane (33004)] = 164;
			lastPath [PackageDesigner.EditDockingPane (32429)] = 165;
			lastPath [PackageDesigner.EditDockingPane (33028)] = 166;
			lastPath [PackageDesigner.EditDockingPane (33100)] = 167;
			lastPath [PackageDesigner.EditDockingPane (33045)] = 168;
			lastPath [PackageDesigner.EditDockingPane (33058)] = 169;
			lastPath [PackageDesigner.EditDockingPane (33081)] = 170;
			lastPath [PackageDesigner.EditDockingPane (33168)] = 171;
			lastPath [PackageDesigner.EditDockingPane (33113)] = 172;
			lastPath [PackageDesigner.EditDockingPane (33126)] = 173;
			lastPath [PackageDesigner.EditDockingPane (33149)] = 174;
			lastPath [PackageDesigner.EditDockingPane (32655)] = 175;
			lastPath [PackageDesigner.EditDockingPane (33181)] = 176;
			lastPath [PackageDesigner.EditDockingPane (33249)] = 177;
			lastPath [PackageDesigner.EditDockingPane (33194)] = 178;
			lastPath [PackageDesigner.EditDockingPane (33207)] = 179;
			lastPath [PackageDesigner.EditDockingPane (33262)] = 180;
			lastPath [PackageDesigner.EditDockingPane (33230)] = 181;
			lastPath [PackageDesigner.EditDockingPane (32873)] = 182;
			lastPath [PackageDesigner.EditDockingPane (32470)] = 183;
			lastPath [PackageDesigner.EditDockingPane (33343)] = 184;
			lastPath [PackageDesigner.EditDockingPane (33288)] = 185;
			lastPath [PackageDesigner.EditDockingPane (33301)] = 186;
			lastPath [PackageDesigner.EditDockingPane (33324)] = 187;
			lastPath [PackageDesigner.EditDockingPane (33356)] = 188;
			lastPath [PackageDesigner.EditDockingPane (32696)] = 189;
			lastPath [PackageDesigner.EditDockingPane (32566)] = 190;
			lastPath [PackageDesigner.EditDockingPane (33456)] = 191;
			lastPath [PackageDesigner.EditDockingPane (33401)] = 192;
			lastPath [PackageDesigner.EditDockingPane (33414)] = 193;
			lastPath [PackageDesigner.EditDockingPane (33480)] = 194;
			lastPath [PackageDesigner.EditDockingPane (33437)] = 195;
			lastPath [PackageDesigner.EditDockingPane (33469)] = 196;
			lastPath [PackageDesigner.EditDockingPane (32513)] = 197;
			lastPath [PackageDesigner.EditDockingPane (33493)] = 198;
			lastPath [PackageDesigner.EditDockingPane (33565)] = 199;
			lastPath [PackageDesigner.EditDockingPane (33510)] = 200;
			lastPath [PackageDesigner.EditDockingPane (33523)] = 201;
			lastPath [PackageDesigner.EditDockingPane (33546)] = 202;
			lastPath [PackageDesigner.EditDockingPane (33633)] = 203;
			lastPath [PackageDesigner.EditDockingPane (33578)] = 204;
			lastPath [PackageDesigner.EditDockingPane (33591)] = 205;
			lastPath [PackageDesigner.EditDockingPane (33614)] = 206;
			lastPath [PackageDesigner.EditDockingPane (32866)] = 207;
			lastPath [PackageDesigner.EditDockingPane (33646)] = 208;
			lastPath [PackageDesigner.EditDockingPane (33714)] = 209;
			lastPath [PackageDesigner.EditDockingPane (33659)] = 210;
			lastPath [PackageDesigner.EditDockingPane (33672)] = 211;
			lastPath [PackageDesigner.EditDockingPane (33727)] = 212;
			lastPath [PackageDesigner.EditDockingPane (33695)] = 213;
			lastPath [PackageDesigner.EditDockingPane (32728)] = 214;
			lastPath [PackageDesigner.EditDockingPane (32548)] = 215;
			lastPath [PackageDesigner.EditDockingPane (33808)] = 216;
			lastPath [PackageDesigner.EditDockingPane (33753)] = 217;
			lastPath [PackageDesigner.EditDockingPane (33766)] = 218;
			lastPath [PackageDesigner.EditDockingPane (33789)] = 219;
			lastPath [PackageDesigner.EditDockingPane (33821)] = 220;
			lastPath [PackageDesigner.EditDockingPane (32773)] = 221;
			// This last line sets the top index, 222, after 223 assignments starting from 0. Where
			// keys repeat, the table holds fewer than 223 entries, and some values in the range
			// have no key that leads to them. Adding an entry at the end with value 223 keeps the
			// existing indexes unchanged.
			lastPath [PackageDesigner.EditDockingPane (33834)] = 222;
		}

        #endregion
    }
	#endregion
}
