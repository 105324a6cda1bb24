/*
 * Builds a static lookup table that maps strings, each returned by StreamSettings.UpdateDisk for
 * an integer argument, to consecutive integers from 0 to 223. DisconnectWindow does all the work:
 * it replaces the shared static field lockDisposed with a new Dictionary<string, int> and fills it
 * with 224 indexer assignments in a fixed order. Code elsewhere in the partial class ActionFactory
 * can then use the field to turn a string into its small integer position. Because the field is
 * swapped for a new map on every call, this method has to run before any lookup, or that lookup
 * sees either null or the previous map.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;
    using System.Runtime;

    internal partial class ActionFactory : LineDesigner
    {
        /// <summary>
        /// Rebuilds lockDisposed from scratch, so calling it more than once is harmless apart from
        /// the work done. Nothing is taken as input and nothing is returned; the only effect is the
        /// new contents of the static field. The method is private, so only members of this partial
        /// class can start the rebuild. There is no locking around the rebuild. A reader on another
        /// thread can see the new dictionary before it is full, and then a lookup that would
        /// succeed later fails with KeyNotFoundException, or TryGetValue returns false.
        /// </summary>
        private static void DisconnectWindow()
        {
            // A new dictionary is made on every call instead of clearing the old one. Any code
            // that kept a reference to the earlier map keeps seeing its old contents. The default
            // string comparer is used, so keys are matched ordinally and case-sensitively. A
            // string that differs from a key only in letter case does not match it.
            lockDisposed = new System.Collections.Generic.Dictionary<string, int>();

            // The value stored with each key is its position in this sequence of assignments,
            // counted from 0 at this line. The integer passed to UpdateDisk plays no part in the
            // stored value; it only picks which string becomes the key. So moving, inserting or
            // removing a line shifts the numbers of every later entry, and any code that relies on
            // a given string mapping to a given number would then break.
            lockDisposed[StreamSettings.UpdateDisk(30922)] = 0;
            lockDisposed[StreamSettings.UpdateDisk(30933)] = 1;
            lockDisposed[StreamSettings.UpdateDisk(30946)] = 2;
            lockDisposed[StreamSettings.UpdateDisk(30963)] = 3;
            lockDisposed[StreamSettings.UpdateDisk(30984)] = 4;
            lockDisposed[StreamSettings.UpdateDisk(30997)] = 5;
            lockDisposed[StreamSettings.UpdateDisk(31012)] = 6;
            // The arguments do not rise steadily. 31807 comes between 31012 and 31052 here, and
            // later runs are mixed further. The stored values still count up by one per line, so
            // sorting these lines by argument would change which number each key gets.
            lockDisposed[StreamSettings.UpdateDisk(31807)] = 7;
            lockDisposed[StreamSettings.UpdateDisk(31052)] = 8;
            lockDisposed[StreamSettings.UpdateDisk(31071)] = 9;
            lockDisposed[StreamSettings.UpdateDisk(31092)] = 10;
            lockDisposed[StreamSettings.UpdateDisk(31109)] = 11;
            lockDisposed[StreamSettings.UpdateDisk(31118)] = 12;
            // UpdateDisk(31129) is called again further down with value 140. If UpdateDisk returns
            // the same string for the same argument, that later assignment replaces this 13. A
            // lookup of that string then gives 140, and no key is left mapping to 13.
            lockDisposed[StreamSettings.UpdateDisk(31129)] = 13;
            lockDisposed[StreamSettings.UpdateDisk(31142)] = 14;
            lockDisposed[StreamSettings.UpdateDisk(31155)] = 15;
            lockDisposed[StreamSettings.UpdateDisk(31166)] = 16;
            lockDisposed[StreamSettings.UpdateDisk(31175)] = 17;
            lockDisposed[StreamSettings.UpdateDisk(31182)] = 18;
            lockDisposed[StreamSettings.UpdateDisk(31189)] = 19;
            lockDisposed[StreamSettings.UpdateDisk(31200)] = 20;
            lockDisposed[StreamSettings.UpdateDisk(31209)] = 21;
            lockDisposed[StreamSettings.UpdateDisk(31218)] = 22;
            lockDisposed[StreamSettings.UpdateDisk(31225)] = 23;
            lockDisposed[StreamSettings.UpdateDisk(31236)] = 24;
            lockDisposed[StreamSettings.UpdateDisk(31247)] = 25;
            lockDisposed[StreamSettings.UpdateDisk(31256)] = 26;
            lockDisposed[StreamSettings.UpdateDisk(31267)] = 27;
            lockDisposed[StreamSettings.UpdateDisk(31286)] = 28;
            lockDisposed[StreamSettings.UpdateDisk(31295)] = 29;
            lockDisposed[StreamSettings.UpdateDisk(31306)] = 30;
            lockDisposed[StreamSettings.UpdateDisk(31321)] = 31;
            lockDisposed[StreamSettings.UpdateDisk(31338)] = 32;
            lockDisposed[StreamSettings.UpdateDisk(31343)] = 33;
            lockDisposed[StreamSettings.UpdateDisk(31346)] = 34;
            lockDisposed[StreamSettings.UpdateDisk(31349)] = 35;
            lockDisposed[StreamSettings.UpdateDisk(31352)] = 36;
            lockDisposed[StreamSettings.UpdateDisk(31355)] = 37;
            lockDisposed[StreamSettings.UpdateDisk(31358)] = 38;
            lockDisposed[StreamSettings.UpdateDisk(31361)] = 39;
            // Arguments 166 and, further down, 163 are far below the others, but they are treated
            // like every other entry. Each string is simply stored with the next number in the
            // sequence, here 40.
            lockDisposed[StreamSettings.UpdateDisk(166)] = 40;
            lockDisposed[StreamSettings.UpdateDisk(31364)] = 41;
            lockDisposed[StreamSettings.UpdateDisk(31367)] = 42;
            lockDisposed[StreamSettings.UpdateDisk(31370)] = 43;
            lockDisposed[StreamSettings.UpdateDisk(31373)] = 44;
            lockDisposed[StreamSettings.UpdateDisk(31376)] = 45;
            lockDisposed[StreamSettings.UpdateDisk(31379)] = 46;
            lockDisposed[StreamSettings.UpdateDisk(31382)] = 47;
            lockDisposed[StreamSettings.UpdateDisk(31385)] = 48;
            lockDisposed[StreamSettings.UpdateDisk(31388)] = 49;
            lockDisposed[StreamSettings.UpdateDisk(31391)] = 50;
            lockDisposed[StreamSettings.UpdateDisk(31394)] = 51;
            lockDisposed[StreamSettings.UpdateDisk(31397)] = 52;
            lockDisposed[StreamSettings.UpdateDisk(31400)] = 53;
            lockDisposed[StreamSettings.UpdateDisk(163)] = 54;
            lockDisposed[StreamSettings.UpdateDisk(31403)] = 55;
            lockDisposed[StreamSettings.UpdateDisk(31406)] = 56;
            lockDisposed[StreamSettings.UpdateDisk(31409)] = 57;
            lockDisposed[StreamSettings.UpdateDisk(31412)] = 58;
            lockDisposed[StreamSettings.UpdateDisk(31415)] = 59;
            lockDisposed[StreamSettings.UpdateDisk(31438)] = 60;
            lockDisposed[StreamSettings.UpdateDisk(31457)] = 61;
            lockDisposed[StreamSettings.UpdateDisk(31482)] = 62;
            lockDisposed[StreamSettings.UpdateDisk(31505)] = 63;
            lockDisposed[StreamSettings.UpdateDisk(32229)] = 64;
            lockDisposed[StreamSettings.UpdateDisk(31545)] = 65;
            lockDisposed[StreamSettings.UpdateDisk(31548)] = 66;
            lockDisposed[StreamSettings.UpdateDisk(31551)] = 67;
            lockDisposed[StreamSettings.UpdateDisk(31554)] = 68;
            lockDisposed[StreamSettings.UpdateDisk(31557)] = 69;
            lockDisposed[StreamSettings.UpdateDisk(31560)] = 70;
            lockDisposed[StreamSettings.UpdateDisk(31563)] = 71;
            lockDisposed[StreamSettings.UpdateDisk(31566)] = 72;
            lockDisposed[StreamSettings.UpdateDisk(31569)] = 73;
            lockDisposed[StreamSettings.UpdateDisk(31572)] = 74;
            lockDisposed[StreamSettings.UpdateDisk(31575)] = 75;
            lockDisposed[StreamSettings.UpdateDisk(31578)] = 76;
            lockDisposed[StreamSettings.UpdateDisk(31581)] = 77;
            lockDisposed[StreamSettings.UpdateDisk(31584)] = 78;
            lockDisposed[StreamSettings.UpdateDisk(31587)] = 79;
            lockDisposed[StreamSettings.UpdateDisk(31590)] = 80;
            lockDisposed[StreamSettings.UpdateDisk(31593)] = 81;
            lockDisposed[StreamSettings.UpdateDisk(31596)] = 82;
            lockDisposed[StreamSettings.UpdateDisk(31599)] = 83;
            lockDisposed[StreamSettings.UpdateDisk(31602)] = 84;
            lockDisposed[StreamSettings.UpdateDisk(31605)] = 85;
            lockDisposed[StreamSettings.UpdateDisk(31608)] = 86;
            lockDisposed[StreamSettings.UpdateDisk(31611)] = 87;
            lockDisposed[StreamSettings.UpdateDisk(31614)] = 88;
            lockDisposed[StreamSettings.UpdateDisk(31617)] = 89;
            lockDisposed[StreamSettings.UpdateDisk(31620)] = 90;
            lockDisposed[StreamSettings.UpdateDisk(31623)] = 91;
            lockDisposed[StreamSettings.UpdateDisk(31642)] = 92;
            lockDisposed[StreamSettings.UpdateDisk(31649)] = 93;
            lockDisposed[StreamSettings.UpdateDisk(31670)] = 94;
            // UpdateDisk(32041) is used here and again for values 97, 109, 111, 112, 117 and 125.
            // The indexer set replaces the value of an existing key without throwing, unlike
            // Dictionary.Add. So if equal arguments produce equal strings, only the last
            // assignment, 125, survives. Values 95, 97, 109, 111, 112 and 117 are then not
            // reachable by any lookup.
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 95;
            lockDisposed[StreamSettings.UpdateDisk(38015)] = 96;
            // Repeats the key from value 95. For equal strings the entry now holds 97, and the 95
            // written two lines earlier is overwritten.
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 97;
            lockDisposed[StreamSettings.UpdateDisk(32054)] = 98;
            lockDisposed[StreamSettings.UpdateDisk(31762)] = 99;
            lockDisposed[StreamSettings.UpdateDisk(32083)] = 100;
            lockDisposed[StreamSettings.UpdateDisk(32164)] = 101;
            lockDisposed[StreamSettings.UpdateDisk(31961)] = 102;
            lockDisposed[StreamSettings.UpdateDisk(31974)] = 103;
            lockDisposed[StreamSettings.UpdateDisk(32251)] = 104;
            lockDisposed[StreamSettings.UpdateDisk(32181)] = 105;
            lockDisposed[StreamSettings.UpdateDisk(33275)] = 106;
            lockDisposed[StreamSettings.UpdateDisk(31882)] = 107;
            lockDisposed[StreamSettings.UpdateDisk(32483)] = 108;
            // Another repeat of argument 32041, moving that key's value to 109. It is overwritten
            // again at 111, 112, 117 and 125.
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 109;
            lockDisposed[StreamSettings.UpdateDisk(33388)] = 110;
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 111;
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 112;
            lockDisposed[StreamSettings.UpdateDisk(31526)] = 113;
            lockDisposed[StreamSettings.UpdateDisk(31031)] = 114;
            lockDisposed[StreamSettings.UpdateDisk(31830)] = 115;
            lockDisposed[StreamSettings.UpdateDisk(32108)] = 116;
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 117;
            lockDisposed[StreamSettings.UpdateDisk(31948)] = 118;
            lockDisposed[StreamSettings.UpdateDisk(32416)] = 119;
            lockDisposed[StreamSettings.UpdateDisk(32272)] = 120;
            lockDisposed[StreamSettings.UpdateDisk(32636)] = 121;
            lockDisposed[StreamSettings.UpdateDisk(33740)] = 122;
            lockDisposed[StreamSettings.UpdateDisk(31909)] = 123;
            lockDisposed[StreamSettings.UpdateDisk(32561)] = 124;
            lockDisposed[StreamSettings.UpdateDisk(32041)] = 125;
            lockDisposed[StreamSettings.UpdateDisk(33853)] = 126;
            lockDisposed[StreamSettings.UpdateDisk(33369)] = 127;
            lockDisposed[StreamSettings.UpdateDisk(31691)] = 128;
            lockDisposed[StreamSettings.UpdateDisk(31712)] = 129;
            lockDisposed[StreamSettings.UpdateDisk(31721)] = 130;
            lockDisposed[StreamSettings.UpdateDisk(31790)] = 131;
            lockDisposed[StreamSettings.UpdateDisk(31755)] = 132;
            lockDisposed[StreamSettings.UpdateDisk(32741)] = 133;
            lockDisposed[StreamSettings.UpdateDisk(31775)] = 134;
            lockDisposed[StreamSettings.UpdateDisk(32326)] = 135;
            lockDisposed[StreamSettings.UpdateDisk(32917)] = 136;
            lockDisposed[StreamSettings.UpdateDisk(32434)] = 137;
            lockDisposed[StreamSettings.UpdateDisk(31855)] = 138;
            lockDisposed[StreamSettings.UpdateDisk(32610)] = 139;
            // Second use of argument 31129, which first appeared with value 13. The stored value
            // becomes 140. Entry counts are therefore lower than 224 whenever repeated arguments
            // give repeated strings. With the eight repeats shown, the map would hold at most 217
            // keys.
            lockDisposed[StreamSettings.UpdateDisk(31129)] = 140;
            lockDisposed[StreamSettings.UpdateDisk(32834)] = 141;
            lockDisposed[StreamSettings.UpdateDisk(32283)] = 142;
            lockDisposed[StreamSettings.UpdateDisk(32760)] = 143;
            lockDisposed[StreamSettings.UpdateDisk(32677)] = 144;
            lockDisposed[StreamSettings.UpdateDisk(32811)] = 145;
            lockDisposed[StreamSettings.UpdateDisk(32890)] = 146;
            lockDisposed[StreamSettings.UpdateDisk(32240)] = 147;
            lockDisposed[StreamSettings.UpdateDisk(32631)] = 148;
            lockDisposed[StreamSettings.UpdateDisk(32022)] = 149;
            lockDisposed[StreamSettings.UpdateDisk(31993)] = 150;
            lockDisposed[StreamSettings.UpdateDisk(32352)] = 151;
            lockDisposed[StreamSettings.UpdateDisk(32587)] = 152;
            lockDisposed[StreamSettings.UpdateDisk(32488)] = 153;
            lockDisposed[StreamSettings.UpdateDisk(32135)] = 154;
            lockDisposed[StreamSettings.UpdateDisk(32707)] = 155;
            lockDisposed[StreamSettings.UpdateDisk(32662)] = 156;
            lockDisposed[StreamSettings.UpdateDisk(32784)] = 157;
            lockDisposed[StreamSettings.UpdateDisk(32204)] = 158;
            // From here to the end, each line still adds one new key with the next number. A key
            // that is not among these strings is not in the map, so callers reading through the
            // indexer get KeyNotFoundException instead of a default value.
            lockDisposed[StreamSettings.UpdateDisk(32991)] = 159;
            lockDisposed[StreamSettings.UpdateDisk(32936)] = 160;
            lockDisposed[StreamSettings.UpdateDisk(32949)] = 161;
            lockDisposed[StreamSettings.UpdateDisk(33015)] = 162;
            lockDisposed[StreamSettings.UpdateDisk(32972)] = 163;
            lockDisposed[StreamSettings.UpdateDisk(33004)] = 164;
            lockDisposed[StreamSettings.UpdateDisk(32429)] = 165;
            lockDisposed[StreamSettings.UpdateDisk(33028)] = 166;
            lockDisposed[StreamSettings.UpdateDisk(33100)] = 167;
            lockDisposed[StreamSettings.UpdateDisk(33045)] = 168;
            lockDisposed[StreamSettings.UpdateDisk(33058)] = 169;
            lockDisposed[StreamSettings.UpdateDisk(33081)] = 170;
            lockDisposed[StreamSettings.UpdateDisk(33168)] = 171;
            lockDisposed[StreamSettings.UpdateDisk(33113)] = 172;
            lockDisposed[StreamSettings.UpdateDisk(33126)] = 173;
            lockDisposed[StreamSettings.UpdateDisk(33149)] = 174;
            lockDisposed[StreamSettings.UpdateDisk(32655)] = 175;
            lockDisposed[StreamSettings.UpdateDisk(33181)] = 176;
            lockDisposed[StreamSettings.UpdateDisk(33249)] = 177;
            lockDisposed[StreamSettings.UpdateDisk(33194)] = 178;
            lockDisposed[StreamSettings.UpdateDisk(33207)] = 179;
            lockDisposed[StreamSettings.UpdateDisk(33262)] = 180;
            lockDisposed[StreamSettings.UpdateDisk(33230)] = 181;
            lockDisposed[StreamSettings.UpdateDisk(32873)] = 182;
            lockDisposed[StreamSettings.UpdateDisk(32470)] = 183;
            lockDisposed[StreamSettings.UpdateDisk(33343)] = 184;
            lockDisposed[StreamSettings.UpdateDisk(33288)] = 185;
            lockDisposed[StreamSettings.UpdateDisk(33301)] = 186;
            lockDisposed[StreamSettings.UpdateDisk(33324)] = 187;
            lockDisposed[StreamSettings.UpdateDisk(33356)] = 188;
            lockDisposed[StreamSettings.UpdateDisk(32696)] = 189;
            lockDisposed[StreamSettings.UpdateDisk(32566)] = 190;
            lockDisposed[StreamSettings.UpdateDisk(33456)] = 191;
            lockDisposed[StreamSettings.UpdateDisk(33401)] = 192;
            lockDisposed[StreamSettings.UpdateDisk(33414)] = 193;
            lockDisposed[StreamSettings.UpdateDisk(33480)] = 194;
            lockDisposed[StreamSettings.UpdateDisk(33437)] = 195;
            lockDisposed[StreamSettings.UpdateDisk(33469)] = 196;
            lockDisposed[StreamSettings.UpdateDisk(32513)] = 197;
            lockDisposed[StreamSettings.UpdateDisk(33493)] = 198;
            lockDisposed[StreamSettings.UpdateDisk(33565)] = 199;
            lockDisposed[StreamSettings.UpdateDisk(33510)] = 200;
            lockDisposed[StreamSettings.UpdateDisk(33523)] = 201;
            lockDisposed[StreamSettings.UpdateDisk(33546)] = 202;
            lockDisposed[StreamSettings.UpdateDisk(33633)] = 203;
            lockDisposed[StreamSettings.UpdateDisk(33578)] = 204;
            lockDisposed[StreamSettings.UpdateDisk(33591)] = 205;
            lockDisposed[StreamSettings.UpdateDisk(33614)] = 206;
            lockDisposed[StreamSettings.UpdateDisk(32866)] = 207;
            lockDisposed[StreamSettings.UpdateDisk(33646)] = 208;
            lockDisposed[StreamSettings.UpdateDisk(33714)] = 209;
            lockDisposed[StreamSettings.UpdateDisk(33659)] = 210;
            lockDisposed[StreamSettings.UpdateDisk(33672)] = 211;
            lockDisposed[StreamSettings.UpdateDisk(33727)] = 212;
            lockDisposed[StreamSettings.UpdateDisk(33695)] = 213;
            lockDisposed[StreamSettings.UpdateDisk(32728)] = 214;
            lockDisposed[StreamSettings.UpdateDisk(32548)] = 215;
            lockDisposed[StreamSettings.UpdateDisk(33808)] = 216;
            lockDisposed[StreamSettings.UpdateDisk(33753)] = 217;
            lockDisposed[StreamSettings.UpdateDisk(33766)] = 218;
            lockDisposed[StreamSettings.UpdateDisk(33789)] = 219;
            lockDisposed[StreamSettings.UpdateDisk(33821)] = 220;
            lockDisposed[StreamSettings.UpdateDisk(32773)] = 221;
            lockDisposed[StreamSettings.UpdateDisk(33834)] = 222;
            // Last assignment, giving value 223. Because values start at 0 and rise by one per
            // line, the largest number a lookup can return is 223. That is one less than the 224
            // assignments made.
            lockDisposed[StreamSettings.UpdateDisk(32855)] = 223;
        }
    }
}
