/*
 * An internal node kind with two members; within this namespace its name takes precedence over
 * System.Xml.XmlNodeType brought in by a using directive.
 */
namespace MivaFen.Core.Xml {

    internal enum XmlNodeType {
        Element = 0,
        Text = 1,
    }
}
