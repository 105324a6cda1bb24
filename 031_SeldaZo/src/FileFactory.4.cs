using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;

namespace SeldaZo
{
    internal partial class FileFactory : MethodService
    {
            /// <summary>
            /// Fills lastQuery with a fresh string-to-index table built from FormInvoker.ViewDomain
            /// keys, with values counting up from 0 to 222 in order.
            /// </summary>
            static void IncreaseLine()
            {
                // A new dictionary replaces the field on every call instead of clearing the old
                // one. Code that already holds the earlier instance keeps seeing that instance
                // unchanged. The field is assigned before the table is filled, so another thread
                // reading it during this method can see a partly filled table.
                lastQuery = new Dictionary<string, int>();
                // Entries go in through the indexer, not Add. If a key repeats, the later write
                // replaces the earlier value without throwing, so the order of these lines decides
                // which index a repeated key ends up with. A null key would throw
                // ArgumentNullException and leave the table only partly filled.
                lastQuery[FormInvoker.ViewDomain( 31891 )] = 0;
                lastQuery[FormInvoker.ViewDomain( 31902 )] = 1;
                lastQuery[FormInvoker.ViewDomain( 31915 )] = 2;
                lastQuery[FormInvoker.ViewDomain( 31932 )] = 3;
                lastQuery[FormInvoker.ViewDomain( 31953 )] = 4;
                lastQuery[FormInvoker.ViewDomain( 31966 )] = 5;
                lastQuery[FormInvoker.ViewDomain( 31981 )] = 6;
                lastQuery[FormInvoker.ViewDomain( 32770 )] = 7;
                lastQuery[FormInvoker.ViewDomain( 32021 )] = 8;
                lastQuery[FormInvoker.ViewDomain( 32040 )] = 9;
                lastQuery[FormInvoker.ViewDomain( 32061 )] = 10;
                lastQuery[FormInvoker.ViewDomain( 32078 )] = 11;
                lastQuery[FormInvoker.ViewDomain( 32087 )] = 12;
                lastQuery[FormInvoker.ViewDomain( 32098 )] = 13;
                lastQuery[FormInvoker.ViewDomain( 32111 )] = 14;
                lastQuery[FormInvoker.ViewDomain( 32124 )] = 15;
                lastQuery[FormInvoker.ViewDomain( 32135 )] = 16;
                lastQuery[FormInvoker.ViewDomain( 32144 )] = 17;
                lastQuery[FormInvoker.ViewDomain( 32151 )] = 18;
                lastQuery[FormInvoker.ViewDomain( 32158 )] = 19;
                lastQuery[FormInvoker.ViewDomain( 32169 )] = 20;
                lastQuery[FormInvoker.ViewDomain( 32178 )] = 21;
                lastQuery[FormInvoker.ViewDomain( 32187 )] = 22;
                lastQuery[FormInvoker.ViewDomain( 32194 )] = 23;
                lastQuery[FormInvoker.ViewDomain( 32205 )] = 24;
                lastQuery[FormInvoker.ViewDomain( 32216 )] = 25;
                lastQuery[FormInvoker.ViewDomain( 32225 )] = 26;
                lastQuery[FormInvoker.ViewDomain( 32236 )] = 27;
                lastQuery[FormInvoker.ViewDomain( 32255 )] = 28;
                lastQuery[FormInvoker.ViewDomain( 32264 )] = 29;
                lastQuery[FormInvoker.ViewDomain( 32275 )] = 30;
                lastQuery[FormInvoker.ViewDomain( 32290 )] = 31;
                lastQuery[FormInvoker.ViewDomain( 32307 )] = 32;
                lastQuery[FormInvoker.ViewDomain( 32312 )] = 33;
                lastQuery[FormInvoker.ViewDomain( 32315 )] = 34;
                lastQuery[FormInvoker.ViewDomain( 32318 )] = 35;
                lastQuery[FormInvoker.ViewDomain( 32321 )] = 36;
                lastQuery[FormInvoker.ViewDomain( 32324 )] = 37;
                lastQuery[FormInvoker.ViewDomain( 32327 )] = 38;
                lastQuery[FormInvoker.ViewDomain( 32330 )] = 39;
                // A few keys here and further down come from arguments far outside the nearby run
                // (166, 163, 30634, 31032, 38978). The table still uses only the string each call
                // returns, so the size of the argument has no effect on the index.
                lastQuery[FormInvoker.ViewDomain( 166 )] = 40;
                lastQuery[FormInvoker.ViewDomain( 32333 )] = 41;
                lastQuery[FormInvoker.ViewDomain( 32336 )] = 42;
                lastQuery[FormInvoker.ViewDomain( 32339 )] = 43;
                lastQuery[FormInvoker.ViewDomain( 32342 )] = 44;
                lastQuery[FormInvoker.ViewDomain( 32345 )] = 45;
                lastQuery[FormInvoker.ViewDomain( 32348 )] = 46;
                lastQuery[FormInvoker.ViewDomain( 32351 )] = 47;
                lastQuery[FormInvoker.ViewDomain( 32354 )] = 48;
                lastQuery[FormInvoker.ViewDomain( 32357 )] = 49;
                lastQuery[FormInvoker.ViewDomain( 32360 )] = 50;
                lastQuery[FormInvoker.ViewDomain( 32363 )] = 51;
                lastQuery[FormInvoker.ViewDomain( 32366 )] = 52;
                lastQuery[FormInvoker.ViewDomain( 32369 )] = 53;
                lastQuery[FormInvoker.ViewDomain( 163 )] = 54;
                lastQuery[FormInvoker.ViewDomain( 32372 )] = 55;
                lastQuery[FormInvoker.ViewDomain( 32375 )] = 56;
                lastQuery[FormInvoker.ViewDomain( 32378 )] = 57;
                lastQuery[FormInvoker.ViewDomain( 32381 )] = 58;
                lastQuery[FormInvoker.ViewDomain( 32384 )] = 59;
                lastQuery[FormInvoker.ViewDomain( 32407 )] = 60;
                lastQuery[FormInvoker.ViewDomain( 32426 )] = 61;
                lastQuery[FormInvoker.ViewDomain( 32451 )] = 62;
                lastQuery[FormInvoker.ViewDomain( 32474 )] = 63;
                lastQuery[FormInvoker.ViewDomain( 33192 )] = 64;
                lastQuery[FormInvoker.ViewDomain( 32514 )] = 65;
                lastQuery[FormInvoker.ViewDomain( 32517 )] = 66;
                lastQuery[FormInvoker.ViewDomain( 32520 )] = 67;
                lastQuery[FormInvoker.ViewDomain( 30634 )] = 68;
                lastQuery[FormInvoker.ViewDomain( 32523 )] = 69;
                lastQuery[FormInvoker.ViewDomain( 32526 )] = 70;
                lastQuery[FormInvoker.ViewDomain( 31032 )] = 71;
                lastQuery[FormInvoker.ViewDomain( 32529 )] = 72;
                lastQuery[FormInvoker.ViewDomain( 32532 )] = 73;
                lastQuery[FormInvoker.ViewDomain( 32535 )] = 74;
                lastQuery[FormInvoker.ViewDomain( 32538 )] = 75;
                lastQuery[FormInvoker.ViewDomain( 32541 )] = 76;
                lastQuery[FormInvoker.ViewDomain( 32544 )] = 77;
                lastQuery[FormInvoker.ViewDomain( 32547 )] = 78;
                lastQuery[FormInvoker.ViewDomain( 32550 )] = 79;
                lastQuery[FormInvoker.ViewDomain( 32553 )] = 80;
                lastQuery[FormInvoker.ViewDomain( 32556 )] = 81;
                lastQuery[FormInvoker.ViewDomain( 32559 )] = 82;
                lastQuery[FormInvoker.ViewDomain( 32562 )] = 83;
                lastQuery[FormInvoker.ViewDomain( 32565 )] = 84;
                lastQuery[FormInvoker.ViewDomain( 32568 )] = 85;
                lastQuery[FormInvoker.ViewDomain( 32571 )] = 86;
                lastQuery[FormInvoker.ViewDomain( 32574 )] = 87;
                lastQuery[FormInvoker.ViewDomain( 32577 )] = 88;
                lastQuery[FormInvoker.ViewDomain( 32580 )] = 89;
                lastQuery[FormInvoker.ViewDomain( 32583 )] = 90;
                lastQuery[FormInvoker.ViewDomain( 32586 )] = 91;
                lastQuery[FormInvoker.ViewDomain( 32605 )] = 92;
                lastQuery[FormInvoker.ViewDomain( 32612 )] = 93;
                lastQuery[FormInvoker.ViewDomain( 32633 )] = 94;
                // ViewDomain(33004) appears at indices 95, 97, 109, 111, 112, 117 and 125. Each
                // write replaces the one before, so that key ends up mapped to 125. Looking up any
                // of the earlier numbers by key never gives them back.
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 95;
                lastQuery[FormInvoker.ViewDomain(38978)] = 96;
                // This repeats the 33004 key from index 95. After it runs, that key holds 97
                // rather than 95.
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 97;
                lastQuery[FormInvoker.ViewDomain( 33017 )] = 98;
                lastQuery[FormInvoker.ViewDomain( 32725 )] = 99;
                lastQuery[FormInvoker.ViewDomain( 33046 )] = 100;
                lastQuery[FormInvoker.ViewDomain( 33127 )] = 101;
                lastQuery[FormInvoker.ViewDomain( 32924 )] = 102;
                lastQuery[FormInvoker.ViewDomain( 32937 )] = 103;
                lastQuery[FormInvoker.ViewDomain( 33214 )] = 104;
                lastQuery[FormInvoker.ViewDomain( 33144 )] = 105;
                lastQuery[FormInvoker.ViewDomain( 34238 )] = 106;
                lastQuery[FormInvoker.ViewDomain( 32845 )] = 107;
                lastQuery[FormInvoker.ViewDomain( 33446 )] = 108;
                // This is one more write of the 33004 key. Later lines (117, then 125) overwrite
                // it again, so any change to the last line holding this key changes that key's
                // final index.
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 109;
                lastQuery[FormInvoker.ViewDomain( 34351 )] = 110;
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 111;
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 112;
                lastQuery[FormInvoker.ViewDomain( 32495 )] = 113;
                lastQuery[FormInvoker.ViewDomain( 32000 )] = 114;
                lastQuery[FormInvoker.ViewDomain( 32793 )] = 115;
                lastQuery[FormInvoker.ViewDomain( 33071 )] = 116;
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 117;
                lastQuery[FormInvoker.ViewDomain( 32911 )] = 118;
                lastQuery[FormInvoker.ViewDomain( 33379 )] = 119;
                lastQuery[FormInvoker.ViewDomain( 33235 )] = 120;
                lastQuery[FormInvoker.ViewDomain( 33599 )] = 121;
                lastQuery[FormInvoker.ViewDomain( 34703 )] = 122;
                lastQuery[FormInvoker.ViewDomain( 32872 )] = 123;
                lastQuery[FormInvoker.ViewDomain( 33524 )] = 124;
                lastQuery[FormInvoker.ViewDomain( 33004 )] = 125;
                lastQuery[FormInvoker.ViewDomain( 34816 )] = 126;
                lastQuery[FormInvoker.ViewDomain( 34332 )] = 127;
                lastQuery[FormInvoker.ViewDomain( 32654 )] = 128;
                lastQuery[FormInvoker.ViewDomain( 32675 )] = 129;
                lastQuery[FormInvoker.ViewDomain( 32684 )] = 130;
                lastQuery[FormInvoker.ViewDomain( 32753 )] = 131;
                lastQuery[FormInvoker.ViewDomain( 32718 )] = 132;
                lastQuery[FormInvoker.ViewDomain( 33704 )] = 133;
                lastQuery[FormInvoker.ViewDomain( 32738 )] = 134;
                lastQuery[FormInvoker.ViewDomain( 33289 )] = 135;
                lastQuery[FormInvoker.ViewDomain( 33880 )] = 136;
                lastQuery[FormInvoker.ViewDomain( 33397 )] = 137;
                lastQuery[FormInvoker.ViewDomain( 32818 )] = 138;
                lastQuery[FormInvoker.ViewDomain( 33573 )] = 139;
                // ViewDomain(32098) was already written at index 13. This later write makes the
                // key resolve to 140, so 13 can't be reached by key.
                lastQuery[FormInvoker.ViewDomain( 32098 )] = 140;
                lastQuery[FormInvoker.ViewDomain( 33797 )] = 141;
                lastQuery[FormInvoker.ViewDomain( 33246 )] = 142;
                lastQuery[FormInvoker.ViewDomain( 33723 )] = 143;
                lastQuery[FormInvoker.ViewDomain( 33640 )] = 144;
                lastQuery[FormInvoker.ViewDomain( 33774 )] = 145;
                lastQuery[FormInvoker.ViewDomain( 33853 )] = 146;
                lastQuery[FormInvoker.ViewDomain( 33203 )] = 147;
                lastQuery[FormInvoker.ViewDomain( 33594 )] = 148;
                lastQuery[FormInvoker.ViewDomain( 32985 )] = 149;
                lastQuery[FormInvoker.ViewDomain( 32956 )] = 150;
                lastQuery[FormInvoker.ViewDomain( 33315 )] = 151;
                lastQuery[FormInvoker.ViewDomain( 33550 )] = 152;
                lastQuery[FormInvoker.ViewDomain( 33451 )] = 153;
                lastQuery[FormInvoker.ViewDomain( 33098 )] = 154;
                lastQuery[FormInvoker.ViewDomain( 33670 )] = 155;
                lastQuery[FormInvoker.ViewDomain( 33625 )] = 156;
                lastQuery[FormInvoker.ViewDomain( 33747 )] = 157;
                lastQuery[FormInvoker.ViewDomain( 33167 )] = 158;
                lastQuery[FormInvoker.ViewDomain( 33954 )] = 159;
                lastQuery[FormInvoker.ViewDomain( 33899 )] = 160;
                lastQuery[FormInvoker.ViewDomain( 33912 )] = 161;
                lastQuery[FormInvoker.ViewDomain( 33978 )] = 162;
                lastQuery[FormInvoker.ViewDomain( 33935 )] = 163;
                lastQuery[FormInvoker.ViewDomain( 33967 )] = 164;
                lastQuery[FormInvoker.ViewDomain( 33392 )] = 165;
                lastQuery[FormInvoker.ViewDomain( 33991 )] = 166;
                lastQuery[FormInvoker.ViewDomain( 34063 )] = 167;
                lastQuery[FormInvoker.ViewDomain( 34008 )] = 168;
                lastQuery[FormInvoker.ViewDomain( 34021 )] = 169;
                lastQuery[FormInvoker.ViewDomain( 34044 )] = 170;
                lastQuery[FormInvoker.ViewDomain( 34131 )] = 171;
                lastQuery[FormInvoker.ViewDomain( 34076 )] = 172;
                lastQuery[FormInvoker.ViewDomain( 34089 )] = 173;
                lastQuery[FormInvoker.ViewDomain( 34112 )] = 174;
                lastQuery[FormInvoker.ViewDomain( 33618 )] = 175;
                lastQuery[FormInvoker.ViewDomain( 34144 )] = 176;
                lastQuery[FormInvoker.ViewDomain( 34212 )] = 177;
                lastQuery[FormInvoker.ViewDomain( 34157 )] = 178;
                lastQuery[FormInvoker.ViewDomain( 34170 )] = 179;
                lastQuery[FormInvoker.ViewDomain( 34225 )] = 180;
                lastQuery[FormInvoker.ViewDomain( 34193 )] = 181;
                lastQuery[FormInvoker.ViewDomain( 33836 )] = 182;
                lastQuery[FormInvoker.ViewDomain( 33433 )] = 183;
                lastQuery[FormInvoker.ViewDomain( 34306 )] = 184;
                lastQuery[FormInvoker.ViewDomain( 34251 )] = 185;
                lastQuery[FormInvoker.ViewDomain( 34264 )] = 186;
                lastQuery[FormInvoker.ViewDomain( 34287 )] = 187;
                lastQuery[FormInvoker.ViewDomain( 34319 )] = 188;
                lastQuery[FormInvoker.ViewDomain( 33659 )] = 189;
                lastQuery[FormInvoker.ViewDomain( 33529 )] = 190;
                lastQuery[FormInvoker.ViewDomain( 34419 )] = 191;
                lastQuery[FormInvoker.ViewDomain( 34364 )] = 192;
                lastQuery[FormInvoker.ViewDomain( 34377 )] = 193;
                lastQuery[FormInvoker.ViewDomain( 34443 )] = 194;
                lastQuery[FormInvoker.ViewDomain( 34400 )] = 195;
                lastQuery[FormInvoker.ViewDomain( 34432 )] = 196;
                lastQuery[FormInvoker.ViewDomain( 33476 )] = 197;
                lastQuery[FormInvoker.ViewDomain( 34456 )] = 198;
                lastQuery[FormInvoker.ViewDomain( 34528 )] = 199;
                lastQuery[FormInvoker.ViewDomain( 34473 )] = 200;
                lastQuery[FormInvoker.ViewDomain( 34486 )] = 201;
                lastQuery[FormInvoker.ViewDomain( 34509 )] = 202;
                lastQuery[FormInvoker.ViewDomain( 34596 )] = 203;
                lastQuery[FormInvoker.ViewDomain( 34541 )] = 204;
                lastQuery[FormInvoker.ViewDomain( 34554 )] = 205;
                lastQuery[FormInvoker.ViewDomain( 34577 )] = 206;
                lastQuery[FormInvoker.ViewDomain( 33829 )] = 207;
                lastQuery[FormInvoker.ViewDomain( 34609 )] = 208;
                lastQuery[FormInvoker.ViewDomain( 34677 )] = 209;
                lastQuery[FormInvoker.ViewDomain( 34622 )] = 210;
                lastQuery[FormInvoker.ViewDomain( 34635 )] = 211;
                lastQuery[FormInvoker.ViewDomain( 34690 )] = 212;
                lastQuery[FormInvoker.ViewDomain( 34658 )] = 213;
                lastQuery[FormInvoker.ViewDomain( 33691 )] = 214;
                lastQuery[FormInvoker.ViewDomain( 33511 )] = 215;
                lastQuery[FormInvoker.ViewDomain( 34771 )] = 216;
                lastQuery[FormInvoker.ViewDomain( 34716 )] = 217;
                lastQuery[FormInvoker.ViewDomain( 34729 )] = 218;
                lastQuery[FormInvoker.ViewDomain( 34752 )] = 219;
                lastQuery[FormInvoker.ViewDomain( 34784 )] = 220;
                lastQuery[FormInvoker.ViewDomain( 33736 )] = 221;
                // This is the last entry, 222. The highest stored value is 222, but the table
                // holds fewer than 223 keys because of the repeats above. Code that expects Count
                // to equal 223 would not match this table.
                lastQuery[FormInvoker.ViewDomain( 34797 )] = 222;
            }
            /// <summary>
            /// Builds urlCache from the same keys in the same order with the same values as
            /// lastQuery. Both tables therefore end up with identical contents, including the same
            /// overwrites of repeated keys. An edit to one list needs the same edit in the other if
            /// they are to stay in step.
            /// </summary>
            static void DisableEmulator()
            {
                // As in the other method, each call swaps in a new dictionary. Earlier references
                // still point to the old table, and readers during the fill can see it incomplete.
                urlCache = new Dictionary<string, int>();
                // Writes go through the indexer, so a repeated key overwrites the earlier value
                // and the last line for that key wins. A null key throws partway through and
                // leaves the table partly filled.
                urlCache[FormInvoker.ViewDomain( 31891 )] = 0;
                urlCache[FormInvoker.ViewDomain( 31902 )] = 1;
                urlCache[FormInvoker.ViewDomain( 31915 )] = 2;
                urlCache[FormInvoker.ViewDomain( 31932 )] = 3;
                urlCache[FormInvoker.ViewDomain( 31953 )] = 4;
                urlCache[FormInvoker.ViewDomain( 31966 )] = 5;
                urlCache[FormInvoker.ViewDomain( 31981 )] = 6;
                urlCache[FormInvoker.ViewDomain( 32770 )] = 7;
                urlCache[FormInvoker.ViewDomain( 32021 )] = 8;
                urlCache[FormInvoker.ViewDomain( 32040 )] = 9;
                urlCache[FormInvoker.ViewDomain( 32061 )] = 10;
                urlCache[FormInvoker.ViewDomain( 32078 )] = 11;
                urlCache[FormInvoker.ViewDomain( 32087 )] = 12;
                urlCache[FormInvoker.ViewDomain( 32098 )] = 13;
                urlCache[FormInvoker.ViewDomain( 32111 )] = 14;
                urlCache[FormInvoker.ViewDomain( 32124 )] = 15;
                urlCache[FormInvoker.ViewDomain( 32135 )] = 16;
                urlCache[FormInvoker.ViewDomain( 32144 )] = 17;
                urlCache[FormInvoker.ViewDomain( 32151 )] = 18;
                urlCache[FormInvoker.ViewDomain( 32158 )] = 19;
                urlCache[FormInvoker.ViewDomain( 32169 )] = 20;
                urlCache[FormInvoker.ViewDomain( 32178 )] = 21;
                urlCache[FormInvoker.ViewDomain( 32187 )] = 22;
                urlCache[FormInvoker.ViewDomain( 32194 )] = 23;
                urlCache[FormInvoker.ViewDomain( 32205 )] = 24;
                urlCache[FormInvoker.ViewDomain( 32216 )] = 25;
                urlCache[FormInvoker.ViewDomain( 32225 )] = 26;
                urlCache[FormInvoker.ViewDomain( 32236 )] = 27;
                urlCache[FormInvoker.ViewDomain( 32255 )] = 28;
                urlCache[FormInvoker.ViewDomain( 32264 )] = 29;
                urlCache[FormInvoker.ViewDomain( 32275 )] = 30;
                urlCache[FormInvoker.ViewDomain( 32290 )] = 31;
                urlCache[FormInvoker.ViewDomain( 32307 )] = 32;
                urlCache[FormInvoker.ViewDomain( 32312 )] = 33;
                urlCache[FormInvoker.ViewDomain( 32315 )] = 34;
                urlCache[FormInvoker.ViewDomain( 32318 )] = 35;
                urlCache[FormInvoker.ViewDomain( 32321 )] = 36;
                urlCache[FormInvoker.ViewDomain( 32324 )] = 37;
                urlCache[FormInvoker.ViewDomain( 32327 )] = 38;
                urlCache[FormInvoker.ViewDomain( 32330 )] = 39;
                urlCache[FormInvoker.ViewDomain( 166 )] = 40;
                urlCache[FormInvoker.ViewDomain( 32333 )] = 41;
                urlCache[FormInvoker.ViewDomain( 32336 )] = 42;
                urlCache[FormInvoker.ViewDomain( 32339 )] = 43;
                urlCache[FormInvoker.ViewDomain( 32342 )] = 44;
                urlCache[FormInvoker.ViewDomain( 32345 )] = 45;
                urlCache[FormInvoker.ViewDomain( 32348 )] = 46;
                urlCache[FormInvoker.ViewDomain( 32351 )] = 47;
                urlCache[FormInvoker.ViewDomain( 32354 )] = 48;
                urlCache[FormInvoker.ViewDomain( 32357 )] = 49;
                urlCache[FormInvoker.ViewDomain( 32360 )] = 50;
                urlCache[FormInvoker.ViewDomain( 32363 )] = 51;
                urlCache[FormInvoker.ViewDomain( 32366 )] = 52;
                urlCache[FormInvoker.ViewDomain( 32369 )] = 53;
                urlCache[FormInvoker.ViewDomain( 163 )] = 54;
                urlCache[FormInvoker.ViewDomain( 32372 )] = 55;
                urlCache[FormInvoker.ViewDomain( 32375 )] = 56;
                urlCache[FormInvoker.ViewDomain( 32378 )] = 57;
                urlCache[FormInvoker.ViewDomain( 32381 )] = 58;
                urlCache[FormInvoker.ViewDomain( 32384 )] = 59;
                urlCache[FormInvoker.ViewDomain( 32407 )] = 60;
                urlCache[FormInvoker.ViewDomain( 32426 )] = 61;
                urlCache[FormInvoker.ViewDomain( 32451 )] = 62;
                urlCache[FormInvoker.ViewDomain( 32474 )] = 63;
                urlCache[FormInvoker.ViewDomain( 33192 )] = 64;
                urlCache[FormInvoker.ViewDomain( 32514 )] = 65;
                urlCache[FormInvoker.ViewDomain( 32517 )] = 66;
                urlCache[FormInvoker.ViewDomain( 32520 )] = 67;
                urlCache[FormInvoker.ViewDomain( 30634 )] = 68;
                urlCache[FormInvoker.ViewDomain( 32523 )] = 69;
                urlCache[FormInvoker.ViewDomain( 32526 )] = 70;
                urlCache[FormInvoker.ViewDomain( 31032 )] = 71;
                urlCache[FormInvoker.ViewDomain( 32529 )] = 72;
                urlCache[FormInvoker.ViewDomain( 32532 )] = 73;
                urlCache[FormInvoker.ViewDomain( 32535 )] = 74;
                urlCache[FormInvoker.ViewDomain( 32538 )] = 75;
                urlCache[FormInvoker.ViewDomain( 32541 )] = 76;
                urlCache[FormInvoker.ViewDomain( 32544 )] = 77;
                urlCache[FormInvoker.ViewDomain( 32547 )] = 78;
                urlCache[FormInvoker.ViewDomain( 32550 )] = 79;
                urlCache[FormInvoker.ViewDomain( 32553 )] = 80;
                urlCache[FormInvoker.ViewDomain( 32556 )] = 81;
                urlCache[FormInvoker.ViewDomain( 32559 )] = 82;
                urlCache[FormInvoker.ViewDomain( 32562 )] = 83;
                urlCache[FormInvoker.ViewDomain( 32565 )] = 84;
                urlCache[FormInvoker.ViewDomain( 32568 )] = 85;
                urlCache[FormInvoker.ViewDomain( 32571 )] = 86;
                urlCache[FormInvoker.ViewDomain( 32574 )] = 87;
                urlCache[FormInvoker.ViewDomain( 32577 )] = 88;
                urlCache[FormInvoker.ViewDomain( 32580 )] = 89;
                urlCache[FormInvoker.ViewDomain( 32583 )] = 90;
                urlCache[FormInvoker.ViewDomain( 32586 )] = 91;
                urlCache[FormInvoker.ViewDomain( 32605 )] = 92;
                urlCache[FormInvoker.ViewDomain( 32612 )] = 93;
                urlCache[FormInvoker.ViewDomain( 32633 )] = 94;
                // ViewDomain(33004) is written here and again at 97, 109, 111, 112, 117 and 125.
                // Its final value in urlCache is 125, matching lastQuery.
                urlCache[FormInvoker.ViewDomain( 33004 )] = 95;
                urlCache[FormInvoker.ViewDomain(38978)] = 96;
                urlCache[FormInvoker.ViewDomain( 33004 )] = 97;
                urlCache[FormInvoker.ViewDomain( 33017 )] = 98;
                urlCache[FormInvoker.ViewDomain( 32725 )] = 99;
                urlCache[FormInvoker.ViewDomain( 33046 )] = 100;
                urlCache[FormInvoker.ViewDomain( 33127 )] = 101;
                urlCache[FormInvoker.ViewDomain( 32924 )] = 102;
                urlCache[FormInvoker.ViewDomain( 32937 )] = 103;
                urlCache[FormInvoker.ViewDomain( 33214 )] = 104;
                urlCache[FormInvoker.ViewDomain( 33144 )] = 105;
                urlCache[FormInvoker.ViewDomain( 34238 )] = 106;
                urlCache[FormInvoker.ViewDomain( 32845 )] = 107;
                urlCache[FormInvoker.ViewDomain( 33446 )] = 108;
                urlCache[FormInvoker.ViewDomain( 33004 )] = 109;
                urlCache[FormInvoker.ViewDomain( 34351 )] = 110;
                urlCache[FormInvoker.ViewDomain( 33004 )] = 111;
                urlCache[FormInvoker.ViewDomain( 33004 )] = 112;
                urlCache[FormInvoker.ViewDomain( 32495 )] = 113;
                urlCache[FormInvoker.ViewDomain( 32000 )] = 114;
                urlCache[FormInvoker.ViewDomain( 32793 )] = 115;
                urlCache[FormInvoker.ViewDomain( 33071 )] = 116;
                urlCache[FormInvoker.ViewDomain( 33004 )] = 117;
                urlCache[FormInvoker.ViewDomain( 32911 )] = 118;
                urlCache[FormInvoker.ViewDomain( 33379 )] = 119;
                urlCache[FormInvoker.ViewDomain( 33235 )] = 120;
                urlCache[FormInvoker.ViewDomain( 33599 )] = 121;
                urlCache[FormInvoker.ViewDomain( 34703 )] = 122;
                urlCache[FormInvoker.ViewDomain( 32872 )] = 123;
                urlCache[FormInvoker.ViewDomain( 33524 )] = 124;
                urlCache[FormInvoker.ViewDomain( 33004 )] = 125;
                urlCache[FormInvoker.ViewDomain( 34816 )] = 126;
                urlCache[FormInvoker.ViewDomain( 34332 )] = 127;
                urlCache[FormInvoker.ViewDomain( 32654 )] = 128;
                urlCache[FormInvoker.ViewDomain( 32675 )] = 129;
                urlCache[FormInvoker.ViewDomain( 32684 )] = 130;
                urlCache[FormInvoker.ViewDomain( 32753 )] = 131;
                urlCache[FormInvoker.ViewDomain( 32718 )] = 132;
                urlCache[FormInvoker.ViewDomain( 33704 )] = 133;
                urlCache[FormInvoker.ViewDomain( 32738 )] = 134;
                urlCache[FormInvoker.ViewDomain( 33289 )] = 135;
                urlCache[FormInvoker.ViewDomain( 33880 )] = 136;
                urlCache[FormInvoker.ViewDomain( 33397 )] = 137;
                urlCache[FormInvoker.ViewDomain( 32818 )] = 138;
                urlCache[FormInvoker.ViewDomain( 33573 )] = 139;
                // This repeats the key from index 13, so in urlCache that key also resolves to
                // 140.
                urlCache[FormInvoker.ViewDomain( 32098 )] = 140;
                urlCache[FormInvoker.ViewDomain( 33797 )] = 141;
                urlCache[FormInvoker.ViewDomain( 33246 )] = 142;
                urlCache[FormInvoker.ViewDomain( 33723 )] = 143;
                urlCache[FormInvoker.ViewDomain( 33640 )] = 144;
                urlCache[FormInvoker.ViewDomain( 33774 )] = 145;
                urlCache[FormInvoker.ViewDomain( 33853 )] = 146;
                urlCache[FormInvoker.ViewDomain( 33203 )] = 147;
                urlCache[FormInvoker.ViewDomain( 33594 )] = 148;
                urlCache[FormInvoker.ViewDomain( 32985 )] = 149;
                urlCache[FormInvoker.ViewDomain( 32956 )] = 150;
                urlCache[FormInvoker.ViewDomain( 33315 )] = 151;
                urlCache[FormInvoker.ViewDomain( 33550 )] = 152;
                urlCache[FormInvoker.ViewDomain( 33451 )] = 153;
                urlCache[FormInvoker.ViewDomain( 33098 )] = 154;
                urlCache[FormInvoker.ViewDomain( 33670 )] = 155;
                urlCache[FormInvoker.ViewDomain( 33625 )] = 156;
                urlCache[FormInvoker.ViewDomain( 33747 )] = 157;
                urlCache[FormInvoker.ViewDomain( 33167 )] = 158;
                urlCache[FormInvoker.ViewDomain( 33954 )] = 159;
                urlCache[FormInvoker.ViewDomain( 33899 )] = 160;
                urlCache[FormInvoker.ViewDomain( 33912 )] = 161;
                urlCache[FormInvoker.ViewDomain( 33978 )] = 162;
                urlCache[FormInvoker.ViewDomain( 33935 )] = 163;
                urlCache[FormInvoker.ViewDomain( 33967 )] = 164;
                urlCache[FormInvoker.ViewDomain( 33392 )] = 165;
                urlCache[FormInvoker.ViewDomain( 33991 )] = 166;
                urlCache[FormInvoker.ViewDomain( 34063 )] = 167;
                urlCache[FormInvoker.ViewDomain( 34008 )] = 168;
                urlCache[FormInvoker.ViewDomain( 34021 )] = 169;
                urlCache[FormInvoker.ViewDomain( 34044 )] = 170;
                urlCache[FormInvoker.ViewDomain( 34131 )] = 171;
                urlCache[FormInvoker.ViewDomain( 34076 )] = 172;
                urlCache[FormInvoker.ViewDomain( 34089 )] = 173;
                urlCache[FormInvoker.ViewDomain( 34112 )] = 174;
                urlCache[FormInvoker.ViewDomain( 33618 )] = 175;
                urlCache[FormInvoker.ViewDomain( 34144 )] = 176;
                urlCache[FormInvoker.ViewDomain( 34212 )] = 177;
                urlCache[FormInvoker.ViewDomain( 34157 )] = 178;
                urlCache[FormInvoker.ViewDomain( 34170 )] = 179;
                urlCache[FormInvoker.ViewDomain( 34225 )] = 180;
                urlCache[FormInvoker.ViewDomain( 34193 )] = 181;
                urlCache[FormInvoker.ViewDomain( 33836 )] = 182;
                urlCache[FormInvoker.ViewDomain( 33433 )] = 183;
                urlCache[FormInvoker.ViewDomain( 34306 )] = 184;
                urlCache[FormInvoker.ViewDomain( 34251 )] = 185;
                urlCache[FormInvoker.ViewDomain( 34264 )] = 186;
                urlCache[FormInvoker.ViewDomain( 34287 )] = 187;
                urlCache[FormInvoker.ViewDomain( 34319 )] = 188;
                urlCache[FormInvoker.ViewDomain( 33659 )] = 189;
                urlCache[FormInvoker.ViewDomain( 33529 )] = 190;
                urlCache[FormInvoker.ViewDomain( 34419 )] = 191;
                urlCache[FormInvoker.ViewDomain( 34364 )] = 192;
                urlCache[FormInvoker.ViewDomain( 34377 )] = 193;
                urlCache[FormInvoker.ViewDomain( 34443 )] = 194;
                urlCache[FormInvoker.ViewDomain( 34400 )] = 195;
                urlCache[FormInvoker.ViewDomain( 34432 )] = 196;
                urlCache[FormInvoker.ViewDomain( 33476 )] = 197;
                urlCache[FormInvoker.ViewDomain( 34456 )] = 198;
                urlCache[FormInvoker.ViewDomain( 34528 )] = 199;
                urlCache[FormInvoker.ViewDomain( 34473 )] = 200;
                urlCache[FormInvoker.ViewDomain( 34486 )] = 201;
                urlCache[FormInvoker.ViewDomain( 34509 )] = 202;
                urlCache[FormInvoker.ViewDomain( 34596 )] = 203;
                urlCache[FormInvoker.ViewDomain( 34541 )] = 204;
                urlCache[FormInvoker.ViewDomain( 34554 )] = 205;
                urlCache[FormInvoker.ViewDomain( 34577 )] = 206;
                urlCache[FormInvoker.ViewDomain( 33829 )] = 207;
                urlCache[FormInvoker.ViewDomain( 34609 )] = 208;
                urlCache[FormInvoker.ViewDomain( 34677 )] = 209;
                urlCache[FormInvoker.ViewDomain( 34622 )] = 210;
                urlCache[FormInvoker.ViewDomain( 34635 )] = 211;
                urlCache[FormInvoker.ViewDomain( 34690 )] = 212;
                urlCache[FormInvoker.ViewDomain( 34658 )] = 213;
                urlCache[FormInvoker.ViewDomain( 33691 )] = 214;
                urlCache[FormInvoker.ViewDomain( 33511 )] = 215;
                urlCache[FormInvoker.ViewDomain( 34771 )] = 216;
                urlCache[FormInvoker.ViewDomain( 34716 )] = 217;
                urlCache[FormInvoker.ViewDomain( 34729 )] = 218;
                urlCache[FormInvoker.ViewDomain( 34752 )] = 219;
                urlCache[FormInvoker.ViewDomain( 34784 )] = 220;
                urlCache[FormInvoker.ViewDomain( 33736 )] = 221;
                // This final entry matches the last one in lastQuery. The two tables agree only as
                // long as both lists keep the same keys and order.
                urlCache[FormInvoker.ViewDomain( 34797 )] = 222;
            }
    }
}
