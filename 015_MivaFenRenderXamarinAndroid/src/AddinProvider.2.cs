/*
 * Builds a static lookup table from strings to small integer codes, and gives two fields fixed
 * values when an instance is made. LoadTemplate allocates a new Dictionary<string, int> and stores
 * it in the shared syncObjectInstance field. It then fills the table with 223 assignments: each
 * key comes from TemplateDesigner.OpenNode and the values run 0 through 222 in line order. Entries
 * are written through the indexer, so a repeated key replaces its earlier value instead of
 * throwing. Because of that, the finished table can hold fewer than 223 entries. Readers of
 * syncObjectInstance see this table only after LoadTemplate has run, and each call swaps in a
 * freshly built one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AddinProvider : ToolbarSettings
    {
        /// <summary>
        /// Gives colorID and ResolveStub fixed starting values for every new instance; these fields
        /// belong to this class or its ToolbarSettings base. Being internal, the constructor can
        /// only be called from code in the same assembly.
        /// </summary>
        internal AddinProvider() { colorID = 2048; ResolveStub = 256; }
        /// <summary>
        /// Private and static, so only code in AddinProvider itself can trigger it, and no instance
        /// is needed. It takes no input and returns nothing; its whole effect is to replace the
        /// table held in syncObjectInstance.
        /// </summary>
        private static void LoadTemplate()
        {
            // The field is pointed at a new, empty dictionary before any entry is added, so
            // entries from an earlier call never carry over into the rebuilt table. No comparer is
            // passed, so the default string comparer is used: keys must match exactly, ordinal and
            // case-sensitive.
            syncObjectInstance = new System.Collections.Generic.Dictionary<string, int>();

            // Each line maps the string OpenNode returns for its argument to the next integer.
            // Values rise by exactly one per line starting at 0, so a value equals the position of
            // its line in this list. The indexer setter adds a new key or overwrites an existing
            // one without throwing, but it would throw ArgumentNullException if OpenNode returned
            // null.
            syncObjectInstance[TemplateDesigner.OpenNode(30922)] = 0;
            syncObjectInstance[TemplateDesigner.OpenNode(30933)] = 1;
            syncObjectInstance[TemplateDesigner.OpenNode(30946)] = 2;
            syncObjectInstance[TemplateDesigner.OpenNode(30963)] = 3;
            syncObjectInstance[TemplateDesigner.OpenNode(30984)] = 4;
            syncObjectInstance[TemplateDesigner.OpenNode(30997)] = 5;
            syncObjectInstance[TemplateDesigner.OpenNode(31012)] = 6;
            syncObjectInstance[TemplateDesigner.OpenNode(31807)] = 7;
            syncObjectInstance[TemplateDesigner.OpenNode(31052)] = 8;
            syncObjectInstance[TemplateDesigner.OpenNode(31071)] = 9;
            syncObjectInstance[TemplateDesigner.OpenNode(31092)] = 10;
            syncObjectInstance[TemplateDesigner.OpenNode(31109)] = 11;
            syncObjectInstance[TemplateDesigner.OpenNode(31118)] = 12;
            // Argument 31129 is used again further down, with value 140. If equal arguments give
            // equal strings, that later write wins, so a lookup of this key yields 140 rather than
            // 13.
            syncObjectInstance[TemplateDesigner.OpenNode(31129)] = 13;
            syncObjectInstance[TemplateDesigner.OpenNode(31142)] = 14;
            syncObjectInstance[TemplateDesigner.OpenNode(31155)] = 15;
            syncObjectInstance[TemplateDesigner.OpenNode(31166)] = 16;
            syncObjectInstance[TemplateDesigner.OpenNode(31175)] = 17;
            syncObjectInstance[TemplateDesigner.OpenNode(31182)] = 18;
            syncObjectInstance[TemplateDesigner.OpenNode(31189)] = 19;
            syncObjectInstance[TemplateDesigner.OpenNode(31200)] = 20;
            syncObjectInstance[TemplateDesigner.OpenNode(31209)] = 21;
            syncObjectInstance[TemplateDesigner.OpenNode(31218)] = 22;
            syncObjectInstance[TemplateDesigner.OpenNode(31225)] = 23;
            syncObjectInstance[TemplateDesigner.OpenNode(31236)] = 24;
            syncObjectInstance[TemplateDesigner.OpenNode(31247)] = 25;
            syncObjectInstance[TemplateDesigner.OpenNode(31256)] = 26;
            syncObjectInstance[TemplateDesigner.OpenNode(31267)] = 27;
            syncObjectInstance[TemplateDesigner.OpenNode(31286)] = 28;
            syncObjectInstance[TemplateDesigner.OpenNode(31295)] = 29;
            syncObjectInstance[TemplateDesigner.OpenNode(31306)] = 30;
            syncObjectInstance[TemplateDesigner.OpenNode(31321)] = 31;
            syncObjectInstance[TemplateDesigner.OpenNode(31338)] = 32;
            syncObjectInstance[TemplateDesigner.OpenNode(31343)] = 33;
            syncObjectInstance[TemplateDesigner.OpenNode(31346)] = 34;
            syncObjectInstance[TemplateDesigner.OpenNode(31349)] = 35;
            syncObjectInstance[TemplateDesigner.OpenNode(31352)] = 36;
            syncObjectInstance[TemplateDesigner.OpenNode(31355)] = 37;
            syncObjectInstance[TemplateDesigner.OpenNode(31358)] = 38;
            syncObjectInstance[TemplateDesigner.OpenNode(31361)] = 39;
            // The argument 166 breaks the rising run of 313xx arguments around it, yet the value
            // is still one more than the line above (39 then 40). Values follow line order, never
            // argument order.
            syncObjectInstance[TemplateDesigner.OpenNode(166)] = 40;
            syncObjectInstance[TemplateDesigner.OpenNode(31364)] = 41;
            syncObjectInstance[TemplateDesigner.OpenNode(31367)] = 42;
            syncObjectInstance[TemplateDesigner.OpenNode(31370)] = 43;
            syncObjectInstance[TemplateDesigner.OpenNode(31373)] = 44;
            syncObjectInstance[TemplateDesigner.OpenNode(31376)] = 45;
            syncObjectInstance[TemplateDesigner.OpenNode(31379)] = 46;
            syncObjectInstance[TemplateDesigner.OpenNode(31382)] = 47;
            syncObjectInstance[TemplateDesigner.OpenNode(31385)] = 48;
            syncObjectInstance[TemplateDesigner.OpenNode(31388)] = 49;
            syncObjectInstance[TemplateDesigner.OpenNode(31391)] = 50;
            syncObjectInstance[TemplateDesigner.OpenNode(31394)] = 51;
            syncObjectInstance[TemplateDesigner.OpenNode(31397)] = 52;
            syncObjectInstance[TemplateDesigner.OpenNode(31400)] = 53;
            syncObjectInstance[TemplateDesigner.OpenNode(163)] = 54;
            syncObjectInstance[TemplateDesigner.OpenNode(31403)] = 55;
            syncObjectInstance[TemplateDesigner.OpenNode(31406)] = 56;
            syncObjectInstance[TemplateDesigner.OpenNode(31409)] = 57;
            syncObjectInstance[TemplateDesigner.OpenNode(31412)] = 58;
            syncObjectInstance[TemplateDesigner.OpenNode(31415)] = 59;
            syncObjectInstance[TemplateDesigner.OpenNode(31438)] = 60;
            syncObjectInstance[TemplateDesigner.OpenNode(31457)] = 61;
            syncObjectInstance[TemplateDesigner.OpenNode(31482)] = 62;
            syncObjectInstance[TemplateDesigner.OpenNode(31505)] = 63;
            syncObjectInstance[TemplateDesigner.OpenNode(32229)] = 64;
            syncObjectInstance[TemplateDesigner.OpenNode(31545)] = 65;
            syncObjectInstance[TemplateDesigner.OpenNode(31548)] = 66;
            syncObjectInstance[TemplateDesigner.OpenNode(31551)] = 67;
            syncObjectInstance[TemplateDesigner.OpenNode(31554)] = 68;
            syncObjectInstance[TemplateDesigner.OpenNode(31557)] = 69;
            syncObjectInstance[TemplateDesigner.OpenNode(31560)] = 70;
            syncObjectInstance[TemplateDesigner.OpenNode(31563)] = 71;
            syncObjectInstance[TemplateDesigner.OpenNode(31566)] = 72;
            syncObjectInstance[TemplateDesigner.OpenNode(31569)] = 73;
            syncObjectInstance[TemplateDesigner.OpenNode(31572)] = 74;
            syncObjectInstance[TemplateDesigner.OpenNode(31575)] = 75;
            syncObjectInstance[TemplateDesigner.OpenNode(31578)] = 76;
            syncObjectInstance[TemplateDesigner.OpenNode(31581)] = 77;
            syncObjectInstance[TemplateDesigner.OpenNode(31584)] = 78;
            syncObjectInstance[TemplateDesigner.OpenNode(31587)] = 79;
            syncObjectInstance[TemplateDesigner.OpenNode(31590)] = 80;
            syncObjectInstance[TemplateDesigner.OpenNode(31593)] = 81;
            syncObjectInstance[TemplateDesigner.OpenNode(31596)] = 82;
            syncObjectInstance[TemplateDesigner.OpenNode(31599)] = 83;
            syncObjectInstance[TemplateDesigner.OpenNode(31602)] = 84;
            syncObjectInstance[TemplateDesigner.OpenNode(31605)] = 85;
            syncObjectInstance[TemplateDesigner.OpenNode(31608)] = 86;
            syncObjectInstance[TemplateDesigner.OpenNode(31611)] = 87;
            syncObjectInstance[TemplateDesigner.OpenNode(31614)] = 88;
            syncObjectInstance[TemplateDesigner.OpenNode(31617)] = 89;
            syncObjectInstance[TemplateDesigner.OpenNode(31620)] = 90;
            syncObjectInstance[TemplateDesigner.OpenNode(31623)] = 91;
            syncObjectInstance[TemplateDesigner.OpenNode(31642)] = 92;
            syncObjectInstance[TemplateDesigner.OpenNode(31649)] = 93;
            syncObjectInstance[TemplateDesigner.OpenNode(31670)] = 94;
            // First of seven writes that all use argument 32041; the others assign 97, 109, 111,
            // 112, 117 and 125. If equal arguments give equal strings, each write overwrites the
            // one before, and only the last value survives. Under that assumption the two repeated
            // arguments (32041 and 31129) leave the table with at most 216 distinct keys.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 95;
            syncObjectInstance[TemplateDesigner.OpenNode(38015)] = 96;
            // Second write for argument 32041: under equal strings it turns the 95 stored two
            // lines up into 97. The 96 entry in between is not touched, because its key comes from
            // a different argument.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 97;
            syncObjectInstance[TemplateDesigner.OpenNode(32054)] = 98;
            syncObjectInstance[TemplateDesigner.OpenNode(31762)] = 99;
            syncObjectInstance[TemplateDesigner.OpenNode(32083)] = 100;
            syncObjectInstance[TemplateDesigner.OpenNode(32164)] = 101;
            syncObjectInstance[TemplateDesigner.OpenNode(31961)] = 102;
            syncObjectInstance[TemplateDesigner.OpenNode(31974)] = 103;
            syncObjectInstance[TemplateDesigner.OpenNode(32251)] = 104;
            syncObjectInstance[TemplateDesigner.OpenNode(32181)] = 105;
            syncObjectInstance[TemplateDesigner.OpenNode(33275)] = 106;
            syncObjectInstance[TemplateDesigner.OpenNode(31882)] = 107;
            syncObjectInstance[TemplateDesigner.OpenNode(32483)] = 108;
            // Third write for argument 32041, moving that key from 97 to 109. The values 98 to 108
            // written meanwhile belong to other keys and stay where they are.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 109;
            syncObjectInstance[TemplateDesigner.OpenNode(33388)] = 110;
            // Fourth write for argument 32041, so the key's value goes from 109 to 111.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 111;
            // Fifth write for argument 32041, directly after the fourth, so 111 is replaced by 112
            // at once and is never left in the finished table.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 112;
            syncObjectInstance[TemplateDesigner.OpenNode(31526)] = 113;
            syncObjectInstance[TemplateDesigner.OpenNode(31031)] = 114;
            syncObjectInstance[TemplateDesigner.OpenNode(31830)] = 115;
            syncObjectInstance[TemplateDesigner.OpenNode(32108)] = 116;
            // Sixth write for argument 32041: the key's value goes from 112 to 117.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 117;
            syncObjectInstance[TemplateDesigner.OpenNode(31948)] = 118;
            syncObjectInstance[TemplateDesigner.OpenNode(32416)] = 119;
            syncObjectInstance[TemplateDesigner.OpenNode(32272)] = 120;
            syncObjectInstance[TemplateDesigner.OpenNode(32636)] = 121;
            syncObjectInstance[TemplateDesigner.OpenNode(33740)] = 122;
            syncObjectInstance[TemplateDesigner.OpenNode(31909)] = 123;
            syncObjectInstance[TemplateDesigner.OpenNode(32561)] = 124;
            // Last write for argument 32041. Under equal strings the key ends up holding 125, so a
            // lookup of that string returns 125. None of 95, 97, 109, 111, 112 or 117 can be found
            // as a value. Moving or deleting this line changes what that key resolves to.
            syncObjectInstance[TemplateDesigner.OpenNode(32041)] = 125;
            syncObjectInstance[TemplateDesigner.OpenNode(33853)] = 126;
            syncObjectInstance[TemplateDesigner.OpenNode(33369)] = 127;
            syncObjectInstance[TemplateDesigner.OpenNode(31691)] = 128;
            syncObjectInstance[TemplateDesigner.OpenNode(31712)] = 129;
            syncObjectInstance[TemplateDesigner.OpenNode(31721)] = 130;
            syncObjectInstance[TemplateDesigner.OpenNode(31790)] = 131;
            syncObjectInstance[TemplateDesigner.OpenNode(31755)] = 132;
            syncObjectInstance[TemplateDesigner.OpenNode(32741)] = 133;
            syncObjectInstance[TemplateDesigner.OpenNode(31775)] = 134;
            syncObjectInstance[TemplateDesigner.OpenNode(32326)] = 135;
            syncObjectInstance[TemplateDesigner.OpenNode(32917)] = 136;
            syncObjectInstance[TemplateDesigner.OpenNode(32434)] = 137;
            syncObjectInstance[TemplateDesigner.OpenNode(31855)] = 138;
            syncObjectInstance[TemplateDesigner.OpenNode(32610)] = 139;
            // Argument 31129 was already used for value 13. If it yields the same string, this
            // write replaces 13 with 140, and no key in the table maps to 13.
            syncObjectInstance[TemplateDesigner.OpenNode(31129)] = 140;
            syncObjectInstance[TemplateDesigner.OpenNode(32834)] = 141;
            syncObjectInstance[TemplateDesigner.OpenNode(32283)] = 142;
            syncObjectInstance[TemplateDesigner.OpenNode(32760)] = 143;
            syncObjectInstance[TemplateDesigner.OpenNode(32677)] = 144;
            syncObjectInstance[TemplateDesigner.OpenNode(32811)] = 145;
            syncObjectInstance[TemplateDesigner.OpenNode(32890)] = 146;
            syncObjectInstance[TemplateDesigner.OpenNode(32240)] = 147;
            syncObjectInstance[TemplateDesigner.OpenNode(32631)] = 148;
            syncObjectInstance[TemplateDesigner.OpenNode(32022)] = 149;
            syncObjectInstance[TemplateDesigner.OpenNode(31993)] = 150;
            syncObjectInstance[TemplateDesigner.OpenNode(32352)] = 151;
            syncObjectInstance[TemplateDesigner.OpenNode(32587)] = 152;
            syncObjectInstance[TemplateDesigner.OpenNode(32488)] = 153;
            syncObjectInstance[TemplateDesigner.OpenNode(32135)] = 154;
            syncObjectInstance[TemplateDesigner.OpenNode(32707)] = 155;
            syncObjectInstance[TemplateDesigner.OpenNode(32662)] = 156;
            syncObjectInstance[TemplateDesigner.OpenNode(32784)] = 157;
            syncObjectInstance[TemplateDesigner.OpenNode(32204)] = 158;
            syncObjectInstance[TemplateDesigner.OpenNode(32991)] = 159;
            syncObjectInstance[TemplateDesigner.OpenNode(32936)] = 160;
            syncObjectInstance[TemplateDesigner.OpenNode(32949)] = 161;
            syncObjectInstance[TemplateDesigner.OpenNode(33015)] = 162;
            syncObjectInstance[TemplateDesigner.OpenNode(32972)] = 163;
            syncObjectInstance[TemplateDesigner.OpenNode(33004)] = 164;
            syncObjectInstance[TemplateDesigner.OpenNode(32429)] = 165;
            syncObjectInstance[TemplateDesigner.OpenNode(33028)] = 166;
            syncObjectInstance[TemplateDesigner.OpenNode(33100)] = 167;
            syncObjectInstance[TemplateDesigner.OpenNode(33045)] = 168;
            syncObjectInstance[TemplateDesigner.OpenNode(33058)] = 169;
            syncObjectInstance[TemplateDesigner.OpenNode(33081)] = 170;
            syncObjectInstance[TemplateDesigner.OpenNode(33168)] = 171;
            syncObjectInstance[TemplateDesigner.OpenNode(33113)] = 172;
            syncObjectInstance[TemplateDesigner.OpenNode(33126)] = 173;
            syncObjectInstance[TemplateDesigner.OpenNode(33149)] = 174;
            syncObjectInstance[TemplateDesigner.OpenNode(32655)] = 175;
            syncObjectInstance[TemplateDesigner.OpenNode(33181)] = 176;
            syncObjectInstance[TemplateDesigner.OpenNode(33249)] = 177;
            syncObjectInstance[TemplateDesigner.OpenNode(33194)] = 178;
            syncObjectInstance[TemplateDesigner.OpenNode(33207)] = 179;
            syncObjectInstance[TemplateDesigner.OpenNode(33262)] = 180;
            syncObjectInstance[TemplateDesigner.OpenNode(33230)] = 181;
            syncObjectInstance[TemplateDesigner.OpenNode(32873)] = 182;
            syncObjectInstance[TemplateDesigner.OpenNode(32470)] = 183;
            syncObjectInstance[TemplateDesigner.OpenNode(33343)] = 184;
            syncObjectInstance[TemplateDesigner.OpenNode(33288)] = 185;
            syncObjectInstance[TemplateDesigner.OpenNode(33301)] = 186;
            syncObjectInstance[TemplateDesigner.OpenNode(33324)] = 187;
            syncObjectInstance[TemplateDesigner.OpenNode(33356)] = 188;
            syncObjectInstance[TemplateDesigner.OpenNode(32696)] = 189;
            syncObjectInstance[TemplateDesigner.OpenNode(32566)] = 190;
            syncObjectInstance[TemplateDesigner.OpenNode(33456)] = 191;
            syncObjectInstance[TemplateDesigner.OpenNode(33401)] = 192;
            syncObjectInstance[TemplateDesigner.OpenNode(33414)] = 193;
            syncObjectInstance[TemplateDesigner.OpenNode(33480)] = 194;
            syncObjectInstance[TemplateDesigner.OpenNode(33437)] = 195;
            syncObjectInstance[TemplateDesigner.OpenNode(33469)] = 196;
            syncObjectInstance[TemplateDesigner.OpenNode(32513)] = 197;
            syncObjectInstance[TemplateDesigner.OpenNode(33493)] = 198;
            syncObjectInstance[TemplateDesigner.OpenNode(33565)] = 199;
            syncObjectInstance[TemplateDesigner.OpenNode(33510)] = 200;
            syncObjectInstance[TemplateDesigner.OpenNode(33523)] = 201;
            syncObjectInstance[TemplateDesigner.OpenNode(33546)] = 202;
            syncObjectInstance[TemplateDesigner.OpenNode(33633)] = 203;
            syncObjectInstance[TemplateDesigner.OpenNode(33578)] = 204;
            syncObjectInstance[TemplateDesigner.OpenNode(33591)] = 205;
            syncObjectInstance[TemplateDesigner.OpenNode(33614)] = 206;
            syncObjectInstance[TemplateDesigner.OpenNode(32866)] = 207;
            syncObjectInstance[TemplateDesigner.OpenNode(33646)] = 208;
            syncObjectInstance[TemplateDesigner.OpenNode(33714)] = 209;
            syncObjectInstance[TemplateDesigner.OpenNode(33659)] = 210;
            syncObjectInstance[TemplateDesigner.OpenNode(33672)] = 211;
            syncObjectInstance[TemplateDesigner.OpenNode(33727)] = 212;
            syncObjectInstance[TemplateDesigner.OpenNode(33695)] = 213;
            syncObjectInstance[TemplateDesigner.OpenNode(32728)] = 214;
            syncObjectInstance[TemplateDesigner.OpenNode(32548)] = 215;
            syncObjectInstance[TemplateDesigner.OpenNode(33808)] = 216;
            syncObjectInstance[TemplateDesigner.OpenNode(33753)] = 217;
            syncObjectInstance[TemplateDesigner.OpenNode(33766)] = 218;
            syncObjectInstance[TemplateDesigner.OpenNode(33789)] = 219;
            syncObjectInstance[TemplateDesigner.OpenNode(33821)] = 220;
            syncObjectInstance[TemplateDesigner.OpenNode(32773)] = 221;
            // Final entry, holding the largest value, 222. Appending a new line after this one
            // with 223 keeps every existing value unchanged. Inserting a line higher up would
            // shift the value of every line below it.
            syncObjectInstance[TemplateDesigner.OpenNode(33834)] = 222;
        }

    }
}
