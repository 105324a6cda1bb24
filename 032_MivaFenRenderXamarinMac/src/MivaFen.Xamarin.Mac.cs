/*
 * Builds a static lookup table that maps strings from DomainSettings.ListControl to integer codes
 * 0 through 222, for DirectoryType in the Xamarin.Mac rendering namespace. The one method,
 * DeleteCondition, replaces the shared static field variableEnabled with a new dictionary and
 * fills it in a fixed order. Code that reads the field after the call can then turn one of those
 * strings into its code. The order of the statements matters for two reasons. Each value comes
 * from its position in the list rather than from the argument. The dictionary indexer also
 * overwrites, so when an argument repeats, the last assignment for it decides the stored code.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;
    using Foundation;
    using CoreGraphics;
    using ImageIO;
    using MivaFen;
    using MivaFen.GraphicsModel;

    internal partial class DirectoryType : TemplateTree
    {
        /// <summary>
        /// DeleteCondition is private, static and parameterless, and it returns nothing. It works
        /// only through the static field variableEnabled, which it replaces rather than clears. It
        /// does no checks of its own. An exception from DomainSettings.ListControl, or an
        /// ArgumentNullException from the dictionary if ListControl returns null, leaves the method
        /// early. In that case the field still holds the new dictionary with only the entries
        /// inserted so far.
        /// </summary>
        private static void DeleteCondition()
        {
            // A new Dictionary with the default string comparer, which is ordinal and
            // case-sensitive, is created on every call, so entries from an earlier call are
            // discarded. Anything that kept a reference to the previous dictionary still sees the
            // old contents. Because the field is assigned before any insertion, a reader on
            // another thread during the call may find an incomplete table.
            variableEnabled = new Dictionary<string, int>();
            // Each key is the string ListControl returns for the given number, and the stored
            // codes count up from 0 in statement order. The key text is not visible here, so
            // lookups must use strings obtained through the same ListControl numbers. Indexer
            // assignment is used instead of Add, so a repeated key does not throw; it replaces the
            // value stored earlier.
            variableEnabled[DomainSettings.ListControl(30922)] = 0;
            variableEnabled[DomainSettings.ListControl(30933)] = 1;
            variableEnabled[DomainSettings.ListControl(30946)] = 2;
            variableEnabled[DomainSettings.ListControl(30963)] = 3;
            variableEnabled[DomainSettings.ListControl(30984)] = 4;
            variableEnabled[DomainSettings.ListControl(30997)] = 5;
            variableEnabled[DomainSettings.ListControl(31012)] = 6;
            variableEnabled[DomainSettings.ListControl(31807)] = 7;
            variableEnabled[DomainSettings.ListControl(31052)] = 8;
            variableEnabled[DomainSettings.ListControl(31071)] = 9;
            variableEnabled[DomainSettings.ListControl(31092)] = 10;
            variableEnabled[DomainSettings.ListControl(31109)] = 11;
            variableEnabled[DomainSettings.ListControl(31118)] = 12;
            variableEnabled[DomainSettings.ListControl(31129)] = 13;
            // The code is a running position and has no arithmetic link to the argument; for
            // example, code 14 goes with argument 31142. Inserting or removing a statement in the
            // middle shifts the code of every key that follows it.
            variableEnabled[DomainSettings.ListControl(31142)] = 14;
            variableEnabled[DomainSettings.ListControl(31155)] = 15;
            variableEnabled[DomainSettings.ListControl(31166)] = 16;
            variableEnabled[DomainSettings.ListControl(31175)] = 17;
            variableEnabled[DomainSettings.ListControl(31182)] = 18;
            variableEnabled[DomainSettings.ListControl(31189)] = 19;
            variableEnabled[DomainSettings.ListControl(31200)] = 20;
            variableEnabled[DomainSettings.ListControl(31209)] = 21;
            variableEnabled[DomainSettings.ListControl(31218)] = 22;
            variableEnabled[DomainSettings.ListControl(31225)] = 23;
            variableEnabled[DomainSettings.ListControl(31236)] = 24;
            variableEnabled[DomainSettings.ListControl(31247)] = 25;
            variableEnabled[DomainSettings.ListControl(31256)] = 26;
            variableEnabled[DomainSettings.ListControl(31267)] = 27;
            variableEnabled[DomainSettings.ListControl(31286)] = 28;
            variableEnabled[DomainSettings.ListControl(31295)] = 29;
            variableEnabled[DomainSettings.ListControl(31306)] = 30;
            variableEnabled[DomainSettings.ListControl(31321)] = 31;
            variableEnabled[DomainSettings.ListControl(31338)] = 32;
            variableEnabled[DomainSettings.ListControl(31343)] = 33;
            variableEnabled[DomainSettings.ListControl(31346)] = 34;
            variableEnabled[DomainSettings.ListControl(31349)] = 35;
            variableEnabled[DomainSettings.ListControl(31352)] = 36;
            variableEnabled[DomainSettings.ListControl(31355)] = 37;
            variableEnabled[DomainSettings.ListControl(31358)] = 38;
            variableEnabled[DomainSettings.ListControl(31361)] = 39;
            // Arguments 166 here and 163 for code 54 lie far below the surrounding arguments,
            // which are all above 30000. Their codes, 40 and 54, still follow the running position
            // like every other entry.
            variableEnabled[DomainSettings.ListControl(166)] = 40;
            variableEnabled[DomainSettings.ListControl(31364)] = 41;
            variableEnabled[DomainSettings.ListControl(31367)] = 42;
            variableEnabled[DomainSettings.ListControl(31370)] = 43;
            variableEnabled[DomainSettings.ListControl(31373)] = 44;
            variableEnabled[DomainSettings.ListControl(31376)] = 45;
            variableEnabled[DomainSettings.ListControl(31379)] = 46;
            variableEnabled[DomainSettings.ListControl(31382)] = 47;
            variableEnabled[DomainSettings.ListControl(31385)] = 48;
            variableEnabled[DomainSettings.ListControl(31388)] = 49;
            variableEnabled[DomainSettings.ListControl(31391)] = 50;
            variableEnabled[DomainSettings.ListControl(31394)] = 51;
            variableEnabled[DomainSettings.ListControl(31397)] = 52;
            variableEnabled[DomainSettings.ListControl(31400)] = 53;
            variableEnabled[DomainSettings.ListControl(163)] = 54;
            variableEnabled[DomainSettings.ListControl(31403)] = 55;
            variableEnabled[DomainSettings.ListControl(31406)] = 56;
            variableEnabled[DomainSettings.ListControl(31409)] = 57;
            variableEnabled[DomainSettings.ListControl(31412)] = 58;
            variableEnabled[DomainSettings.ListControl(31415)] = 59;
            variableEnabled[DomainSettings.ListControl(31438)] = 60;
            variableEnabled[DomainSettings.ListControl(31457)] = 61;
            variableEnabled[DomainSettings.ListControl(31482)] = 62;
            variableEnabled[DomainSettings.ListControl(31505)] = 63;
            variableEnabled[DomainSettings.ListControl(32229)] = 64;
            variableEnabled[DomainSettings.ListControl(31545)] = 65;
            variableEnabled[DomainSettings.ListControl(31548)] = 66;
            variableEnabled[DomainSettings.ListControl(31551)] = 67;
            variableEnabled[DomainSettings.ListControl(31554)] = 68;
            variableEnabled[DomainSettings.ListControl(31557)] = 69;
            variableEnabled[DomainSettings.ListControl(31560)] = 70;
            variableEnabled[DomainSettings.ListControl(31563)] = 71;
            variableEnabled[DomainSettings.ListControl(31566)] = 72;
            variableEnabled[DomainSettings.ListControl(31569)] = 73;
            variableEnabled[DomainSettings.ListControl(31572)] = 74;
            variableEnabled[DomainSettings.ListControl(31575)] = 75;
            variableEnabled[DomainSettings.ListControl(31578)] = 76;
            variableEnabled[DomainSettings.ListControl(31581)] = 77;
            variableEnabled[DomainSettings.ListControl(31584)] = 78;
            variableEnabled[DomainSettings.ListControl(31587)] = 79;
            variableEnabled[DomainSettings.ListControl(31590)] = 80;
            variableEnabled[DomainSettings.ListControl(31593)] = 81;
            variableEnabled[DomainSettings.ListControl(31596)] = 82;
            variableEnabled[DomainSettings.ListControl(31599)] = 83;
            variableEnabled[DomainSettings.ListControl(31602)] = 84;
            variableEnabled[DomainSettings.ListControl(31605)] = 85;
            variableEnabled[DomainSettings.ListControl(31608)] = 86;
            variableEnabled[DomainSettings.ListControl(31611)] = 87;
            variableEnabled[DomainSettings.ListControl(31614)] = 88;
            variableEnabled[DomainSettings.ListControl(31617)] = 89;
            variableEnabled[DomainSettings.ListControl(31620)] = 90;
            variableEnabled[DomainSettings.ListControl(31623)] = 91;
            variableEnabled[DomainSettings.ListControl(31642)] = 92;
            variableEnabled[DomainSettings.ListControl(31649)] = 93;
            variableEnabled[DomainSettings.ListControl(31670)] = 94;
            // Argument 32041 is first given code 95 here and is passed again for codes 97, 109,
            // 111, 112, 117 and 125. If ListControl yields the same string for the same argument,
            // each later assignment overwrites the one before. The lookup for that string then
            // ends at 125, and the codes 95, 97, 109, 111, 112 and 117 are not stored under any
            // key.
            variableEnabled[DomainSettings.ListControl(32041)] = 95;
            variableEnabled[DomainSettings.ListControl(38015)] = 96;
            // Code 97 repeats argument 32041 and therefore replaces the 95 stored two statements
            // earlier. Code 96, in between, keeps its own key from argument 38015.
            variableEnabled[DomainSettings.ListControl(32041)] = 97;
            variableEnabled[DomainSettings.ListControl(32054)] = 98;
            variableEnabled[DomainSettings.ListControl(31762)] = 99;
            variableEnabled[DomainSettings.ListControl(32083)] = 100;
            variableEnabled[DomainSettings.ListControl(32164)] = 101;
            variableEnabled[DomainSettings.ListControl(31961)] = 102;
            variableEnabled[DomainSettings.ListControl(31974)] = 103;
            variableEnabled[DomainSettings.ListControl(32251)] = 104;
            variableEnabled[DomainSettings.ListControl(32181)] = 105;
            variableEnabled[DomainSettings.ListControl(33275)] = 106;
            variableEnabled[DomainSettings.ListControl(31882)] = 107;
            variableEnabled[DomainSettings.ListControl(32483)] = 108;
            // This is the last of the seven assignments for argument 32041. It fixes 125 as the
            // code that later lookups return for that string, provided no statement after it uses
            // 32041 again.
            variableEnabled[DomainSettings.ListControl(32041)] = 109;
            variableEnabled[DomainSettings.ListControl(33388)] = 110;
            // Codes 111 and 112 both pass 32041. Each briefly holds that key before code 117 and
            // then code 125 replace it. Reordering these statements would change which code
            // survives for the string.
            variableEnabled[DomainSettings.ListControl(32041)] = 111;
            variableEnabled[DomainSettings.ListControl(32041)] = 112;
            variableEnabled[DomainSettings.ListControl(31526)] = 113;
            variableEnabled[DomainSettings.ListControl(31031)] = 114;
            variableEnabled[DomainSettings.ListControl(31830)] = 115;
            variableEnabled[DomainSettings.ListControl(32108)] = 116;
            variableEnabled[DomainSettings.ListControl(32041)] = 117;
            variableEnabled[DomainSettings.ListControl(31948)] = 118;
            variableEnabled[DomainSettings.ListControl(32416)] = 119;
            variableEnabled[DomainSettings.ListControl(32272)] = 120;
            variableEnabled[DomainSettings.ListControl(32636)] = 121;
            variableEnabled[DomainSettings.ListControl(33740)] = 122;
            variableEnabled[DomainSettings.ListControl(31909)] = 123;
            variableEnabled[DomainSettings.ListControl(32561)] = 124;
            variableEnabled[DomainSettings.ListControl(32041)] = 125;
            variableEnabled[DomainSettings.ListControl(33853)] = 126;
            variableEnabled[DomainSettings.ListControl(33369)] = 127;
            variableEnabled[DomainSettings.ListControl(31691)] = 128;
            variableEnabled[DomainSettings.ListControl(31712)] = 129;
            variableEnabled[DomainSettings.ListControl(31721)] = 130;
            variableEnabled[DomainSettings.ListControl(31790)] = 131;
            variableEnabled[DomainSettings.ListControl(31755)] = 132;
            variableEnabled[DomainSettings.ListControl(32741)] = 133;
            variableEnabled[DomainSettings.ListControl(31775)] = 134;
            variableEnabled[DomainSettings.ListControl(32326)] = 135;
            variableEnabled[DomainSettings.ListControl(32917)] = 136;
            variableEnabled[DomainSettings.ListControl(32434)] = 137;
            variableEnabled[DomainSettings.ListControl(31855)] = 138;
            variableEnabled[DomainSettings.ListControl(32610)] = 139;
            // Argument 31129 was already mapped to code 13 near the start of the list. This
            // assignment replaces it, so that string resolves to 140 and code 13 is left without a
            // key. Moving this statement above the earlier one would reverse the outcome and leave
            // 13 in place instead.
            variableEnabled[DomainSettings.ListControl(31129)] = 140;
            variableEnabled[DomainSettings.ListControl(32834)] = 141;
            variableEnabled[DomainSettings.ListControl(32283)] = 142;
            variableEnabled[DomainSettings.ListControl(32760)] = 143;
            variableEnabled[DomainSettings.ListControl(32677)] = 144;
            variableEnabled[DomainSettings.ListControl(32811)] = 145;
            variableEnabled[DomainSettings.ListControl(32890)] = 146;
            variableEnabled[DomainSettings.ListControl(32240)] = 147;
            variableEnabled[DomainSettings.ListControl(32631)] = 148;
            variableEnabled[DomainSettings.ListControl(32022)] = 149;
            variableEnabled[DomainSettings.ListControl(31993)] = 150;
            variableEnabled[DomainSettings.ListControl(32352)] = 151;
            variableEnabled[DomainSettings.ListControl(32587)] = 152;
            variableEnabled[DomainSettings.ListControl(32488)] = 153;
            variableEnabled[DomainSettings.ListControl(32135)] = 154;
            variableEnabled[DomainSettings.ListControl(32707)] = 155;
            variableEnabled[DomainSettings.ListControl(32662)] = 156;
            variableEnabled[DomainSettings.ListControl(32784)] = 157;
            variableEnabled[DomainSettings.ListControl(32204)] = 158;
            variableEnabled[DomainSettings.ListControl(32991)] = 159;
            variableEnabled[DomainSettings.ListControl(32936)] = 160;
            variableEnabled[DomainSettings.ListControl(32949)] = 161;
            variableEnabled[DomainSettings.ListControl(33015)] = 162;
            variableEnabled[DomainSettings.ListControl(32972)] = 163;
            variableEnabled[DomainSettings.ListControl(33004)] = 164;
            variableEnabled[DomainSettings.ListControl(32429)] = 165;
            variableEnabled[DomainSettings.ListControl(33028)] = 166;
            variableEnabled[DomainSettings.ListControl(33100)] = 167;
            variableEnabled[DomainSettings.ListControl(33045)] = 168;
            variableEnabled[DomainSettings.ListControl(33058)] = 169;
            variableEnabled[DomainSettings.ListControl(33081)] = 170;
            variableEnabled[DomainSettings.ListControl(33168)] = 171;
            variableEnabled[DomainSettings.ListControl(33113)] = 172;
            variableEnabled[DomainSettings.ListControl(33126)] = 173;
            variableEnabled[DomainSettings.ListControl(33149)] = 174;
            variableEnabled[DomainSettings.ListControl(32655)] = 175;
            variableEnabled[DomainSettings.ListControl(33181)] = 176;
            variableEnabled[DomainSettings.ListControl(33249)] = 177;
            variableEnabled[DomainSettings.ListControl(33194)] = 178;
            variableEnabled[DomainSettings.ListControl(33207)] = 179;
            variableEnabled[DomainSettings.ListControl(33262)] = 180;
            variableEnabled[DomainSettings.ListControl(33230)] = 181;
            variableEnabled[DomainSettings.ListControl(32873)] = 182;
            variableEnabled[DomainSettings.ListControl(32470)] = 183;
            variableEnabled[DomainSettings.ListControl(33343)] = 184;
            variableEnabled[DomainSettings.ListControl(33288)] = 185;
            variableEnabled[DomainSettings.ListControl(33301)] = 186;
            variableEnabled[DomainSettings.ListControl(33324)] = 187;
            variableEnabled[DomainSettings.ListControl(33356)] = 188;
            variableEnabled[DomainSettings.ListControl(32696)] = 189;
            variableEnabled[DomainSettings.ListControl(32566)] = 190;
            variableEnabled[DomainSettings.ListControl(33456)] = 191;
            variableEnabled[DomainSettings.ListControl(33401)] = 192;
            variableEnabled[DomainSettings.ListControl(33414)] = 193;
            variableEnabled[DomainSettings.ListControl(33480)] = 194;
            variableEnabled[DomainSettings.ListControl(33437)] = 195;
            variableEnabled[DomainSettings.ListControl(33469)] = 196;
            variableEnabled[DomainSettings.ListControl(32513)] = 197;
            variableEnabled[DomainSettings.ListControl(33493)] = 198;
            variableEnabled[DomainSettings.ListControl(33565)] = 199;
            variableEnabled[DomainSettings.ListControl(33510)] = 200;
            variableEnabled[DomainSettings.ListControl(33523)] = 201;
            variableEnabled[DomainSettings.ListControl(33546)] = 202;
            variableEnabled[DomainSettings.ListControl(33633)] = 203;
            variableEnabled[DomainSettings.ListControl(33578)] = 204;
            variableEnabled[DomainSettings.ListControl(33591)] = 205;
            variableEnabled[DomainSettings.ListControl(33614)] = 206;
            variableEnabled[DomainSettings.ListControl(32866)] = 207;
            variableEnabled[DomainSettings.ListControl(33646)] = 208;
            variableEnabled[DomainSettings.ListControl(33714)] = 209;
            variableEnabled[DomainSettings.ListControl(33659)] = 210;
            variableEnabled[DomainSettings.ListControl(33672)] = 211;
            variableEnabled[DomainSettings.ListControl(33727)] = 212;
            variableEnabled[DomainSettings.ListControl(33695)] = 213;
            variableEnabled[DomainSettings.ListControl(32728)] = 214;
            variableEnabled[DomainSettings.ListControl(32548)] = 215;
            variableEnabled[DomainSettings.ListControl(33808)] = 216;
            variableEnabled[DomainSettings.ListControl(33753)] = 217;
            variableEnabled[DomainSettings.ListControl(33766)] = 218;
            variableEnabled[DomainSettings.ListControl(33789)] = 219;
            variableEnabled[DomainSettings.ListControl(33821)] = 220;
            variableEnabled[DomainSettings.ListControl(32773)] = 221;
            // Code 222 is the highest, and 223 assignments are made, counting from 0. With the six
            // extra uses of 32041 and the one extra use of 31129, the dictionary ends with at most
            // 216 keys while its codes still reach 222. The stored codes therefore have gaps.
            // Count cannot serve as an upper bound for the values, and iterating the dictionary
            // does not produce every integer from 0 to 222.
            variableEnabled[DomainSettings.ListControl(33834)] = 222;
        }
    }
}
