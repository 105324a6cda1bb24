/*
 * An attribute whose constructor takes one string and stores nothing.
 */
using System;
namespace MivaFen.NetCore {
    class AssemblyInfoAttribute : Attribute {
        public AssemblyInfoAttribute(string str) {}
    }
}
