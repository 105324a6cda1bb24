/*
 * A mutable holder pairing an int with a ResourceOptions. MethodResolver reads the int through
 * SearchTextFile as a position when it walks an array of these holders.
 */
namespace MivaFen.Wpf {
    class GroupManager
    {
        int valuesEnabled;
        ResourceOptions optionsCollection;
        internal int SearchTextFile {
            get {
                return this.valuesEnabled;
            }
            set {
                valuesEnabled = value;
            }
        }
        internal ResourceOptions ExtractIcon {
            get {
                return optionsCollection;
            }
            set {
                optionsCollection = value;
            }
        }
    }
}
