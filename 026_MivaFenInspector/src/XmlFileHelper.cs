/*
 * Public values 0 to 2, so the default is firstContainer.
 */
namespace MivaFen.Inspector {
    public enum XmlFileHelper {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
    }
}
