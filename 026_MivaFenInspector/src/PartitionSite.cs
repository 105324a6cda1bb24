/*
 * Public contract exposing one read-only property of type OptionsConverter.
 */
namespace MivaFen.Inspector {
    public interface PartitionSite {
        OptionsConverter ReplaceTextFile { get; }
    }

}
