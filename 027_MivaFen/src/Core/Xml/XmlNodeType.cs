/*
 * Internal XML node kinds, only Element at 0 and Text at 1.
 */
namespace MivaFen.Core.Xml
{
internal enum XmlNodeType
{
Element,
Text,
}
}
