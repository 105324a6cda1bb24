/*
 * A list of FileSettings entries; the constructor ignores its argument.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS {

internal sealed class OutlineInfo : List<FileSettings> {

  internal OutlineInfo(CommandContext entry) {
  }
}

}
