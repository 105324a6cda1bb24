/*
 * Declares a callback type that takes one context object and returns an int.
 */
namespace MivaFen.Inspector {
    delegate int PackageEditor(PageCollection context);
}
