/*
 * Builds a static lookup table from strings to integer positions for WindowList. SplitGroup
 * creates a new Dictionary<string, int>, stores it in the static field wrapperPosition, and then
 * makes 223 assignments. Each key is the string PackageDesigner.EditDockingPane returns for a
 * numeric argument, and the values run from 0 to 222 in statement order. The method takes no input
 * and returns nothing, so its result lives only in that shared static field, and any code that
 * reads wrapperPosition depends on SplitGroup having run first. Entries are written with the
 * indexer, so a key produced more than once keeps only its last value, and the final count can be
 * below 223.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;
    
    internal partial class WindowList : StoreOptions
    {
      
        #region Static

        /// <summary>
        /// Fills the table that maps names to their positions.
        /// </summary>
        private static void SplitGroup()
        {
            // A new instance replaces whatever the field held, so calling SplitGroup again
            // rebuilds the table from scratch instead of adding to it. Code that kept a reference
            // to the old dictionary goes on seeing the old table. The field is set before any
            // entry is added, so a reader running during the fill can find it partly filled;
            // lookups should wait until the method returns. No comparer is passed, so keys match
            // by default string equality, which is ordinal and case-sensitive.
            wrapperPosition = new System.Collections.Generic.Dictionary<string, int>();
            // Each statement calls EditDockingPane once and uses the returned string as the key.
            // The integer argument only selects that string and has no arithmetic link to the
            // stored value. Assigning through the indexer adds the key when it is absent and
            // replaces its value when it is present, where Add would throw instead. A null key
            // makes the indexer throw ArgumentNullException, which stops the fill midway and
            // leaves the field holding only the entries written before it.
            wrapperPosition[PackageDesigner.EditDockingPane(30922)] = 0;
            wrapperPosition[PackageDesigner.EditDockingPane(30933)] = 1;
            wrapperPosition[PackageDesigner.EditDockingPane(30946)] = 2;
            wrapperPosition[PackageDesigner.EditDockingPane(30963)] = 3;
            wrapperPosition[PackageDesigner.EditDockingPane(30984)] = 4;
            wrapperPosition[PackageDesigner.EditDockingPane(30997)] = 5;
            wrapperPosition[PackageDesigner.EditDockingPane(31012)] = 6;
            // Arguments do not follow the order of the values. Here 31807 sits between 31012 and
            // 31052, yet the stored value is still the next number in sequence, 7. The value
            // depends only on where the statement stands in the list.
            wrapperPosition[PackageDesigner.EditDockingPane(31807)] = 7;
            wrapperPosition[PackageDesigner.EditDockingPane(31052)] = 8;
            wrapperPosition[PackageDesigner.EditDockingPane(31071)] = 9;
            wrapperPosition[PackageDesigner.EditDockingPane(31092)] = 10;
            wrapperPosition[PackageDesigner.EditDockingPane(31109)] = 11;
            wrapperPosition[PackageDesigner.EditDockingPane(31118)] = 12;
            // The argument 31129 is used again for position 140. If both calls yield the same
            // string, that later assignment replaces this one, and a lookup of that string returns
            // 140 rather than 13.
            wrapperPosition[PackageDesigner.EditDockingPane(31129)] = 13;
            wrapperPosition[PackageDesigner.EditDockingPane(31142)] = 14;
            wrapperPosition[PackageDesigner.EditDockingPane(31155)] = 15;
            wrapperPosition[PackageDesigner.EditDockingPane(31166)] = 16;
            wrapperPosition[PackageDesigner.EditDockingPane(31175)] = 17;
            wrapperPosition[PackageDesigner.EditDockingPane(31182)] = 18;
            wrapperPosition[PackageDesigner.EditDockingPane(31189)] = 19;
            wrapperPosition[PackageDesigner.EditDockingPane(31200)] = 20;
            wrapperPosition[PackageDesigner.EditDockingPane(31209)] = 21;
            wrapperPosition[PackageDesigner.EditDockingPane(31218)] = 22;
            wrapperPosition[PackageDesigner.EditDockingPane(31225)] = 23;
            wrapperPosition[PackageDesigner.EditDockingPane(31236)] = 24;
            wrapperPosition[PackageDesigner.EditDockingPane(31247)] = 25;
            wrapperPosition[PackageDesigner.EditDockingPane(31256)] = 26;
            wrapperPosition[PackageDesigner.EditDockingPane(31267)] = 27;
            wrapperPosition[PackageDesigner.EditDockingPane(31286)] = 28;
            wrapperPosition[PackageDesigner.EditDockingPane(31295)] = 29;
            wrapperPosition[PackageDesigner.EditDockingPane(31306)] = 30;
            wrapperPosition[PackageDesigner.EditDockingPane(31321)] = 31;
            wrapperPosition[PackageDesigner.EditDockingPane(31338)] = 32;
            wrapperPosition[PackageDesigner.EditDockingPane(31343)] = 33;
            wrapperPosition[PackageDesigner.EditDockingPane(31346)] = 34;
            wrapperPosition[PackageDesigner.EditDockingPane(31349)] = 35;
            wrapperPosition[PackageDesigner.EditDockingPane(31352)] = 36;
            wrapperPosition[PackageDesigner.EditDockingPane(31355)] = 37;
            wrapperPosition[PackageDesigner.EditDockingPane(31358)] = 38;
            wrapperPosition[PackageDesigner.EditDockingPane(31361)] = 39;
            // Arguments such as 166 here and 163 at position 54 lie far from the values around
            // them. The position still comes from statement order, so this key maps to 40.
            wrapperPosition[PackageDesigner.EditDockingPane(166)] = 40;
            wrapperPosition[PackageDesigner.EditDockingPane(31364)] = 41;
            wrapperPosition[PackageDesigner.EditDockingPane(31367)] = 42;
            wrapperPosition[PackageDesigner.EditDockingPane(31370)] = 43;
            wrapperPosition[PackageDesigner.EditDockingPane(31373)] = 44;
            wrapperPosition[PackageDesigner.EditDockingPane(31376)] = 45;
            wrapperPosition[PackageDesigner.EditDockingPane(31379)] = 46;
            wrapperPosition[PackageDesigner.EditDockingPane(31382)] = 47;
            wrapperPosition[PackageDesigner.EditDockingPane(31385)] = 48;
            wrapperPosition[PackageDesigner.EditDockingPane(31388)] = 49;
            wrapperPosition[PackageDesigner.EditDockingPane(31391)] = 50;
            wrapperPosition[PackageDesigner.EditDockingPane(31394)] = 51;
            wrapperPosition[PackageDesigner.EditDockingPane(31397)] = 52;
            wrapperPosition[PackageDesigner.EditDockingPane(31400)] = 53;
            wrapperPosition[PackageDesigner.EditDockingPane(163)] = 54;
            wrapperPosition[PackageDesigner.EditDockingPane(31403)] = 55;
            wrapperPosition[PackageDesigner.EditDockingPane(31406)] = 56;
            wrapperPosition[PackageDesigner.EditDockingPane(31409)] = 57;
            wrapperPosition[PackageDesigner.EditDockingPane(31412)] = 58;
            wrapperPosition[PackageDesigner.EditDockingPane(31415)] = 59;
            // Lookup example: the string EditDockingPane returns for 31438 maps to 60. A string no
            // statement produced is absent from the table. The indexer would then throw
            // KeyNotFoundException, while TryGetValue returns false and leaves its out value at 0.
            wrapperPosition[PackageDesigner.EditDockingPane(31438)] = 60;
            wrapperPosition[PackageDesigner.EditDockingPane(31457)] = 61;
            wrapperPosition[PackageDesigner.EditDockingPane(31482)] = 62;
            wrapperPosition[PackageDesigner.EditDockingPane(31505)] = 63;
            wrapperPosition[PackageDesigner.EditDockingPane(32229)] = 64;
            wrapperPosition[PackageDesigner.EditDockingPane(31545)] = 65;
            wrapperPosition[PackageDesigner.EditDockingPane(31548)] = 66;
            wrapperPosition[PackageDesigner.EditDockingPane(31551)] = 67;
            wrapperPosition[PackageDesigner.EditDockingPane(31554)] = 68;
            wrapperPosition[PackageDesigner.EditDockingPane(31557)] = 69;
            wrapperPosition[PackageDesigner.EditDockingPane(31560)] = 70;
            wrapperPosition[PackageDesigner.EditDockingPane(31563)] = 71;
            wrapperPosition[PackageDesigner.EditDockingPane(31566)] = 72;
            wrapperPosition[PackageDesigner.EditDockingPane(31569)] = 73;
            wrapperPosition[PackageDesigner.EditDockingPane(31572)] = 74;
            wrapperPosition[PackageDesigner.EditDockingPane(31575)] = 75;
            wrapperPosition[PackageDesigner.EditDockingPane(31578)] = 76;
            wrapperPosition[PackageDesigner.EditDockingPane(31581)] = 77;
            wrapperPosition[PackageDesigner.EditDockingPane(31584)] = 78;
            wrapperPosition[PackageDesigner.EditDockingPane(31587)] = 79;
            wrapperPosition[PackageDesigner.EditDockingPane(31590)] = 80;
            wrapperPosition[PackageDesigner.EditDockingPane(31593)] = 81;
            wrapperPosition[PackageDesigner.EditDockingPane(31596)] = 82;
            wrapperPosition[PackageDesigner.EditDockingPane(31599)] = 83;
            wrapperPosition[PackageDesigner.EditDockingPane(31602)] = 84;
            wrapperPosition[PackageDesigner.EditDockingPane(31605)] = 85;
            wrapperPosition[PackageDesigner.EditDockingPane(31608)] = 86;
            wrapperPosition[PackageDesigner.EditDockingPane(31611)] = 87;
            wrapperPosition[PackageDesigner.EditDockingPane(31614)] = 88;
            wrapperPosition[PackageDesigner.EditDockingPane(31617)] = 89;
            wrapperPosition[PackageDesigner.EditDockingPane(31620)] = 90;
            wrapperPosition[PackageDesigner.EditDockingPane(31623)] = 91;
            wrapperPosition[PackageDesigner.EditDockingPane(31642)] = 92;
            wrapperPosition[PackageDesigner.EditDockingPane(31649)] = 93;
            wrapperPosition[PackageDesigner.EditDockingPane(31670)] = 94;
            // The argument 32041 appears again for positions 97, 109, 111, 112, 117 and 125. If
            // each call returns the same string, every later assignment overwrites the one before
            // it, and only 125 remains for that key. In that case the values 95, 97, 109, 111, 112
            // and 117 belong to no key, because every other value in the list is written exactly
            // once.
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 95;
            // The value 96 is written only here. Removing this statement would leave a gap in the
            // run of positions rather than shifting the later ones.
            wrapperPosition[PackageDesigner.EditDockingPane(38015)] = 96;
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 97;
            wrapperPosition[PackageDesigner.EditDockingPane(32054)] = 98;
            wrapperPosition[PackageDesigner.EditDockingPane(31762)] = 99;
            wrapperPosition[PackageDesigner.EditDockingPane(32083)] = 100;
            wrapperPosition[PackageDesigner.EditDockingPane(32164)] = 101;
            wrapperPosition[PackageDesigner.EditDockingPane(31961)] = 102;
            wrapperPosition[PackageDesigner.EditDockingPane(31974)] = 103;
            wrapperPosition[PackageDesigner.EditDockingPane(32251)] = 104;
            wrapperPosition[PackageDesigner.EditDockingPane(32181)] = 105;
            wrapperPosition[PackageDesigner.EditDockingPane(33275)] = 106;
            wrapperPosition[PackageDesigner.EditDockingPane(31882)] = 107;
            wrapperPosition[PackageDesigner.EditDockingPane(32483)] = 108;
            // Another use of 32041, so with equal strings this value of 109 lasts only until the
            // assignment for 111 replaces it.
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 109;
            wrapperPosition[PackageDesigner.EditDockingPane(33388)] = 110;
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 111;
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 112;
            wrapperPosition[PackageDesigner.EditDockingPane(31526)] = 113;
            wrapperPosition[PackageDesigner.EditDockingPane(31031)] = 114;
            wrapperPosition[PackageDesigner.EditDockingPane(31830)] = 115;
            wrapperPosition[PackageDesigner.EditDockingPane(32108)] = 116;
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 117;
            wrapperPosition[PackageDesigner.EditDockingPane(31948)] = 118;
            wrapperPosition[PackageDesigner.EditDockingPane(32416)] = 119;
            wrapperPosition[PackageDesigner.EditDockingPane(32272)] = 120;
            wrapperPosition[PackageDesigner.EditDockingPane(32636)] = 121;
            wrapperPosition[PackageDesigner.EditDockingPane(33740)] = 122;
            wrapperPosition[PackageDesigner.EditDockingPane(31909)] = 123;
            wrapperPosition[PackageDesigner.EditDockingPane(32561)] = 124;
            // Final assignment for 32041 in the list. With equal strings from every call, this is
            // the value that key holds once the method returns.
            wrapperPosition[PackageDesigner.EditDockingPane(32041)] = 125;
            wrapperPosition[PackageDesigner.EditDockingPane(33853)] = 126;
            wrapperPosition[PackageDesigner.EditDockingPane(33369)] = 127;
            wrapperPosition[PackageDesigner.EditDockingPane(31691)] = 128;
            wrapperPosition[PackageDesigner.EditDockingPane(31712)] = 129;
            wrapperPosition[PackageDesigner.EditDockingPane(31721)] = 130;
            wrapperPosition[PackageDesigner.EditDockingPane(31790)] = 131;
            wrapperPosition[PackageDesigner.EditDockingPane(31755)] = 132;
            wrapperPosition[PackageDesigner.EditDockingPane(32741)] = 133;
            wrapperPosition[PackageDesigner.EditDockingPane(31775)] = 134;
            wrapperPosition[PackageDesigner.EditDockingPane(32326)] = 135;
            wrapperPosition[PackageDesigner.EditDockingPane(32917)] = 136;
            wrapperPosition[PackageDesigner.EditDockingPane(32434)] = 137;
            wrapperPosition[PackageDesigner.EditDockingPane(31855)] = 138;
            wrapperPosition[PackageDesigner.EditDockingPane(32610)] = 139;
            // Traced example: if 31129 gives the same string both times, the value 13 written
            // earlier is replaced here, and the dictionary ends with that key mapped to 140.
            wrapperPosition[PackageDesigner.EditDockingPane(31129)] = 140;
            wrapperPosition[PackageDesigner.EditDockingPane(32834)] = 141;
            wrapperPosition[PackageDesigner.EditDockingPane(32283)] = 142;
            wrapperPosition[PackageDesigner.EditDockingPane(32760)] = 143;
            wrapperPosition[PackageDesigner.EditDockingPane(32677)] = 144;
            wrapperPosition[PackageDesigner.EditDockingPane(32811)] = 145;
            wrapperPosition[PackageDesigner.EditDockingPane(32890)] = 146;
            wrapperPosition[PackageDesigner.EditDockingPane(32240)] = 147;
            wrapperPosition[PackageDesigner.EditDockingPane(32631)] = 148;
            wrapperPosition[PackageDesigner.EditDockingPane(32022)] = 149;
            wrapperPosition[PackageDesigner.EditDockingPane(31993)] = 150;
            wrapperPosition[PackageDesigner.EditDockingPane(32352)] = 151;
            wrapperPosition[PackageDesigner.EditDockingPane(32587)] = 152;
            wrapperPosition[PackageDesigner.EditDockingPane(32488)] = 153;
            wrapperPosition[PackageDesigner.EditDockingPane(32135)] = 154;
            wrapperPosition[PackageDesigner.EditDockingPane(32707)] = 155;
            wrapperPosition[PackageDesigner.EditDockingPane(32662)] = 156;
            wrapperPosition[PackageDesigner.EditDockingPane(32784)] = 157;
            wrapperPosition[PackageDesigner.EditDockingPane(32204)] = 158;
            wrapperPosition[PackageDesigner.EditDockingPane(32991)] = 159;
            wrapperPosition[PackageDesigner.EditDockingPane(32936)] = 160;
            wrapperPosition[PackageDesigner.EditDockingPane(32949)] = 161;
            wrapperPosition[PackageDesigner.EditDockingPane(33015)] = 162;
            wrapperPosition[PackageDesigner.EditDockingPane(32972)] = 163;
            wrapperPosition[PackageDesigner.EditDockingPane(33004)] = 164;
            wrapperPosition[PackageDesigner.EditDockingPane(32429)] = 165;
            wrapperPosition[PackageDesigner.EditDockingPane(33028)] = 166;
            wrapperPosition[PackageDesigner.EditDockingPane(33100)] = 167;
            wrapperPosition[PackageDesigner.EditDockingPane(33045)] = 168;
            wrapperPosition[PackageDesigner.EditDockingPane(33058)] = 169;
            wrapperPosition[PackageDesigner.EditDockingPane(33081)] = 170;
            wrapperPosition[PackageDesigner.EditDockingPane(33168)] = 171;
            wrapperPosition[PackageDesigner.EditDockingPane(33113)] = 172;
            wrapperPosition[PackageDesigner.EditDockingPane(33126)] = 173;
            wrapperPosition[PackageDesigner.EditDockingPane(33149)] = 174;
            wrapperPosition[PackageDesigner.EditDockingPane(32655)] = 175;
            wrapperPosition[PackageDesigner.EditDockingPane(33181)] = 176;
            wrapperPosition[PackageDesigner.EditDockingPane(33249)] = 177;
            wrapperPosition[PackageDesigner.EditDockingPane(33194)] = 178;
            wrapperPosition[PackageDesigner.EditDockingPane(33207)] = 179;
            wrapperPosition[PackageDesigner.EditDockingPane(33262)] = 180;
            wrapperPosition[PackageDesigner.EditDockingPane(33230)] = 181;
            wrapperPosition[PackageDesigner.EditDockingPane(32873)] = 182;
            wrapperPosition[PackageDesigner.EditDockingPane(32470)] = 183;
            wrapperPosition[PackageDesigner.EditDockingPane(33343)] = 184;
            wrapperPosition[PackageDesigner.EditDockingPane(33288)] = 185;
            wrapperPosition[PackageDesigner.EditDockingPane(33301)] = 186;
            wrapperPosition[PackageDesigner.EditDockingPane(33324)] = 187;
            wrapperPosition[PackageDesigner.EditDockingPane(33356)] = 188;
            wrapperPosition[PackageDesigner.EditDockingPane(32696)] = 189;
            wrapperPosition[PackageDesigner.EditDockingPane(32566)] = 190;
            wrapperPosition[PackageDesigner.EditDockingPane(33456)] = 191;
            wrapperPosition[PackageDesigner.EditDockingPane(33401)] = 192;
            wrapperPosition[PackageDesigner.EditDockingPane(33414)] = 193;
            wrapperPosition[PackageDesigner.EditDockingPane(33480)] = 194;
            wrapperPosition[PackageDesigner.EditDockingPane(33437)] = 195;
            wrapperPosition[PackageDesigner.EditDockingPane(33469)] = 196;
            wrapperPosition[PackageDesigner.EditDockingPane(32513)] = 197;
            wrapperPosition[PackageDesigner.EditDockingPane(33493)] = 198;
            wrapperPosition[PackageDesigner.EditDockingPane(33565)] = 199;
            wrapperPosition[PackageDesigner.EditDockingPane(33510)] = 200;
            wrapperPosition[PackageDesigner.EditDockingPane(33523)] = 201;
            wrapperPosition[PackageDesigner.EditDockingPane(33546)] = 202;
            wrapperPosition[PackageDesigner.EditDockingPane(33633)] = 203;
            wrapperPosition[PackageDesigner.EditDockingPane(33578)] = 204;
            wrapperPosition[PackageDesigner.EditDockingPane(33591)] = 205;
            wrapperPosition[PackageDesigner.EditDockingPane(33614)] = 206;
            wrapperPosition[PackageDesigner.EditDockingPane(32866)] = 207;
            wrapperPosition[PackageDesigner.EditDockingPane(33646)] = 208;
            wrapperPosition[PackageDesigner.EditDockingPane(33714)] = 209;
            wrapperPosition[PackageDesigner.EditDockingPane(33659)] = 210;
            wrapperPosition[PackageDesigner.EditDockingPane(33672)] = 211;
            wrapperPosition[PackageDesigner.EditDockingPane(33727)] = 212;
            wrapperPosition[PackageDesigner.EditDockingPane(33695)] = 213;
            wrapperPosition[PackageDesigner.EditDockingPane(32728)] = 214;
            wrapperPosition[PackageDesigner.EditDockingPane(32548)] = 215;
            wrapperPosition[PackageDesigner.EditDockingPane(33808)] = 216;
            wrapperPosition[PackageDesigner.EditDockingPane(33753)] = 217;
            wrapperPosition[PackageDesigner.EditDockingPane(33766)] = 218;
            wrapperPosition[PackageDesigner.EditDockingPane(33789)] = 219;
            wrapperPosition[PackageDesigner.EditDockingPane(33821)] = 220;
            wrapperPosition[PackageDesigner.EditDockingPane(32773)] = 221;
            // Last entry, holding 222. An entry appended after it would take 223 to keep the
            // values gap-free and in statement order. Inserting one in the middle means
            // renumbering every later statement if the run is to stay contiguous.
            wrapperPosition[PackageDesigner.EditDockingPane(33834)] = 222;
        }

#endregion
    }
}
