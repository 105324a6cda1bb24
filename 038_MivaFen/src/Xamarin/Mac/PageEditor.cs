/*
 * Reads one record starting at syncObjectPosition and classifies it by its first byte. Type 1 maps
 * a value read at offset 3 to one of the EmulatorProvider members. Type 2 copies a byte run, whose
 * length is read at offset 3, into ReduceAction. Any other type leaves all three properties at
 * their defaults. All reading happens once, in the constructor.
 */
namespace MivaFen.Xamarin.Mac
{
  internal sealed class PageEditor : SolutionSet
  {
    private ActivitySet specificationMethod;
    private EmulatorProvider colourSpace;
    private byte[] profileData;

    static PageEditor()
    {
      SolutionSet.pathCollection = 1668246642;
    }

    internal PageEditor(ConfigManager image, int byteOffSet)
      : base(image, byteOffSet)
    {
      this.ExtractRegistry();
    }

    internal ActivitySet RemoveIcon
    {
      get
      {
        return this.specificationMethod;
      }
      private set
      {
        this.specificationMethod = value;
      }
    }

    internal EmulatorProvider CloneTeltanex
    {
      get
      {
        return this.colourSpace;
      }
      private set
      {
        this.colourSpace = value;
      }
    }

    internal byte[] ReduceAction
    {
      get
      {
        return this.profileData;
      }
      private set
      {
        this.profileData = value;
      }
    }

    void ExtractRegistry()
    {
      const int registrKeyLength = 256;
      byte[] registryKey = new byte[registrKeyLength];
      
      base.cancelAvailable.DeleteFile(base.syncObjectPosition);
      // Only the first 11 bytes of the 256-byte buffer are filled; the rest stay zero.
      base.cancelAvailable.SortToolbar(registryKey, 0, 10 + 1);

      switch (registryKey[0])
      {
        case 1:
          {
            this.RemoveIcon = ActivitySet.nextOptions;

            // Values 16, 17, 18 and 20 select specific members; any other value, including 19,
            // falls back to currentUrl. ReduceAction stays null on this path.
            switch (MemorySet.CheckReference(registryKey, 3))
            {
              case 16:
                {
                  this.CloneTeltanex = EmulatorProvider.optionsDisposed;
                  return;
                }

              case 17:
                {
                  this.CloneTeltanex = EmulatorProvider.nextOptions;
                  return;
                }
                
              case 18:
                {
                  this.CloneTeltanex = EmulatorProvider.pathMap;
                  return;
                }
                
              case 20:
                {
                  this.CloneTeltanex = EmulatorProvider.sessionCollection;
                  return;
                }
                
              default:
                {
                  this.CloneTeltanex = EmulatorProvider.currentUrl;
                  return;
                }
            }
          }
        case 2:
          {
            this.RemoveIcon = ActivitySet.optionsDisposed;

            int keyLength = MemorySet.CheckReference(registryKey, 3);
            // Caps the length to the bytes left after the first three, e.g. a 50-byte span leaves
            // 47, so a stored 100 becomes 47. A negative result becomes 0 and gives an empty
            // array.
            int availableLength = base.previousCaption - (base.syncObjectPosition + 3);

            if (keyLength > availableLength)
            {
              keyLength = availableLength;
            }

            if (keyLength < 0)
            {
              keyLength = 0;
            }
            
            this.ReduceAction = new byte[keyLength];
            
            // The copy starts at offset 3, the same offset the length was read from.
            base.cancelAvailable.DeleteFile(base.syncObjectPosition + 3);
            base.cancelAvailable.SortToolbar(this.ReduceAction, 0, keyLength);

            break;
          }

        default:
          {
            break;
          }
      }
    }
  }
}
