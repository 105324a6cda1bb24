namespace MivaFen.Render.Mono
{
    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Rebuilds the name-to-code table from scratch, with codes 0 to 223 assigned in order.
        /// Each call replaces the whole map rather than adding to the existing one. Any mapping
        /// from an earlier call that is not repeated here is gone afterwards.
        /// </summary>
        private static void ClosePlugin()
        {
            // The new, empty dictionary is stored in the static field before any entry is written.
            // Code that reads syncObjectCache while this method is running can therefore see a
            // partly filled table. Lookups should only happen after the method returns. Dictionary
            // is not safe for writes that overlap with other access, so this method should not run
            // on two threads at once. The default comparer is used, so keys match by exact,
            // case-sensitive string equality.
            syncObjectCache = new System.Collections.Generic.Dictionary<string, int>();
            // Every entry is written through the indexer, not Add. A key that is already present
            // is silently overwritten, so the last assignment wins and no exception is thrown. If
            // a call to DisposeToolbox returns null, the indexer throws ArgumentNullException and
            // the table stays partly built.
            syncObjectCache[TreeNodeList.DisposeToolbox(29100)] = 0;
            syncObjectCache[TreeNodeList.DisposeToolbox(29111)] = 1;
            syncObjectCache[TreeNodeList.DisposeToolbox(29124)] = 2;
            syncObjectCache[TreeNodeList.DisposeToolbox(29141)] = 3;
            syncObjectCache[TreeNodeList.DisposeToolbox(29162)] = 4;
            syncObjectCache[TreeNodeList.DisposeToolbox(29175)] = 5;
            syncObjectCache[TreeNodeList.DisposeToolbox(29190)] = 6;
            // The argument breaks the rising sequence of its neighbours. Only the pairing with
            // code 7 matters here.
            syncObjectCache[TreeNodeList.DisposeToolbox(29991)] = 7;
            syncObjectCache[TreeNodeList.DisposeToolbox(29230)] = 8;
            syncObjectCache[TreeNodeList.DisposeToolbox(29249)] = 9;
            syncObjectCache[TreeNodeList.DisposeToolbox(29270)] = 10;
            syncObjectCache[TreeNodeList.DisposeToolbox(29287)] = 11;
            syncObjectCache[TreeNodeList.DisposeToolbox(29296)] = 12;
            syncObjectCache[TreeNodeList.DisposeToolbox(29307)] = 13;
            // Assuming DisposeToolbox returns the same string for the same argument, this key
            // comes back at code 140. That later line overwrites it, so a lookup yields 140 and
            // code 14 is never returned for it. Keep both lines in this order, or the result
            // changes.
            syncObjectCache[TreeNodeList.DisposeToolbox(29320)] = 14;
            syncObjectCache[TreeNodeList.DisposeToolbox(29333)] = 15;
            syncObjectCache[TreeNodeList.DisposeToolbox(29344)] = 16;
            syncObjectCache[TreeNodeList.DisposeToolbox(29353)] = 17;
            syncObjectCache[TreeNodeList.DisposeToolbox(29360)] = 18;
            syncObjectCache[TreeNodeList.DisposeToolbox(29367)] = 19;
            syncObjectCache[TreeNodeList.DisposeToolbox(29378)] = 20;
            syncObjectCache[TreeNodeList.DisposeToolbox(29387)] = 21;
            syncObjectCache[TreeNodeList.DisposeToolbox(29396)] = 22;
            syncObjectCache[TreeNodeList.DisposeToolbox(29403)] = 23;
            syncObjectCache[TreeNodeList.DisposeToolbox(29414)] = 24;
            syncObjectCache[TreeNodeList.DisposeToolbox(29425)] = 25;
            syncObjectCache[TreeNodeList.DisposeToolbox(29434)] = 26;
            syncObjectCache[TreeNodeList.DisposeToolbox(29445)] = 27;
            syncObjectCache[TreeNodeList.DisposeToolbox(29464)] = 28;
            syncObjectCache[TreeNodeList.DisposeToolbox(29473)] = 29;
            syncObjectCache[TreeNodeList.DisposeToolbox(29484)] = 30;
            syncObjectCache[TreeNodeList.DisposeToolbox(29499)] = 31;
            syncObjectCache[TreeNodeList.DisposeToolbox(29516)] = 32;
            syncObjectCache[TreeNodeList.DisposeToolbox(29521)] = 33;
            syncObjectCache[TreeNodeList.DisposeToolbox(29524)] = 34;
            syncObjectCache[TreeNodeList.DisposeToolbox(29527)] = 35;
            syncObjectCache[TreeNodeList.DisposeToolbox(29530)] = 36;
            syncObjectCache[TreeNodeList.DisposeToolbox(29533)] = 37;
            syncObjectCache[TreeNodeList.DisposeToolbox(29536)] = 38;
            syncObjectCache[TreeNodeList.DisposeToolbox(29539)] = 39;
            syncObjectCache[TreeNodeList.DisposeToolbox(29542)] = 40;
            syncObjectCache[TreeNodeList.DisposeToolbox(29545)] = 41;
            syncObjectCache[TreeNodeList.DisposeToolbox(29548)] = 42;
            syncObjectCache[TreeNodeList.DisposeToolbox(29551)] = 43;
            syncObjectCache[TreeNodeList.DisposeToolbox(29554)] = 44;
            syncObjectCache[TreeNodeList.DisposeToolbox(29557)] = 45;
            syncObjectCache[TreeNodeList.DisposeToolbox(29560)] = 46;
            syncObjectCache[TreeNodeList.DisposeToolbox(29563)] = 47;
            syncObjectCache[TreeNodeList.DisposeToolbox(29566)] = 48;
            syncObjectCache[TreeNodeList.DisposeToolbox(29569)] = 49;
            syncObjectCache[TreeNodeList.DisposeToolbox(29572)] = 50;
            syncObjectCache[TreeNodeList.DisposeToolbox(29575)] = 51;
            syncObjectCache[TreeNodeList.DisposeToolbox(29578)] = 52;
            syncObjectCache[TreeNodeList.DisposeToolbox(29581)] = 53;
            syncObjectCache[TreeNodeList.DisposeToolbox(29584)] = 54;
            syncObjectCache[TreeNodeList.DisposeToolbox(29587)] = 55;
            syncObjectCache[TreeNodeList.DisposeToolbox(29590)] = 56;
            syncObjectCache[TreeNodeList.DisposeToolbox(29593)] = 57;
            syncObjectCache[TreeNodeList.DisposeToolbox(29596)] = 58;
            syncObjectCache[TreeNodeList.DisposeToolbox(29599)] = 59;
            // The gap between arguments grows here. The codes still run on one by one, so they
            // follow line order, not the argument values.
            syncObjectCache[TreeNodeList.DisposeToolbox(29622)] = 60;
            syncObjectCache[TreeNodeList.DisposeToolbox(29641)] = 61;
            syncObjectCache[TreeNodeList.DisposeToolbox(29666)] = 62;
            syncObjectCache[TreeNodeList.DisposeToolbox(29689)] = 63;
            // Out-of-sequence argument kept as is. Code 64 depends only on this line's position.
            syncObjectCache[TreeNodeList.DisposeToolbox(30413)] = 64;
            syncObjectCache[TreeNodeList.DisposeToolbox(29729)] = 65;
            syncObjectCache[TreeNodeList.DisposeToolbox(29732)] = 66;
            syncObjectCache[TreeNodeList.DisposeToolbox(29735)] = 67;
            syncObjectCache[TreeNodeList.DisposeToolbox(29738)] = 68;
            syncObjectCache[TreeNodeList.DisposeToolbox(29741)] = 69;
            syncObjectCache[TreeNodeList.DisposeToolbox(29744)] = 70;
            syncObjectCache[TreeNodeList.DisposeToolbox(29747)] = 71;
            syncObjectCache[TreeNodeList.DisposeToolbox(29750)] = 72;
            syncObjectCache[TreeNodeList.DisposeToolbox(29753)] = 73;
            syncObjectCache[TreeNodeList.DisposeToolbox(29756)] = 74;
            syncObjectCache[TreeNodeList.DisposeToolbox(29759)] = 75;
            syncObjectCache[TreeNodeList.DisposeToolbox(29762)] = 76;
            syncObjectCache[TreeNodeList.DisposeToolbox(29765)] = 77;
            syncObjectCache[TreeNodeList.DisposeToolbox(29768)] = 78;
            syncObjectCache[TreeNodeList.DisposeToolbox(29771)] = 79;
            syncObjectCache[TreeNodeList.DisposeToolbox(29774)] = 80;
            syncObjectCache[TreeNodeList.DisposeToolbox(29777)] = 81;
            syncObjectCache[TreeNodeList.DisposeToolbox(29780)] = 82;
            syncObjectCache[TreeNodeList.DisposeToolbox(29783)] = 83;
            syncObjectCache[TreeNodeList.DisposeToolbox(29786)] = 84;
            syncObjectCache[TreeNodeList.DisposeToolbox(29789)] = 85;
            syncObjectCache[TreeNodeList.DisposeToolbox(29792)] = 86;
            syncObjectCache[TreeNodeList.DisposeToolbox(29795)] = 87;
            syncObjectCache[TreeNodeList.DisposeToolbox(29798)] = 88;
            syncObjectCache[TreeNodeList.DisposeToolbox(29801)] = 89;
            syncObjectCache[TreeNodeList.DisposeToolbox(29804)] = 90;
            syncObjectCache[TreeNodeList.DisposeToolbox(29807)] = 91;
            syncObjectCache[TreeNodeList.DisposeToolbox(29826)] = 92;
            syncObjectCache[TreeNodeList.DisposeToolbox(29833)] = 93;
            syncObjectCache[TreeNodeList.DisposeToolbox(29854)] = 94;
            // Argument 30225 is used again for codes 97, 109, 111, 112, 117 and 125. With equal
            // strings, only the last write, 125, survives. Codes 95, 97, 109, 111, 112 and 117
            // then cannot be looked up by name. Reordering these lines changes which code the name
            // resolves to.
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 95;
            // This argument is far outside the range of the surrounding ones. It stays as written,
            // because the code depends only on its position in the sequence.
            syncObjectCache[TreeNodeList.DisposeToolbox(36199)] = 96;
            // Repeat of the key written for code 95. It replaces that value for now, but code 125
            // overwrites it again later.
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 97;
            syncObjectCache[TreeNodeList.DisposeToolbox(30238)] = 98;
            syncObjectCache[TreeNodeList.DisposeToolbox(29946)] = 99;
            syncObjectCache[TreeNodeList.DisposeToolbox(30267)] = 100;
            syncObjectCache[TreeNodeList.DisposeToolbox(30348)] = 101;
            syncObjectCache[TreeNodeList.DisposeToolbox(30145)] = 102;
            syncObjectCache[TreeNodeList.DisposeToolbox(30158)] = 103;
            syncObjectCache[TreeNodeList.DisposeToolbox(30435)] = 104;
            syncObjectCache[TreeNodeList.DisposeToolbox(30365)] = 105;
            syncObjectCache[TreeNodeList.DisposeToolbox(31459)] = 106;
            syncObjectCache[TreeNodeList.DisposeToolbox(30066)] = 107;
            syncObjectCache[TreeNodeList.DisposeToolbox(30667)] = 108;
            // Repeat of the key from code 95. This value is replaced again further down.
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 109;
            syncObjectCache[TreeNodeList.DisposeToolbox(31572)] = 110;
            // Two consecutive writes to the same key follow. Only the second, 112, lasts until the
            // next repeat.
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 111;
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 112;
            syncObjectCache[TreeNodeList.DisposeToolbox(29710)] = 113;
            syncObjectCache[TreeNodeList.DisposeToolbox(29209)] = 114;
            syncObjectCache[TreeNodeList.DisposeToolbox(30014)] = 115;
            syncObjectCache[TreeNodeList.DisposeToolbox(30292)] = 116;
            // Another repeat of the key from code 95. It is overwritten again by code 125.
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 117;
            syncObjectCache[TreeNodeList.DisposeToolbox(30132)] = 118;
            syncObjectCache[TreeNodeList.DisposeToolbox(30600)] = 119;
            syncObjectCache[TreeNodeList.DisposeToolbox(30456)] = 120;
            syncObjectCache[TreeNodeList.DisposeToolbox(30820)] = 121;
            syncObjectCache[TreeNodeList.DisposeToolbox(31924)] = 122;
            syncObjectCache[TreeNodeList.DisposeToolbox(30093)] = 123;
            syncObjectCache[TreeNodeList.DisposeToolbox(30745)] = 124;
            // Last write for argument 30225. Lookups of that name return 125, provided no later
            // call to this method changes the order.
            syncObjectCache[TreeNodeList.DisposeToolbox(30225)] = 125;
            syncObjectCache[TreeNodeList.DisposeToolbox(32037)] = 126;
            syncObjectCache[TreeNodeList.DisposeToolbox(31553)] = 127;
            syncObjectCache[TreeNodeList.DisposeToolbox(29875)] = 128;
            syncObjectCache[TreeNodeList.DisposeToolbox(29896)] = 129;
            syncObjectCache[TreeNodeList.DisposeToolbox(29905)] = 130;
            syncObjectCache[TreeNodeList.DisposeToolbox(29974)] = 131;
            syncObjectCache[TreeNodeList.DisposeToolbox(29939)] = 132;
            syncObjectCache[TreeNodeList.DisposeToolbox(30925)] = 133;
            syncObjectCache[TreeNodeList.DisposeToolbox(29959)] = 134;
            syncObjectCache[TreeNodeList.DisposeToolbox(30510)] = 135;
            syncObjectCache[TreeNodeList.DisposeToolbox(31101)] = 136;
            syncObjectCache[TreeNodeList.DisposeToolbox(30618)] = 137;
            syncObjectCache[TreeNodeList.DisposeToolbox(30039)] = 138;
            syncObjectCache[TreeNodeList.DisposeToolbox(30794)] = 139;
            // Second write for argument 29307, replacing the 14 set near the top. Moving this line
            // above that one would make the name resolve to 14 instead.
            syncObjectCache[TreeNodeList.DisposeToolbox(29307)] = 140;
            syncObjectCache[TreeNodeList.DisposeToolbox(31018)] = 141;
            syncObjectCache[TreeNodeList.DisposeToolbox(30467)] = 142;
            syncObjectCache[TreeNodeList.DisposeToolbox(30944)] = 143;
            syncObjectCache[TreeNodeList.DisposeToolbox(30861)] = 144;
            syncObjectCache[TreeNodeList.DisposeToolbox(30995)] = 145;
            syncObjectCache[TreeNodeList.DisposeToolbox(31074)] = 146;
            syncObjectCache[TreeNodeList.DisposeToolbox(30424)] = 147;
            syncObjectCache[TreeNodeList.DisposeToolbox(30815)] = 148;
            syncObjectCache[TreeNodeList.DisposeToolbox(30206)] = 149;
            syncObjectCache[TreeNodeList.DisposeToolbox(30177)] = 150;
            syncObjectCache[TreeNodeList.DisposeToolbox(30536)] = 151;
            syncObjectCache[TreeNodeList.DisposeToolbox(30771)] = 152;
            syncObjectCache[TreeNodeList.DisposeToolbox(30672)] = 153;
            syncObjectCache[TreeNodeList.DisposeToolbox(30319)] = 154;
            syncObjectCache[TreeNodeList.DisposeToolbox(30891)] = 155;
            syncObjectCache[TreeNodeList.DisposeToolbox(30846)] = 156;
            syncObjectCache[TreeNodeList.DisposeToolbox(30968)] = 157;
            syncObjectCache[TreeNodeList.DisposeToolbox(30388)] = 158;
            syncObjectCache[TreeNodeList.DisposeToolbox(31175)] = 159;
            syncObjectCache[TreeNodeList.DisposeToolbox(31120)] = 160;
            syncObjectCache[TreeNodeList.DisposeToolbox(31133)] = 161;
            syncObjectCache[TreeNodeList.DisposeToolbox(31199)] = 162;
            syncObjectCache[TreeNodeList.DisposeToolbox(31156)] = 163;
            syncObjectCache[TreeNodeList.DisposeToolbox(31188)] = 164;
            syncObjectCache[TreeNodeList.DisposeToolbox(30613)] = 165;
            syncObjectCache[TreeNodeList.DisposeToolbox(31212)] = 166;
            syncObjectCache[TreeNodeList.DisposeToolbox(31284)] = 167;
            syncObjectCache[TreeNodeList.DisposeToolbox(31229)] = 168;
            syncObjectCache[TreeNodeList.DisposeToolbox(31242)] = 169;
            syncObjectCache[TreeNodeList.DisposeToolbox(31265)] = 170;
            syncObjectCache[TreeNodeList.DisposeToolbox(31352)] = 171;
            syncObjectCache[TreeNodeList.DisposeToolbox(31297)] = 172;
            syncObjectCache[TreeNodeList.DisposeToolbox(31310)] = 173;
            syncObjectCache[TreeNodeList.DisposeToolbox(31333)] = 174;
            syncObjectCache[TreeNodeList.DisposeToolbox(30839)] = 175;
            syncObjectCache[TreeNodeList.DisposeToolbox(31365)] = 176;
            syncObjectCache[TreeNodeList.DisposeToolbox(31433)] = 177;
            syncObjectCache[TreeNodeList.DisposeToolbox(31378)] = 178;
            syncObjectCache[TreeNodeList.DisposeToolbox(31391)] = 179;
            syncObjectCache[TreeNodeList.DisposeToolbox(31446)] = 180;
            syncObjectCache[TreeNodeList.DisposeToolbox(31414)] = 181;
            syncObjectCache[TreeNodeList.DisposeToolbox(31057)] = 182;
            syncObjectCache[TreeNodeList.DisposeToolbox(30654)] = 183;
            syncObjectCache[TreeNodeList.DisposeToolbox(31527)] = 184;
            syncObjectCache[TreeNodeList.DisposeToolbox(31472)] = 185;
            syncObjectCache[TreeNodeList.DisposeToolbox(31485)] = 186;
            syncObjectCache[TreeNodeList.DisposeToolbox(31508)] = 187;
            syncObjectCache[TreeNodeList.DisposeToolbox(31540)] = 188;
            syncObjectCache[TreeNodeList.DisposeToolbox(30880)] = 189;
            syncObjectCache[TreeNodeList.DisposeToolbox(30750)] = 190;
            syncObjectCache[TreeNodeList.DisposeToolbox(31640)] = 191;
            syncObjectCache[TreeNodeList.DisposeToolbox(31585)] = 192;
            syncObjectCache[TreeNodeList.DisposeToolbox(31598)] = 193;
            syncObjectCache[TreeNodeList.DisposeToolbox(31664)] = 194;
            syncObjectCache[TreeNodeList.DisposeToolbox(31621)] = 195;
            syncObjectCache[TreeNodeList.DisposeToolbox(31653)] = 196;
            syncObjectCache[TreeNodeList.DisposeToolbox(30697)] = 197;
            syncObjectCache[TreeNodeList.DisposeToolbox(31677)] = 198;
            syncObjectCache[TreeNodeList.DisposeToolbox(31749)] = 199;
            syncObjectCache[TreeNodeList.DisposeToolbox(31694)] = 200;
            syncObjectCache[TreeNodeList.DisposeToolbox(31707)] = 201;
            syncObjectCache[TreeNodeList.DisposeToolbox(31730)] = 202;
            syncObjectCache[TreeNodeList.DisposeToolbox(31817)] = 203;
            syncObjectCache[TreeNodeList.DisposeToolbox(31762)] = 204;
            syncObjectCache[TreeNodeList.DisposeToolbox(31775)] = 205;
            syncObjectCache[TreeNodeList.DisposeToolbox(31798)] = 206;
            syncObjectCache[TreeNodeList.DisposeToolbox(31050)] = 207;
            syncObjectCache[TreeNodeList.DisposeToolbox(31830)] = 208;
            syncObjectCache[TreeNodeList.DisposeToolbox(31898)] = 209;
            syncObjectCache[TreeNodeList.DisposeToolbox(31843)] = 210;
            syncObjectCache[TreeNodeList.DisposeToolbox(31856)] = 211;
            syncObjectCache[TreeNodeList.DisposeToolbox(31911)] = 212;
            syncObjectCache[TreeNodeList.DisposeToolbox(31879)] = 213;
            syncObjectCache[TreeNodeList.DisposeToolbox(30912)] = 214;
            syncObjectCache[TreeNodeList.DisposeToolbox(30732)] = 215;
            syncObjectCache[TreeNodeList.DisposeToolbox(31992)] = 216;
            syncObjectCache[TreeNodeList.DisposeToolbox(31937)] = 217;
            syncObjectCache[TreeNodeList.DisposeToolbox(31950)] = 218;
            syncObjectCache[TreeNodeList.DisposeToolbox(31973)] = 219;
            syncObjectCache[TreeNodeList.DisposeToolbox(32005)] = 220;
            syncObjectCache[TreeNodeList.DisposeToolbox(30957)] = 221;
            syncObjectCache[TreeNodeList.DisposeToolbox(32018)] = 222;
            // Highest code assigned. With the overwrites above, the table holds fewer than 224
            // keys, and some codes in 0 to 223 are never returned by a lookup. Count the distinct
            // keys rather than the highest code when sizing anything from this table.
            syncObjectCache[TreeNodeList.DisposeToolbox(31039)] = 223;
        }
    }
}
