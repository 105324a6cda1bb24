/*
 * Fills the shared static table currentNode with 315 character-to-integer pairs, replacing any
 * table it held before. Each pair is written as one indexer assignment, and both the key and the
 * value come from PaneScopeAspectDesigner.HideSolution, called with a fixed integer argument. The
 * key result is cast to char and the value result is used as an int. The arguments rise by 4 from
 * one call to the next across the whole method, so each entry uses two consecutive arguments and
 * the next entry starts 8 higher. Nothing is returned; callers read the table through currentNode
 * after SearchConnection has run.
 */
using DevExpress.XtraSplashScreen;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal partial class DriveContext
    {
        /// <summary>
        /// Builds the table in one pass with no input, no branching and no return value, so every
        /// call produces the same set of keys and values provided HideSolution returns the same
        /// result for the same argument. The field is reassigned to a new, empty dictionary before
        /// any entry is added. Because of that, a second call discards the earlier table rather
        /// than adding to it. Code that still holds a reference to the old dictionary keeps the old
        /// contents. The 315 indexer assignments run top to bottom, and a later assignment to the
        /// same char replaces an earlier one. As a result, the final count of keys can be lower
        /// than 315 but never higher.
        /// </summary>
        private static void SearchConnection()
        {
            // The field is pointed at the new dictionary before any entry exists. Any read of
            // currentNode while the method is still running therefore sees a partly filled table.
            // If a HideSolution call throws partway through, the field keeps the partial
            // dictionary built so far. The dictionary starts at its default capacity and grows as
            // the 315 assignments are made. Keys use the default char comparison, which is an
            // exact match on the 16-bit code unit, so upper and lower case forms of a letter are
            // separate keys.
            currentNode = new System.Collections.Generic.Dictionary<char, int>();
            // In an indexer assignment, C# evaluates the receiver and the index before the
            // right-hand side. So on this line HideSolution(1355421) runs first and becomes the
            // key, then HideSolution(1355425) runs and becomes the value. Across the method this
            // gives 630 calls in strictly ascending argument order, from 1355421 through 1357937.
            // The (char) cast applies only to the key. In an unchecked context, an int result
            // outside 0 to 65535 keeps only its low 16 bits when cast to char.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355421)] = PaneScopeAspectDesigner.HideSolution(1355425);
            // Each entry starts 8 above the one before it: the key argument goes from 1355421 to
            // 1355429 and the value argument from 1355425 to 1355433. For the entry on the nth
            // assignment line, counting this method's first assignment as 0, the key argument is
            // 1355421 + 8n and the value argument is that plus 4.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355429)] = PaneScopeAspectDesigner.HideSolution(1355433);
            // Using the indexer rather than Dictionary.Add means a repeated char never throws. The
            // later value silently replaces the earlier one, so the last assignment for a given
            // key decides what lookups return.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355437)] = PaneScopeAspectDesigner.HideSolution(1355441);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355445)] = PaneScopeAspectDesigner.HideSolution(1355449);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355453)] = PaneScopeAspectDesigner.HideSolution(1355457);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355461)] = PaneScopeAspectDesigner.HideSolution(1355465);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355469)] = PaneScopeAspectDesigner.HideSolution(1355473);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355477)] = PaneScopeAspectDesigner.HideSolution(1355481);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355485)] = PaneScopeAspectDesigner.HideSolution(1355489);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355493)] = PaneScopeAspectDesigner.HideSolution(1355497);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355501)] = PaneScopeAspectDesigner.HideSolution(1355505);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355509)] = PaneScopeAspectDesigner.HideSolution(1355513);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355517)] = PaneScopeAspectDesigner.HideSolution(1355521);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355525)] = PaneScopeAspectDesigner.HideSolution(1355529);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355533)] = PaneScopeAspectDesigner.HideSolution(1355537);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355541)] = PaneScopeAspectDesigner.HideSolution(1355545);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355549)] = PaneScopeAspectDesigner.HideSolution(1355553);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355557)] = PaneScopeAspectDesigner.HideSolution(1355561);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355565)] = PaneScopeAspectDesigner.HideSolution(1355569);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355573)] = PaneScopeAspectDesigner.HideSolution(1355577);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355581)] = PaneScopeAspectDesigner.HideSolution(1355585);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355589)] = PaneScopeAspectDesigner.HideSolution(1355593);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355597)] = PaneScopeAspectDesigner.HideSolution(1355601);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355605)] = PaneScopeAspectDesigner.HideSolution(1355609);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355613)] = PaneScopeAspectDesigner.HideSolution(1355617);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355621)] = PaneScopeAspectDesigner.HideSolution(1355625);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355629)] = PaneScopeAspectDesigner.HideSolution(1355633);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355637)] = PaneScopeAspectDesigner.HideSolution(1355641);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355645)] = PaneScopeAspectDesigner.HideSolution(1355649);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355653)] = PaneScopeAspectDesigner.HideSolution(1355657);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355661)] = PaneScopeAspectDesigner.HideSolution(1355665);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355669)] = PaneScopeAspectDesigner.HideSolution(1355673);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355677)] = PaneScopeAspectDesigner.HideSolution(1355681);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355685)] = PaneScopeAspectDesigner.HideSolution(1355689);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355693)] = PaneScopeAspectDesigner.HideSolution(1355697);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355701)] = PaneScopeAspectDesigner.HideSolution(1355705);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355709)] = PaneScopeAspectDesigner.HideSolution(1355713);
            // Worked check of the step rule: this is assignment number 37, so the key argument is
            // 1355421 + 8 × 37 = 1355421 + 296 = 1355717, and the value argument is 1355721,
            // matching the literals on this line.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355717)] = PaneScopeAspectDesigner.HideSolution(1355721);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355725)] = PaneScopeAspectDesigner.HideSolution(1355729);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355733)] = PaneScopeAspectDesigner.HideSolution(1355737);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355741)] = PaneScopeAspectDesigner.HideSolution(1355745);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355749)] = PaneScopeAspectDesigner.HideSolution(1355753);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355757)] = PaneScopeAspectDesigner.HideSolution(1355761);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355765)] = PaneScopeAspectDesigner.HideSolution(1355769);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355773)] = PaneScopeAspectDesigner.HideSolution(1355777);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355781)] = PaneScopeAspectDesigner.HideSolution(1355785);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355789)] = PaneScopeAspectDesigner.HideSolution(1355793);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355797)] = PaneScopeAspectDesigner.HideSolution(1355801);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355805)] = PaneScopeAspectDesigner.HideSolution(1355809);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355813)] = PaneScopeAspectDesigner.HideSolution(1355817);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355821)] = PaneScopeAspectDesigner.HideSolution(1355825);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355829)] = PaneScopeAspectDesigner.HideSolution(1355833);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355837)] = PaneScopeAspectDesigner.HideSolution(1355841);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355845)] = PaneScopeAspectDesigner.HideSolution(1355849);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355853)] = PaneScopeAspectDesigner.HideSolution(1355857);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355861)] = PaneScopeAspectDesigner.HideSolution(1355865);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355869)] = PaneScopeAspectDesigner.HideSolution(1355873);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355877)] = PaneScopeAspectDesigner.HideSolution(1355881);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355885)] = PaneScopeAspectDesigner.HideSolution(1355889);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355893)] = PaneScopeAspectDesigner.HideSolution(1355897);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355901)] = PaneScopeAspectDesigner.HideSolution(1355905);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355909)] = PaneScopeAspectDesigner.HideSolution(1355913);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355917)] = PaneScopeAspectDesigner.HideSolution(1355921);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355925)] = PaneScopeAspectDesigner.HideSolution(1355929);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355933)] = PaneScopeAspectDesigner.HideSolution(1355937);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355941)] = PaneScopeAspectDesigner.HideSolution(1355945);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355949)] = PaneScopeAspectDesigner.HideSolution(1355953);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355957)] = PaneScopeAspectDesigner.HideSolution(1355961);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355965)] = PaneScopeAspectDesigner.HideSolution(1355969);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355973)] = PaneScopeAspectDesigner.HideSolution(1355977);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355981)] = PaneScopeAspectDesigner.HideSolution(1355985);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355989)] = PaneScopeAspectDesigner.HideSolution(1355993);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1355997)] = PaneScopeAspectDesigner.HideSolution(1356001);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356005)] = PaneScopeAspectDesigner.HideSolution(1356009);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356013)] = PaneScopeAspectDesigner.HideSolution(1356017);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356021)] = PaneScopeAspectDesigner.HideSolution(1356025);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356029)] = PaneScopeAspectDesigner.HideSolution(1356033);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356037)] = PaneScopeAspectDesigner.HideSolution(1356041);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356045)] = PaneScopeAspectDesigner.HideSolution(1356049);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356053)] = PaneScopeAspectDesigner.HideSolution(1356057);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356061)] = PaneScopeAspectDesigner.HideSolution(1356065);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356069)] = PaneScopeAspectDesigner.HideSolution(1356073);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356077)] = PaneScopeAspectDesigner.HideSolution(1356081);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356085)] = PaneScopeAspectDesigner.HideSolution(1356089);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356093)] = PaneScopeAspectDesigner.HideSolution(1356097);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356101)] = PaneScopeAspectDesigner.HideSolution(1356105);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356109)] = PaneScopeAspectDesigner.HideSolution(1356113);
            // Assignment number 87 gives a key argument of 1355421 + 696 = 1356117 and a value
            // argument of 1356121. The gap of 4 between key and value, and of 8 between entries,
            // holds on every line.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356117)] = PaneScopeAspectDesigner.HideSolution(1356121);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356125)] = PaneScopeAspectDesigner.HideSolution(1356129);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356133)] = PaneScopeAspectDesigner.HideSolution(1356137);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356141)] = PaneScopeAspectDesigner.HideSolution(1356145);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356149)] = PaneScopeAspectDesigner.HideSolution(1356153);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356157)] = PaneScopeAspectDesigner.HideSolution(1356161);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356165)] = PaneScopeAspectDesigner.HideSolution(1356169);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356173)] = PaneScopeAspectDesigner.HideSolution(1356177);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356181)] = PaneScopeAspectDesigner.HideSolution(1356185);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356189)] = PaneScopeAspectDesigner.HideSolution(1356193);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356197)] = PaneScopeAspectDesigner.HideSolution(1356201);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356205)] = PaneScopeAspectDesigner.HideSolution(1356209);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356213)] = PaneScopeAspectDesigner.HideSolution(1356217);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356221)] = PaneScopeAspectDesigner.HideSolution(1356225);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356229)] = PaneScopeAspectDesigner.HideSolution(1356233);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356237)] = PaneScopeAspectDesigner.HideSolution(1356241);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356245)] = PaneScopeAspectDesigner.HideSolution(1356249);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356253)] = PaneScopeAspectDesigner.HideSolution(1356257);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356261)] = PaneScopeAspectDesigner.HideSolution(1356265);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356269)] = PaneScopeAspectDesigner.HideSolution(1356273);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356277)] = PaneScopeAspectDesigner.HideSolution(1356281);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356285)] = PaneScopeAspectDesigner.HideSolution(1356289);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356293)] = PaneScopeAspectDesigner.HideSolution(1356297);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356301)] = PaneScopeAspectDesigner.HideSolution(1356305);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356309)] = PaneScopeAspectDesigner.HideSolution(1356313);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356317)] = PaneScopeAspectDesigner.HideSolution(1356321);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356325)] = PaneScopeAspectDesigner.HideSolution(1356329);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356333)] = PaneScopeAspectDesigner.HideSolution(1356337);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356341)] = PaneScopeAspectDesigner.HideSolution(1356345);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356349)] = PaneScopeAspectDesigner.HideSolution(1356353);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356357)] = PaneScopeAspectDesigner.HideSolution(1356361);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356365)] = PaneScopeAspectDesigner.HideSolution(1356369);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356373)] = PaneScopeAspectDesigner.HideSolution(1356377);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356381)] = PaneScopeAspectDesigner.HideSolution(1356385);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356389)] = PaneScopeAspectDesigner.HideSolution(1356393);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356397)] = PaneScopeAspectDesigner.HideSolution(1356401);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356405)] = PaneScopeAspectDesigner.HideSolution(1356409);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356413)] = PaneScopeAspectDesigner.HideSolution(1356417);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356421)] = PaneScopeAspectDesigner.HideSolution(1356425);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356429)] = PaneScopeAspectDesigner.HideSolution(1356433);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356437)] = PaneScopeAspectDesigner.HideSolution(1356441);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356445)] = PaneScopeAspectDesigner.HideSolution(1356449);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356453)] = PaneScopeAspectDesigner.HideSolution(1356457);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356461)] = PaneScopeAspectDesigner.HideSolution(1356465);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356469)] = PaneScopeAspectDesigner.HideSolution(1356473);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356477)] = PaneScopeAspectDesigner.HideSolution(1356481);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356485)] = PaneScopeAspectDesigner.HideSolution(1356489);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356493)] = PaneScopeAspectDesigner.HideSolution(1356497);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356501)] = PaneScopeAspectDesigner.HideSolution(1356505);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356509)] = PaneScopeAspectDesigner.HideSolution(1356513);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356517)] = PaneScopeAspectDesigner.HideSolution(1356521);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356525)] = PaneScopeAspectDesigner.HideSolution(1356529);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356533)] = PaneScopeAspectDesigner.HideSolution(1356537);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356541)] = PaneScopeAspectDesigner.HideSolution(1356545);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356549)] = PaneScopeAspectDesigner.HideSolution(1356553);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356557)] = PaneScopeAspectDesigner.HideSolution(1356561);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356565)] = PaneScopeAspectDesigner.HideSolution(1356569);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356573)] = PaneScopeAspectDesigner.HideSolution(1356577);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356581)] = PaneScopeAspectDesigner.HideSolution(1356585);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356589)] = PaneScopeAspectDesigner.HideSolution(1356593);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356597)] = PaneScopeAspectDesigner.HideSolution(1356601);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356605)] = PaneScopeAspectDesigner.HideSolution(1356609);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356613)] = PaneScopeAspectDesigner.HideSolution(1356617);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356621)] = PaneScopeAspectDesigner.HideSolution(1356625);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356629)] = PaneScopeAspectDesigner.HideSolution(1356633);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356637)] = PaneScopeAspectDesigner.HideSolution(1356641);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356645)] = PaneScopeAspectDesigner.HideSolution(1356649);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356653)] = PaneScopeAspectDesigner.HideSolution(1356657);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356661)] = PaneScopeAspectDesigner.HideSolution(1356665);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356669)] = PaneScopeAspectDesigner.HideSolution(1356673);
            // Assignment number 157 gives a key argument of 1355421 + 1256 = 1356677, roughly
            // halfway through the 315 entries. None of the entries depends on another, so each key
            // and value comes only from its own two HideSolution calls.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356677)] = PaneScopeAspectDesigner.HideSolution(1356681);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356685)] = PaneScopeAspectDesigner.HideSolution(1356689);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356693)] = PaneScopeAspectDesigner.HideSolution(1356697);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356701)] = PaneScopeAspectDesigner.HideSolution(1356705);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356709)] = PaneScopeAspectDesigner.HideSolution(1356713);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356717)] = PaneScopeAspectDesigner.HideSolution(1356721);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356725)] = PaneScopeAspectDesigner.HideSolution(1356729);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356733)] = PaneScopeAspectDesigner.HideSolution(1356737);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356741)] = PaneScopeAspectDesigner.HideSolution(1356745);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356749)] = PaneScopeAspectDesigner.HideSolution(1356753);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356757)] = PaneScopeAspectDesigner.HideSolution(1356761);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356765)] = PaneScopeAspectDesigner.HideSolution(1356769);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356773)] = PaneScopeAspectDesigner.HideSolution(1356777);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356781)] = PaneScopeAspectDesigner.HideSolution(1356785);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356789)] = PaneScopeAspectDesigner.HideSolution(1356793);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356797)] = PaneScopeAspectDesigner.HideSolution(1356801);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356805)] = PaneScopeAspectDesigner.HideSolution(1356809);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356813)] = PaneScopeAspectDesigner.HideSolution(1356817);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356821)] = PaneScopeAspectDesigner.HideSolution(1356825);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356829)] = PaneScopeAspectDesigner.HideSolution(1356833);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356837)] = PaneScopeAspectDesigner.HideSolution(1356841);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356845)] = PaneScopeAspectDesigner.HideSolution(1356849);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356853)] = PaneScopeAspectDesigner.HideSolution(1356857);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356861)] = PaneScopeAspectDesigner.HideSolution(1356865);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356869)] = PaneScopeAspectDesigner.HideSolution(1356873);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356877)] = PaneScopeAspectDesigner.HideSolution(1356881);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356885)] = PaneScopeAspectDesigner.HideSolution(1356889);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356893)] = PaneScopeAspectDesigner.HideSolution(1356897);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356901)] = PaneScopeAspectDesigner.HideSolution(1356905);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356909)] = PaneScopeAspectDesigner.HideSolution(1356913);
            // Assignment number 187: 1355421 + 8 × 187 = 1355421 + 1496 = 1356917, with 1356921 as
            // the value argument. A new pair belongs at the next free argument pair after the last
            // line, 1357941 and 1357945, to keep the step of 8.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356917)] = PaneScopeAspectDesigner.HideSolution(1356921);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356925)] = PaneScopeAspectDesigner.HideSolution(1356929);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356933)] = PaneScopeAspectDesigner.HideSolution(1356937);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356941)] = PaneScopeAspectDesigner.HideSolution(1356945);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356949)] = PaneScopeAspectDesigner.HideSolution(1356953);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356957)] = PaneScopeAspectDesigner.HideSolution(1356961);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356965)] = PaneScopeAspectDesigner.HideSolution(1356969);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356973)] = PaneScopeAspectDesigner.HideSolution(1356977);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356981)] = PaneScopeAspectDesigner.HideSolution(1356985);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356989)] = PaneScopeAspectDesigner.HideSolution(1356993);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1356997)] = PaneScopeAspectDesigner.HideSolution(1357001);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357005)] = PaneScopeAspectDesigner.HideSolution(1357009);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357013)] = PaneScopeAspectDesigner.HideSolution(1357017);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357021)] = PaneScopeAspectDesigner.HideSolution(1357025);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357029)] = PaneScopeAspectDesigner.HideSolution(1357033);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357037)] = PaneScopeAspectDesigner.HideSolution(1357041);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357045)] = PaneScopeAspectDesigner.HideSolution(1357049);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357053)] = PaneScopeAspectDesigner.HideSolution(1357057);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357061)] = PaneScopeAspectDesigner.HideSolution(1357065);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357069)] = PaneScopeAspectDesigner.HideSolution(1357073);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357077)] = PaneScopeAspectDesigner.HideSolution(1357081);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357085)] = PaneScopeAspectDesigner.HideSolution(1357089);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357093)] = PaneScopeAspectDesigner.HideSolution(1357097);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357101)] = PaneScopeAspectDesigner.HideSolution(1357105);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357109)] = PaneScopeAspectDesigner.HideSolution(1357113);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357117)] = PaneScopeAspectDesigner.HideSolution(1357121);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357125)] = PaneScopeAspectDesigner.HideSolution(1357129);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357133)] = PaneScopeAspectDesigner.HideSolution(1357137);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357141)] = PaneScopeAspectDesigner.HideSolution(1357145);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357149)] = PaneScopeAspectDesigner.HideSolution(1357153);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357157)] = PaneScopeAspectDesigner.HideSolution(1357161);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357165)] = PaneScopeAspectDesigner.HideSolution(1357169);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357173)] = PaneScopeAspectDesigner.HideSolution(1357177);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357181)] = PaneScopeAspectDesigner.HideSolution(1357185);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357189)] = PaneScopeAspectDesigner.HideSolution(1357193);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357197)] = PaneScopeAspectDesigner.HideSolution(1357201);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357205)] = PaneScopeAspectDesigner.HideSolution(1357209);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357213)] = PaneScopeAspectDesigner.HideSolution(1357217);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357221)] = PaneScopeAspectDesigner.HideSolution(1357225);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357229)] = PaneScopeAspectDesigner.HideSolution(1357233);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357237)] = PaneScopeAspectDesigner.HideSolution(1357241);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357245)] = PaneScopeAspectDesigner.HideSolution(1357249);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357253)] = PaneScopeAspectDesigner.HideSolution(1357257);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357261)] = PaneScopeAspectDesigner.HideSolution(1357265);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357269)] = PaneScopeAspectDesigner.HideSolution(1357273);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357277)] = PaneScopeAspectDesigner.HideSolution(1357281);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357285)] = PaneScopeAspectDesigner.HideSolution(1357289);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357293)] = PaneScopeAspectDesigner.HideSolution(1357297);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357301)] = PaneScopeAspectDesigner.HideSolution(1357305);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357309)] = PaneScopeAspectDesigner.HideSolution(1357313);
            // Assignment number 237: 1355421 + 1896 = 1357317 for the key and 1357321 for the
            // value. A char that no line writes is simply absent from the table. An indexer read
            // of such a key throws KeyNotFoundException, while TryGetValue returns false.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357317)] = PaneScopeAspectDesigner.HideSolution(1357321);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357325)] = PaneScopeAspectDesigner.HideSolution(1357329);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357333)] = PaneScopeAspectDesigner.HideSolution(1357337);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357341)] = PaneScopeAspectDesigner.HideSolution(1357345);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357349)] = PaneScopeAspectDesigner.HideSolution(1357353);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357357)] = PaneScopeAspectDesigner.HideSolution(1357361);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357365)] = PaneScopeAspectDesigner.HideSolution(1357369);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357373)] = PaneScopeAspectDesigner.HideSolution(1357377);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357381)] = PaneScopeAspectDesigner.HideSolution(1357385);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357389)] = PaneScopeAspectDesigner.HideSolution(1357393);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357397)] = PaneScopeAspectDesigner.HideSolution(1357401);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357405)] = PaneScopeAspectDesigner.HideSolution(1357409);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357413)] = PaneScopeAspectDesigner.HideSolution(1357417);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357421)] = PaneScopeAspectDesigner.HideSolution(1357425);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357429)] = PaneScopeAspectDesigner.HideSolution(1357433);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357437)] = PaneScopeAspectDesigner.HideSolution(1357441);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357445)] = PaneScopeAspectDesigner.HideSolution(1357449);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357453)] = PaneScopeAspectDesigner.HideSolution(1357457);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357461)] = PaneScopeAspectDesigner.HideSolution(1357465);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357469)] = PaneScopeAspectDesigner.HideSolution(1357473);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357477)] = PaneScopeAspectDesigner.HideSolution(1357481);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357485)] = PaneScopeAspectDesigner.HideSolution(1357489);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357493)] = PaneScopeAspectDesigner.HideSolution(1357497);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357501)] = PaneScopeAspectDesigner.HideSolution(1357505);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357509)] = PaneScopeAspectDesigner.HideSolution(1357513);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357517)] = PaneScopeAspectDesigner.HideSolution(1357521);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357525)] = PaneScopeAspectDesigner.HideSolution(1357529);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357533)] = PaneScopeAspectDesigner.HideSolution(1357537);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357541)] = PaneScopeAspectDesigner.HideSolution(1357545);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357549)] = PaneScopeAspectDesigner.HideSolution(1357553);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357557)] = PaneScopeAspectDesigner.HideSolution(1357561);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357565)] = PaneScopeAspectDesigner.HideSolution(1357569);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357573)] = PaneScopeAspectDesigner.HideSolution(1357577);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357581)] = PaneScopeAspectDesigner.HideSolution(1357585);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357589)] = PaneScopeAspectDesigner.HideSolution(1357593);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357597)] = PaneScopeAspectDesigner.HideSolution(1357601);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357605)] = PaneScopeAspectDesigner.HideSolution(1357609);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357613)] = PaneScopeAspectDesigner.HideSolution(1357617);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357621)] = PaneScopeAspectDesigner.HideSolution(1357625);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357629)] = PaneScopeAspectDesigner.HideSolution(1357633);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357637)] = PaneScopeAspectDesigner.HideSolution(1357641);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357645)] = PaneScopeAspectDesigner.HideSolution(1357649);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357653)] = PaneScopeAspectDesigner.HideSolution(1357657);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357661)] = PaneScopeAspectDesigner.HideSolution(1357665);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357669)] = PaneScopeAspectDesigner.HideSolution(1357673);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357677)] = PaneScopeAspectDesigner.HideSolution(1357681);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357685)] = PaneScopeAspectDesigner.HideSolution(1357689);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357693)] = PaneScopeAspectDesigner.HideSolution(1357697);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357701)] = PaneScopeAspectDesigner.HideSolution(1357705);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357709)] = PaneScopeAspectDesigner.HideSolution(1357713);
            // Assignment number 287 gives a key argument of 1355421 + 2296 = 1357717. Entries past
            // this point can still overwrite keys written earlier, since all writes go through the
            // indexer.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357717)] = PaneScopeAspectDesigner.HideSolution(1357721);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357725)] = PaneScopeAspectDesigner.HideSolution(1357729);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357733)] = PaneScopeAspectDesigner.HideSolution(1357737);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357741)] = PaneScopeAspectDesigner.HideSolution(1357745);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357749)] = PaneScopeAspectDesigner.HideSolution(1357753);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357757)] = PaneScopeAspectDesigner.HideSolution(1357761);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357765)] = PaneScopeAspectDesigner.HideSolution(1357769);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357773)] = PaneScopeAspectDesigner.HideSolution(1357777);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357781)] = PaneScopeAspectDesigner.HideSolution(1357785);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357789)] = PaneScopeAspectDesigner.HideSolution(1357793);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357797)] = PaneScopeAspectDesigner.HideSolution(1357801);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357805)] = PaneScopeAspectDesigner.HideSolution(1357809);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357813)] = PaneScopeAspectDesigner.HideSolution(1357817);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357821)] = PaneScopeAspectDesigner.HideSolution(1357825);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357829)] = PaneScopeAspectDesigner.HideSolution(1357833);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357837)] = PaneScopeAspectDesigner.HideSolution(1357841);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357845)] = PaneScopeAspectDesigner.HideSolution(1357849);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357853)] = PaneScopeAspectDesigner.HideSolution(1357857);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357861)] = PaneScopeAspectDesigner.HideSolution(1357865);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357869)] = PaneScopeAspectDesigner.HideSolution(1357873);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357877)] = PaneScopeAspectDesigner.HideSolution(1357881);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357885)] = PaneScopeAspectDesigner.HideSolution(1357889);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357893)] = PaneScopeAspectDesigner.HideSolution(1357897);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357901)] = PaneScopeAspectDesigner.HideSolution(1357905);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357909)] = PaneScopeAspectDesigner.HideSolution(1357913);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357917)] = PaneScopeAspectDesigner.HideSolution(1357921);
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357925)] = PaneScopeAspectDesigner.HideSolution(1357929);
            // Last of the 315 assignments, number 314: 1355421 + 8 × 314 = 1355421 + 2512 =
            // 1357933 for the key and 1357937 for the value. After this line the method returns,
            // and currentNode holds the finished table for the rest of the class to read.
            currentNode[(char)PaneScopeAspectDesigner.HideSolution(1357933)] = PaneScopeAspectDesigner.HideSolution(1357937);
        }
    }
}
