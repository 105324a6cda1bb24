/*
 * Holds an int and a PathTable array, with no behavior of its own.
 */
namespace MivaFen.Win {
    internal class BuilderResolver {
        internal int captionLength;
        internal PathTable[] previousUrl;
    }
}
