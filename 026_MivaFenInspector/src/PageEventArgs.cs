/*
 * Internal contract with two methods, each taking one argument and returning a bool.
 */
namespace MivaFen.Inspector {
    interface PageEventArgs {
        bool ReplaceComponent(LineService lineAvailable);
        bool AttachDrive(XmlFileSerializer lineAvailable);
    }
}
