/*
 * Decodes a variable-length record whose present fields are announced by a bit mask. ShowToolbox
 * keeps the mask and tests its bits from 1 up to 128, reading one value for each set bit, so
 * absent fields take no space and later fields move forward. The low four bits read signed shorts
 * and the high four read unsigned shorts; only the mask and the four signed values have
 * properties.
 */
using System.IO;
using LibSource = MivaFen.Graphics.Fonts.Otf.OtfTable;

namespace MivaFen.Xamarin.iOS {
internal class SymbolSite : LibSource {

  /// <summary>
  /// Each constant is a single bit, and ShowToolbox tests them from lowest to highest, which fixes
  /// the order of fields in the stream.
  /// </summary>
  internal const short messageEnabled = 1;
  internal const short colorCollection = 2;
  internal const short handlerSet = 4;
  internal const short previousLine = 8;
  internal const short childUrl = 16;
  internal const short captionAvailable = 32;
  internal const short sessionHeader = 64;
  internal const short queryPosition = 128;

  private short reduceGuid;

  private short keycolors;
  private short version;
  private short permukaan;
  private short altitude;
  private ushort keyboard;
  private ushort entry;
  private ushort screen_plus;
  private ushort screen;

  /// <summary>
  /// Every field starts at 0 (screen_plus by default), so a field whose bit is clear reads as 0.
  /// </summary>
  public SymbolSite() {
    this.reduceGuid = 0;

    this.keycolors = 0;
    this.version = 0;
    this.permukaan = 0;
    this.altitude = 0;
    this.entry = 0;
    this.keyboard = 0;
    this.screen = 0;
  }

  internal short PrintDatabase {
    get {
      return reduceGuid;
    }
  }

  internal short ExitPlugin {
    get {
      return keycolors;
    }
  }

  internal short CloneTemplate {
    get {
      return version;
    }
  }

  internal short HideMemory {
    get {
      return permukaan;
    }
  }

  internal short CheckDatabase {
    get {
      return altitude;
    }
  }

  internal static SymbolSite ShowToolbox(Stream trackingComponentInstance, short rightInstance) {
    SymbolSite route_options = new SymbolSite();

    // With mask 0x05 (bits 1 and 4), two shorts are read, the first into keycolors and the second
    // into permukaan; version and altitude stay 0.
    route_options.reduceGuid = rightInstance;
    if ((rightInstance & messageEnabled) == messageEnabled) { route_options.keycolors = LibSource.ShowAspect(trackingComponentInstance, ref route_options.isValid); }
    if ((rightInstance & colorCollection) == colorCollection) { route_options.version = LibSource.ShowAspect(trackingComponentInstance, ref route_options.isValid); }
    if ((rightInstance & handlerSet) == handlerSet) { route_options.permukaan = LibSource.ShowAspect(trackingComponentInstance, ref route_options.isValid); }
    if ((rightInstance & previousLine) == previousLine) { route_options.altitude = LibSource.ShowAspect(trackingComponentInstance, ref route_options.isValid); }
    // Bits 16 to 128 read unsigned values into fields that have no property here.
    if ((rightInstance & childUrl) == childUrl) { route_options.entry = LibSource.ClearAssistant(trackingComponentInstance, ref route_options.isValid); }
    if ((rightInstance & captionAvailable) == captionAvailable) { route_options.keyboard = LibSource.ClearAssistant(trackingComponentInstance, ref route_options.isValid); }
    if ((rightInstance & sessionHeader) == sessionHeader) { route_options.screen = LibSource.ClearAssistant(trackingComponentInstance, ref route_options.isValid); }
    if ((rightInstance & queryPosition) == queryPosition) { route_options.screen_plus = LibSource.ClearAssistant(trackingComponentInstance, ref route_options.isValid); }

    return route_options;
  }
}

}
