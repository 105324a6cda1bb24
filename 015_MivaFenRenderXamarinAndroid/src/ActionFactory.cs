/*
 * Builds a static table that maps strings from StreamSettings.UpdateDisk to the integers 0 through
 * 222, numbered in the order the entries are written, and gives each new ActionFactory fixed
 * starting values for two members. The constructor and the table builder are separate: making an
 * instance does not fill the table, and the table exists only after BuildImage has run. Because
 * BuildImage is static, the table is shared by the whole type rather than held per instance, and
 * calling BuildImage again replaces it.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    internal partial class ActionFactory : LineDesigner
    {
        #region Constructors

        /// <summary>
        /// Sets the two members that ActionFactory or its base LineDesigner declares outside this
        /// class body, so every new instance starts from the same pair of values. It does not touch
        /// the shared string table, which keeps its current state no matter how many instances are
        /// created.
        /// </summary>
        internal ActionFactory()
        {
            // activeGenerator starts at 2048 for every instance; the value is fixed here and does
            // not depend on any argument or on the static table.
            this.activeGenerator = 2048;

            // ReplaceAspect starts at 256, set after activeGenerator; neither assignment reads the
            // other, so swapping the two lines would not change the result.
            this.ReplaceAspect = 256;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the shared lookup table from scratch and is static, so it can run without an
        /// instance. Each entry takes the string that StreamSettings.UpdateDisk returns for a fixed
        /// integer argument as its key. Its value is the entry's position in this list, counting
        /// from 0, so the value shows where the entry sits in the list and has no link to the
        /// argument. Code that reads currentAddress before the first call sees whatever the member
        /// held before, not this table.
        /// </summary>
        private static void BuildImage()
        {
            // A new Dictionary is made on every call instead of clearing the old one, so stale
            // keys from an earlier build cannot survive. Any code still holding a reference to the
            // old dictionary keeps the old contents. The default comparer for string keys is
            // ordinal and case-sensitive, so a key must match the returned string exactly.
            currentAddress = new Dictionary<string, int>();
            // Entries use the indexer instead of Add. If a key is already present, its value is
            // replaced rather than raising an exception, so the last assignment for a given string
            // wins. The first entry gets value 0.
            currentAddress[StreamSettings.UpdateDisk(30922)] = 0;
            currentAddress[StreamSettings.UpdateDisk(30933)] = 1;
            currentAddress[StreamSettings.UpdateDisk(30946)] = 2;
            currentAddress[StreamSettings.UpdateDisk(30963)] = 3;
            currentAddress[StreamSettings.UpdateDisk(30984)] = 4;
            currentAddress[StreamSettings.UpdateDisk(30997)] = 5;
            currentAddress[StreamSettings.UpdateDisk(31012)] = 6;
            currentAddress[StreamSettings.UpdateDisk(31807)] = 7;
            currentAddress[StreamSettings.UpdateDisk(31052)] = 8;
            currentAddress[StreamSettings.UpdateDisk(31071)] = 9;
            currentAddress[StreamSettings.UpdateDisk(31092)] = 10;
            currentAddress[StreamSettings.UpdateDisk(31109)] = 11;
            currentAddress[StreamSettings.UpdateDisk(31118)] = 12;
            // This argument, 31129, is passed again further down, where the entry is given value
            // 140. If both calls return the same string, the later assignment overwrites this one,
            // and a lookup of that string yields 140, not 13.
            currentAddress[StreamSettings.UpdateDisk(31129)] = 13;
            currentAddress[StreamSettings.UpdateDisk(31142)] = 14;
            currentAddress[StreamSettings.UpdateDisk(31155)] = 15;
            currentAddress[StreamSettings.UpdateDisk(31166)] = 16;
            currentAddress[StreamSettings.UpdateDisk(31175)] = 17;
            currentAddress[StreamSettings.UpdateDisk(31182)] = 18;
            currentAddress[StreamSettings.UpdateDisk(31189)] = 19;
            currentAddress[StreamSettings.UpdateDisk(31200)] = 20;
            currentAddress[StreamSettings.UpdateDisk(31209)] = 21;
            currentAddress[StreamSettings.UpdateDisk(31218)] = 22;
            currentAddress[StreamSettings.UpdateDisk(31225)] = 23;
            currentAddress[StreamSettings.UpdateDisk(31236)] = 24;
            currentAddress[StreamSettings.UpdateDisk(31247)] = 25;
            currentAddress[StreamSettings.UpdateDisk(31256)] = 26;
            currentAddress[StreamSettings.UpdateDisk(31267)] = 27;
            currentAddress[StreamSettings.UpdateDisk(31286)] = 28;
            currentAddress[StreamSettings.UpdateDisk(31295)] = 29;
            currentAddress[StreamSettings.UpdateDisk(31306)] = 30;
            currentAddress[StreamSettings.UpdateDisk(31321)] = 31;
            currentAddress[StreamSettings.UpdateDisk(31338)] = 32;
            currentAddress[StreamSettings.UpdateDisk(31343)] = 33;
            currentAddress[StreamSettings.UpdateDisk(31346)] = 34;
            currentAddress[StreamSettings.UpdateDisk(31349)] = 35;
            currentAddress[StreamSettings.UpdateDisk(31352)] = 36;
            currentAddress[StreamSettings.UpdateDisk(31355)] = 37;
            currentAddress[StreamSettings.UpdateDisk(31358)] = 38;
            currentAddress[StreamSettings.UpdateDisk(31361)] = 39;
            // The argument here, 166, is far below its neighbours. The entry's value still comes
            // from its place in the sequence, 40, and not from the argument.
            currentAddress[StreamSettings.UpdateDisk(166)] = 40;
            currentAddress[StreamSettings.UpdateDisk(31364)] = 41;
            currentAddress[StreamSettings.UpdateDisk(31367)] = 42;
            currentAddress[StreamSettings.UpdateDisk(31370)] = 43;
            currentAddress[StreamSettings.UpdateDisk(31373)] = 44;
            currentAddress[StreamSettings.UpdateDisk(31376)] = 45;
            currentAddress[StreamSettings.UpdateDisk(31379)] = 46;
            currentAddress[StreamSettings.UpdateDisk(31382)] = 47;
            currentAddress[StreamSettings.UpdateDisk(31385)] = 48;
            currentAddress[StreamSettings.UpdateDisk(31388)] = 49;
            currentAddress[StreamSettings.UpdateDisk(31391)] = 50;
            currentAddress[StreamSettings.UpdateDisk(31394)] = 51;
            currentAddress[StreamSettings.UpdateDisk(31397)] = 52;
            currentAddress[StreamSettings.UpdateDisk(31400)] = 53;
            // Like the entry with argument 166, this one passes the small argument 163. Its value
            // is again its position in the sequence, 54.
            currentAddress[StreamSettings.UpdateDisk(163)] = 54;
            currentAddress[StreamSettings.UpdateDisk(31403)] = 55;
            currentAddress[StreamSettings.UpdateDisk(31406)] = 56;
            currentAddress[StreamSettings.UpdateDisk(31409)] = 57;
            currentAddress[StreamSettings.UpdateDisk(31412)] = 58;
            currentAddress[StreamSettings.UpdateDisk(31415)] = 59;
            currentAddress[StreamSettings.UpdateDisk(31438)] = 60;
            currentAddress[StreamSettings.UpdateDisk(31457)] = 61;
            currentAddress[StreamSettings.UpdateDisk(31482)] = 62;
            currentAddress[StreamSettings.UpdateDisk(31505)] = 63;
            currentAddress[StreamSettings.UpdateDisk(32229)] = 64;
            currentAddress[StreamSettings.UpdateDisk(31545)] = 65;
            currentAddress[StreamSettings.UpdateDisk(31548)] = 66;
            currentAddress[StreamSettings.UpdateDisk(31551)] = 67;
            currentAddress[StreamSettings.UpdateDisk(31554)] = 68;
            currentAddress[StreamSettings.UpdateDisk(31557)] = 69;
            currentAddress[StreamSettings.UpdateDisk(31560)] = 70;
            currentAddress[StreamSettings.UpdateDisk(31563)] = 71;
            currentAddress[StreamSettings.UpdateDisk(31566)] = 72;
            currentAddress[StreamSettings.UpdateDisk(31569)] = 73;
            currentAddress[StreamSettings.UpdateDisk(31572)] = 74;
            currentAddress[StreamSettings.UpdateDisk(31575)] = 75;
            currentAddress[StreamSettings.UpdateDisk(31578)] = 76;
            currentAddress[StreamSettings.UpdateDisk(31581)] = 77;
            currentAddress[StreamSettings.UpdateDisk(31584)] = 78;
            currentAddress[StreamSettings.UpdateDisk(31587)] = 79;
            currentAddress[StreamSettings.UpdateDisk(31590)] = 80;
            currentAddress[StreamSettings.UpdateDisk(31593)] = 81;
            currentAddress[StreamSettings.UpdateDisk(31596)] = 82;
            currentAddress[StreamSettings.UpdateDisk(31599)] = 83;
            currentAddress[StreamSettings.UpdateDisk(31602)] = 84;
            currentAddress[StreamSettings.UpdateDisk(31605)] = 85;
            currentAddress[StreamSettings.UpdateDisk(31608)] = 86;
            currentAddress[StreamSettings.UpdateDisk(31611)] = 87;
            currentAddress[StreamSettings.UpdateDisk(31614)] = 88;
            currentAddress[StreamSettings.UpdateDisk(31617)] = 89;
            currentAddress[StreamSettings.UpdateDisk(31620)] = 90;
            currentAddress[StreamSettings.UpdateDisk(31623)] = 91;
            currentAddress[StreamSettings.UpdateDisk(31642)] = 92;
            currentAddress[StreamSettings.UpdateDisk(31649)] = 93;
            currentAddress[StreamSettings.UpdateDisk(31670)] = 94;
            // Argument 32041 first appears here with value 95. The same argument is passed again
            // for values 97, 109, 111, 112, 117 and 125. If every call returns the same string,
            // each assignment replaces the one before, and the key ends up mapped to 125.
            currentAddress[StreamSettings.UpdateDisk(32041)] = 95;
            currentAddress[StreamSettings.UpdateDisk(38015)] = 96;
            // Second use of argument 32041. Under the indexer rule above it overwrites value 95
            // with 97 whenever UpdateDisk returns the same string for the same argument.
            currentAddress[StreamSettings.UpdateDisk(32041)] = 97;
            currentAddress[StreamSettings.UpdateDisk(32054)] = 98;
            currentAddress[StreamSettings.UpdateDisk(31762)] = 99;
            currentAddress[StreamSettings.UpdateDisk(32083)] = 100;
            currentAddress[StreamSettings.UpdateDisk(32164)] = 101;
            currentAddress[StreamSettings.UpdateDisk(31961)] = 102;
            currentAddress[StreamSettings.UpdateDisk(31974)] = 103;
            currentAddress[StreamSettings.UpdateDisk(32251)] = 104;
            currentAddress[StreamSettings.UpdateDisk(32181)] = 105;
            currentAddress[StreamSettings.UpdateDisk(33275)] = 106;
            currentAddress[StreamSettings.UpdateDisk(31882)] = 107;
            currentAddress[StreamSettings.UpdateDisk(32483)] = 108;
            // Third use of argument 32041, now with value 109. The dictionary holds one entry per
            // distinct string, so repeated arguments can leave fewer keys than the 223 assignments
            // in this method.
            currentAddress[StreamSettings.UpdateDisk(32041)] = 109;
            currentAddress[StreamSettings.UpdateDisk(33388)] = 110;
            currentAddress[StreamSettings.UpdateDisk(32041)] = 111;
            currentAddress[StreamSettings.UpdateDisk(32041)] = 112;
            currentAddress[StreamSettings.UpdateDisk(31526)] = 113;
            currentAddress[StreamSettings.UpdateDisk(31031)] = 114;
            currentAddress[StreamSettings.UpdateDisk(31830)] = 115;
            currentAddress[StreamSettings.UpdateDisk(32108)] = 116;
            currentAddress[StreamSettings.UpdateDisk(32041)] = 117;
            currentAddress[StreamSettings.UpdateDisk(31948)] = 118;
            currentAddress[StreamSettings.UpdateDisk(32416)] = 119;
            currentAddress[StreamSettings.UpdateDisk(32272)] = 120;
            currentAddress[StreamSettings.UpdateDisk(32636)] = 121;
            // From here on, the arguments no longer follow the rising pattern of the early
            // entries. The values still go up by one per line, so an entry's position alone sets
            // its number.
            currentAddress[StreamSettings.UpdateDisk(33740)] = 122;
            currentAddress[StreamSettings.UpdateDisk(31909)] = 123;
            currentAddress[StreamSettings.UpdateDisk(32561)] = 124;
            currentAddress[StreamSettings.UpdateDisk(32041)] = 125;
            currentAddress[StreamSettings.UpdateDisk(33853)] = 126;
            currentAddress[StreamSettings.UpdateDisk(33369)] = 127;
            currentAddress[StreamSettings.UpdateDisk(31691)] = 128;
            currentAddress[StreamSettings.UpdateDisk(31712)] = 129;
            currentAddress[StreamSettings.UpdateDisk(31721)] = 130;
            currentAddress[StreamSettings.UpdateDisk(31790)] = 131;
            currentAddress[StreamSettings.UpdateDisk(31755)] = 132;
            currentAddress[StreamSettings.UpdateDisk(32741)] = 133;
            currentAddress[StreamSettings.UpdateDisk(31775)] = 134;
            currentAddress[StreamSettings.UpdateDisk(32326)] = 135;
            currentAddress[StreamSettings.UpdateDisk(32917)] = 136;
            currentAddress[StreamSettings.UpdateDisk(32434)] = 137;
            currentAddress[StreamSettings.UpdateDisk(31855)] = 138;
            currentAddress[StreamSettings.UpdateDisk(32610)] = 139;
            // Second use of argument 31129. If the string matches the earlier one, value 13 is no
            // longer reachable by lookup, and the key resolves to 140.
            currentAddress[StreamSettings.UpdateDisk(31129)] = 140;
            currentAddress[StreamSettings.UpdateDisk(32834)] = 141;
            currentAddress[StreamSettings.UpdateDisk(32283)] = 142;
            currentAddress[StreamSettings.UpdateDisk(32760)] = 143;
            currentAddress[StreamSettings.UpdateDisk(32677)] = 144;
            currentAddress[StreamSettings.UpdateDisk(32811)] = 145;
            currentAddress[StreamSettings.UpdateDisk(32890)] = 146;
            currentAddress[StreamSettings.UpdateDisk(32240)] = 147;
            currentAddress[StreamSettings.UpdateDisk(32631)] = 148;
            currentAddress[StreamSettings.UpdateDisk(32022)] = 149;
            currentAddress[StreamSettings.UpdateDisk(31993)] = 150;
            currentAddress[StreamSettings.UpdateDisk(32352)] = 151;
            currentAddress[StreamSettings.UpdateDisk(32587)] = 152;
            currentAddress[StreamSettings.UpdateDisk(32488)] = 153;
            currentAddress[StreamSettings.UpdateDisk(32135)] = 154;
            currentAddress[StreamSettings.UpdateDisk(32707)] = 155;
            currentAddress[StreamSettings.UpdateDisk(32662)] = 156;
            currentAddress[StreamSettings.UpdateDisk(32784)] = 157;
            currentAddress[StreamSettings.UpdateDisk(32204)] = 158;
            currentAddress[StreamSettings.UpdateDisk(32991)] = 159;
            currentAddress[StreamSettings.UpdateDisk(32936)] = 160;
            currentAddress[StreamSettings.UpdateDisk(32949)] = 161;
            currentAddress[StreamSettings.UpdateDisk(33015)] = 162;
            currentAddress[StreamSettings.UpdateDisk(32972)] = 163;
            currentAddress[StreamSettings.UpdateDisk(33004)] = 164;
            currentAddress[StreamSettings.UpdateDisk(32429)] = 165;
            currentAddress[StreamSettings.UpdateDisk(33028)] = 166;
            currentAddress[StreamSettings.UpdateDisk(33100)] = 167;
            currentAddress[StreamSettings.UpdateDisk(33045)] = 168;
            currentAddress[StreamSettings.UpdateDisk(33058)] = 169;
            currentAddress[StreamSettings.UpdateDisk(33081)] = 170;
            currentAddress[StreamSettings.UpdateDisk(33168)] = 171;
            currentAddress[StreamSettings.UpdateDisk(33113)] = 172;
            currentAddress[StreamSettings.UpdateDisk(33126)] = 173;
            currentAddress[StreamSettings.UpdateDisk(33149)] = 174;
            // Values keep rising by one per line through here, so this entry gets 175 no matter
            // which argument it passes. Inserting or removing a line above would shift the value
            // of every entry below it.
            currentAddress[StreamSettings.UpdateDisk(32655)] = 175;
            currentAddress[StreamSettings.UpdateDisk(33181)] = 176;
            currentAddress[StreamSettings.UpdateDisk(33249)] = 177;
            currentAddress[StreamSettings.UpdateDisk(33194)] = 178;
            currentAddress[StreamSettings.UpdateDisk(33207)] = 179;
            currentAddress[StreamSettings.UpdateDisk(33262)] = 180;
            currentAddress[StreamSettings.UpdateDisk(33230)] = 181;
            currentAddress[StreamSettings.UpdateDisk(32873)] = 182;
            currentAddress[StreamSettings.UpdateDisk(32470)] = 183;
            currentAddress[StreamSettings.UpdateDisk(33343)] = 184;
            currentAddress[StreamSettings.UpdateDisk(33288)] = 185;
            currentAddress[StreamSettings.UpdateDisk(33301)] = 186;
            currentAddress[StreamSettings.UpdateDisk(33324)] = 187;
            currentAddress[StreamSettings.UpdateDisk(33356)] = 188;
            currentAddress[StreamSettings.UpdateDisk(32696)] = 189;
            currentAddress[StreamSettings.UpdateDisk(32566)] = 190;
            currentAddress[StreamSettings.UpdateDisk(33456)] = 191;
            currentAddress[StreamSettings.UpdateDisk(33401)] = 192;
            currentAddress[StreamSettings.UpdateDisk(33414)] = 193;
            currentAddress[StreamSettings.UpdateDisk(33480)] = 194;
            currentAddress[StreamSettings.UpdateDisk(33437)] = 195;
            currentAddress[StreamSettings.UpdateDisk(33469)] = 196;
            currentAddress[StreamSettings.UpdateDisk(32513)] = 197;
            currentAddress[StreamSettings.UpdateDisk(33493)] = 198;
            currentAddress[StreamSettings.UpdateDisk(33565)] = 199;
            currentAddress[StreamSettings.UpdateDisk(33510)] = 200;
            currentAddress[StreamSettings.UpdateDisk(33523)] = 201;
            currentAddress[StreamSettings.UpdateDisk(33546)] = 202;
            currentAddress[StreamSettings.UpdateDisk(33633)] = 203;
            currentAddress[StreamSettings.UpdateDisk(33578)] = 204;
            currentAddress[StreamSettings.UpdateDisk(33591)] = 205;
            currentAddress[StreamSettings.UpdateDisk(33614)] = 206;
            currentAddress[StreamSettings.UpdateDisk(32866)] = 207;
            currentAddress[StreamSettings.UpdateDisk(33646)] = 208;
            currentAddress[StreamSettings.UpdateDisk(33714)] = 209;
            currentAddress[StreamSettings.UpdateDisk(33659)] = 210;
            currentAddress[StreamSettings.UpdateDisk(33672)] = 211;
            currentAddress[StreamSettings.UpdateDisk(33727)] = 212;
            currentAddress[StreamSettings.UpdateDisk(33695)] = 213;
            currentAddress[StreamSettings.UpdateDisk(32728)] = 214;
            currentAddress[StreamSettings.UpdateDisk(32548)] = 215;
            currentAddress[StreamSettings.UpdateDisk(33808)] = 216;
            currentAddress[StreamSettings.UpdateDisk(33753)] = 217;
            currentAddress[StreamSettings.UpdateDisk(33766)] = 218;
            currentAddress[StreamSettings.UpdateDisk(33789)] = 219;
            currentAddress[StreamSettings.UpdateDisk(33821)] = 220;
            currentAddress[StreamSettings.UpdateDisk(32773)] = 221;
            // Last entry, value 222. If all 223 strings were distinct, the values would cover 0
            // through 222 with none missing. Any repeated string drops the earlier values assigned
            // to it, leaving gaps such as 13 or 95 in the values that lookups can return.
            currentAddress[StreamSettings.UpdateDisk(33834)] = 222;
        }


        #endregion
    }
}
