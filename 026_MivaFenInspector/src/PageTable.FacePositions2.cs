/*
 * Builds a lookup table from strings to integers and stores it in the static reasonToken field.
 * DisablePlugin replaces the field with a new Dictionary<string, int>, then makes 223 indexer
 * assignments. Each one pairs a string from IconConverterContextEditor.NavigateXmlFile with an
 * integer from PaneManagerContextEditor.SaveLine, both chosen by a hexadecimal argument. Later
 * assignments overwrite earlier ones under an equal key, so the order of the statements decides
 * which value survives for a repeated key. Code that looks strings up in reasonToken sees only
 * what the most recent call to this method produced.
 */
namespace MivaFen.Inspector {
    using System.Collections.Generic;

    internal partial class PageTable : IconToken {
        /// <summary>
        /// Fills reasonToken from scratch and returns nothing. Calling it again repeats every
        /// lookup call and builds a fresh table, so it can also reset the field. The statements run
        /// strictly in order: for each assignment, C# evaluates the field, then the NavigateXmlFile
        /// call for the key, then the SaveLine call for the value, and only then stores the pair.
        /// If either call throws, the method stops there.
        /// </summary>
        private static void DisablePlugin() {
            // The new dictionary is assigned to the field before any entries are added, and the
            // previous table is dropped at once. If a later lookup call throws, reasonToken is
            // left holding only the pairs stored before the failure. The dictionary uses the
            // default string comparer, which is ordinal and case-sensitive, so keys that differ
            // only in case stay separate entries.
            reasonToken = new Dictionary<string, int>();
            // The indexer setter adds the key if absent and replaces its value if present, so a
            // repeated key never raises an error here. A null string from NavigateXmlFile would
            // make the Dictionary throw ArgumentNullException and stop the method, leaving the
            // table partly filled.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8756)] = PaneManagerContextEditor.SaveLine(0x17582);
            // The SaveLine argument rises by exactly 4 on each statement, starting at 0x17582. The
            // nth assignment therefore passes 0x17582 + 4 × (n − 1): the second passes 0x17582 + 4
            // = 0x17586, as shown here.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8761)] = PaneManagerContextEditor.SaveLine(0x17586);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x876E)] = PaneManagerContextEditor.SaveLine(0x1758A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x877F)] = PaneManagerContextEditor.SaveLine(0x1758E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8794)] = PaneManagerContextEditor.SaveLine(0x17592);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x87A1)] = PaneManagerContextEditor.SaveLine(0x17596);
            // The key arguments in this opening run rise, but by uneven steps (0x8756, 0x8761,
            // 0x876E, 0x877F, and so on). Only the value arguments follow a fixed stride, so the
            // value argument of an entry cannot be worked out from its key argument.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x87B0)] = PaneManagerContextEditor.SaveLine(0x1759A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8AB3)] = PaneManagerContextEditor.SaveLine(0x1759E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x87D8)] = PaneManagerContextEditor.SaveLine(0x175A2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x87EB)] = PaneManagerContextEditor.SaveLine(0x175A6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8800)] = PaneManagerContextEditor.SaveLine(0x175AA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8811)] = PaneManagerContextEditor.SaveLine(0x175AE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x881A)] = PaneManagerContextEditor.SaveLine(0x175B2);
            // NavigateXmlFile is called with 0x8825 here and again later, paired with
            // SaveLine(0x177B2). If equal arguments produce equal strings, that later statement
            // replaces the value stored here, and lookups return the SaveLine(0x177B2) result.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8825)] = PaneManagerContextEditor.SaveLine(0x175B6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8832)] = PaneManagerContextEditor.SaveLine(0x175BA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x883F)] = PaneManagerContextEditor.SaveLine(0x175BE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x884A)] = PaneManagerContextEditor.SaveLine(0x175C2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8853)] = PaneManagerContextEditor.SaveLine(0x175C6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x885A)] = PaneManagerContextEditor.SaveLine(0x175CA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8861)] = PaneManagerContextEditor.SaveLine(0x175CE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x886C)] = PaneManagerContextEditor.SaveLine(0x175D2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8875)] = PaneManagerContextEditor.SaveLine(0x175D6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x887E)] = PaneManagerContextEditor.SaveLine(0x175DA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8885)] = PaneManagerContextEditor.SaveLine(0x175DE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8890)] = PaneManagerContextEditor.SaveLine(0x175E2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x889B)] = PaneManagerContextEditor.SaveLine(0x175E6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88A4)] = PaneManagerContextEditor.SaveLine(0x175EA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88AF)] = PaneManagerContextEditor.SaveLine(0x175EE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88C2)] = PaneManagerContextEditor.SaveLine(0x175F2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88CB)] = PaneManagerContextEditor.SaveLine(0x175F6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88D6)] = PaneManagerContextEditor.SaveLine(0x175FA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88E5)] = PaneManagerContextEditor.SaveLine(0x175FE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88F6)] = PaneManagerContextEditor.SaveLine(0x17602);
            // 0x051C is far below the neighbouring key arguments. The table does not depend on
            // keys arriving in order, because a Dictionary lookup is by equality, not by position.
            // The value argument follows the stride: 33rd assignment, 0x17582 + 4 × 32 = 0x17606.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x051C)] = PaneManagerContextEditor.SaveLine(0x17606);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x363F)] = PaneManagerContextEditor.SaveLine(0x1760A);
            // From 0x88FB the key arguments step by 3 (0x88FB, 0x88FE, 0x8901, …). A few unrelated
            // arguments such as 0x4C70, 0x55C9 and 0x051F break the run without changing its
            // stride.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88FB)] = PaneManagerContextEditor.SaveLine(0x1760E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x88FE)] = PaneManagerContextEditor.SaveLine(0x17612);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8901)] = PaneManagerContextEditor.SaveLine(0x17616);
            // 0x4C70 sits between 0x8901 and 0x8904 in the run. Inserting or removing a statement
            // shifts no other value argument, since every SaveLine argument is written out
            // literally.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x4C70)] = PaneManagerContextEditor.SaveLine(0x1761A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8904)] = PaneManagerContextEditor.SaveLine(0x1761E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8907)] = PaneManagerContextEditor.SaveLine(0x17622);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x890A)] = PaneManagerContextEditor.SaveLine(0x17626);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x890D)] = PaneManagerContextEditor.SaveLine(0x1762A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8910)] = PaneManagerContextEditor.SaveLine(0x1762E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8913)] = PaneManagerContextEditor.SaveLine(0x17632);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8916)] = PaneManagerContextEditor.SaveLine(0x17636);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8919)] = PaneManagerContextEditor.SaveLine(0x1763A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x891C)] = PaneManagerContextEditor.SaveLine(0x1763E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x891F)] = PaneManagerContextEditor.SaveLine(0x17642);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8922)] = PaneManagerContextEditor.SaveLine(0x17646);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8925)] = PaneManagerContextEditor.SaveLine(0x1764A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8928)] = PaneManagerContextEditor.SaveLine(0x1764E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x892B)] = PaneManagerContextEditor.SaveLine(0x17652);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x55C9)] = PaneManagerContextEditor.SaveLine(0x17656);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x892E)] = PaneManagerContextEditor.SaveLine(0x1765A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8931)] = PaneManagerContextEditor.SaveLine(0x1765E);
            // 0x051F is 3 above 0x051C used earlier, and 0x0522 appears further on. These three
            // low arguments form their own small step-of-3 series among the larger ones.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x051F)] = PaneManagerContextEditor.SaveLine(0x17662);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8934)] = PaneManagerContextEditor.SaveLine(0x17666);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8937)] = PaneManagerContextEditor.SaveLine(0x1766A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x893A)] = PaneManagerContextEditor.SaveLine(0x1766E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8951)] = PaneManagerContextEditor.SaveLine(0x17672);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8964)] = PaneManagerContextEditor.SaveLine(0x17676);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x897D)] = PaneManagerContextEditor.SaveLine(0x1767A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8994)] = PaneManagerContextEditor.SaveLine(0x1767E);
            // 0x8C59 falls outside the step-of-3 run that follows. Its value argument is 0x17582 +
            // 4 × 64 = 0x17682, matching the stride.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C59)] = PaneManagerContextEditor.SaveLine(0x17682);
            // A second step-of-3 run of key arguments begins at 0x89BC and continues to 0x89FB. It
            // is broken by 0x826D, 0x5519, 0x83FB, 0x5348 and 0x0522.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89BC)] = PaneManagerContextEditor.SaveLine(0x17686);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89BF)] = PaneManagerContextEditor.SaveLine(0x1768A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89C2)] = PaneManagerContextEditor.SaveLine(0x1768E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x826D)] = PaneManagerContextEditor.SaveLine(0x17692);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89C5)] = PaneManagerContextEditor.SaveLine(0x17696);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x5519)] = PaneManagerContextEditor.SaveLine(0x1769A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x83FB)] = PaneManagerContextEditor.SaveLine(0x1769E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89C8)] = PaneManagerContextEditor.SaveLine(0x176A2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89CB)] = PaneManagerContextEditor.SaveLine(0x176A6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89CE)] = PaneManagerContextEditor.SaveLine(0x176AA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89D1)] = PaneManagerContextEditor.SaveLine(0x176AE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89D4)] = PaneManagerContextEditor.SaveLine(0x176B2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89D7)] = PaneManagerContextEditor.SaveLine(0x176B6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89DA)] = PaneManagerContextEditor.SaveLine(0x176BA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x5348)] = PaneManagerContextEditor.SaveLine(0x176BE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89DD)] = PaneManagerContextEditor.SaveLine(0x176C2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89E0)] = PaneManagerContextEditor.SaveLine(0x176C6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89E3)] = PaneManagerContextEditor.SaveLine(0x176CA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89E6)] = PaneManagerContextEditor.SaveLine(0x176CE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89E9)] = PaneManagerContextEditor.SaveLine(0x176D2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89EC)] = PaneManagerContextEditor.SaveLine(0x176D6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89EF)] = PaneManagerContextEditor.SaveLine(0x176DA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89F2)] = PaneManagerContextEditor.SaveLine(0x176DE);
            // 0x0522 continues the low series after 0x051C and 0x051F. Like every other entry, it
            // is keyed by whatever string NavigateXmlFile returns, not by the number itself.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x0522)] = PaneManagerContextEditor.SaveLine(0x176E2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89F5)] = PaneManagerContextEditor.SaveLine(0x176E6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89F8)] = PaneManagerContextEditor.SaveLine(0x176EA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89FB)] = PaneManagerContextEditor.SaveLine(0x176EE);
            // From here on the key arguments no longer form regular runs; they jump up and down
            // between roughly 0x8A00 and 0x9300. The value arguments keep the fixed stride of 4 to
            // the end.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A0E)] = PaneManagerContextEditor.SaveLine(0x176F2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A15)] = PaneManagerContextEditor.SaveLine(0x176F6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A2A)] = PaneManagerContextEditor.SaveLine(0x176FA);
            // 0x8B9D is used seven times as the key argument. If NavigateXmlFile returns the same
            // string for the same argument, each later use overwrites this entry. The last one,
            // paired with SaveLine(0x17776), decides the stored value, and the earlier SaveLine
            // results are discarded after being computed.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x176FE);
            // 0xA2E5 is the largest key argument in the method. Its value argument is 0x17582 + 4
            // × 96 = 0x17582 + 0x180 = 0x17702.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0xA2E5)] = PaneManagerContextEditor.SaveLine(0x17702);
            // This is the second 0x8B9D assignment. Under deterministic lookups it replaces the
            // SaveLine(0x176FE) value set two statements earlier with SaveLine(0x17706).
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x17706);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8BAA)] = PaneManagerContextEditor.SaveLine(0x1770A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A86)] = PaneManagerContextEditor.SaveLine(0x1770E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8BC7)] = PaneManagerContextEditor.SaveLine(0x17712);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C18)] = PaneManagerContextEditor.SaveLine(0x17716);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B4D)] = PaneManagerContextEditor.SaveLine(0x1771A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B5A)] = PaneManagerContextEditor.SaveLine(0x1771E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C6F)] = PaneManagerContextEditor.SaveLine(0x17722);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C29)] = PaneManagerContextEditor.SaveLine(0x17726);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x906F)] = PaneManagerContextEditor.SaveLine(0x1772A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8AFE)] = PaneManagerContextEditor.SaveLine(0x1772E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D57)] = PaneManagerContextEditor.SaveLine(0x17732);
            // This is the third 0x8B9D assignment. Its SaveLine(0x17736) result survives only
            // until the next 0x8B9D statement.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x17736);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90E0)] = PaneManagerContextEditor.SaveLine(0x1773A);
            // The fourth and fifth 0x8B9D assignments come back to back. The first one's
            // SaveLine(0x1773E) result is replaced straight away by SaveLine(0x17742). Both calls
            // still run, so any side effects of SaveLine happen twice.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x1773E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x17742);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x89A9)] = PaneManagerContextEditor.SaveLine(0x17746);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x87C3)] = PaneManagerContextEditor.SaveLine(0x1774A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8ACA)] = PaneManagerContextEditor.SaveLine(0x1774E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8BE0)] = PaneManagerContextEditor.SaveLine(0x17752);
            // This is the sixth 0x8B9D assignment, storing SaveLine(0x17756) until the final
            // repeat below.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x17756);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B40)] = PaneManagerContextEditor.SaveLine(0x1775A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D14)] = PaneManagerContextEditor.SaveLine(0x1775E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C84)] = PaneManagerContextEditor.SaveLine(0x17762);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8DF0)] = PaneManagerContextEditor.SaveLine(0x17766);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9240)] = PaneManagerContextEditor.SaveLine(0x1776A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B19)] = PaneManagerContextEditor.SaveLine(0x1776E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8DA5)] = PaneManagerContextEditor.SaveLine(0x17772);
            // This is the last 0x8B9D assignment, so lookups for that key return
            // SaveLine(0x17776). Moving this statement above the other six would change the result
            // to whichever of them then came last.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B9D)] = PaneManagerContextEditor.SaveLine(0x17776);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x92B1)] = PaneManagerContextEditor.SaveLine(0x1777A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90CD)] = PaneManagerContextEditor.SaveLine(0x1777E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A3F)] = PaneManagerContextEditor.SaveLine(0x17782);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A54)] = PaneManagerContextEditor.SaveLine(0x17786);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A5D)] = PaneManagerContextEditor.SaveLine(0x1778A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8AA2)] = PaneManagerContextEditor.SaveLine(0x1778E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A7F)] = PaneManagerContextEditor.SaveLine(0x17792);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E59)] = PaneManagerContextEditor.SaveLine(0x17796);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8A93)] = PaneManagerContextEditor.SaveLine(0x1779A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8CBA)] = PaneManagerContextEditor.SaveLine(0x1779E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F09)] = PaneManagerContextEditor.SaveLine(0x177A2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D26)] = PaneManagerContextEditor.SaveLine(0x177A6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8AE3)] = PaneManagerContextEditor.SaveLine(0x177AA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8DD6)] = PaneManagerContextEditor.SaveLine(0x177AE);
            // 0x8825 repeats the key argument of an earlier statement that paired it with
            // SaveLine(0x175B6). If both calls yield the same string, this SaveLine(0x177B2) value
            // is the one kept. If the repeats all collapse, the finished table holds at most 216
            // entries rather than 223.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8825)] = PaneManagerContextEditor.SaveLine(0x177B2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8EB6)] = PaneManagerContextEditor.SaveLine(0x177B6);
            // The value argument here is 0x17582 + 4 × 142 = 0x17582 + 0x238 = 0x177BA. This keeps
            // the fixed stride regardless of the irregular key arguments.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C8F)] = PaneManagerContextEditor.SaveLine(0x177BA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E6C)] = PaneManagerContextEditor.SaveLine(0x177BE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E19)] = PaneManagerContextEditor.SaveLine(0x177C2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E9F)] = PaneManagerContextEditor.SaveLine(0x177C6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8EEE)] = PaneManagerContextEditor.SaveLine(0x177CA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C64)] = PaneManagerContextEditor.SaveLine(0x177CE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8DEB)] = PaneManagerContextEditor.SaveLine(0x177D2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B8A)] = PaneManagerContextEditor.SaveLine(0x177D6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8B6D)] = PaneManagerContextEditor.SaveLine(0x177DA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8CD4)] = PaneManagerContextEditor.SaveLine(0x177DE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8DBF)] = PaneManagerContextEditor.SaveLine(0x177E2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D5C)] = PaneManagerContextEditor.SaveLine(0x177E6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8BFB)] = PaneManagerContextEditor.SaveLine(0x177EA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E37)] = PaneManagerContextEditor.SaveLine(0x177EE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E0A)] = PaneManagerContextEditor.SaveLine(0x177F2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E84)] = PaneManagerContextEditor.SaveLine(0x177F6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8C40)] = PaneManagerContextEditor.SaveLine(0x177FA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F53)] = PaneManagerContextEditor.SaveLine(0x177FE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F1C)] = PaneManagerContextEditor.SaveLine(0x17802);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F29)] = PaneManagerContextEditor.SaveLine(0x17806);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F6B)] = PaneManagerContextEditor.SaveLine(0x1780A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F40)] = PaneManagerContextEditor.SaveLine(0x1780E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F60)] = PaneManagerContextEditor.SaveLine(0x17812);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D21)] = PaneManagerContextEditor.SaveLine(0x17816);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F78)] = PaneManagerContextEditor.SaveLine(0x1781A);
            // Key arguments in this stretch often come in small clusters 0xD apart (0x8F89,
            // 0x8F96; 0x8FCD, 0x8FDA). Lookups do not depend on that spacing: every key is matched
            // by string equality.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8FC0)] = PaneManagerContextEditor.SaveLine(0x1781E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F89)] = PaneManagerContextEditor.SaveLine(0x17822);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8F96)] = PaneManagerContextEditor.SaveLine(0x17826);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8FAD)] = PaneManagerContextEditor.SaveLine(0x1782A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9004)] = PaneManagerContextEditor.SaveLine(0x1782E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8FCD)] = PaneManagerContextEditor.SaveLine(0x17832);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8FDA)] = PaneManagerContextEditor.SaveLine(0x17836);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8FF1)] = PaneManagerContextEditor.SaveLine(0x1783A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E03)] = PaneManagerContextEditor.SaveLine(0x1783E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9011)] = PaneManagerContextEditor.SaveLine(0x17842);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9055)] = PaneManagerContextEditor.SaveLine(0x17846);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x901E)] = PaneManagerContextEditor.SaveLine(0x1784A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x902B)] = PaneManagerContextEditor.SaveLine(0x1784E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9062)] = PaneManagerContextEditor.SaveLine(0x17852);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9042)] = PaneManagerContextEditor.SaveLine(0x17856);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8EDD)] = PaneManagerContextEditor.SaveLine(0x1785A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D4A)] = PaneManagerContextEditor.SaveLine(0x1785E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90B3)] = PaneManagerContextEditor.SaveLine(0x17862);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x907C)] = PaneManagerContextEditor.SaveLine(0x17866);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9089)] = PaneManagerContextEditor.SaveLine(0x1786A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90A0)] = PaneManagerContextEditor.SaveLine(0x1786E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90C0)] = PaneManagerContextEditor.SaveLine(0x17872);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E2C)] = PaneManagerContextEditor.SaveLine(0x17876);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8DAA)] = PaneManagerContextEditor.SaveLine(0x1787A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9124)] = PaneManagerContextEditor.SaveLine(0x1787E);
            // The value argument here is 0x17582 + 4 × 192 = 0x17582 + 0x300 = 0x17882. A
            // maintainer adding an entry can keep the series unbroken by continuing the stride,
            // though nothing in this method requires it.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90ED)] = PaneManagerContextEditor.SaveLine(0x17882);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x90FA)] = PaneManagerContextEditor.SaveLine(0x17886);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x913C)] = PaneManagerContextEditor.SaveLine(0x1788A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9111)] = PaneManagerContextEditor.SaveLine(0x1788E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9131)] = PaneManagerContextEditor.SaveLine(0x17892);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D75)] = PaneManagerContextEditor.SaveLine(0x17896);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9149)] = PaneManagerContextEditor.SaveLine(0x1789A);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9191)] = PaneManagerContextEditor.SaveLine(0x1789E);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x915A)] = PaneManagerContextEditor.SaveLine(0x178A2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9167)] = PaneManagerContextEditor.SaveLine(0x178A6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x917E)] = PaneManagerContextEditor.SaveLine(0x178AA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x91D5)] = PaneManagerContextEditor.SaveLine(0x178AE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x919E)] = PaneManagerContextEditor.SaveLine(0x178B2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x91AB)] = PaneManagerContextEditor.SaveLine(0x178B6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x91C2)] = PaneManagerContextEditor.SaveLine(0x178BA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8ED6)] = PaneManagerContextEditor.SaveLine(0x178BE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x91E2)] = PaneManagerContextEditor.SaveLine(0x178C2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9226)] = PaneManagerContextEditor.SaveLine(0x178C6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x91EF)] = PaneManagerContextEditor.SaveLine(0x178CA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x91FC)] = PaneManagerContextEditor.SaveLine(0x178CE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9233)] = PaneManagerContextEditor.SaveLine(0x178D2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9213)] = PaneManagerContextEditor.SaveLine(0x178D6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E4C)] = PaneManagerContextEditor.SaveLine(0x178DA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8D98)] = PaneManagerContextEditor.SaveLine(0x178DE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9284)] = PaneManagerContextEditor.SaveLine(0x178E2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x924D)] = PaneManagerContextEditor.SaveLine(0x178E6);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x925A)] = PaneManagerContextEditor.SaveLine(0x178EA);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9271)] = PaneManagerContextEditor.SaveLine(0x178EE);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x9291)] = PaneManagerContextEditor.SaveLine(0x178F2);
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x8E79)] = PaneManagerContextEditor.SaveLine(0x178F6);
            // This is the final, 223rd assignment, with value argument 0x17582 + 4 × 222 =
            // 0x178FA. Once it completes, reasonToken holds the full table. Code that enumerates
            // the dictionary should not rely on this insertion order, since Dictionary does not
            // promise an enumeration order.
            reasonToken[IconConverterContextEditor.NavigateXmlFile(0x929E)] = PaneManagerContextEditor.SaveLine(0x178FA);
        }
    }
}
