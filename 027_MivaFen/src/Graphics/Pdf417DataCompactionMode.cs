/*
 * Compaction modes Text at 0 as default, Numeric at 1 and Byte at 2.
 */
namespace MivaFen.Graphics
{
public enum Pdf417DataCompactionMode
{
Text,
Numeric,
Byte,
}
}
