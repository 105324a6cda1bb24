/*
 * Reads a table that starts with a format word, a count and that many 32-bit offsets, then builds
 * one ActivatorTree from each offset. Only format 1 produces an instance.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Uwp {
  internal class DomainCollection: OtfTable {
    private ActivatorTree[] rootContainer;
    internal DomainCollection() {
    }
    internal ActivatorTree[] CleanOptions {
      get { return rootContainer; }
      set { rootContainer = value;}
    }
    internal static DomainCollection OrderDirectory(Stream versionID) {
      long rawSource = versionID.Position;
      // Stays null for any format other than 1, so callers get null rather than an empty
      // collection.
      DomainCollection messenger=null;
      bool logFilter = true;
      ushort format = DomainCollection.QuoteFile(versionID, ref logFilter);
      if(format == 1) {
        messenger = new DomainCollection();
        ushort registry = DomainCollection.QuoteFile(versionID, ref messenger.isValid);
        uint[] logChannel = new uint[registry];
        DomainCollection.IncreaseOptions(versionID, logChannel, ref messenger.isValid);
        messenger.rootContainer = new ActivatorTree[registry];
        for(int index = 0; index < registry ; index++){
          // Offsets count from the table start saved in rawSource. The stream is not restored, so
          // it ends just after the last ActivatorTree read.
          long state = versionID.Seek(rawSource + logChannel[index], SeekOrigin.Begin);
          messenger.rootContainer[index] = ActivatorTree.OrderDirectory(versionID);
        }
      }
      return messenger;
    }
  }
}
