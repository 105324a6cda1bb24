/*
 * Collects the covered pixels of one scanline as runs of adjacent columns, with a 0..255 coverage
 * per pixel. Coverage goes either into an internal row buffer or into a supplied mask surface.
 * ExitStore sizes storage for a column range, and InsertMethod or ListDevice set the row.
 * FreeProcess and DisposeActivity add single pixels or equal-coverage runs, merging with the
 * previous run when adjacent, and ListDevice can multiply the row by a clip mask. Runs are read
 * through SelectDeployment, ListDeployment and firstVariable.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace SeldaZo
{
  internal class GroupLoader
  {
    /// <summary>
    /// Left column of the range; incoming columns are stored relative to it.
    /// </summary>
    private int activeVersion;

    /// <summary>
    /// Capacity of firstVariable, including the unused slot 0.
    /// </summary>
    private int currentUri;

    /// <summary>
    /// Relative column of the last covered pixel, or int.MaxValue − 15 for none. Adding 1 to that
    /// value neither overflows nor matches a real column, so the next pixel always opens a run.
    /// </summary>
    private int valuesLength;

    private int rootLine;

    /// <summary>
    /// Number of runs on the row, which is also the index of the last one.
    /// </summary>
    private int addressDisposed;

    /// <summary>
    /// Offset of relative column 0 in namesInstance; this class only ever sets it to 0.
    /// </summary>
    private int childKeywords;

    private MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface uriLength;

    /// <summary>
    /// When true, every added pixel is recorded with coverage 255.
    /// </summary>
    internal bool nextVersion;

    internal BitmapSite outputHeader;

    internal byte[] namesInstance;

    internal DockingPaneDesigner[] firstVariable;

    internal int currentLock;

    internal GroupLoader() {
      this.activeVersion = 0;
      this.currentUri = 0;
      this.valuesLength = int.MaxValue - 15;
      this.namesInstance = null;
      this.firstVariable = null; // no storage allocated
      this.addressDisposed = 0;
      this.childKeywords = 0;
    }

    internal void ExitStore(int activeVersion, int currentUri, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface valuesLength) {
      this.uriLength = valuesLength;
      this.childKeywords = 0;
      // Needs one slot per column plus the unused slot 0, so columns 10..19 need 11 slots. Growth
      // copies the existing runs, creates objects only for the new slots and allocates a coverage
      // buffer only when no mask is given.
      int rootLine = currentUri - activeVersion + 2;
      if (rootLine > this.currentUri) {
        // we need more scanline runs

        this.namesInstance = ((valuesLength == null) ? new byte[rootLine] : null);

        DockingPaneDesigner[] addressDisposed = new DockingPaneDesigner[rootLine];
        if (this.firstVariable == null) {
          this.firstVariable = addressDisposed;
        } else {
          System.Array.Copy(this.firstVariable, addressDisposed, this.firstVariable.Length);
          this.firstVariable = addressDisposed;
        }

        for (int i = this.currentUri; i < rootLine; i++) {
          this.firstVariable[i] = new DockingPaneDesigner();
        }
        this.currentUri = rootLine;
      } else if (this.namesInstance == null && valuesLength == null) {
        this.namesInstance = new byte[this.currentUri];
      }
      this.valuesLength = int.MaxValue - 15;
      this.activeVersion = activeVersion;
      this.addressDisposed = 0;
    }

    internal void FreeProcess(int activeVersion, int currentUri) {
      if (this.nextVersion) {
        currentUri = byte.MaxValue;
      }
      activeVersion -= this.activeVersion;
      if (this.uriLength != null) {
        int valuesLength = this.uriLength.GetIndexForPixel(activeVersion, this.rootLine, this.uriLength.MaskBounds.X1 - this.activeVersion, this.uriLength.MaskBounds.Y1, this.uriLength.MaskBounds.Width);
        this.uriLength.GetMaskLine(activeVersion, this.rootLine)[valuesLength] = (byte) currentUri;
      } else {
        this.namesInstance[this.childKeywords + activeVersion] = (byte) currentUri;
      }
      // Example with origin 10: columns 10, 11 and 13 arrive as 0, 1 and 3. Column 0 opens run 1,
      // 1 extends it to length 2, and 3 opens run 2 with buffer offset 3.
      if (activeVersion == this.valuesLength + 1) {
        this.firstVariable[this.addressDisposed].currentUri++;
      } else {
        this.addressDisposed++;
        this.firstVariable[this.addressDisposed].activeVersion = activeVersion + this.activeVersion;
        this.firstVariable[this.addressDisposed].currentUri = 1;
        this.firstVariable[this.addressDisposed].valuesLength = activeVersion;
      }
      this.valuesLength = activeVersion;
    }

    internal void DisposeActivity(int activeVersion, int currentUri, int valuesLength) {
      if (this.nextVersion) {
        valuesLength = byte.MaxValue;
      }
      activeVersion -= this.activeVersion;
      if (this.uriLength != null) {
        int firstVariable = this.uriLength.GetIndexForPixel(activeVersion, this.rootLine, this.uriLength.MaskBounds.X1 - this.activeVersion, this.uriLength.MaskBounds.Y1, this.uriLength.MaskBounds.Width);
        // Fills currentUri entries from the computed index with the same coverage.
        PathEditor.GenerateNetwork(this.uriLength.GetMaskLine(activeVersion, this.rootLine), firstVariable, (byte) valuesLength, currentUri);
      } else {
        PathEditor.GenerateNetwork(this.namesInstance, this.childKeywords + activeVersion, (byte) valuesLength, currentUri);
      }
      if (activeVersion == this.valuesLength + 1) {
        this.firstVariable[this.addressDisposed].currentUri += currentUri;
      } else {
        this.addressDisposed++;
        this.firstVariable[this.addressDisposed].activeVersion = activeVersion + this.activeVersion;
        this.firstVariable[this.addressDisposed].currentUri = currentUri;
        this.firstVariable[this.addressDisposed].valuesLength = activeVersion;
      }
      // The run's last column becomes the reference for the next merge test.
      this.valuesLength = activeVersion + currentUri - 1;
    }

    internal void ListDevice(int activeVersion) {
      this.rootLine = activeVersion;
      if (this.outputHeader != null) {
        if (this.uriLength != null) {
          for (int currentUri = 1, valuesLength = this.ListDeployment(); currentUri <= valuesLength; currentUri++) {
            int rootLine = this.uriLength.GetIndexForPixel(this.firstVariable[currentUri].activeVersion, activeVersion, this.uriLength.MaskBounds.X1, this.uriLength.MaskBounds.Y1, this.uriLength.MaskBounds.Width);
            byte[] addressDisposed = this.uriLength.GetMaskLine(this.firstVariable[currentUri].activeVersion, activeVersion);
            int childKeywords = this.outputHeader.UpdateComponent(this.firstVariable[currentUri].activeVersion, activeVersion);
            byte[] uriLength = this.outputHeader.IncreaseIcon(activeVersion);
            for (int nextVersion = 0; nextVersion < this.firstVariable[currentUri].currentUri; nextVersion++) {
              // (255 + c·m) >> 8 approximates c·m/255 and keeps full coverage full: 255 and 255
              // give 255, 128 and 128 give 64, and 0 stays 0.
              addressDisposed[rootLine + nextVersion] = (byte) ((255 + addressDisposed[rootLine + nextVersion]*uriLength[childKeywords + nextVersion]) >>
                                                                8);
            }
          }
        } else {
          for (int currentUri = 1, valuesLength = this.ListDeployment(); currentUri <= valuesLength; currentUri++) {
            int childKeywords = this.outputHeader.UpdateComponent(this.firstVariable[currentUri].activeVersion, activeVersion);
            byte[] uriLength = this.outputHeader.IncreaseIcon(activeVersion);
            for (int nextVersion = 0; nextVersion < this.firstVariable[currentUri].currentUri; nextVersion++) {
              this.namesInstance[this.childKeywords + this.firstVariable[currentUri].valuesLength + nextVersion] = (byte) ((255 + this.namesInstance[this.childKeywords + this.firstVariable[currentUri].valuesLength + nextVersion]*uriLength[childKeywords + nextVersion]) >>
                                                                                                                             8);
            }
          }
        }
      }
    }

    /// <summary>
    /// Starts a new row with no runs, reusing the allocated slots and buffers.
    /// </summary>
    internal void InsertMethod(int activeVersion) {
      this.valuesLength = int.MaxValue - 15;
      this.addressDisposed = 0;
      this.rootLine = activeVersion;
    }

    internal int SelectDeployment {
      get {
        return this.rootLine;
      }
    }

    internal int ListDeployment() {
      return this.addressDisposed;
    }
  }
}
