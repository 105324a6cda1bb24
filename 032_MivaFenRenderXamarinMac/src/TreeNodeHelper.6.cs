/*
 * Builds a static lookup table from strings returned by ComponentLoader.AttachToolbar to small
 * integer positions. A single method, FindMethod, fills the table in one pass, giving each string
 * the next position from 0 up to 223 in source order. The table lives in one static field shared
 * by all instances, so FindMethod has to run before anything reads that field. When two calls
 * return equal strings, the later assignment replaces the earlier value. As a result, the table
 * can hold fewer than 224 entries, and some positions can end up with no key.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Internal converter type deriving from ControlConverter; this part of it holds only the
    /// string-to-position table and the method that populates it.
    /// </summary>
    internal class TreeNodeHelper : ControlConverter
    {

        #region services

        /// <summary>
        /// Static, so one table serves every instance and every caller. It stays null until
        /// FindMethod runs, and a lookup before then throws NullReferenceException. Once filled,
        /// each value is the last position written for that key, in the range 0 to 223.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> uriHandle;
        /// <summary>
        /// Rebuilds the whole table on every call rather than adding to the old one, so repeated
        /// calls give the same result and never throw for an existing key. Any reference to the
        /// previous dictionary obtained earlier keeps pointing at the old instance.
        /// </summary>
        private static void FindMethod()
        {

            // Uses the default string comparer, which is ordinal and case-sensitive, so keys that
            // differ only in letter case count as separate entries. The fresh instance also drops
            // anything left from a previous call.
            uriHandle = new System.Collections.Generic.Dictionary<string, int>();

            // Each line passes one integer to AttachToolbar and stores the returned string as a
            // key, with the line's position in the sequence as its value. The indexer setter is
            // used instead of Add, so a repeated key overwrites instead of throwing
            // ArgumentException. A null return would throw ArgumentNullException and leave the
            // table only partly filled.
            uriHandle[ComponentLoader.AttachToolbar(30922)] = 0;
            uriHandle[ComponentLoader.AttachToolbar(30933)] = 1;
            uriHandle[ComponentLoader.AttachToolbar(30946)] = 2;
            uriHandle[ComponentLoader.AttachToolbar(30963)] = 3;
            uriHandle[ComponentLoader.AttachToolbar(30984)] = 4;
            uriHandle[ComponentLoader.AttachToolbar(30997)] = 5;
            uriHandle[ComponentLoader.AttachToolbar(31012)] = 6;
            uriHandle[ComponentLoader.AttachToolbar(31807)] = 7;
            uriHandle[ComponentLoader.AttachToolbar(31052)] = 8;
            uriHandle[ComponentLoader.AttachToolbar(31071)] = 9;
            uriHandle[ComponentLoader.AttachToolbar(31092)] = 10;
            uriHandle[ComponentLoader.AttachToolbar(31109)] = 11;
            uriHandle[ComponentLoader.AttachToolbar(31118)] = 12;
            // This argument appears again further down, where position 140 is assigned. If both
            // calls return the same string, position 13 is overwritten and that key ends mapped to
            // 140.
            uriHandle[ComponentLoader.AttachToolbar(31129)] = 13;
            uriHandle[ComponentLoader.AttachToolbar(31142)] = 14;
            uriHandle[ComponentLoader.AttachToolbar(31155)] = 15;
            uriHandle[ComponentLoader.AttachToolbar(31166)] = 16;
            uriHandle[ComponentLoader.AttachToolbar(31175)] = 17;
            uriHandle[ComponentLoader.AttachToolbar(31182)] = 18;
            uriHandle[ComponentLoader.AttachToolbar(31189)] = 19;
            uriHandle[ComponentLoader.AttachToolbar(31200)] = 20;
            uriHandle[ComponentLoader.AttachToolbar(31209)] = 21;
            uriHandle[ComponentLoader.AttachToolbar(31218)] = 22;
            uriHandle[ComponentLoader.AttachToolbar(31225)] = 23;
            uriHandle[ComponentLoader.AttachToolbar(31236)] = 24;
            uriHandle[ComponentLoader.AttachToolbar(31247)] = 25;
            uriHandle[ComponentLoader.AttachToolbar(31256)] = 26;
            uriHandle[ComponentLoader.AttachToolbar(31267)] = 27;
            uriHandle[ComponentLoader.AttachToolbar(31286)] = 28;
            uriHandle[ComponentLoader.AttachToolbar(31295)] = 29;
            uriHandle[ComponentLoader.AttachToolbar(31306)] = 30;
            uriHandle[ComponentLoader.AttachToolbar(31321)] = 31;
            uriHandle[ComponentLoader.AttachToolbar(31338)] = 32;
            // From here the arguments rise in steps of three for a long run. Positions still
            // follow line order, not argument size, so reordering lines changes the values keys
            // receive.
            uriHandle[ComponentLoader.AttachToolbar(31343)] = 33;
            uriHandle[ComponentLoader.AttachToolbar(31346)] = 34;
            uriHandle[ComponentLoader.AttachToolbar(31349)] = 35;
            uriHandle[ComponentLoader.AttachToolbar(31352)] = 36;
            uriHandle[ComponentLoader.AttachToolbar(31355)] = 37;
            uriHandle[ComponentLoader.AttachToolbar(31358)] = 38;
            uriHandle[ComponentLoader.AttachToolbar(31361)] = 39;
            // The argument here is far smaller than its neighbours, but it is treated like every
            // other line: whatever string comes back gets position 40.
            uriHandle[ComponentLoader.AttachToolbar(166)] = 40;
            uriHandle[ComponentLoader.AttachToolbar(31364)] = 41;
            uriHandle[ComponentLoader.AttachToolbar(31367)] = 42;
            uriHandle[ComponentLoader.AttachToolbar(31370)] = 43;
            uriHandle[ComponentLoader.AttachToolbar(31373)] = 44;
            uriHandle[ComponentLoader.AttachToolbar(31376)] = 45;
            uriHandle[ComponentLoader.AttachToolbar(31379)] = 46;
            uriHandle[ComponentLoader.AttachToolbar(31382)] = 47;
            uriHandle[ComponentLoader.AttachToolbar(31385)] = 48;
            uriHandle[ComponentLoader.AttachToolbar(31388)] = 49;
            uriHandle[ComponentLoader.AttachToolbar(31391)] = 50;
            uriHandle[ComponentLoader.AttachToolbar(31394)] = 51;
            uriHandle[ComponentLoader.AttachToolbar(31397)] = 52;
            uriHandle[ComponentLoader.AttachToolbar(31400)] = 53;
            // Another small argument in the middle of the sequence; its string receives position
            // 54 unless a later line produces an equal string.
            uriHandle[ComponentLoader.AttachToolbar(163)] = 54;
            uriHandle[ComponentLoader.AttachToolbar(31403)] = 55;
            uriHandle[ComponentLoader.AttachToolbar(31406)] = 56;
            uriHandle[ComponentLoader.AttachToolbar(31409)] = 57;
            uriHandle[ComponentLoader.AttachToolbar(31412)] = 58;
            uriHandle[ComponentLoader.AttachToolbar(31415)] = 59;
            uriHandle[ComponentLoader.AttachToolbar(31438)] = 60;
            uriHandle[ComponentLoader.AttachToolbar(31457)] = 61;
            uriHandle[ComponentLoader.AttachToolbar(31482)] = 62;
            uriHandle[ComponentLoader.AttachToolbar(31505)] = 63;
            // Arguments stop increasing with position here, so position order cannot be derived
            // from argument order and has to be kept exactly as written.
            uriHandle[ComponentLoader.AttachToolbar(32229)] = 64;
            uriHandle[ComponentLoader.AttachToolbar(31545)] = 65;
            uriHandle[ComponentLoader.AttachToolbar(31548)] = 66;
            uriHandle[ComponentLoader.AttachToolbar(31551)] = 67;
            uriHandle[ComponentLoader.AttachToolbar(31554)] = 68;
            uriHandle[ComponentLoader.AttachToolbar(31557)] = 69;
            uriHandle[ComponentLoader.AttachToolbar(31560)] = 70;
            uriHandle[ComponentLoader.AttachToolbar(31563)] = 71;
            uriHandle[ComponentLoader.AttachToolbar(31566)] = 72;
            uriHandle[ComponentLoader.AttachToolbar(31569)] = 73;
            uriHandle[ComponentLoader.AttachToolbar(31572)] = 74;
            uriHandle[ComponentLoader.AttachToolbar(31575)] = 75;
            uriHandle[ComponentLoader.AttachToolbar(31578)] = 76;
            uriHandle[ComponentLoader.AttachToolbar(31581)] = 77;
            uriHandle[ComponentLoader.AttachToolbar(31584)] = 78;
            uriHandle[ComponentLoader.AttachToolbar(31587)] = 79;
            uriHandle[ComponentLoader.AttachToolbar(31590)] = 80;
            uriHandle[ComponentLoader.AttachToolbar(31593)] = 81;
            uriHandle[ComponentLoader.AttachToolbar(31596)] = 82;
            uriHandle[ComponentLoader.AttachToolbar(31599)] = 83;
            uriHandle[ComponentLoader.AttachToolbar(31602)] = 84;
            uriHandle[ComponentLoader.AttachToolbar(31605)] = 85;
            uriHandle[ComponentLoader.AttachToolbar(31608)] = 86;
            uriHandle[ComponentLoader.AttachToolbar(31611)] = 87;
            uriHandle[ComponentLoader.AttachToolbar(31614)] = 88;
            uriHandle[ComponentLoader.AttachToolbar(31617)] = 89;
            uriHandle[ComponentLoader.AttachToolbar(31620)] = 90;
            uriHandle[ComponentLoader.AttachToolbar(31623)] = 91;
            uriHandle[ComponentLoader.AttachToolbar(31642)] = 92;
            uriHandle[ComponentLoader.AttachToolbar(31649)] = 93;
            uriHandle[ComponentLoader.AttachToolbar(31670)] = 94;
            // First of seven lines that pass the same argument, at positions 95, 97, 109, 111,
            // 112, 117 and 125. With equal results each time, every one overwrites the previous
            // value, and the key finishes at 125, the last write. Worked through: after 95 the
            // value is 95, after 97 it is 97, and so on, ending at 125 on the seventh write.
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 95;
            uriHandle[ComponentLoader.AttachToolbar(38015)] = 96;
            // Second write for the repeated argument; its value 97 survives only until position
            // 109 is assigned.
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 97;
            uriHandle[ComponentLoader.AttachToolbar(32054)] = 98;
            uriHandle[ComponentLoader.AttachToolbar(31762)] = 99;
            uriHandle[ComponentLoader.AttachToolbar(32083)] = 100;
            uriHandle[ComponentLoader.AttachToolbar(32164)] = 101;
            uriHandle[ComponentLoader.AttachToolbar(31961)] = 102;
            uriHandle[ComponentLoader.AttachToolbar(31974)] = 103;
            uriHandle[ComponentLoader.AttachToolbar(32251)] = 104;
            uriHandle[ComponentLoader.AttachToolbar(32181)] = 105;
            uriHandle[ComponentLoader.AttachToolbar(33275)] = 106;
            uriHandle[ComponentLoader.AttachToolbar(31882)] = 107;
            uriHandle[ComponentLoader.AttachToolbar(32483)] = 108;
            // Third write for the repeated argument; 109 is replaced by 111 two lines later.
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 109;
            uriHandle[ComponentLoader.AttachToolbar(33388)] = 110;
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 111;
            // Fourth and fifth writes for the repeated argument come back to back here and just
            // above; 112 is the value until position 117.
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 112;
            uriHandle[ComponentLoader.AttachToolbar(31526)] = 113;
            uriHandle[ComponentLoader.AttachToolbar(31031)] = 114;
            uriHandle[ComponentLoader.AttachToolbar(31830)] = 115;
            uriHandle[ComponentLoader.AttachToolbar(32108)] = 116;
            // Sixth write for the repeated argument; 117 still gives way to 125 further down.
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 117;
            uriHandle[ComponentLoader.AttachToolbar(31948)] = 118;
            uriHandle[ComponentLoader.AttachToolbar(32416)] = 119;
            uriHandle[ComponentLoader.AttachToolbar(32272)] = 120;
            uriHandle[ComponentLoader.AttachToolbar(32636)] = 121;
            uriHandle[ComponentLoader.AttachToolbar(33740)] = 122;
            uriHandle[ComponentLoader.AttachToolbar(31909)] = 123;
            uriHandle[ComponentLoader.AttachToolbar(32561)] = 124;
            // Last write for the repeated argument, so 125 is the value a lookup of that string
            // returns once the method finishes.
            uriHandle[ComponentLoader.AttachToolbar(32041)] = 125;
            uriHandle[ComponentLoader.AttachToolbar(33853)] = 126;
            uriHandle[ComponentLoader.AttachToolbar(33369)] = 127;
            uriHandle[ComponentLoader.AttachToolbar(31691)] = 128;
            uriHandle[ComponentLoader.AttachToolbar(31712)] = 129;
            uriHandle[ComponentLoader.AttachToolbar(31721)] = 130;
            uriHandle[ComponentLoader.AttachToolbar(31790)] = 131;
            uriHandle[ComponentLoader.AttachToolbar(31755)] = 132;
            uriHandle[ComponentLoader.AttachToolbar(32741)] = 133;
            uriHandle[ComponentLoader.AttachToolbar(31775)] = 134;
            uriHandle[ComponentLoader.AttachToolbar(32326)] = 135;
            uriHandle[ComponentLoader.AttachToolbar(32917)] = 136;
            uriHandle[ComponentLoader.AttachToolbar(32434)] = 137;
            uriHandle[ComponentLoader.AttachToolbar(31855)] = 138;
            uriHandle[ComponentLoader.AttachToolbar(32610)] = 139;
            // Repeats the argument used at position 13. With an equal result, this later write
            // wins and the key holds 140.
            uriHandle[ComponentLoader.AttachToolbar(31129)] = 140;
            uriHandle[ComponentLoader.AttachToolbar(32834)] = 141;
            uriHandle[ComponentLoader.AttachToolbar(32283)] = 142;
            uriHandle[ComponentLoader.AttachToolbar(32760)] = 143;
            uriHandle[ComponentLoader.AttachToolbar(32677)] = 144;
            uriHandle[ComponentLoader.AttachToolbar(32811)] = 145;
            uriHandle[ComponentLoader.AttachToolbar(32890)] = 146;
            uriHandle[ComponentLoader.AttachToolbar(32240)] = 147;
            uriHandle[ComponentLoader.AttachToolbar(32631)] = 148;
            uriHandle[ComponentLoader.AttachToolbar(32022)] = 149;
            uriHandle[ComponentLoader.AttachToolbar(31993)] = 150;
            uriHandle[ComponentLoader.AttachToolbar(32352)] = 151;
            uriHandle[ComponentLoader.AttachToolbar(32587)] = 152;
            uriHandle[ComponentLoader.AttachToolbar(32488)] = 153;
            uriHandle[ComponentLoader.AttachToolbar(32135)] = 154;
            uriHandle[ComponentLoader.AttachToolbar(32707)] = 155;
            uriHandle[ComponentLoader.AttachToolbar(32662)] = 156;
            uriHandle[ComponentLoader.AttachToolbar(32784)] = 157;
            uriHandle[ComponentLoader.AttachToolbar(32204)] = 158;
            uriHandle[ComponentLoader.AttachToolbar(32991)] = 159;
            uriHandle[ComponentLoader.AttachToolbar(32936)] = 160;
            uriHandle[ComponentLoader.AttachToolbar(32949)] = 161;
            uriHandle[ComponentLoader.AttachToolbar(33015)] = 162;
            uriHandle[ComponentLoader.AttachToolbar(32972)] = 163;
            uriHandle[ComponentLoader.AttachToolbar(33004)] = 164;
            // Positions keep counting up by one per line whatever the argument; inserting a line
            // anywhere above shifts every later position by one.
            uriHandle[ComponentLoader.AttachToolbar(32429)] = 165;
            uriHandle[ComponentLoader.AttachToolbar(33028)] = 166;
            uriHandle[ComponentLoader.AttachToolbar(33100)] = 167;
            uriHandle[ComponentLoader.AttachToolbar(33045)] = 168;
            uriHandle[ComponentLoader.AttachToolbar(33058)] = 169;
            uriHandle[ComponentLoader.AttachToolbar(33081)] = 170;
            uriHandle[ComponentLoader.AttachToolbar(33168)] = 171;
            uriHandle[ComponentLoader.AttachToolbar(33113)] = 172;
            uriHandle[ComponentLoader.AttachToolbar(33126)] = 173;
            uriHandle[ComponentLoader.AttachToolbar(33149)] = 174;
            uriHandle[ComponentLoader.AttachToolbar(32655)] = 175;
            uriHandle[ComponentLoader.AttachToolbar(33181)] = 176;
            uriHandle[ComponentLoader.AttachToolbar(33249)] = 177;
            uriHandle[ComponentLoader.AttachToolbar(33194)] = 178;
            uriHandle[ComponentLoader.AttachToolbar(33207)] = 179;
            uriHandle[ComponentLoader.AttachToolbar(33262)] = 180;
            uriHandle[ComponentLoader.AttachToolbar(33230)] = 181;
            uriHandle[ComponentLoader.AttachToolbar(32873)] = 182;
            uriHandle[ComponentLoader.AttachToolbar(32470)] = 183;
            uriHandle[ComponentLoader.AttachToolbar(33343)] = 184;
            uriHandle[ComponentLoader.AttachToolbar(33288)] = 185;
            uriHandle[ComponentLoader.AttachToolbar(33301)] = 186;
            uriHandle[ComponentLoader.AttachToolbar(33324)] = 187;
            uriHandle[ComponentLoader.AttachToolbar(33356)] = 188;
            uriHandle[ComponentLoader.AttachToolbar(32696)] = 189;
            // Removing a line here would likewise shift positions 190 and above down by one,
            // changing what each later key maps to.
            uriHandle[ComponentLoader.AttachToolbar(32566)] = 190;
            uriHandle[ComponentLoader.AttachToolbar(33456)] = 191;
            uriHandle[ComponentLoader.AttachToolbar(33401)] = 192;
            uriHandle[ComponentLoader.AttachToolbar(33414)] = 193;
            uriHandle[ComponentLoader.AttachToolbar(33480)] = 194;
            uriHandle[ComponentLoader.AttachToolbar(33437)] = 195;
            uriHandle[ComponentLoader.AttachToolbar(33469)] = 196;
            uriHandle[ComponentLoader.AttachToolbar(32513)] = 197;
            uriHandle[ComponentLoader.AttachToolbar(33493)] = 198;
            uriHandle[ComponentLoader.AttachToolbar(33565)] = 199;
            uriHandle[ComponentLoader.AttachToolbar(33510)] = 200;
            uriHandle[ComponentLoader.AttachToolbar(33523)] = 201;
            uriHandle[ComponentLoader.AttachToolbar(33546)] = 202;
            uriHandle[ComponentLoader.AttachToolbar(33633)] = 203;
            uriHandle[ComponentLoader.AttachToolbar(33578)] = 204;
            uriHandle[ComponentLoader.AttachToolbar(33591)] = 205;
            uriHandle[ComponentLoader.AttachToolbar(33614)] = 206;
            // Near the end the arguments are still unrelated to the positions; only line order
            // decides the values.
            uriHandle[ComponentLoader.AttachToolbar(32866)] = 207;
            uriHandle[ComponentLoader.AttachToolbar(33646)] = 208;
            uriHandle[ComponentLoader.AttachToolbar(33714)] = 209;
            uriHandle[ComponentLoader.AttachToolbar(33659)] = 210;
            uriHandle[ComponentLoader.AttachToolbar(33672)] = 211;
            uriHandle[ComponentLoader.AttachToolbar(33727)] = 212;
            uriHandle[ComponentLoader.AttachToolbar(33695)] = 213;
            uriHandle[ComponentLoader.AttachToolbar(32728)] = 214;
            uriHandle[ComponentLoader.AttachToolbar(32548)] = 215;
            uriHandle[ComponentLoader.AttachToolbar(33808)] = 216;
            uriHandle[ComponentLoader.AttachToolbar(33753)] = 217;
            uriHandle[ComponentLoader.AttachToolbar(33766)] = 218;
            uriHandle[ComponentLoader.AttachToolbar(33789)] = 219;
            uriHandle[ComponentLoader.AttachToolbar(33821)] = 220;
            uriHandle[ComponentLoader.AttachToolbar(32773)] = 221;
            uriHandle[ComponentLoader.AttachToolbar(33834)] = 222;
            // Final assignment, giving position 223. This is the highest value the table can hold,
            // so all stored values lie in 0 to 223. Because of the overwrites above, fewer than
            // 224 distinct keys can remain.
            uriHandle[ComponentLoader.AttachToolbar(32855)] = 223;
        }

        #endregion


    }
}
