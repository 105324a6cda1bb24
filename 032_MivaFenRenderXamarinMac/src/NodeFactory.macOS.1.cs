/*
 * Builds two static lookup tables that map strings to integers, and exposes an encoding-record
 * array through an overridden property. FormatOutline and AttachProcess each create a new
 * Dictionary<string, int> and store it in a static field, logCache and variableAvailable
 * respectively. Each then fills its dictionary by calling SelectionService.CloneDialog with a
 * fixed integer argument per entry and assigning the values 0 through 222 in list order. Both
 * methods pass the same arguments in the same order with the same values, and neither reads the
 * other's field, so they can run in either order. SelectForm does not touch the tables; it returns
 * the instance member reasonCount.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class IconTree : NodeFactory
    {
        /// <summary>
        /// Overrides the NodeFactory member and returns the OtfEncodingRecordTable array held in
        /// reasonCount. The getter only reads the member and does no copying or checking of its
        /// own. A caller therefore receives the same array object the instance holds, and any
        /// element it replaces is seen by later readers of SelectForm. If reasonCount holds null,
        /// so does the result. There is no setter, so the returned reference changes only when code
        /// assigns reasonCount itself.
        /// </summary>
        internal override OtfEncodingRecordTable[] SelectForm {
            get {
                // Read through this, so each IconTree instance returns its own reasonCount. The
                // two dictionaries below are different: they are static and shared by the whole
                // class.
                return this.reasonCount;
            }
        }
        
        /// <summary>
        /// Rebuilds the static logCache table from nothing. Each line computes a key with
        /// SelectionService.CloneDialog and assigns it the next integer, so a value records where
        /// its line sits in the list and is not computed from the argument. For example,
        /// CloneDialog(30922) gets 0, and CloneDialog(31807) gets 7 even though 31807 is larger
        /// than the arguments around it. The method takes no input, returns nothing and reads no
        /// other state, so the table depends only on what CloneDialog returns for these arguments.
        /// Calling it again replaces the whole table rather than merging into it.
        /// </summary>
        static void FormatOutline ()
        {
            // A new dictionary is created before any entry is written, so a second call starts
            // empty and keeps nothing from an earlier run. Only the static field is reassigned, so
            // code still holding the previous dictionary keeps seeing the old contents. The
            // dictionary uses the default string comparer, which matches keys by ordinal,
            // case-sensitive equality.
            IconTree.logCache = new Dictionary<string, int> ();
            // Entries are written with the indexer setter rather than Add, so a key that is
            // already present is overwritten instead of raising an exception, and the last
            // assignment to a key decides its value. A null key from CloneDialog would make the
            // setter throw ArgumentNullException. The table would then hold only the entries
            // written before that line.
            IconTree.logCache [ SelectionService.CloneDialog ( 30922 ) ] = 0;
            IconTree.logCache [ SelectionService.CloneDialog ( 30933 ) ] = 1;
            IconTree.logCache [ SelectionService.CloneDialog ( 30946 ) ] = 2;
            IconTree.logCache [ SelectionService.CloneDialog ( 30963 ) ] = 3;
            IconTree.logCache [ SelectionService.CloneDialog ( 30984 ) ] = 4;
            IconTree.logCache [ SelectionService.CloneDialog ( 30997 ) ] = 5;
            IconTree.logCache [ SelectionService.CloneDialog ( 31012 ) ] = 6;
            // The arguments are not sorted. 31807 sits between 31012 and 31052, and later lines
            // jump further, such as 32229 for 64. Because each value is the line's position,
            // inserting, deleting or reordering a line shifts the value of every entry after it.
            // Any code that relies on a particular number for a key depends on this exact order.
            IconTree.logCache [ SelectionService.CloneDialog ( 31807 ) ] = 7;
            IconTree.logCache [ SelectionService.CloneDialog ( 31052 ) ] = 8;
            IconTree.logCache [ SelectionService.CloneDialog ( 31071 ) ] = 9;
            IconTree.logCache [ SelectionService.CloneDialog ( 31092 ) ] = 10;
            IconTree.logCache [ SelectionService.CloneDialog ( 31109 ) ] = 11;
            IconTree.logCache [ SelectionService.CloneDialog ( 31118 ) ] = 12;
            IconTree.logCache [ SelectionService.CloneDialog ( 31129 ) ] = 13;
            IconTree.logCache [ SelectionService.CloneDialog ( 31142 ) ] = 14;
            IconTree.logCache [ SelectionService.CloneDialog ( 31155 ) ] = 15;
            IconTree.logCache [ SelectionService.CloneDialog ( 31166 ) ] = 16;
            IconTree.logCache [ SelectionService.CloneDialog ( 31175 ) ] = 17;
            IconTree.logCache [ SelectionService.CloneDialog ( 31182 ) ] = 18;
            IconTree.logCache [ SelectionService.CloneDialog ( 31189 ) ] = 19;
            IconTree.logCache [ SelectionService.CloneDialog ( 31200 ) ] = 20;
            IconTree.logCache [ SelectionService.CloneDialog ( 31209 ) ] = 21;
            IconTree.logCache [ SelectionService.CloneDialog ( 31218 ) ] = 22;
            IconTree.logCache [ SelectionService.CloneDialog ( 31225 ) ] = 23;
            IconTree.logCache [ SelectionService.CloneDialog ( 31236 ) ] = 24;
            IconTree.logCache [ SelectionService.CloneDialog ( 31247 ) ] = 25;
            IconTree.logCache [ SelectionService.CloneDialog ( 31256 ) ] = 26;
            IconTree.logCache [ SelectionService.CloneDialog ( 31267 ) ] = 27;
            IconTree.logCache [ SelectionService.CloneDialog ( 31286 ) ] = 28;
            IconTree.logCache [ SelectionService.CloneDialog ( 31295 ) ] = 29;
            IconTree.logCache [ SelectionService.CloneDialog ( 31306 ) ] = 30;
            IconTree.logCache [ SelectionService.CloneDialog ( 31321 ) ] = 31;
            IconTree.logCache [ SelectionService.CloneDialog ( 31338 ) ] = 32;
            IconTree.logCache [ SelectionService.CloneDialog ( 31343 ) ] = 33;
            IconTree.logCache [ SelectionService.CloneDialog ( 31346 ) ] = 34;
            IconTree.logCache [ SelectionService.CloneDialog ( 31349 ) ] = 35;
            IconTree.logCache [ SelectionService.CloneDialog ( 31352 ) ] = 36;
            IconTree.logCache [ SelectionService.CloneDialog ( 31355 ) ] = 37;
            IconTree.logCache [ SelectionService.CloneDialog ( 31358 ) ] = 38;
            IconTree.logCache [ SelectionService.CloneDialog ( 31361 ) ] = 39;
            // Small arguments appear among the large ones: 166 here for 40, and 163 further down
            // for 54. They are passed to CloneDialog like the rest and get their values by
            // position in the same way.
            IconTree.logCache [ SelectionService.CloneDialog ( 166 ) ] = 40;
            IconTree.logCache [ SelectionService.CloneDialog ( 31364 ) ] = 41;
            IconTree.logCache [ SelectionService.CloneDialog ( 31367 ) ] = 42;
            IconTree.logCache [ SelectionService.CloneDialog ( 31370 ) ] = 43;
            IconTree.logCache [ SelectionService.CloneDialog ( 31373 ) ] = 44;
            IconTree.logCache [ SelectionService.CloneDialog ( 31376 ) ] = 45;
            IconTree.logCache [ SelectionService.CloneDialog ( 31379 ) ] = 46;
            IconTree.logCache [ SelectionService.CloneDialog ( 31382 ) ] = 47;
            IconTree.logCache [ SelectionService.CloneDialog ( 31385 ) ] = 48;
            IconTree.logCache [ SelectionService.CloneDialog ( 31388 ) ] = 49;
            IconTree.logCache [ SelectionService.CloneDialog ( 31391 ) ] = 50;
            IconTree.logCache [ SelectionService.CloneDialog ( 31394 ) ] = 51;
            IconTree.logCache [ SelectionService.CloneDialog ( 31397 ) ] = 52;
            IconTree.logCache [ SelectionService.CloneDialog ( 31400 ) ] = 53;
            IconTree.logCache [ SelectionService.CloneDialog ( 163 ) ] = 54;
            IconTree.logCache [ SelectionService.CloneDialog ( 31403 ) ] = 55;
            IconTree.logCache [ SelectionService.CloneDialog ( 31406 ) ] = 56;
            IconTree.logCache [ SelectionService.CloneDialog ( 31409 ) ] = 57;
            IconTree.logCache [ SelectionService.CloneDialog ( 31412 ) ] = 58;
            IconTree.logCache [ SelectionService.CloneDialog ( 31415 ) ] = 59;
            IconTree.logCache [ SelectionService.CloneDialog ( 31438 ) ] = 60;
            IconTree.logCache [ SelectionService.CloneDialog ( 31457 ) ] = 61;
            IconTree.logCache [ SelectionService.CloneDialog ( 31482 ) ] = 62;
            IconTree.logCache [ SelectionService.CloneDialog ( 31505 ) ] = 63;
            IconTree.logCache [ SelectionService.CloneDialog ( 32229 ) ] = 64;
            IconTree.logCache [ SelectionService.CloneDialog ( 31545 ) ] = 65;
            IconTree.logCache [ SelectionService.CloneDialog ( 31548 ) ] = 66;
            IconTree.logCache [ SelectionService.CloneDialog ( 31551 ) ] = 67;
            IconTree.logCache [ SelectionService.CloneDialog ( 31554 ) ] = 68;
            IconTree.logCache [ SelectionService.CloneDialog ( 31557 ) ] = 69;
            IconTree.logCache [ SelectionService.CloneDialog ( 31560 ) ] = 70;
            IconTree.logCache [ SelectionService.CloneDialog ( 31563 ) ] = 71;
            IconTree.logCache [ SelectionService.CloneDialog ( 31566 ) ] = 72;
            IconTree.logCache [ SelectionService.CloneDialog ( 31569 ) ] = 73;
            IconTree.logCache [ SelectionService.CloneDialog ( 31572 ) ] = 74;
            IconTree.logCache [ SelectionService.CloneDialog ( 31575 ) ] = 75;
            IconTree.logCache [ SelectionService.CloneDialog ( 31578 ) ] = 76;
            IconTree.logCache [ SelectionService.CloneDialog ( 31581 ) ] = 77;
            IconTree.logCache [ SelectionService.CloneDialog ( 31584 ) ] = 78;
            IconTree.logCache [ SelectionService.CloneDialog ( 31587 ) ] = 79;
            IconTree.logCache [ SelectionService.CloneDialog ( 31590 ) ] = 80;
            IconTree.logCache [ SelectionService.CloneDialog ( 31593 ) ] = 81;
            IconTree.logCache [ SelectionService.CloneDialog ( 31596 ) ] = 82;
            IconTree.logCache [ SelectionService.CloneDialog ( 31599 ) ] = 83;
            IconTree.logCache [ SelectionService.CloneDialog ( 31602 ) ] = 84;
            IconTree.logCache [ SelectionService.CloneDialog ( 31605 ) ] = 85;
            IconTree.logCache [ SelectionService.CloneDialog ( 31608 ) ] = 86;
            IconTree.logCache [ SelectionService.CloneDialog ( 31611 ) ] = 87;
            IconTree.logCache [ SelectionService.CloneDialog ( 31614 ) ] = 88;
            IconTree.logCache [ SelectionService.CloneDialog ( 31617 ) ] = 89;
            IconTree.logCache [ SelectionService.CloneDialog ( 31620 ) ] = 90;
            IconTree.logCache [ SelectionService.CloneDialog ( 31623 ) ] = 91;
            IconTree.logCache [ SelectionService.CloneDialog ( 31642 ) ] = 92;
            IconTree.logCache [ SelectionService.CloneDialog ( 31649 ) ] = 93;
            IconTree.logCache [ SelectionService.CloneDialog ( 31670 ) ] = 94;
            // The argument 32041 is passed here for 95 and again for 97, 109, 111, 112, 117 and
            // 125. If CloneDialog returns equal strings for equal arguments, each later line
            // overwrites this entry, so the key ends up mapped to 125. The numbers 95, 97, 109,
            // 111, 112 and 117 are then held by no key from this argument. In that case the
            // dictionary also ends with fewer than 223 entries.
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 95;
            // 38015 is larger than any other argument in the list, but it is handled the same way
            // and gets 96 only because of its position.
            IconTree.logCache [ SelectionService.CloneDialog ( 38015 ) ] = 96;
            // Second use of 32041. Under the same condition it moves that key from 95 to 97 a line
            // after it was first written.
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 97;
            IconTree.logCache [ SelectionService.CloneDialog ( 32054 ) ] = 98;
            IconTree.logCache [ SelectionService.CloneDialog ( 31762 ) ] = 99;
            IconTree.logCache [ SelectionService.CloneDialog ( 32083 ) ] = 100;
            IconTree.logCache [ SelectionService.CloneDialog ( 32164 ) ] = 101;
            IconTree.logCache [ SelectionService.CloneDialog ( 31961 ) ] = 102;
            IconTree.logCache [ SelectionService.CloneDialog ( 31974 ) ] = 103;
            IconTree.logCache [ SelectionService.CloneDialog ( 32251 ) ] = 104;
            IconTree.logCache [ SelectionService.CloneDialog ( 32181 ) ] = 105;
            IconTree.logCache [ SelectionService.CloneDialog ( 33275 ) ] = 106;
            IconTree.logCache [ SelectionService.CloneDialog ( 31882 ) ] = 107;
            IconTree.logCache [ SelectionService.CloneDialog ( 32483 ) ] = 108;
            // 32041 appears again here and twice more just below. While the method runs, that key
            // steps through 109, 111 and 112. It is not yet final, because the lines for 117 and
            // 125 repeat the argument again.
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 109;
            IconTree.logCache [ SelectionService.CloneDialog ( 33388 ) ] = 110;
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 111;
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 112;
            IconTree.logCache [ SelectionService.CloneDialog ( 31526 ) ] = 113;
            IconTree.logCache [ SelectionService.CloneDialog ( 31031 ) ] = 114;
            IconTree.logCache [ SelectionService.CloneDialog ( 31830 ) ] = 115;
            IconTree.logCache [ SelectionService.CloneDialog ( 32108 ) ] = 116;
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 117;
            IconTree.logCache [ SelectionService.CloneDialog ( 31948 ) ] = 118;
            IconTree.logCache [ SelectionService.CloneDialog ( 32416 ) ] = 119;
            IconTree.logCache [ SelectionService.CloneDialog ( 32272 ) ] = 120;
            IconTree.logCache [ SelectionService.CloneDialog ( 32636 ) ] = 121;
            IconTree.logCache [ SelectionService.CloneDialog ( 33740 ) ] = 122;
            IconTree.logCache [ SelectionService.CloneDialog ( 31909 ) ] = 123;
            IconTree.logCache [ SelectionService.CloneDialog ( 32561 ) ] = 124;
            // Last use of 32041. No later line passes that argument, so if CloneDialog is
            // repeatable this is the value the key keeps: 125.
            IconTree.logCache [ SelectionService.CloneDialog ( 32041 ) ] = 125;
            IconTree.logCache [ SelectionService.CloneDialog ( 33853 ) ] = 126;
            IconTree.logCache [ SelectionService.CloneDialog ( 33369 ) ] = 127;
            IconTree.logCache [ SelectionService.CloneDialog ( 31691 ) ] = 128;
            IconTree.logCache [ SelectionService.CloneDialog ( 31712 ) ] = 129;
            IconTree.logCache [ SelectionService.CloneDialog ( 31721 ) ] = 130;
            IconTree.logCache [ SelectionService.CloneDialog ( 31790 ) ] = 131;
            IconTree.logCache [ SelectionService.CloneDialog ( 31755 ) ] = 132;
            IconTree.logCache [ SelectionService.CloneDialog ( 32741 ) ] = 133;
            IconTree.logCache [ SelectionService.CloneDialog ( 31775 ) ] = 134;
            IconTree.logCache [ SelectionService.CloneDialog ( 32326 ) ] = 135;
            IconTree.logCache [ SelectionService.CloneDialog ( 32917 ) ] = 136;
            IconTree.logCache [ SelectionService.CloneDialog ( 32434 ) ] = 137;
            IconTree.logCache [ SelectionService.CloneDialog ( 31855 ) ] = 138;
            IconTree.logCache [ SelectionService.CloneDialog ( 32610 ) ] = 139;
            // 31129 was already passed for value 13. If the same string comes back, this line
            // moves that key from 13 to 140, so a lookup after the method finishes gives 140, not
            // 13.
            IconTree.logCache [ SelectionService.CloneDialog ( 31129 ) ] = 140;
            IconTree.logCache [ SelectionService.CloneDialog ( 32834 ) ] = 141;
            IconTree.logCache [ SelectionService.CloneDialog ( 32283 ) ] = 142;
            IconTree.logCache [ SelectionService.CloneDialog ( 32760 ) ] = 143;
            IconTree.logCache [ SelectionService.CloneDialog ( 32677 ) ] = 144;
            IconTree.logCache [ SelectionService.CloneDialog ( 32811 ) ] = 145;
            IconTree.logCache [ SelectionService.CloneDialog ( 32890 ) ] = 146;
            IconTree.logCache [ SelectionService.CloneDialog ( 32240 ) ] = 147;
            IconTree.logCache [ SelectionService.CloneDialog ( 32631 ) ] = 148;
            IconTree.logCache [ SelectionService.CloneDialog ( 32022 ) ] = 149;
            IconTree.logCache [ SelectionService.CloneDialog ( 31993 ) ] = 150;
            IconTree.logCache [ SelectionService.CloneDialog ( 32352 ) ] = 151;
            IconTree.logCache [ SelectionService.CloneDialog ( 32587 ) ] = 152;
            IconTree.logCache [ SelectionService.CloneDialog ( 32488 ) ] = 153;
            IconTree.logCache [ SelectionService.CloneDialog ( 32135 ) ] = 154;
            IconTree.logCache [ SelectionService.CloneDialog ( 32707 ) ] = 155;
            IconTree.logCache [ SelectionService.CloneDialog ( 32662 ) ] = 156;
            IconTree.logCache [ SelectionService.CloneDialog ( 32784 ) ] = 157;
            IconTree.logCache [ SelectionService.CloneDialog ( 32204 ) ] = 158;
            IconTree.logCache [ SelectionService.CloneDialog ( 32991 ) ] = 159;
            IconTree.logCache [ SelectionService.CloneDialog ( 32936 ) ] = 160;
            IconTree.logCache [ SelectionService.CloneDialog ( 32949 ) ] = 161;
            IconTree.logCache [ SelectionService.CloneDialog ( 33015 ) ] = 162;
            IconTree.logCache [ SelectionService.CloneDialog ( 32972 ) ] = 163;
            IconTree.logCache [ SelectionService.CloneDialog ( 33004 ) ] = 164;
            IconTree.logCache [ SelectionService.CloneDialog ( 32429 ) ] = 165;
            IconTree.logCache [ SelectionService.CloneDialog ( 33028 ) ] = 166;
            IconTree.logCache [ SelectionService.CloneDialog ( 33100 ) ] = 167;
            IconTree.logCache [ SelectionService.CloneDialog ( 33045 ) ] = 168;
            IconTree.logCache [ SelectionService.CloneDialog ( 33058 ) ] = 169;
            IconTree.logCache [ SelectionService.CloneDialog ( 33081 ) ] = 170;
            IconTree.logCache [ SelectionService.CloneDialog ( 33168 ) ] = 171;
            IconTree.logCache [ SelectionService.CloneDialog ( 33113 ) ] = 172;
            IconTree.logCache [ SelectionService.CloneDialog ( 33126 ) ] = 173;
            IconTree.logCache [ SelectionService.CloneDialog ( 33149 ) ] = 174;
            IconTree.logCache [ SelectionService.CloneDialog ( 32655 ) ] = 175;
            IconTree.logCache [ SelectionService.CloneDialog ( 33181 ) ] = 176;
            IconTree.logCache [ SelectionService.CloneDialog ( 33249 ) ] = 177;
            IconTree.logCache [ SelectionService.CloneDialog ( 33194 ) ] = 178;
            IconTree.logCache [ SelectionService.CloneDialog ( 33207 ) ] = 179;
            IconTree.logCache [ SelectionService.CloneDialog ( 33262 ) ] = 180;
            IconTree.logCache [ SelectionService.CloneDialog ( 33230 ) ] = 181;
            IconTree.logCache [ SelectionService.CloneDialog ( 32873 ) ] = 182;
            IconTree.logCache [ SelectionService.CloneDialog ( 32470 ) ] = 183;
            IconTree.logCache [ SelectionService.CloneDialog ( 33343 ) ] = 184;
            IconTree.logCache [ SelectionService.CloneDialog ( 33288 ) ] = 185;
            IconTree.logCache [ SelectionService.CloneDialog ( 33301 ) ] = 186;
            IconTree.logCache [ SelectionService.CloneDialog ( 33324 ) ] = 187;
            IconTree.logCache [ SelectionService.CloneDialog ( 33356 ) ] = 188;
            IconTree.logCache [ SelectionService.CloneDialog ( 32696 ) ] = 189;
            IconTree.logCache [ SelectionService.CloneDialog ( 32566 ) ] = 190;
            IconTree.logCache [ SelectionService.CloneDialog ( 33456 ) ] = 191;
            IconTree.logCache [ SelectionService.CloneDialog ( 33401 ) ] = 192;
            IconTree.logCache [ SelectionService.CloneDialog ( 33414 ) ] = 193;
            IconTree.logCache [ SelectionService.CloneDialog ( 33480 ) ] = 194;
            IconTree.logCache [ SelectionService.CloneDialog ( 33437 ) ] = 195;
            IconTree.logCache [ SelectionService.CloneDialog ( 33469 ) ] = 196;
            IconTree.logCache [ SelectionService.CloneDialog ( 32513 ) ] = 197;
            IconTree.logCache [ SelectionService.CloneDialog ( 33493 ) ] = 198;
            IconTree.logCache [ SelectionService.CloneDialog ( 33565 ) ] = 199;
            IconTree.logCache [ SelectionService.CloneDialog ( 33510 ) ] = 200;
            IconTree.logCache [ SelectionService.CloneDialog ( 33523 ) ] = 201;
            IconTree.logCache [ SelectionService.CloneDialog ( 33546 ) ] = 202;
            IconTree.logCache [ SelectionService.CloneDialog ( 33633 ) ] = 203;
            IconTree.logCache [ SelectionService.CloneDialog ( 33578 ) ] = 204;
            IconTree.logCache [ SelectionService.CloneDialog ( 33591 ) ] = 205;
            IconTree.logCache [ SelectionService.CloneDialog ( 33614 ) ] = 206;
            IconTree.logCache [ SelectionService.CloneDialog ( 32866 ) ] = 207;
            IconTree.logCache [ SelectionService.CloneDialog ( 33646 ) ] = 208;
            IconTree.logCache [ SelectionService.CloneDialog ( 33714 ) ] = 209;
            IconTree.logCache [ SelectionService.CloneDialog ( 33659 ) ] = 210;
            IconTree.logCache [ SelectionService.CloneDialog ( 33672 ) ] = 211;
            IconTree.logCache [ SelectionService.CloneDialog ( 33727 ) ] = 212;
            IconTree.logCache [ SelectionService.CloneDialog ( 33695 ) ] = 213;
            IconTree.logCache [ SelectionService.CloneDialog ( 32728 ) ] = 214;
            IconTree.logCache [ SelectionService.CloneDialog ( 32548 ) ] = 215;
            IconTree.logCache [ SelectionService.CloneDialog ( 33808 ) ] = 216;
            IconTree.logCache [ SelectionService.CloneDialog ( 33753 ) ] = 217;
            IconTree.logCache [ SelectionService.CloneDialog ( 33766 ) ] = 218;
            IconTree.logCache [ SelectionService.CloneDialog ( 33789 ) ] = 219;
            IconTree.logCache [ SelectionService.CloneDialog ( 33821 ) ] = 220;
            IconTree.logCache [ SelectionService.CloneDialog ( 32773 ) ] = 221;
            // The final and highest value, 222. The values are assigned without gaps in source
            // order. After the overwrites some numbers in 0–222 may not be held by any key, so
            // code reading the table cannot assume every number in that range is present.
            IconTree.logCache [ SelectionService.CloneDialog ( 33834 ) ] = 222;
        }
        
        /// <summary>
        /// Rebuilds the static variableAvailable table with the same arguments, the same order and
        /// the same values that FormatOutline uses for logCache. The two dictionaries are separate
        /// objects, so changing an entry in one does not affect the other. They start with equal
        /// contents when CloneDialog gives equal strings for equal arguments. Like FormatOutline,
        /// it discards the previous dictionary on every call. It touches only variableAvailable, so
        /// it can run before, after or without FormatOutline.
        /// </summary>
        static void AttachProcess ()
        {
            // The field is assigned before any entry is added, so between this line and the last
            // entry it points to a partly filled table. A reader that runs during the fill can see
            // only some keys, or keys still holding values that a later line overwrites.
            IconTree.variableAvailable = new Dictionary<string, int> ();
            // Uses the indexer setter, as logCache does. The repeats of 32041 and 31129 further
            // down therefore leave this table with the same final value per key as logCache,
            // provided CloneDialog returns the same strings during both methods.
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 30922 ) ] = 0;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 30933 ) ] = 1;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 30946 ) ] = 2;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 30963 ) ] = 3;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 30984 ) ] = 4;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 30997 ) ] = 5;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31012 ) ] = 6;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31807 ) ] = 7;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31052 ) ] = 8;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31071 ) ] = 9;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31092 ) ] = 10;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31109 ) ] = 11;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31118 ) ] = 12;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31129 ) ] = 13;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31142 ) ] = 14;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31155 ) ] = 15;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31166 ) ] = 16;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31175 ) ] = 17;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31182 ) ] = 18;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31189 ) ] = 19;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31200 ) ] = 20;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31209 ) ] = 21;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31218 ) ] = 22;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31225 ) ] = 23;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31236 ) ] = 24;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31247 ) ] = 25;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31256 ) ] = 26;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31267 ) ] = 27;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31286 ) ] = 28;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31295 ) ] = 29;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31306 ) ] = 30;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31321 ) ] = 31;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31338 ) ] = 32;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31343 ) ] = 33;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31346 ) ] = 34;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31349 ) ] = 35;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31352 ) ] = 36;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31355 ) ] = 37;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31358 ) ] = 38;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31361 ) ] = 39;
            // Values keep counting by position past the small arguments 166 and 163, so the two
            // tables stay aligned entry by entry. Editing one list without the other would make
            // the same key map to different numbers in the two dictionaries.
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 166 ) ] = 40;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31364 ) ] = 41;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31367 ) ] = 42;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31370 ) ] = 43;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31373 ) ] = 44;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31376 ) ] = 45;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31379 ) ] = 46;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31382 ) ] = 47;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31385 ) ] = 48;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31388 ) ] = 49;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31391 ) ] = 50;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31394 ) ] = 51;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31397 ) ] = 52;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31400 ) ] = 53;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 163 ) ] = 54;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31403 ) ] = 55;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31406 ) ] = 56;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31409 ) ] = 57;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31412 ) ] = 58;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31415 ) ] = 59;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31438 ) ] = 60;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31457 ) ] = 61;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31482 ) ] = 62;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31505 ) ] = 63;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32229 ) ] = 64;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31545 ) ] = 65;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31548 ) ] = 66;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31551 ) ] = 67;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31554 ) ] = 68;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31557 ) ] = 69;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31560 ) ] = 70;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31563 ) ] = 71;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31566 ) ] = 72;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31569 ) ] = 73;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31572 ) ] = 74;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31575 ) ] = 75;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31578 ) ] = 76;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31581 ) ] = 77;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31584 ) ] = 78;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31587 ) ] = 79;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31590 ) ] = 80;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31593 ) ] = 81;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31596 ) ] = 82;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31599 ) ] = 83;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31602 ) ] = 84;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31605 ) ] = 85;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31608 ) ] = 86;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31611 ) ] = 87;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31614 ) ] = 88;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31617 ) ] = 89;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31620 ) ] = 90;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31623 ) ] = 91;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31642 ) ] = 92;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31649 ) ] = 93;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31670 ) ] = 94;
            // First of the seven uses of 32041, mirroring value 95 in logCache. Under repeatable
            // CloneDialog results, its key ends at 125 after the later repeats.
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 95;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 38015 ) ] = 96;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 97;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32054 ) ] = 98;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31762 ) ] = 99;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32083 ) ] = 100;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32164 ) ] = 101;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31961 ) ] = 102;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31974 ) ] = 103;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32251 ) ] = 104;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32181 ) ] = 105;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33275 ) ] = 106;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31882 ) ] = 107;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32483 ) ] = 108;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 109;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33388 ) ] = 110;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 111;
            // Here 32041 is passed for 112, right after the line for 111, so that key holds 112
            // until the repeats at 117 and 125 change it again.
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 112;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31526 ) ] = 113;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31031 ) ] = 114;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31830 ) ] = 115;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32108 ) ] = 116;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 117;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31948 ) ] = 118;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32416 ) ] = 119;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32272 ) ] = 120;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32636 ) ] = 121;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33740 ) ] = 122;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31909 ) ] = 123;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32561 ) ] = 124;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32041 ) ] = 125;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33853 ) ] = 126;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33369 ) ] = 127;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31691 ) ] = 128;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31712 ) ] = 129;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31721 ) ] = 130;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31790 ) ] = 131;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31755 ) ] = 132;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32741 ) ] = 133;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31775 ) ] = 134;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32326 ) ] = 135;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32917 ) ] = 136;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32434 ) ] = 137;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31855 ) ] = 138;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32610 ) ] = 139;
            // 31129 is passed again, as it is for logCache, so that key moves from 13 to 140 in
            // this table as well.
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31129 ) ] = 140;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32834 ) ] = 141;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32283 ) ] = 142;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32760 ) ] = 143;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32677 ) ] = 144;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32811 ) ] = 145;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32890 ) ] = 146;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32240 ) ] = 147;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32631 ) ] = 148;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32022 ) ] = 149;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 31993 ) ] = 150;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32352 ) ] = 151;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32587 ) ] = 152;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32488 ) ] = 153;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32135 ) ] = 154;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32707 ) ] = 155;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32662 ) ] = 156;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32784 ) ] = 157;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32204 ) ] = 158;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32991 ) ] = 159;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32936 ) ] = 160;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32949 ) ] = 161;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33015 ) ] = 162;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32972 ) ] = 163;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33004 ) ] = 164;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32429 ) ] = 165;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33028 ) ] = 166;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33100 ) ] = 167;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33045 ) ] = 168;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33058 ) ] = 169;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33081 ) ] = 170;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33168 ) ] = 171;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33113 ) ] = 172;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33126 ) ] = 173;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33149 ) ] = 174;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32655 ) ] = 175;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33181 ) ] = 176;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33249 ) ] = 177;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33194 ) ] = 178;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33207 ) ] = 179;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33262 ) ] = 180;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33230 ) ] = 181;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32873 ) ] = 182;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32470 ) ] = 183;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33343 ) ] = 184;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33288 ) ] = 185;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33301 ) ] = 186;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33324 ) ] = 187;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33356 ) ] = 188;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32696 ) ] = 189;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32566 ) ] = 190;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33456 ) ] = 191;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33401 ) ] = 192;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33414 ) ] = 193;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33480 ) ] = 194;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33437 ) ] = 195;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33469 ) ] = 196;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32513 ) ] = 197;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33493 ) ] = 198;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33565 ) ] = 199;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33510 ) ] = 200;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33523 ) ] = 201;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33546 ) ] = 202;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33633 ) ] = 203;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33578 ) ] = 204;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33591 ) ] = 205;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33614 ) ] = 206;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32866 ) ] = 207;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33646 ) ] = 208;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33714 ) ] = 209;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33659 ) ] = 210;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33672 ) ] = 211;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33727 ) ] = 212;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33695 ) ] = 213;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32728 ) ] = 214;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32548 ) ] = 215;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33808 ) ] = 216;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33753 ) ] = 217;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33766 ) ] = 218;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33789 ) ] = 219;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33821 ) ] = 220;
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 32773 ) ] = 221;
            // The last entry. After it, variableAvailable is complete, with every key mapped to a
            // number from 0 to 222, the same range as logCache.
            IconTree.variableAvailable [ SelectionService.CloneDialog ( 33834 ) ] = 222;
        }
    }
}
