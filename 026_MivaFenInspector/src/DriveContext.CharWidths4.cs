using System.Collections.Generic;

namespace MivaFen.Inspector {
    partial class DriveContext {
        /// <summary>
        /// Fills queryHeader with 315 character-to-number pairs, one per statement below. Every key
        /// and every value comes from PaneScopeAspectDesigner.HideSolution, so the table's contents
        /// are fixed only as far as that helper returns the same result for the same argument. The
        /// method takes no input and returns nothing. Its whole effect is the new dictionary left
        /// in queryHeader. Lookups use the default char comparer, which compares UTF-16 code units
        /// exactly. Upper and lower case letters are therefore distinct keys, and a character
        /// outside the Basic Multilingual Plane cannot be one key because it takes two code units.
        /// Reading queryHeader[c] for a character that was never added throws KeyNotFoundException,
        /// while TryGetValue returns false instead.
        /// </summary>
        static void AllocatePane() {
            // A fresh dictionary replaces whatever queryHeader held before, so running this method
            // again drops every earlier entry rather than adding to it. Code that kept a reference
            // to the old dictionary keeps seeing the old contents. The field is assigned here,
            // before any entry is added, so the table is complete only once the method returns.
            // Anything reading queryHeader while the statements below are still running sees only
            // the entries added so far. If HideSolution throws partway down, the exception leaves
            // this method and queryHeader keeps just the entries added before that statement.
            queryHeader = new Dictionary<char, int>();
            // Every statement uses indexer assignment rather than Add. If two statements produce
            // the same key, the later one silently overwrites the earlier value instead of
            // throwing ArgumentException. The final count can therefore be below 315 with no error
            // raised. Values may repeat freely; only the keys must differ for entries to stay
            // separate. Within one statement C# evaluates the key expression before the right-hand
            // side, so here HideSolution runs with 1360461 first and then with 1360465. The char
            // cast applies only to the key. In an unchecked context it keeps the low 16 bits of
            // the returned int, so a result of 65601 (0x10041) would become the key 65 (0x0041).
            // Two different results that agree in their low 16 bits then share one key. In a
            // checked context, a result outside 0 to 65535 throws OverflowException instead.
            // Values are stored exactly as returned, negative numbers included.
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360461)] = PaneScopeAspectDesigner.HideSolution(1360465);
            // The arguments form one sequence in steps of 4, read alternately as key and value.
            // Each value argument is 4 above its key argument, and each key argument is 8 above
            // the previous statement's key argument. Here that gives 1360469 after 1360461 and
            // 1360473 after 1360465. Statement order matters only when keys collide. Moving a
            // statement changes which value survives for a shared key, because the last write
            // wins.
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360469)] = PaneScopeAspectDesigner.HideSolution(1360473);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360477)] = PaneScopeAspectDesigner.HideSolution(1360481);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360485)] = PaneScopeAspectDesigner.HideSolution(1360489);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360493)] = PaneScopeAspectDesigner.HideSolution(1360497);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360501)] = PaneScopeAspectDesigner.HideSolution(1360505);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360509)] = PaneScopeAspectDesigner.HideSolution(1360513);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360517)] = PaneScopeAspectDesigner.HideSolution(1360521);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360525)] = PaneScopeAspectDesigner.HideSolution(1360529);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360533)] = PaneScopeAspectDesigner.HideSolution(1360537);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360541)] = PaneScopeAspectDesigner.HideSolution(1360545);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360549)] = PaneScopeAspectDesigner.HideSolution(1360553);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360557)] = PaneScopeAspectDesigner.HideSolution(1360561);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360565)] = PaneScopeAspectDesigner.HideSolution(1360569);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360573)] = PaneScopeAspectDesigner.HideSolution(1360577);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360581)] = PaneScopeAspectDesigner.HideSolution(1360585);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360589)] = PaneScopeAspectDesigner.HideSolution(1360593);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360597)] = PaneScopeAspectDesigner.HideSolution(1360601);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360605)] = PaneScopeAspectDesigner.HideSolution(1360609);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360613)] = PaneScopeAspectDesigner.HideSolution(1360617);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360621)] = PaneScopeAspectDesigner.HideSolution(1360625);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360629)] = PaneScopeAspectDesigner.HideSolution(1360633);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360637)] = PaneScopeAspectDesigner.HideSolution(1360641);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360645)] = PaneScopeAspectDesigner.HideSolution(1360649);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360653)] = PaneScopeAspectDesigner.HideSolution(1360657);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360661)] = PaneScopeAspectDesigner.HideSolution(1360665);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360669)] = PaneScopeAspectDesigner.HideSolution(1360673);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360677)] = PaneScopeAspectDesigner.HideSolution(1360681);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360685)] = PaneScopeAspectDesigner.HideSolution(1360689);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360693)] = PaneScopeAspectDesigner.HideSolution(1360697);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360701)] = PaneScopeAspectDesigner.HideSolution(1360705);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360709)] = PaneScopeAspectDesigner.HideSolution(1360713);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360717)] = PaneScopeAspectDesigner.HideSolution(1360721);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360725)] = PaneScopeAspectDesigner.HideSolution(1360729);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360733)] = PaneScopeAspectDesigner.HideSolution(1360737);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360741)] = PaneScopeAspectDesigner.HideSolution(1360745);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360749)] = PaneScopeAspectDesigner.HideSolution(1360753);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360757)] = PaneScopeAspectDesigner.HideSolution(1360761);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360765)] = PaneScopeAspectDesigner.HideSolution(1360769);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360773)] = PaneScopeAspectDesigner.HideSolution(1360777);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360781)] = PaneScopeAspectDesigner.HideSolution(1360785);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360789)] = PaneScopeAspectDesigner.HideSolution(1360793);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360797)] = PaneScopeAspectDesigner.HideSolution(1360801);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360805)] = PaneScopeAspectDesigner.HideSolution(1360809);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360813)] = PaneScopeAspectDesigner.HideSolution(1360817);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360821)] = PaneScopeAspectDesigner.HideSolution(1360825);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360829)] = PaneScopeAspectDesigner.HideSolution(1360833);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360837)] = PaneScopeAspectDesigner.HideSolution(1360841);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360845)] = PaneScopeAspectDesigner.HideSolution(1360849);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360853)] = PaneScopeAspectDesigner.HideSolution(1360857);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360861)] = PaneScopeAspectDesigner.HideSolution(1360865);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360869)] = PaneScopeAspectDesigner.HideSolution(1360873);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360877)] = PaneScopeAspectDesigner.HideSolution(1360881);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360885)] = PaneScopeAspectDesigner.HideSolution(1360889);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360893)] = PaneScopeAspectDesigner.HideSolution(1360897);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360901)] = PaneScopeAspectDesigner.HideSolution(1360905);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360909)] = PaneScopeAspectDesigner.HideSolution(1360913);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360917)] = PaneScopeAspectDesigner.HideSolution(1360921);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360925)] = PaneScopeAspectDesigner.HideSolution(1360929);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360933)] = PaneScopeAspectDesigner.HideSolution(1360937);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360941)] = PaneScopeAspectDesigner.HideSolution(1360945);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360949)] = PaneScopeAspectDesigner.HideSolution(1360953);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360957)] = PaneScopeAspectDesigner.HideSolution(1360961);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360965)] = PaneScopeAspectDesigner.HideSolution(1360969);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360973)] = PaneScopeAspectDesigner.HideSolution(1360977);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360981)] = PaneScopeAspectDesigner.HideSolution(1360985);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360989)] = PaneScopeAspectDesigner.HideSolution(1360993);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1360997)] = PaneScopeAspectDesigner.HideSolution(1361001);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361005)] = PaneScopeAspectDesigner.HideSolution(1361009);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361013)] = PaneScopeAspectDesigner.HideSolution(1361017);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361021)] = PaneScopeAspectDesigner.HideSolution(1361025);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361029)] = PaneScopeAspectDesigner.HideSolution(1361033);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361037)] = PaneScopeAspectDesigner.HideSolution(1361041);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361045)] = PaneScopeAspectDesigner.HideSolution(1361049);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361053)] = PaneScopeAspectDesigner.HideSolution(1361057);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361061)] = PaneScopeAspectDesigner.HideSolution(1361065);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361069)] = PaneScopeAspectDesigner.HideSolution(1361073);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361077)] = PaneScopeAspectDesigner.HideSolution(1361081);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361085)] = PaneScopeAspectDesigner.HideSolution(1361089);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361093)] = PaneScopeAspectDesigner.HideSolution(1361097);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361101)] = PaneScopeAspectDesigner.HideSolution(1361105);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361109)] = PaneScopeAspectDesigner.HideSolution(1361113);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361117)] = PaneScopeAspectDesigner.HideSolution(1361121);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361125)] = PaneScopeAspectDesigner.HideSolution(1361129);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361133)] = PaneScopeAspectDesigner.HideSolution(1361137);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361141)] = PaneScopeAspectDesigner.HideSolution(1361145);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361149)] = PaneScopeAspectDesigner.HideSolution(1361153);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361157)] = PaneScopeAspectDesigner.HideSolution(1361161);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361165)] = PaneScopeAspectDesigner.HideSolution(1361169);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361173)] = PaneScopeAspectDesigner.HideSolution(1361177);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361181)] = PaneScopeAspectDesigner.HideSolution(1361185);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361189)] = PaneScopeAspectDesigner.HideSolution(1361193);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361197)] = PaneScopeAspectDesigner.HideSolution(1361201);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361205)] = PaneScopeAspectDesigner.HideSolution(1361209);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361213)] = PaneScopeAspectDesigner.HideSolution(1361217);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361221)] = PaneScopeAspectDesigner.HideSolution(1361225);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361229)] = PaneScopeAspectDesigner.HideSolution(1361233);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361237)] = PaneScopeAspectDesigner.HideSolution(1361241);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361245)] = PaneScopeAspectDesigner.HideSolution(1361249);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361253)] = PaneScopeAspectDesigner.HideSolution(1361257);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361261)] = PaneScopeAspectDesigner.HideSolution(1361265);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361269)] = PaneScopeAspectDesigner.HideSolution(1361273);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361277)] = PaneScopeAspectDesigner.HideSolution(1361281);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361285)] = PaneScopeAspectDesigner.HideSolution(1361289);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361293)] = PaneScopeAspectDesigner.HideSolution(1361297);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361301)] = PaneScopeAspectDesigner.HideSolution(1361305);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361309)] = PaneScopeAspectDesigner.HideSolution(1361313);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361317)] = PaneScopeAspectDesigner.HideSolution(1361321);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361325)] = PaneScopeAspectDesigner.HideSolution(1361329);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361333)] = PaneScopeAspectDesigner.HideSolution(1361337);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361341)] = PaneScopeAspectDesigner.HideSolution(1361345);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361349)] = PaneScopeAspectDesigner.HideSolution(1361353);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361357)] = PaneScopeAspectDesigner.HideSolution(1361361);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361365)] = PaneScopeAspectDesigner.HideSolution(1361369);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361373)] = PaneScopeAspectDesigner.HideSolution(1361377);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361381)] = PaneScopeAspectDesigner.HideSolution(1361385);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361389)] = PaneScopeAspectDesigner.HideSolution(1361393);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361397)] = PaneScopeAspectDesigner.HideSolution(1361401);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361405)] = PaneScopeAspectDesigner.HideSolution(1361409);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361413)] = PaneScopeAspectDesigner.HideSolution(1361417);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361421)] = PaneScopeAspectDesigner.HideSolution(1361425);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361429)] = PaneScopeAspectDesigner.HideSolution(1361433);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361437)] = PaneScopeAspectDesigner.HideSolution(1361441);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361445)] = PaneScopeAspectDesigner.HideSolution(1361449);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361453)] = PaneScopeAspectDesigner.HideSolution(1361457);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361461)] = PaneScopeAspectDesigner.HideSolution(1361465);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361469)] = PaneScopeAspectDesigner.HideSolution(1361473);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361477)] = PaneScopeAspectDesigner.HideSolution(1361481);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361485)] = PaneScopeAspectDesigner.HideSolution(1361489);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361493)] = PaneScopeAspectDesigner.HideSolution(1361497);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361501)] = PaneScopeAspectDesigner.HideSolution(1361505);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361509)] = PaneScopeAspectDesigner.HideSolution(1361513);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361517)] = PaneScopeAspectDesigner.HideSolution(1361521);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361525)] = PaneScopeAspectDesigner.HideSolution(1361529);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361533)] = PaneScopeAspectDesigner.HideSolution(1361537);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361541)] = PaneScopeAspectDesigner.HideSolution(1361545);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361549)] = PaneScopeAspectDesigner.HideSolution(1361553);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361557)] = PaneScopeAspectDesigner.HideSolution(1361561);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361565)] = PaneScopeAspectDesigner.HideSolution(1361569);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361573)] = PaneScopeAspectDesigner.HideSolution(1361577);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361581)] = PaneScopeAspectDesigner.HideSolution(1361585);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361589)] = PaneScopeAspectDesigner.HideSolution(1361593);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361597)] = PaneScopeAspectDesigner.HideSolution(1361601);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361605)] = PaneScopeAspectDesigner.HideSolution(1361609);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361613)] = PaneScopeAspectDesigner.HideSolution(1361617);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361621)] = PaneScopeAspectDesigner.HideSolution(1361625);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361629)] = PaneScopeAspectDesigner.HideSolution(1361633);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361637)] = PaneScopeAspectDesigner.HideSolution(1361641);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361645)] = PaneScopeAspectDesigner.HideSolution(1361649);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361653)] = PaneScopeAspectDesigner.HideSolution(1361657);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361661)] = PaneScopeAspectDesigner.HideSolution(1361665);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361669)] = PaneScopeAspectDesigner.HideSolution(1361673);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361677)] = PaneScopeAspectDesigner.HideSolution(1361681);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361685)] = PaneScopeAspectDesigner.HideSolution(1361689);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361693)] = PaneScopeAspectDesigner.HideSolution(1361697);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361701)] = PaneScopeAspectDesigner.HideSolution(1361705);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361709)] = PaneScopeAspectDesigner.HideSolution(1361713);
            // This statement sits at the middle of the run, the 158th of 315. Its key argument is
            // 1360461 + 157 × 8 = 1361717, which fits the spacing described above.
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361717)] = PaneScopeAspectDesigner.HideSolution(1361721);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361725)] = PaneScopeAspectDesigner.HideSolution(1361729);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361733)] = PaneScopeAspectDesigner.HideSolution(1361737);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361741)] = PaneScopeAspectDesigner.HideSolution(1361745);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361749)] = PaneScopeAspectDesigner.HideSolution(1361753);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361757)] = PaneScopeAspectDesigner.HideSolution(1361761);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361765)] = PaneScopeAspectDesigner.HideSolution(1361769);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361773)] = PaneScopeAspectDesigner.HideSolution(1361777);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361781)] = PaneScopeAspectDesigner.HideSolution(1361785);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361789)] = PaneScopeAspectDesigner.HideSolution(1361793);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361797)] = PaneScopeAspectDesigner.HideSolution(1361801);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361805)] = PaneScopeAspectDesigner.HideSolution(1361809);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361813)] = PaneScopeAspectDesigner.HideSolution(1361817);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361821)] = PaneScopeAspectDesigner.HideSolution(1361825);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361829)] = PaneScopeAspectDesigner.HideSolution(1361833);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361837)] = PaneScopeAspectDesigner.HideSolution(1361841);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361845)] = PaneScopeAspectDesigner.HideSolution(1361849);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361853)] = PaneScopeAspectDesigner.HideSolution(1361857);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361861)] = PaneScopeAspectDesigner.HideSolution(1361865);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361869)] = PaneScopeAspectDesigner.HideSolution(1361873);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361877)] = PaneScopeAspectDesigner.HideSolution(1361881);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361885)] = PaneScopeAspectDesigner.HideSolution(1361889);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361893)] = PaneScopeAspectDesigner.HideSolution(1361897);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361901)] = PaneScopeAspectDesigner.HideSolution(1361905);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361909)] = PaneScopeAspectDesigner.HideSolution(1361913);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361917)] = PaneScopeAspectDesigner.HideSolution(1361921);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361925)] = PaneScopeAspectDesigner.HideSolution(1361929);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361933)] = PaneScopeAspectDesigner.HideSolution(1361937);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361941)] = PaneScopeAspectDesigner.HideSolution(1361945);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361949)] = PaneScopeAspectDesigner.HideSolution(1361953);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361957)] = PaneScopeAspectDesigner.HideSolution(1361961);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361965)] = PaneScopeAspectDesigner.HideSolution(1361969);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361973)] = PaneScopeAspectDesigner.HideSolution(1361977);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361981)] = PaneScopeAspectDesigner.HideSolution(1361985);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361989)] = PaneScopeAspectDesigner.HideSolution(1361993);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1361997)] = PaneScopeAspectDesigner.HideSolution(1362001);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362005)] = PaneScopeAspectDesigner.HideSolution(1362009);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362013)] = PaneScopeAspectDesigner.HideSolution(1362017);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362021)] = PaneScopeAspectDesigner.HideSolution(1362025);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362029)] = PaneScopeAspectDesigner.HideSolution(1362033);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362037)] = PaneScopeAspectDesigner.HideSolution(1362041);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362045)] = PaneScopeAspectDesigner.HideSolution(1362049);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362053)] = PaneScopeAspectDesigner.HideSolution(1362057);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362061)] = PaneScopeAspectDesigner.HideSolution(1362065);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362069)] = PaneScopeAspectDesigner.HideSolution(1362073);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362077)] = PaneScopeAspectDesigner.HideSolution(1362081);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362085)] = PaneScopeAspectDesigner.HideSolution(1362089);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362093)] = PaneScopeAspectDesigner.HideSolution(1362097);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362101)] = PaneScopeAspectDesigner.HideSolution(1362105);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362109)] = PaneScopeAspectDesigner.HideSolution(1362113);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362117)] = PaneScopeAspectDesigner.HideSolution(1362121);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362125)] = PaneScopeAspectDesigner.HideSolution(1362129);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362133)] = PaneScopeAspectDesigner.HideSolution(1362137);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362141)] = PaneScopeAspectDesigner.HideSolution(1362145);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362149)] = PaneScopeAspectDesigner.HideSolution(1362153);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362157)] = PaneScopeAspectDesigner.HideSolution(1362161);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362165)] = PaneScopeAspectDesigner.HideSolution(1362169);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362173)] = PaneScopeAspectDesigner.HideSolution(1362177);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362181)] = PaneScopeAspectDesigner.HideSolution(1362185);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362189)] = PaneScopeAspectDesigner.HideSolution(1362193);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362197)] = PaneScopeAspectDesigner.HideSolution(1362201);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362205)] = PaneScopeAspectDesigner.HideSolution(1362209);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362213)] = PaneScopeAspectDesigner.HideSolution(1362217);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362221)] = PaneScopeAspectDesigner.HideSolution(1362225);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362229)] = PaneScopeAspectDesigner.HideSolution(1362233);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362237)] = PaneScopeAspectDesigner.HideSolution(1362241);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362245)] = PaneScopeAspectDesigner.HideSolution(1362249);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362253)] = PaneScopeAspectDesigner.HideSolution(1362257);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362261)] = PaneScopeAspectDesigner.HideSolution(1362265);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362269)] = PaneScopeAspectDesigner.HideSolution(1362273);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362277)] = PaneScopeAspectDesigner.HideSolution(1362281);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362285)] = PaneScopeAspectDesigner.HideSolution(1362289);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362293)] = PaneScopeAspectDesigner.HideSolution(1362297);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362301)] = PaneScopeAspectDesigner.HideSolution(1362305);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362309)] = PaneScopeAspectDesigner.HideSolution(1362313);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362317)] = PaneScopeAspectDesigner.HideSolution(1362321);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362325)] = PaneScopeAspectDesigner.HideSolution(1362329);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362333)] = PaneScopeAspectDesigner.HideSolution(1362337);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362341)] = PaneScopeAspectDesigner.HideSolution(1362345);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362349)] = PaneScopeAspectDesigner.HideSolution(1362353);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362357)] = PaneScopeAspectDesigner.HideSolution(1362361);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362365)] = PaneScopeAspectDesigner.HideSolution(1362369);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362373)] = PaneScopeAspectDesigner.HideSolution(1362377);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362381)] = PaneScopeAspectDesigner.HideSolution(1362385);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362389)] = PaneScopeAspectDesigner.HideSolution(1362393);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362397)] = PaneScopeAspectDesigner.HideSolution(1362401);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362405)] = PaneScopeAspectDesigner.HideSolution(1362409);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362413)] = PaneScopeAspectDesigner.HideSolution(1362417);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362421)] = PaneScopeAspectDesigner.HideSolution(1362425);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362429)] = PaneScopeAspectDesigner.HideSolution(1362433);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362437)] = PaneScopeAspectDesigner.HideSolution(1362441);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362445)] = PaneScopeAspectDesigner.HideSolution(1362449);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362453)] = PaneScopeAspectDesigner.HideSolution(1362457);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362461)] = PaneScopeAspectDesigner.HideSolution(1362465);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362469)] = PaneScopeAspectDesigner.HideSolution(1362473);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362477)] = PaneScopeAspectDesigner.HideSolution(1362481);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362485)] = PaneScopeAspectDesigner.HideSolution(1362489);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362493)] = PaneScopeAspectDesigner.HideSolution(1362497);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362501)] = PaneScopeAspectDesigner.HideSolution(1362505);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362509)] = PaneScopeAspectDesigner.HideSolution(1362513);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362517)] = PaneScopeAspectDesigner.HideSolution(1362521);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362525)] = PaneScopeAspectDesigner.HideSolution(1362529);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362533)] = PaneScopeAspectDesigner.HideSolution(1362537);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362541)] = PaneScopeAspectDesigner.HideSolution(1362545);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362549)] = PaneScopeAspectDesigner.HideSolution(1362553);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362557)] = PaneScopeAspectDesigner.HideSolution(1362561);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362565)] = PaneScopeAspectDesigner.HideSolution(1362569);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362573)] = PaneScopeAspectDesigner.HideSolution(1362577);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362581)] = PaneScopeAspectDesigner.HideSolution(1362585);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362589)] = PaneScopeAspectDesigner.HideSolution(1362593);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362597)] = PaneScopeAspectDesigner.HideSolution(1362601);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362605)] = PaneScopeAspectDesigner.HideSolution(1362609);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362613)] = PaneScopeAspectDesigner.HideSolution(1362617);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362621)] = PaneScopeAspectDesigner.HideSolution(1362625);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362629)] = PaneScopeAspectDesigner.HideSolution(1362633);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362637)] = PaneScopeAspectDesigner.HideSolution(1362641);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362645)] = PaneScopeAspectDesigner.HideSolution(1362649);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362653)] = PaneScopeAspectDesigner.HideSolution(1362657);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362661)] = PaneScopeAspectDesigner.HideSolution(1362665);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362669)] = PaneScopeAspectDesigner.HideSolution(1362673);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362677)] = PaneScopeAspectDesigner.HideSolution(1362681);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362685)] = PaneScopeAspectDesigner.HideSolution(1362689);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362693)] = PaneScopeAspectDesigner.HideSolution(1362697);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362701)] = PaneScopeAspectDesigner.HideSolution(1362705);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362709)] = PaneScopeAspectDesigner.HideSolution(1362713);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362717)] = PaneScopeAspectDesigner.HideSolution(1362721);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362725)] = PaneScopeAspectDesigner.HideSolution(1362729);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362733)] = PaneScopeAspectDesigner.HideSolution(1362737);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362741)] = PaneScopeAspectDesigner.HideSolution(1362745);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362749)] = PaneScopeAspectDesigner.HideSolution(1362753);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362757)] = PaneScopeAspectDesigner.HideSolution(1362761);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362765)] = PaneScopeAspectDesigner.HideSolution(1362769);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362773)] = PaneScopeAspectDesigner.HideSolution(1362777);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362781)] = PaneScopeAspectDesigner.HideSolution(1362785);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362789)] = PaneScopeAspectDesigner.HideSolution(1362793);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362797)] = PaneScopeAspectDesigner.HideSolution(1362801);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362805)] = PaneScopeAspectDesigner.HideSolution(1362809);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362813)] = PaneScopeAspectDesigner.HideSolution(1362817);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362821)] = PaneScopeAspectDesigner.HideSolution(1362825);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362829)] = PaneScopeAspectDesigner.HideSolution(1362833);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362837)] = PaneScopeAspectDesigner.HideSolution(1362841);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362845)] = PaneScopeAspectDesigner.HideSolution(1362849);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362853)] = PaneScopeAspectDesigner.HideSolution(1362857);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362861)] = PaneScopeAspectDesigner.HideSolution(1362865);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362869)] = PaneScopeAspectDesigner.HideSolution(1362873);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362877)] = PaneScopeAspectDesigner.HideSolution(1362881);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362885)] = PaneScopeAspectDesigner.HideSolution(1362889);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362893)] = PaneScopeAspectDesigner.HideSolution(1362897);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362901)] = PaneScopeAspectDesigner.HideSolution(1362905);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362909)] = PaneScopeAspectDesigner.HideSolution(1362913);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362917)] = PaneScopeAspectDesigner.HideSolution(1362921);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362925)] = PaneScopeAspectDesigner.HideSolution(1362929);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362933)] = PaneScopeAspectDesigner.HideSolution(1362937);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362941)] = PaneScopeAspectDesigner.HideSolution(1362945);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362949)] = PaneScopeAspectDesigner.HideSolution(1362953);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362957)] = PaneScopeAspectDesigner.HideSolution(1362961);
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362965)] = PaneScopeAspectDesigner.HideSolution(1362969);
            // This is the last pair, with arguments 1362973 and 1362977. Counting from 1360461 to
            // 1362977 in steps of 4 gives (1362977 − 1360461) / 4 + 1 = 630 calls, which is 315
            // key-value pairs, one for each statement. Because keys can collide after the char
            // cast, the finished table holds at most 315 distinct characters.
            queryHeader[(char)PaneScopeAspectDesigner.HideSolution(1362973)] = PaneScopeAspectDesigner.HideSolution(1362977);
        }
    }
}
