/*
 * Builds a shared lookup table that maps strings, each obtained by passing a number to
 * DomainResolver.SearchEditor, onto integer codes from 0 to 222. SplitActivity does all the work:
 * it replaces the static windowID field with a new Dictionary and fills it through 223 indexer
 * assignments in fixed source order. The indexer overwrites instead of throwing, so a key produced
 * more than once keeps the code from its last assignment, and statement order decides the final
 * mapping. Lookups in the finished table use the Dictionary's default string comparer, which is
 * ordinal and case-sensitive.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace SeldaZo
{
    internal partial class ControlProvider: AddinScope
    {
        /// <summary>
        /// Static and parameterless, so it works only through static state. It relies on
        /// SearchEditor giving a stable string for each argument, and it leaves its whole result in
        /// windowID rather than returning it. Calling it again discards everything built earlier
        /// and rebuilds the table from scratch. Code still holding the previous dictionary
        /// reference keeps that old instance, not the new one.
        /// </summary>
        private static void SplitActivity()
        {
            // A fresh dictionary is allocated before any insertion, so entries from an earlier run
            // never survive into this one. The default capacity grows as the assignments arrive.
            windowID = new Dictionary< string, int >( );
            // Each line pairs one SearchEditor argument with the next code, starting at 0 here.
            // Indexer assignment replaces an earlier value for the same key without an exception.
            // A null string from SearchEditor would still make the indexer throw
            // ArgumentNullException, leaving windowID only partly filled.
            windowID[ DomainResolver.SearchEditor( 31891 ) ] = 0;
            windowID[ DomainResolver.SearchEditor( 31902 ) ] = 1;
            windowID[ DomainResolver.SearchEditor( 31915 ) ] = 2;
            windowID[ DomainResolver.SearchEditor( 31932 ) ] = 3;
            windowID[ DomainResolver.SearchEditor( 31953 ) ] = 4;
            windowID[ DomainResolver.SearchEditor( 31966 ) ] = 5;
            windowID[ DomainResolver.SearchEditor( 31981 ) ] = 6;
            // Codes are written as literals, not taken from a counter. Inserting, deleting or
            // moving a line therefore leaves every other line's code unchanged. The run 0, 1, 2
            // and onward holds only because the lines are written that way, so keep any added
            // line's code consistent by hand.
            windowID[ DomainResolver.SearchEditor( 32770 ) ] = 7;
            windowID[ DomainResolver.SearchEditor( 32021 ) ] = 8;
            windowID[ DomainResolver.SearchEditor( 32040 ) ] = 9;
            windowID[ DomainResolver.SearchEditor( 32061 ) ] = 10;
            windowID[ DomainResolver.SearchEditor( 32078 ) ] = 11;
            windowID[ DomainResolver.SearchEditor( 32087 ) ] = 12;
            // The same argument appears again further down with code 140. If SearchEditor returns
            // the same string both times, that later write replaces this one, so after the method
            // finishes no key holds 13.
            windowID[ DomainResolver.SearchEditor( 32098 ) ] = 13;
            windowID[ DomainResolver.SearchEditor( 32111 ) ] = 14;
            windowID[ DomainResolver.SearchEditor( 32124 ) ] = 15;
            windowID[ DomainResolver.SearchEditor( 32135 ) ] = 16;
            windowID[ DomainResolver.SearchEditor( 32144 ) ] = 17;
            windowID[ DomainResolver.SearchEditor( 32151 ) ] = 18;
            windowID[ DomainResolver.SearchEditor( 32158 ) ] = 19;
            windowID[ DomainResolver.SearchEditor( 32169 ) ] = 20;
            windowID[ DomainResolver.SearchEditor( 32178 ) ] = 21;
            windowID[ DomainResolver.SearchEditor( 32187 ) ] = 22;
            windowID[ DomainResolver.SearchEditor( 32194 ) ] = 23;
            windowID[ DomainResolver.SearchEditor( 32205 ) ] = 24;
            windowID[ DomainResolver.SearchEditor( 32216 ) ] = 25;
            windowID[ DomainResolver.SearchEditor( 32225 ) ] = 26;
            windowID[ DomainResolver.SearchEditor( 32236 ) ] = 27;
            windowID[ DomainResolver.SearchEditor( 32255 ) ] = 28;
            windowID[ DomainResolver.SearchEditor( 32264 ) ] = 29;
            windowID[ DomainResolver.SearchEditor( 32275 ) ] = 30;
            windowID[ DomainResolver.SearchEditor( 32290 ) ] = 31;
            windowID[ DomainResolver.SearchEditor( 32307 ) ] = 32;
            windowID[ DomainResolver.SearchEditor( 32312 ) ] = 33;
            windowID[ DomainResolver.SearchEditor( 32315 ) ] = 34;
            windowID[ DomainResolver.SearchEditor( 32318 ) ] = 35;
            windowID[ DomainResolver.SearchEditor( 32321 ) ] = 36;
            windowID[ DomainResolver.SearchEditor( 32324 ) ] = 37;
            windowID[ DomainResolver.SearchEditor( 32327 ) ] = 38;
            windowID[ DomainResolver.SearchEditor( 32330 ) ] = 39;
            // Only the string SearchEditor returns matters to the table, not the size of the
            // argument. Two different arguments that yield equal strings collapse into one entry,
            // which keeps whichever code is assigned later.
            windowID[ DomainResolver.SearchEditor( 166 ) ] = 40;
            windowID[ DomainResolver.SearchEditor( 32333 ) ] = 41;
            windowID[ DomainResolver.SearchEditor( 32336 ) ] = 42;
            windowID[ DomainResolver.SearchEditor( 32339 ) ] = 43;
            windowID[ DomainResolver.SearchEditor( 32342 ) ] = 44;
            windowID[ DomainResolver.SearchEditor( 32345 ) ] = 45;
            windowID[ DomainResolver.SearchEditor( 32348 ) ] = 46;
            windowID[ DomainResolver.SearchEditor( 32351 ) ] = 47;
            windowID[ DomainResolver.SearchEditor( 32354 ) ] = 48;
            windowID[ DomainResolver.SearchEditor( 32357 ) ] = 49;
            windowID[ DomainResolver.SearchEditor( 32360 ) ] = 50;
            windowID[ DomainResolver.SearchEditor( 32363 ) ] = 51;
            windowID[ DomainResolver.SearchEditor( 32366 ) ] = 52;
            windowID[ DomainResolver.SearchEditor( 32369 ) ] = 53;
            // Key equality is ordinal, so strings that differ only in letter case or in invisible
            // characters stay separate entries, each with its own code.
            windowID[ DomainResolver.SearchEditor( 163 ) ] = 54;
            windowID[ DomainResolver.SearchEditor( 32372 ) ] = 55;
            windowID[ DomainResolver.SearchEditor( 32375 ) ] = 56;
            windowID[ DomainResolver.SearchEditor( 32378 ) ] = 57;
            windowID[ DomainResolver.SearchEditor( 32381 ) ] = 58;
            windowID[ DomainResolver.SearchEditor( 32384 ) ] = 59;
            windowID[ DomainResolver.SearchEditor( 32407 ) ] = 60;
            windowID[ DomainResolver.SearchEditor( 32426 ) ] = 61;
            windowID[ DomainResolver.SearchEditor( 32451 ) ] = 62;
            windowID[ DomainResolver.SearchEditor( 32474 ) ] = 63;
            windowID[ DomainResolver.SearchEditor( 33192 ) ] = 64;
            windowID[ DomainResolver.SearchEditor( 32514 ) ] = 65;
            windowID[ DomainResolver.SearchEditor( 32517 ) ] = 66;
            windowID[ DomainResolver.SearchEditor( 32520 ) ] = 67;
            // Arguments are not in ascending order throughout. Nothing in this method depends on
            // their order; only the order of the assignments matters, and only for repeated keys.
            windowID[ DomainResolver.SearchEditor( 30634 ) ] = 68;
            windowID[ DomainResolver.SearchEditor( 32523 ) ] = 69;
            windowID[ DomainResolver.SearchEditor( 32526 ) ] = 70;
            windowID[ DomainResolver.SearchEditor( 31032 ) ] = 71;
            windowID[ DomainResolver.SearchEditor( 32529 ) ] = 72;
            windowID[ DomainResolver.SearchEditor( 32532 ) ] = 73;
            windowID[ DomainResolver.SearchEditor( 32535 ) ] = 74;
            windowID[ DomainResolver.SearchEditor( 32538 ) ] = 75;
            windowID[ DomainResolver.SearchEditor( 32541 ) ] = 76;
            windowID[ DomainResolver.SearchEditor( 32544 ) ] = 77;
            windowID[ DomainResolver.SearchEditor( 32547 ) ] = 78;
            windowID[ DomainResolver.SearchEditor( 32550 ) ] = 79;
            windowID[ DomainResolver.SearchEditor( 32553 ) ] = 80;
            windowID[ DomainResolver.SearchEditor( 32556 ) ] = 81;
            windowID[ DomainResolver.SearchEditor( 32559 ) ] = 82;
            windowID[ DomainResolver.SearchEditor( 32562 ) ] = 83;
            windowID[ DomainResolver.SearchEditor( 32565 ) ] = 84;
            windowID[ DomainResolver.SearchEditor( 32568 ) ] = 85;
            windowID[ DomainResolver.SearchEditor( 32571 ) ] = 86;
            windowID[ DomainResolver.SearchEditor( 32574 ) ] = 87;
            windowID[ DomainResolver.SearchEditor( 32577 ) ] = 88;
            windowID[ DomainResolver.SearchEditor( 32580 ) ] = 89;
            windowID[ DomainResolver.SearchEditor( 32583 ) ] = 90;
            windowID[ DomainResolver.SearchEditor( 32586 ) ] = 91;
            windowID[ DomainResolver.SearchEditor( 32605 ) ] = 92;
            windowID[ DomainResolver.SearchEditor( 32612 ) ] = 93;
            windowID[ DomainResolver.SearchEditor( 32633 ) ] = 94;
            // First of seven assignments with argument 33004, at codes 95, 97, 109, 111, 112, 117
            // and 125. Traced through, the key's value goes 95, 97, 109, 111, 112, 117 and finally
            // 125. The six earlier codes end up attached to no key, assuming the same argument
            // yields the same string each time.
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 95;
            windowID[ DomainResolver.SearchEditor( 38978 ) ] = 96;
            // Second write for the 33004 key: its value changes from 95 to 97 here.
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 97;
            windowID[ DomainResolver.SearchEditor( 33017 ) ] = 98;
            windowID[ DomainResolver.SearchEditor( 32725 ) ] = 99;
            windowID[ DomainResolver.SearchEditor( 33046 ) ] = 100;
            windowID[ DomainResolver.SearchEditor( 33127 ) ] = 101;
            windowID[ DomainResolver.SearchEditor( 32924 ) ] = 102;
            windowID[ DomainResolver.SearchEditor( 32937 ) ] = 103;
            windowID[ DomainResolver.SearchEditor( 33214 ) ] = 104;
            windowID[ DomainResolver.SearchEditor( 33144 ) ] = 105;
            windowID[ DomainResolver.SearchEditor( 34238 ) ] = 106;
            windowID[ DomainResolver.SearchEditor( 32845 ) ] = 107;
            windowID[ DomainResolver.SearchEditor( 33446 ) ] = 108;
            // Third write for the 33004 key, moving its value from 97 to 109. Two more follow
            // straight after.
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 109;
            windowID[ DomainResolver.SearchEditor( 34351 ) ] = 110;
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 111;
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 112;
            windowID[ DomainResolver.SearchEditor( 32495 ) ] = 113;
            windowID[ DomainResolver.SearchEditor( 32000 ) ] = 114;
            windowID[ DomainResolver.SearchEditor( 32793 ) ] = 115;
            windowID[ DomainResolver.SearchEditor( 33071 ) ] = 116;
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 117;
            windowID[ DomainResolver.SearchEditor( 32911 ) ] = 118;
            windowID[ DomainResolver.SearchEditor( 33379 ) ] = 119;
            windowID[ DomainResolver.SearchEditor( 33235 ) ] = 120;
            windowID[ DomainResolver.SearchEditor( 33599 ) ] = 121;
            windowID[ DomainResolver.SearchEditor( 34703 ) ] = 122;
            windowID[ DomainResolver.SearchEditor( 32872 ) ] = 123;
            windowID[ DomainResolver.SearchEditor( 33524 ) ] = 124;
            // Last write for the 33004 key, so 125 is the value it keeps. Moving this line above
            // any earlier 33004 line would change which code survives.
            windowID[ DomainResolver.SearchEditor( 33004 ) ] = 125;
            windowID[ DomainResolver.SearchEditor( 34816 ) ] = 126;
            windowID[ DomainResolver.SearchEditor( 34332 ) ] = 127;
            windowID[ DomainResolver.SearchEditor( 32654 ) ] = 128;
            windowID[ DomainResolver.SearchEditor( 32675 ) ] = 129;
            windowID[ DomainResolver.SearchEditor( 32684 ) ] = 130;
            windowID[ DomainResolver.SearchEditor( 32753 ) ] = 131;
            windowID[ DomainResolver.SearchEditor( 32718 ) ] = 132;
            windowID[ DomainResolver.SearchEditor( 33704 ) ] = 133;
            windowID[ DomainResolver.SearchEditor( 32738 ) ] = 134;
            windowID[ DomainResolver.SearchEditor( 33289 ) ] = 135;
            windowID[ DomainResolver.SearchEditor( 33880 ) ] = 136;
            windowID[ DomainResolver.SearchEditor( 33397 ) ] = 137;
            windowID[ DomainResolver.SearchEditor( 32818 ) ] = 138;
            windowID[ DomainResolver.SearchEditor( 33573 ) ] = 139;
            // Second write for the 32098 key. It replaces the 13 set near the top, so a lookup of
            // that string returns 140.
            windowID[ DomainResolver.SearchEditor( 32098 ) ] = 140;
            windowID[ DomainResolver.SearchEditor( 33797 ) ] = 141;
            windowID[ DomainResolver.SearchEditor( 33246 ) ] = 142;
            windowID[ DomainResolver.SearchEditor( 33723 ) ] = 143;
            windowID[ DomainResolver.SearchEditor( 33640 ) ] = 144;
            windowID[ DomainResolver.SearchEditor( 33774 ) ] = 145;
            windowID[ DomainResolver.SearchEditor( 33853 ) ] = 146;
            windowID[ DomainResolver.SearchEditor( 33203 ) ] = 147;
            windowID[ DomainResolver.SearchEditor( 33594 ) ] = 148;
            windowID[ DomainResolver.SearchEditor( 32985 ) ] = 149;
            windowID[ DomainResolver.SearchEditor( 32956 ) ] = 150;
            windowID[ DomainResolver.SearchEditor( 33315 ) ] = 151;
            windowID[ DomainResolver.SearchEditor( 33550 ) ] = 152;
            windowID[ DomainResolver.SearchEditor( 33451 ) ] = 153;
            windowID[ DomainResolver.SearchEditor( 33098 ) ] = 154;
            windowID[ DomainResolver.SearchEditor( 33670 ) ] = 155;
            windowID[ DomainResolver.SearchEditor( 33625 ) ] = 156;
            windowID[ DomainResolver.SearchEditor( 33747 ) ] = 157;
            // A string not produced here finds no entry. The indexer getter throws
            // KeyNotFoundException for it, while TryGetValue returns false and yields 0 as its out
            // value. 0 is also the real code of the first key, so check the returned bool rather
            // than the number.
            windowID[ DomainResolver.SearchEditor( 33167 ) ] = 158;
            windowID[ DomainResolver.SearchEditor( 33954 ) ] = 159;
            windowID[ DomainResolver.SearchEditor( 33899 ) ] = 160;
            windowID[ DomainResolver.SearchEditor( 33912 ) ] = 161;
            windowID[ DomainResolver.SearchEditor( 33978 ) ] = 162;
            windowID[ DomainResolver.SearchEditor( 33935 ) ] = 163;
            windowID[ DomainResolver.SearchEditor( 33967 ) ] = 164;
            windowID[ DomainResolver.SearchEditor( 33392 ) ] = 165;
            windowID[ DomainResolver.SearchEditor( 33991 ) ] = 166;
            windowID[ DomainResolver.SearchEditor( 34063 ) ] = 167;
            windowID[ DomainResolver.SearchEditor( 34008 ) ] = 168;
            windowID[ DomainResolver.SearchEditor( 34021 ) ] = 169;
            windowID[ DomainResolver.SearchEditor( 34044 ) ] = 170;
            windowID[ DomainResolver.SearchEditor( 34131 ) ] = 171;
            windowID[ DomainResolver.SearchEditor( 34076 ) ] = 172;
            windowID[ DomainResolver.SearchEditor( 34089 ) ] = 173;
            windowID[ DomainResolver.SearchEditor( 34112 ) ] = 174;
            windowID[ DomainResolver.SearchEditor( 33618 ) ] = 175;
            windowID[ DomainResolver.SearchEditor( 34144 ) ] = 176;
            windowID[ DomainResolver.SearchEditor( 34212 ) ] = 177;
            windowID[ DomainResolver.SearchEditor( 34157 ) ] = 178;
            windowID[ DomainResolver.SearchEditor( 34170 ) ] = 179;
            windowID[ DomainResolver.SearchEditor( 34225 ) ] = 180;
            windowID[ DomainResolver.SearchEditor( 34193 ) ] = 181;
            windowID[ DomainResolver.SearchEditor( 33836 ) ] = 182;
            windowID[ DomainResolver.SearchEditor( 33433 ) ] = 183;
            windowID[ DomainResolver.SearchEditor( 34306 ) ] = 184;
            windowID[ DomainResolver.SearchEditor( 34251 ) ] = 185;
            windowID[ DomainResolver.SearchEditor( 34264 ) ] = 186;
            windowID[ DomainResolver.SearchEditor( 34287 ) ] = 187;
            // Each entry stays reachable only through the exact string that SearchEditor produced.
            // Building a key any other way must produce an identical character sequence to find
            // the entry.
            windowID[ DomainResolver.SearchEditor( 34319 ) ] = 188;
            windowID[ DomainResolver.SearchEditor( 33659 ) ] = 189;
            windowID[ DomainResolver.SearchEditor( 33529 ) ] = 190;
            windowID[ DomainResolver.SearchEditor( 34419 ) ] = 191;
            windowID[ DomainResolver.SearchEditor( 34364 ) ] = 192;
            windowID[ DomainResolver.SearchEditor( 34377 ) ] = 193;
            windowID[ DomainResolver.SearchEditor( 34443 ) ] = 194;
            windowID[ DomainResolver.SearchEditor( 34400 ) ] = 195;
            windowID[ DomainResolver.SearchEditor( 34432 ) ] = 196;
            windowID[ DomainResolver.SearchEditor( 33476 ) ] = 197;
            windowID[ DomainResolver.SearchEditor( 34456 ) ] = 198;
            windowID[ DomainResolver.SearchEditor( 34528 ) ] = 199;
            windowID[ DomainResolver.SearchEditor( 34473 ) ] = 200;
            windowID[ DomainResolver.SearchEditor( 34486 ) ] = 201;
            windowID[ DomainResolver.SearchEditor( 34509 ) ] = 202;
            windowID[ DomainResolver.SearchEditor( 34596 ) ] = 203;
            windowID[ DomainResolver.SearchEditor( 34541 ) ] = 204;
            windowID[ DomainResolver.SearchEditor( 34554 ) ] = 205;
            windowID[ DomainResolver.SearchEditor( 34577 ) ] = 206;
            windowID[ DomainResolver.SearchEditor( 33829 ) ] = 207;
            // The codes are not grouped or ranked. Each is simply the position at which its line
            // was written, so neighbouring codes carry no shared meaning that the code itself
            // enforces.
            windowID[ DomainResolver.SearchEditor( 34609 ) ] = 208;
            windowID[ DomainResolver.SearchEditor( 34677 ) ] = 209;
            windowID[ DomainResolver.SearchEditor( 34622 ) ] = 210;
            windowID[ DomainResolver.SearchEditor( 34635 ) ] = 211;
            windowID[ DomainResolver.SearchEditor( 34690 ) ] = 212;
            windowID[ DomainResolver.SearchEditor( 34658 ) ] = 213;
            windowID[ DomainResolver.SearchEditor( 33691 ) ] = 214;
            windowID[ DomainResolver.SearchEditor( 33511 ) ] = 215;
            windowID[ DomainResolver.SearchEditor( 34771 ) ] = 216;
            windowID[ DomainResolver.SearchEditor( 34716 ) ] = 217;
            windowID[ DomainResolver.SearchEditor( 34729 ) ] = 218;
            windowID[ DomainResolver.SearchEditor( 34752 ) ] = 219;
            windowID[ DomainResolver.SearchEditor( 34784 ) ] = 220;
            windowID[ DomainResolver.SearchEditor( 33736 ) ] = 221;
            // Final assignment, code 222. The 33004 key is written seven times and the 32098 key
            // twice, so the finished table has fewer than 223 entries. The largest code is
            // therefore greater than windowID.Count minus one, which means the codes cannot serve
            // as dense indexes into an array sized by the entry count.
            windowID[ DomainResolver.SearchEditor( 34797 ) ] = 222;
        }
    }
}
