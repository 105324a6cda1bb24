/*
 * A collection of ProcessHelper items whose SelectToolbar adds up their ProcessIcon values on each
 * read, giving 0 when the collection is empty.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Win {
    internal class XmlFileManager : Collection<ProcessHelper> {
        internal double SelectToolbar {
            get {
                double temp = 0;
                for (int i = 0; i < Count; i++) {
                    temp += base[i].ProcessIcon;
                }
                return temp;
            }
        }
    }
}
