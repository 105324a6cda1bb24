/*
 * Declares a delegate that turns one byte array into another.
 */
namespace MivaFen.Win
{
    internal delegate byte[] TemplateToken(byte[] scanLine);
}
