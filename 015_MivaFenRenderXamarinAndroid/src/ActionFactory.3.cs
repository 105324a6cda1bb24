/*
 * Builds a lookup table from strings to small integers and stores it in the static field
 * syncObjectInitialized. AttachEditor fills it in one pass: each key is the string that
 * StreamSettings.UpdateDisk returns for a numeric argument, and each value is the 0-based position
 * of that write in the list, running from 0 to 222. Other code can then turn one of these strings
 * back into its position number with a single dictionary lookup instead of comparing it against
 * each string in turn. The table must be built by calling AttachEditor before any such lookup, and
 * calling it again replaces the table with a new one.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    internal partial class ActionFactory : LineDesigner
    {
        /// <summary>
        /// Holds no other state and reads no inputs. Its only effect is the new dictionary it
        /// assigns to the field, and that dictionary's contents depend only on what
        /// StreamSettings.UpdateDisk returns for the listed arguments. The field is used without a
        /// qualifier inside a static method, so C# requires it to be static. One instance is
        /// therefore shared by every ActionFactory and by all threads, and whatever this method
        /// writes is what any of them later reads.
        /// </summary>
        private static void AttachEditor()
        {
            // A new instance replaces the old one rather than being cleared, so entries from an
            // earlier call never survive a rebuild. Code that kept a reference to the previous
            // dictionary keeps reading the old contents. No comparer is passed, so keys match by
            // ordinal, case-sensitive string equality. A string that differs only in letter case
            // from a stored key finds no entry.
            syncObjectInitialized = new Dictionary<string, int>();
            // Each line writes through the indexer instead of calling Add. An equal key written a
            // second time overwrites the earlier value and throws nothing, so the last write for a
            // key decides its final value. If UpdateDisk ever returned null, this indexer would
            // throw ArgumentNullException and stop the build partway, leaving the field pointing
            // at a partly filled dictionary.
            syncObjectInitialized[StreamSettings.UpdateDisk(30922)] = 0;
            syncObjectInitialized[StreamSettings.UpdateDisk(30933)] = 1;
            syncObjectInitialized[StreamSettings.UpdateDisk(30946)] = 2;
            syncObjectInitialized[StreamSettings.UpdateDisk(30963)] = 3;
            syncObjectInitialized[StreamSettings.UpdateDisk(30984)] = 4;
            syncObjectInitialized[StreamSettings.UpdateDisk(30997)] = 5;
            syncObjectInitialized[StreamSettings.UpdateDisk(31012)] = 6;
            syncObjectInitialized[StreamSettings.UpdateDisk(31807)] = 7;
            syncObjectInitialized[StreamSettings.UpdateDisk(31052)] = 8;
            syncObjectInitialized[StreamSettings.UpdateDisk(31071)] = 9;
            syncObjectInitialized[StreamSettings.UpdateDisk(31092)] = 10;
            syncObjectInitialized[StreamSettings.UpdateDisk(31109)] = 11;
            syncObjectInitialized[StreamSettings.UpdateDisk(31118)] = 12;
            // The argument 31129 is used again further down, where it is paired with 140. If
            // UpdateDisk gives equal strings for equal arguments, that later write replaces this
            // 13. In that case no key is left mapped to 13.
            syncObjectInitialized[StreamSettings.UpdateDisk(31129)] = 13;
            syncObjectInitialized[StreamSettings.UpdateDisk(31142)] = 14;
            syncObjectInitialized[StreamSettings.UpdateDisk(31155)] = 15;
            syncObjectInitialized[StreamSettings.UpdateDisk(31166)] = 16;
            syncObjectInitialized[StreamSettings.UpdateDisk(31175)] = 17;
            syncObjectInitialized[StreamSettings.UpdateDisk(31182)] = 18;
            syncObjectInitialized[StreamSettings.UpdateDisk(31189)] = 19;
            syncObjectInitialized[StreamSettings.UpdateDisk(31200)] = 20;
            syncObjectInitialized[StreamSettings.UpdateDisk(31209)] = 21;
            syncObjectInitialized[StreamSettings.UpdateDisk(31218)] = 22;
            syncObjectInitialized[StreamSettings.UpdateDisk(31225)] = 23;
            syncObjectInitialized[StreamSettings.UpdateDisk(31236)] = 24;
            syncObjectInitialized[StreamSettings.UpdateDisk(31247)] = 25;
            syncObjectInitialized[StreamSettings.UpdateDisk(31256)] = 26;
            syncObjectInitialized[StreamSettings.UpdateDisk(31267)] = 27;
            syncObjectInitialized[StreamSettings.UpdateDisk(31286)] = 28;
            syncObjectInitialized[StreamSettings.UpdateDisk(31295)] = 29;
            syncObjectInitialized[StreamSettings.UpdateDisk(31306)] = 30;
            syncObjectInitialized[StreamSettings.UpdateDisk(31321)] = 31;
            syncObjectInitialized[StreamSettings.UpdateDisk(31338)] = 32;
            syncObjectInitialized[StreamSettings.UpdateDisk(31343)] = 33;
            syncObjectInitialized[StreamSettings.UpdateDisk(31346)] = 34;
            syncObjectInitialized[StreamSettings.UpdateDisk(31349)] = 35;
            syncObjectInitialized[StreamSettings.UpdateDisk(31352)] = 36;
            syncObjectInitialized[StreamSettings.UpdateDisk(31355)] = 37;
            syncObjectInitialized[StreamSettings.UpdateDisk(31358)] = 38;
            syncObjectInitialized[StreamSettings.UpdateDisk(31361)] = 39;
            // The numeric arguments do not rise in step with the values. Here a much smaller
            // argument sits between neighbours in the 31000s, so the value comes only from the
            // order of these statements, not from the size of the argument. Inserting or removing
            // a line shifts nothing else, because each value is written out literally rather than
            // counted.
            syncObjectInitialized[StreamSettings.UpdateDisk(166)] = 40;
            syncObjectInitialized[StreamSettings.UpdateDisk(31364)] = 41;
            syncObjectInitialized[StreamSettings.UpdateDisk(31367)] = 42;
            syncObjectInitialized[StreamSettings.UpdateDisk(31370)] = 43;
            syncObjectInitialized[StreamSettings.UpdateDisk(31373)] = 44;
            syncObjectInitialized[StreamSettings.UpdateDisk(31376)] = 45;
            syncObjectInitialized[StreamSettings.UpdateDisk(31379)] = 46;
            syncObjectInitialized[StreamSettings.UpdateDisk(31382)] = 47;
            syncObjectInitialized[StreamSettings.UpdateDisk(31385)] = 48;
            syncObjectInitialized[StreamSettings.UpdateDisk(31388)] = 49;
            syncObjectInitialized[StreamSettings.UpdateDisk(31391)] = 50;
            syncObjectInitialized[StreamSettings.UpdateDisk(31394)] = 51;
            syncObjectInitialized[StreamSettings.UpdateDisk(31397)] = 52;
            syncObjectInitialized[StreamSettings.UpdateDisk(31400)] = 53;
            syncObjectInitialized[StreamSettings.UpdateDisk(163)] = 54;
            syncObjectInitialized[StreamSettings.UpdateDisk(31403)] = 55;
            syncObjectInitialized[StreamSettings.UpdateDisk(31406)] = 56;
            syncObjectInitialized[StreamSettings.UpdateDisk(31409)] = 57;
            syncObjectInitialized[StreamSettings.UpdateDisk(31412)] = 58;
            syncObjectInitialized[StreamSettings.UpdateDisk(31415)] = 59;
            syncObjectInitialized[StreamSettings.UpdateDisk(31438)] = 60;
            syncObjectInitialized[StreamSettings.UpdateDisk(31457)] = 61;
            syncObjectInitialized[StreamSettings.UpdateDisk(31482)] = 62;
            syncObjectInitialized[StreamSettings.UpdateDisk(31505)] = 63;
            syncObjectInitialized[StreamSettings.UpdateDisk(32229)] = 64;
            syncObjectInitialized[StreamSettings.UpdateDisk(31545)] = 65;
            syncObjectInitialized[StreamSettings.UpdateDisk(31548)] = 66;
            syncObjectInitialized[StreamSettings.UpdateDisk(31551)] = 67;
            syncObjectInitialized[StreamSettings.UpdateDisk(31554)] = 68;
            syncObjectInitialized[StreamSettings.UpdateDisk(31557)] = 69;
            syncObjectInitialized[StreamSettings.UpdateDisk(31560)] = 70;
            syncObjectInitialized[StreamSettings.UpdateDisk(31563)] = 71;
            syncObjectInitialized[StreamSettings.UpdateDisk(31566)] = 72;
            syncObjectInitialized[StreamSettings.UpdateDisk(31569)] = 73;
            syncObjectInitialized[StreamSettings.UpdateDisk(31572)] = 74;
            syncObjectInitialized[StreamSettings.UpdateDisk(31575)] = 75;
            syncObjectInitialized[StreamSettings.UpdateDisk(31578)] = 76;
            syncObjectInitialized[StreamSettings.UpdateDisk(31581)] = 77;
            syncObjectInitialized[StreamSettings.UpdateDisk(31584)] = 78;
            syncObjectInitialized[StreamSettings.UpdateDisk(31587)] = 79;
            syncObjectInitialized[StreamSettings.UpdateDisk(31590)] = 80;
            syncObjectInitialized[StreamSettings.UpdateDisk(31593)] = 81;
            syncObjectInitialized[StreamSettings.UpdateDisk(31596)] = 82;
            syncObjectInitialized[StreamSettings.UpdateDisk(31599)] = 83;
            syncObjectInitialized[StreamSettings.UpdateDisk(31602)] = 84;
            syncObjectInitialized[StreamSettings.UpdateDisk(31605)] = 85;
            syncObjectInitialized[StreamSettings.UpdateDisk(31608)] = 86;
            syncObjectInitialized[StreamSettings.UpdateDisk(31611)] = 87;
            syncObjectInitialized[StreamSettings.UpdateDisk(31614)] = 88;
            syncObjectInitialized[StreamSettings.UpdateDisk(31617)] = 89;
            syncObjectInitialized[StreamSettings.UpdateDisk(31620)] = 90;
            syncObjectInitialized[StreamSettings.UpdateDisk(31623)] = 91;
            syncObjectInitialized[StreamSettings.UpdateDisk(31642)] = 92;
            syncObjectInitialized[StreamSettings.UpdateDisk(31649)] = 93;
            syncObjectInitialized[StreamSettings.UpdateDisk(31670)] = 94;
            // First of seven writes that use the argument 32041, pairing it with 95. The later
            // writes at positions 97, 109, 111, 112, 117 and 125 reuse the same argument. Traced
            // through the indexer rule, and provided equal arguments yield equal strings, the key
            // ends at 125. Values 95, 97, 109, 111, 112 and 117 would then belong to no key, and a
            // reverse search for any of them would find nothing.
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 95;
            syncObjectInitialized[StreamSettings.UpdateDisk(38015)] = 96;
            // Second write for the argument 32041. It replaces the 95 stored two lines above with
            // 97 under the same equal-result condition.
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 97;
            syncObjectInitialized[StreamSettings.UpdateDisk(32054)] = 98;
            syncObjectInitialized[StreamSettings.UpdateDisk(31762)] = 99;
            syncObjectInitialized[StreamSettings.UpdateDisk(32083)] = 100;
            syncObjectInitialized[StreamSettings.UpdateDisk(32164)] = 101;
            syncObjectInitialized[StreamSettings.UpdateDisk(31961)] = 102;
            syncObjectInitialized[StreamSettings.UpdateDisk(31974)] = 103;
            syncObjectInitialized[StreamSettings.UpdateDisk(32251)] = 104;
            syncObjectInitialized[StreamSettings.UpdateDisk(32181)] = 105;
            syncObjectInitialized[StreamSettings.UpdateDisk(33275)] = 106;
            syncObjectInitialized[StreamSettings.UpdateDisk(31882)] = 107;
            syncObjectInitialized[StreamSettings.UpdateDisk(32483)] = 108;
            // Third write for the argument 32041. It changes that key's value to 109, which a
            // later write replaces again.
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 109;
            syncObjectInitialized[StreamSettings.UpdateDisk(33388)] = 110;
            // Fourth and fifth writes for the argument 32041 come back to back here and on the
            // next line. The value moves from 111 to 112, so for this key the first of the two
            // never outlasts the next statement.
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 111;
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 112;
            syncObjectInitialized[StreamSettings.UpdateDisk(31526)] = 113;
            syncObjectInitialized[StreamSettings.UpdateDisk(31031)] = 114;
            syncObjectInitialized[StreamSettings.UpdateDisk(31830)] = 115;
            syncObjectInitialized[StreamSettings.UpdateDisk(32108)] = 116;
            // Sixth write for the argument 32041, setting 117. One more write for the same
            // argument follows, so 117 does not remain for this key either.
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 117;
            syncObjectInitialized[StreamSettings.UpdateDisk(31948)] = 118;
            syncObjectInitialized[StreamSettings.UpdateDisk(32416)] = 119;
            syncObjectInitialized[StreamSettings.UpdateDisk(32272)] = 120;
            syncObjectInitialized[StreamSettings.UpdateDisk(32636)] = 121;
            syncObjectInitialized[StreamSettings.UpdateDisk(33740)] = 122;
            syncObjectInitialized[StreamSettings.UpdateDisk(31909)] = 123;
            syncObjectInitialized[StreamSettings.UpdateDisk(32561)] = 124;
            // Last write for the argument 32041. Its value 125 is the one that remains for that
            // key after the method returns, provided equal arguments return equal strings.
            syncObjectInitialized[StreamSettings.UpdateDisk(32041)] = 125;
            syncObjectInitialized[StreamSettings.UpdateDisk(33853)] = 126;
            syncObjectInitialized[StreamSettings.UpdateDisk(33369)] = 127;
            syncObjectInitialized[StreamSettings.UpdateDisk(31691)] = 128;
            syncObjectInitialized[StreamSettings.UpdateDisk(31712)] = 129;
            syncObjectInitialized[StreamSettings.UpdateDisk(31721)] = 130;
            syncObjectInitialized[StreamSettings.UpdateDisk(31790)] = 131;
            syncObjectInitialized[StreamSettings.UpdateDisk(31755)] = 132;
            syncObjectInitialized[StreamSettings.UpdateDisk(32741)] = 133;
            syncObjectInitialized[StreamSettings.UpdateDisk(31775)] = 134;
            syncObjectInitialized[StreamSettings.UpdateDisk(32326)] = 135;
            syncObjectInitialized[StreamSettings.UpdateDisk(32917)] = 136;
            syncObjectInitialized[StreamSettings.UpdateDisk(32434)] = 137;
            syncObjectInitialized[StreamSettings.UpdateDisk(31855)] = 138;
            syncObjectInitialized[StreamSettings.UpdateDisk(32610)] = 139;
            // Reuses the argument 31129 from the 13 entry near the top. Under the indexer rule
            // this later write wins, and the key maps to 140 once the method ends.
            syncObjectInitialized[StreamSettings.UpdateDisk(31129)] = 140;
            syncObjectInitialized[StreamSettings.UpdateDisk(32834)] = 141;
            syncObjectInitialized[StreamSettings.UpdateDisk(32283)] = 142;
            syncObjectInitialized[StreamSettings.UpdateDisk(32760)] = 143;
            syncObjectInitialized[StreamSettings.UpdateDisk(32677)] = 144;
            syncObjectInitialized[StreamSettings.UpdateDisk(32811)] = 145;
            syncObjectInitialized[StreamSettings.UpdateDisk(32890)] = 146;
            syncObjectInitialized[StreamSettings.UpdateDisk(32240)] = 147;
            syncObjectInitialized[StreamSettings.UpdateDisk(32631)] = 148;
            syncObjectInitialized[StreamSettings.UpdateDisk(32022)] = 149;
            syncObjectInitialized[StreamSettings.UpdateDisk(31993)] = 150;
            syncObjectInitialized[StreamSettings.UpdateDisk(32352)] = 151;
            syncObjectInitialized[StreamSettings.UpdateDisk(32587)] = 152;
            syncObjectInitialized[StreamSettings.UpdateDisk(32488)] = 153;
            syncObjectInitialized[StreamSettings.UpdateDisk(32135)] = 154;
            syncObjectInitialized[StreamSettings.UpdateDisk(32707)] = 155;
            syncObjectInitialized[StreamSettings.UpdateDisk(32662)] = 156;
            syncObjectInitialized[StreamSettings.UpdateDisk(32784)] = 157;
            syncObjectInitialized[StreamSettings.UpdateDisk(32204)] = 158;
            syncObjectInitialized[StreamSettings.UpdateDisk(32991)] = 159;
            syncObjectInitialized[StreamSettings.UpdateDisk(32936)] = 160;
            syncObjectInitialized[StreamSettings.UpdateDisk(32949)] = 161;
            syncObjectInitialized[StreamSettings.UpdateDisk(33015)] = 162;
            syncObjectInitialized[StreamSettings.UpdateDisk(32972)] = 163;
            syncObjectInitialized[StreamSettings.UpdateDisk(33004)] = 164;
            syncObjectInitialized[StreamSettings.UpdateDisk(32429)] = 165;
            syncObjectInitialized[StreamSettings.UpdateDisk(33028)] = 166;
            syncObjectInitialized[StreamSettings.UpdateDisk(33100)] = 167;
            syncObjectInitialized[StreamSettings.UpdateDisk(33045)] = 168;
            syncObjectInitialized[StreamSettings.UpdateDisk(33058)] = 169;
            syncObjectInitialized[StreamSettings.UpdateDisk(33081)] = 170;
            syncObjectInitialized[StreamSettings.UpdateDisk(33168)] = 171;
            syncObjectInitialized[StreamSettings.UpdateDisk(33113)] = 172;
            syncObjectInitialized[StreamSettings.UpdateDisk(33126)] = 173;
            syncObjectInitialized[StreamSettings.UpdateDisk(33149)] = 174;
            syncObjectInitialized[StreamSettings.UpdateDisk(32655)] = 175;
            syncObjectInitialized[StreamSettings.UpdateDisk(33181)] = 176;
            syncObjectInitialized[StreamSettings.UpdateDisk(33249)] = 177;
            syncObjectInitialized[StreamSettings.UpdateDisk(33194)] = 178;
            syncObjectInitialized[StreamSettings.UpdateDisk(33207)] = 179;
            syncObjectInitialized[StreamSettings.UpdateDisk(33262)] = 180;
            syncObjectInitialized[StreamSettings.UpdateDisk(33230)] = 181;
            syncObjectInitialized[StreamSettings.UpdateDisk(32873)] = 182;
            syncObjectInitialized[StreamSettings.UpdateDisk(32470)] = 183;
            syncObjectInitialized[StreamSettings.UpdateDisk(33343)] = 184;
            syncObjectInitialized[StreamSettings.UpdateDisk(33288)] = 185;
            syncObjectInitialized[StreamSettings.UpdateDisk(33301)] = 186;
            syncObjectInitialized[StreamSettings.UpdateDisk(33324)] = 187;
            syncObjectInitialized[StreamSettings.UpdateDisk(33356)] = 188;
            syncObjectInitialized[StreamSettings.UpdateDisk(32696)] = 189;
            syncObjectInitialized[StreamSettings.UpdateDisk(32566)] = 190;
            syncObjectInitialized[StreamSettings.UpdateDisk(33456)] = 191;
            syncObjectInitialized[StreamSettings.UpdateDisk(33401)] = 192;
            syncObjectInitialized[StreamSettings.UpdateDisk(33414)] = 193;
            syncObjectInitialized[StreamSettings.UpdateDisk(33480)] = 194;
            syncObjectInitialized[StreamSettings.UpdateDisk(33437)] = 195;
            syncObjectInitialized[StreamSettings.UpdateDisk(33469)] = 196;
            syncObjectInitialized[StreamSettings.UpdateDisk(32513)] = 197;
            syncObjectInitialized[StreamSettings.UpdateDisk(33493)] = 198;
            syncObjectInitialized[StreamSettings.UpdateDisk(33565)] = 199;
            syncObjectInitialized[StreamSettings.UpdateDisk(33510)] = 200;
            syncObjectInitialized[StreamSettings.UpdateDisk(33523)] = 201;
            syncObjectInitialized[StreamSettings.UpdateDisk(33546)] = 202;
            syncObjectInitialized[StreamSettings.UpdateDisk(33633)] = 203;
            syncObjectInitialized[StreamSettings.UpdateDisk(33578)] = 204;
            syncObjectInitialized[StreamSettings.UpdateDisk(33591)] = 205;
            syncObjectInitialized[StreamSettings.UpdateDisk(33614)] = 206;
            syncObjectInitialized[StreamSettings.UpdateDisk(32866)] = 207;
            syncObjectInitialized[StreamSettings.UpdateDisk(33646)] = 208;
            syncObjectInitialized[StreamSettings.UpdateDisk(33714)] = 209;
            syncObjectInitialized[StreamSettings.UpdateDisk(33659)] = 210;
            syncObjectInitialized[StreamSettings.UpdateDisk(33672)] = 211;
            syncObjectInitialized[StreamSettings.UpdateDisk(33727)] = 212;
            syncObjectInitialized[StreamSettings.UpdateDisk(33695)] = 213;
            syncObjectInitialized[StreamSettings.UpdateDisk(32728)] = 214;
            syncObjectInitialized[StreamSettings.UpdateDisk(32548)] = 215;
            syncObjectInitialized[StreamSettings.UpdateDisk(33808)] = 216;
            syncObjectInitialized[StreamSettings.UpdateDisk(33753)] = 217;
            syncObjectInitialized[StreamSettings.UpdateDisk(33766)] = 218;
            syncObjectInitialized[StreamSettings.UpdateDisk(33789)] = 219;
            syncObjectInitialized[StreamSettings.UpdateDisk(33821)] = 220;
            syncObjectInitialized[StreamSettings.UpdateDisk(32773)] = 221;
            // The final write gives the highest value, 222. Lookups for any string not written in
            // this method find no entry: TryGetValue returns false, and the dictionary's own
            // indexer throws KeyNotFoundException. Only the keys produced by the calls above are
            // present, and for a repeated key only its last value is kept.
            syncObjectInitialized[StreamSettings.UpdateDisk(33834)] = 222;
        }
    }
}
