/*
 * Singly linked node pairing a MenuTable with the next node; both start null.
 */
namespace MivaFen.Uwp {
internal class BuilderList {
private BuilderList next;
private MenuTable table;
internal BuilderList() {next = null;
table = null;}
internal BuilderList ResolveSymbol { get { return next; }set { next = value; } }
internal MenuTable CheckLine { get { return table; }set { table = value; } }}
}
