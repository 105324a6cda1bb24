/*
 * Builds one shared single-byte encoding whose byte table maps each index to the same byte value,
 * so the character at position i of the loaded string stands for byte i.
 */
using System.Runtime.CompilerServices;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS {
	///<exclude/>
	///
    internal class DeviceOptions : TemplateDictionary {
        internal DeviceOptions() {
            previousGenerator = PaneToken.SplitClient(620662);
            for (int a = 0; a < propStoreHandle.Length; a++) {
                propStoreHandle[a] = (byte)a;
            }
        }

        /// <summary>
        /// Created once when the type is first used; RebuildSelection always returns this instance.
        /// </summary>
        private static DeviceOptions parentFilter = new DeviceOptions();
        internal static DeviceOptions RebuildSelection {
            get {
                return parentFilter;
            }
        }
    }
}
