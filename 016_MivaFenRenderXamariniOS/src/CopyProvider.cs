/*
 * Resamples PDF image samples into packed 32-bit pixels. TemplateSite (and MethodConverter) and
 * DeploymentList fill a run of output pixels. For each pixel they ask a LineType for a fixed-point
 * source position and blend the four nearest source pixels bilinearly. TemplateSite maps each
 * sample through a palette with four bytes per entry, using an index from the overridable
 * PublishActivity; DeploymentList reads four-byte pixels directly and can take its alpha from
 * another sampler. SolutionDesigner recycles a chain of OutlineFactory nodes, and PaneEventArgs
 * keeps a ConfigStream list pruned by pairwise OpenBitmap checks.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS {
  /// <summary>
  /// Palette sampler for one 8-bit index per pixel: the image's Palette becomes TemplateSite's
  /// colour table.
  /// </summary>
  internal class MethodConverter : TemplateSite {
    internal MethodConverter(PdfVisualImage userDataAvailable, LineType childUrl, 
    byte sessionToken) : base(userDataAvailable, childUrl, userDataAvailable.Palette, sessionToken) {
        lastWindow = 1;
    }
    /// <summary>
    /// Rows are packed with no padding, so index = row * Width + column. For example, with Width
    /// 10, column 3 and row 2, the index is byte 23 of the first strip.
    /// </summary>
    internal override int PublishActivity(int userDataAvailable, int childUrl) {
        return (this.colorCollection.ImageStream as PdfImageStream).Strips[0][childUrl * this.colorCollection.Width + userDataAvailable];
    }
  }
  /// <summary>
  /// Bilinear sampler over a colour table. Subclasses override PublishActivity to read the palette
  /// index at a source pixel; the base version returns 0, so every pixel uses the first table
  /// entry.
  /// </summary>
  internal class TemplateSite : TemplateSettings {
    /// <summary>
    /// Colour table with four bytes per entry; DisposeCommand reads entry n at bytes 4n to 4n+3.
    /// </summary>
    private byte[] manager;
    internal TemplateSite(PdfVisualImage userDataAvailable, LineType childUrl, byte[] sessionToken, byte previousOptions)
      : base(userDataAvailable, childUrl, previousOptions) {
        lastWindow = 1;
        manager = sessionToken;
      }
    internal virtual int PublishActivity(int userDataAvailable, int childUrl) 
      => 0;
      
    /// <summary>
    /// Fills lastCategory pixels of the int array, starting at index childUrl. The output
    /// coordinates are sessionToken + nodeCount and previousOptions + logDisposed. The body is a
    /// do-while, so one pixel is written even when lastCategory is 0.
    /// </summary>
    internal override void DisposeCommand(int[] userDataAvailable, int childUrl, int sessionToken, 
    int previousOptions, int lastCategory) {
      // Positions the LineType at the first output pixel. Each SortActivator call below reads the
      // source position for the current pixel.
      lockHeader.OpenBitmap(sessionToken + nodeCount, previousOptions + logDisposed, lastCategory);
      var safeUnsubscribe = colorCollection.Width;
      var loadMethod = colorCollection.Height;
      var additionalViews = new int[4];
      do { 
        int e = 0, f = 0;
        lockHeader.SortActivator(ref e, ref f);
        // The source coordinates carry 8 fractional bits: the high part picks the top-left
        // neighbour and the low byte is the blend weight. For example, e = 0x0380 gives column 3
        // with fraction 128.
        e -= category;
        f -= messagePosition;
        var offset = e >> 8;
        var row = f >> 8;
        // Each accumulator starts at 32768, half of 1 << 16, so the later >> 16 rounds to the
        // nearest value instead of truncating.
        additionalViews[0] = additionalViews[1] = additionalViews[2] = additionalViews[3] = 32768;
        e &= 255;
        f &= 255;
        // Neighbour coordinates are clamped to the image, so samples past an edge repeat the
        // border pixel.
        var column = offset;
    if (column < 0) {
     column = 0;
    }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
    var row2 = row;
        if (row2 < 0) {
          row2 = 0;
        }
        if (row2 >= loadMethod) {
          row2 = loadMethod - 1;
        }
        // Rows are flipped (Height - row - 1) before the lookup, so source row 0 is read from the
        // last stored row.
        int index = PublishActivity(column, colorCollection.Height - row2 - 1);
        // The top-left weight is (categoryList - e) * (categoryList - f). The other three
        // neighbours use e * (categoryList - f), (categoryList - e) * f and e * f, so the four
        // weights add up to categoryList squared.
        int v = (categoryList - e) * (categoryList - f);
        additionalViews[0] += v * manager[4 * index];
        additionalViews[1] += v * manager[4 * index + 1];
        additionalViews[2] += v * manager[4 * index + 2];
        additionalViews[3] += v * manager[4 * index + 3];
        column = offset + 1;
        if (column < 0) {
          column = 0;
        }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
        index = PublishActivity(column, colorCollection.Height - row2 - 1);
        v = e * (categoryList - f);
        additionalViews[0] += v * manager[4 * index];
        additionalViews[1] += v * manager[4 * index + 1];
        additionalViews[2] += v * manager[4 * index + 2];
        additionalViews[3] += v * manager[4 * index + 3];
        column = offset;
        if (column < 0) {
          column = 0;
        }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
        row2 = row + 1;
        if (row2 < 0) {
          row2 = 0;
        }
        if (row2 >= loadMethod) {
          row2 = loadMethod - 1;
        }
        index = PublishActivity(column, colorCollection.Height - row2 - 1);
        v = (categoryList - e) * f;
        additionalViews[0] += v * manager[4 * index];
        additionalViews[1] += v * manager[4 * index + 1];
        additionalViews[2] += v * manager[4 * index + 2];
        additionalViews[3] += v * manager[4 * index + 3];
        column = offset + 1;
        if (column < 0) {
          column = 0;
        }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
        index = PublishActivity(column, colorCollection.Height - row2 - 1);
        v = e * f;
        additionalViews[0] += v * manager[4 * index];
        additionalViews[1] += v * manager[4 * index + 1];
        additionalViews[2] += v * manager[4 * index + 2];
        additionalViews[3] += v * manager[4 * index + 3];
        // Packs the four channels: table byte 0 goes to bits 16-23, byte 1 to bits 8-15 and byte 2
        // to bits 0-7. Because + binds tighter than >>, alpha is (255 + a * propStoreInitialized)
        // >> 8. For example, a = 255 and propStoreInitialized = 255 give 65280 >> 8 = 255.
        userDataAvailable[childUrl] = (255 + (additionalViews[3] >> 16) * propStoreInitialized >> 8 << 24) + (additionalViews[0] >> 16 << 16) + (additionalViews[1] >> 16 << 8) + (additionalViews[2] >> 16);
        ++childUrl;
        // Steps the LineType on to the next output pixel before the counter is decremented.
        lockHeader = LineType.CopyMethod(lockHeader);
        --lastCategory;
      }    
      while (lastCategory > 0);
    }
  }
  /// <summary>
  /// Bilinear sampler for four bytes per pixel (lastWindow = 4). Alpha can come from a separate
  /// TemplateSettings.
  /// </summary>
  internal class DeploymentList : TemplateSettings {
    /// <summary>
    /// Optional sampler whose output replaces the alpha byte of each pixel; null keeps the image's
    /// own fourth byte.
    /// </summary>
    private TemplateSettings managerList;
    internal DeploymentList(PdfVisualImage userDataAvailable, LineType childUrl, byte sessionToken, TemplateSettings previousOptions)
      : base(userDataAvailable, childUrl, sessionToken) {
        lastWindow = 4;
        managerList = previousOptions;
      }
    internal override void DisposeCommand(int[] userDataAvailable, int childUrl, int sessionToken, 
    int previousOptions, int lastCategory) {
      lockHeader.OpenBitmap(sessionToken + nodeCount, previousOptions + logDisposed, lastCategory);
      var alphaChannel = (colorCollection.ImageStream as PdfImageStream).Strips[0];
      var safeUnsubscribe = colorCollection.Width;
      var loadMethod = colorCollection.Height;
      var additionalViews = new int[4];
      // The separate alpha run is rendered before the main loop, into a buffer sized to the pixel
      // count. The starting output index is saved because childUrl advances during the loop.
      var alphaValues = new int[lastCategory];
      int alphaOffset;
      var initial = childUrl;
      if (managerList != null) {
        managerList.DisposeCommand(alphaValues, 0, sessionToken, previousOptions, lastCategory);
      }
      do {
        int a = 0, b = 0;
        lockHeader.SortActivator(ref a, ref b);
        a -= category;
        b -= messagePosition;
        var emailSubject1 = a >> 8;
        var emailSubject2 = b >> 8;
        additionalViews[0] = additionalViews[1] = additionalViews[2] = additionalViews[3] = 32768;
        a &= 255;
        b &= 255;
        int c;
        var column = emailSubject1;
    if (column < 0) {
     column = 0;
    }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
    var row = emailSubject2;
        if (row < 0) {
          row = 0;
        }
        if (row >= loadMethod) {
          row = loadMethod - 1;
        }
        // Byte offset of a pixel: ((flipped row) * Width + column) * 4. For example, with Width
        // 10, flipped row 1 and column 2, the offset is 48.
        alphaOffset = ((colorCollection.Height - row - 1) * safeUnsubscribe + column) * lastWindow;
        c = (categoryList - a) * (categoryList - b);
        // A neighbour whose fourth byte is 0 adds white to the colour channels and nothing to
        // alpha. Otherwise its four bytes are added in order.
        if (alphaChannel[alphaOffset + 3] == 0) {
          additionalViews[0] += c * 255;
          additionalViews[1] += c * 255;
          additionalViews[2] += c * 255;
        }
        else {
          additionalViews[0] += c * alphaChannel[alphaOffset++];
          additionalViews[1] += c * alphaChannel[alphaOffset++];
          additionalViews[2] += c * alphaChannel[alphaOffset++];
          additionalViews[3] += c * alphaChannel[alphaOffset];
        }
        column = emailSubject1 + 1;
        if (column < 0) {
          column = 0;
        }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
        alphaOffset = ((colorCollection.Height - row - 1) * safeUnsubscribe + column) * lastWindow;
        c = a * (categoryList - b);
        if (alphaChannel[alphaOffset + 3] == 0) {
          additionalViews[0] += c * 255;
          additionalViews[1] += c * 255;
          additionalViews[2] += c * 255;
        }
        else {
          additionalViews[0] += c * alphaChannel[alphaOffset++];
          additionalViews[1] += c * alphaChannel[alphaOffset++];
          additionalViews[2] += c * alphaChannel[alphaOffset++];
          additionalViews[3] += c * alphaChannel[alphaOffset];
        }
        column = emailSubject1;
        if (column < 0) {
          column = 0;
        }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
        row = emailSubject2 + 1;
        if (row < 0) {
          row = 0;
        }
        if (row >= loadMethod) {
          row = loadMethod - 1;
        }
        alphaOffset = ((colorCollection.Height - row - 1) * safeUnsubscribe + column) * lastWindow;
        c = (categoryList - a) * b;
        if (alphaChannel[alphaOffset + 3] == 0) {
          additionalViews[0] += c * 255;
          additionalViews[1] += c * 255;
          additionalViews[2] += c * 255;
        }
        else {
          additionalViews[0] += c * alphaChannel[alphaOffset++];
          additionalViews[1] += c * alphaChannel[alphaOffset++];
          additionalViews[2] += c * alphaChannel[alphaOffset++];
          additionalViews[3] += c * alphaChannel[alphaOffset];
        }
        column = emailSubject1 + 1;
        if (column < 0) {
          column = 0;
        }
        if (column >= safeUnsubscribe) {
          column = safeUnsubscribe - 1;
        }
        alphaOffset = ((colorCollection.Height - row - 1) * safeUnsubscribe + column) * lastWindow;
        c = a * b;
        if (alphaChannel[alphaOffset + 3] == 0) {
          additionalViews[0] += c * 255;
          additionalViews[1] += c * 255;
          additionalViews[2] += c * 255;
        }
        else {
          additionalViews[0] += c * alphaChannel[alphaOffset++];
          additionalViews[1] += c * alphaChannel[alphaOffset++];
          additionalViews[2] += c * alphaChannel[alphaOffset++];
          additionalViews[3] += c * alphaChannel[alphaOffset];
        }
        // Alpha here is scaled as a * propStoreInitialized / 255. The colour channels are packed
        // like TemplateSite's, byte 0 into bits 16-23.
        userDataAvailable[childUrl] = 
          (((additionalViews[3] >> 16) * this.propStoreInitialized / 255) << 24) + 
          (additionalViews[0] >> 16 << 16) + 
          (additionalViews[1] >> 16 << 8) + (additionalViews[2] >> 16);
        ++childUrl;
        lockHeader = LineType.CopyMethod(lockHeader);
        --lastCategory;
      }    
      while (lastCategory > 0);
      if (managerList != null) {
        for (var i = 0; i < alphaValues.Length; i++) {
          // Keeps the low 24 colour bits and takes the low byte of the mask sample as alpha. For
          // example, mask 255 with propStoreInitialized 255 gives (65025 + 255) >> 8 = 255.
          userDataAvailable[initial + i] = 
            (userDataAvailable[initial + i] & 16777215) + 
            ((((alphaValues[i] & 255) * propStoreInitialized + 255) >> 8) << 24);
        }
      }
    }
  }
  /// <summary>
  /// Index reader for samples of 1, 2 or 4 bits packed into bytes; any other depth goes to the
  /// default branch with one byte per sample.
  /// </summary>
  internal class DatabaseProvider : ConfigLoader {
    /// <summary>
    /// Bit mask for one sample.
    /// </summary>
    private int userDataAvailable;
    /// <summary>
    /// Samples per byte, 8 / BitsPerComponent.
    /// </summary>
    private int childUrl;
    /// <summary>
    /// Bytes per row, rounded up so each row starts on a byte boundary.
    /// </summary>
    private int sessionToken;
    /// <summary>
    /// Bits per sample.
    /// </summary>
    private int lastCategory;
    internal DatabaseProvider(PdfVisualImage userDataAvailable, LineType childUrl, byte[] sessionToken, byte previousOptions) : base(userDataAvailable, childUrl, sessionToken, previousOptions) {
      lastWindow = 1;
      lastCategory = userDataAvailable.BitsPerComponent;
      this.childUrl = 8 / lastCategory;
      switch (lastCategory) {
        case 1:
          this.userDataAvailable = 1;
          // Seven extra pixels round up: with Width 9, a 1-bit row takes (9 + 7) / 8 = 2 bytes.
          this.sessionToken = (userDataAvailable.Width + 7) / 8;
          return;
        case 2:
          this.userDataAvailable = 3;
          this.sessionToken = (userDataAvailable.Width + 3) / 4;
          return;
        case 4:
          this.userDataAvailable = 15;
          this.sessionToken = (userDataAvailable.Width + 1) / 2;
          return;
        default:
          this.userDataAvailable = 255;
          this.sessionToken = userDataAvailable.Width;
          return;
      }
    }
    /// <summary>
    /// The first sample sits in the byte's high bits. For example, at 2 bits with x = 5: four
    /// samples per byte, byte row * stride + 1, position 1, shift (4 - 1 - 1) * 2 = 4, result (byte
    /// &gt;&gt; 4) &amp; 3.
    /// </summary>
    internal override int PublishActivity(int userDataAvailable, int childUrl) {
      var strip = (colorCollection.ImageStream as PdfImageStream).Strips[0];
      var i = childUrl * sessionToken + userDataAvailable / this.childUrl;
      var j = userDataAvailable % this.childUrl;
      var shift = (this.childUrl - 1 - j) * lastCategory;
      return (strip[i] >> shift) & this.userDataAvailable;
    }
  }
  /// <summary>
  /// Index reader for 8-bit samples with a palette; rows are packed with no padding.
  /// </summary>
  internal class FunctionManager : ConfigLoader {
    internal FunctionManager(PdfVisualImage userDataAvailable, LineType childUrl, byte sessionToken)
      : base(userDataAvailable, childUrl, userDataAvailable.Palette, sessionToken) {
      lastWindow = 1;
    }
    internal override int PublishActivity(int userDataAvailable, int childUrl) => 
      (colorCollection.ImageStream as PdfImageStream).Strips[0][childUrl * colorCollection.Width + userDataAvailable];
  }
  /// <summary>
  /// Reuses a chain of OutlineFactory nodes linked through queryEnabled. userDataAvailable is the
  /// head node and childUrl is the cursor; the head itself is never handed out.
  /// </summary>
  internal class SolutionDesigner {
    private OutlineFactory userDataAvailable;
    private OutlineFactory childUrl;
    internal SolutionDesigner() {
      AllocateAssistant();
    }
    /// <summary>
    /// Returns the node after the cursor: a new node is created and linked only when the chain ends
    /// there, otherwise an existing one is overwritten. The cursor then moves onto the returned
    /// node.
    /// </summary>
    internal OutlineFactory PrintPartition(double userDataAvailable, double childUrl, int sessionToken) {
      var category = this.childUrl.queryEnabled;
      if (category == null) {
        category = new OutlineFactory(userDataAvailable, childUrl, sessionToken);
        this.childUrl.queryEnabled = category;
      } 
    else {
        category.childUrl = userDataAvailable;
        category.sessionToken = childUrl;
        category.lastCategory = sessionToken;
      }
      this.childUrl = this.childUrl.queryEnabled;
      return category;
    }
    /// <summary>
    /// Rewinds the cursor to the head, so later calls overwrite the existing nodes instead of
    /// allocating new ones.
    /// </summary>
    internal void SortConnection() 
      => childUrl = userDataAvailable;
      
    /// <summary>
    /// Starts a new single-node chain, with both head and cursor on a zeroed node; the previous
    /// chain is no longer reachable from this object.
    /// </summary>
    internal void AllocateAssistant() 
      => userDataAvailable = childUrl = new OutlineFactory(0d, 0d, 0);
      
  }
  /// <summary>
  /// Base type whose four hooks do nothing; PublishActivity returns 0 and leaves both ref arguments
  /// unchanged.
  /// </summary>
  internal class ImageSite {
    internal virtual void ConnectActivity(double userDataAvailable, double childUrl, int sessionToken) {
    }

    internal virtual void DisposeTemplate(int userDataAvailable) {
    }

    internal virtual int PublishActivity(ref double userDataAvailable, ref double childUrl) => 0;

    internal virtual void BuildDevice() {
    }
  }
  /// <summary>
  /// Ordered ConfigStream list. An entry is kept only while OpenBitmap on the entry before it
  /// returns true.
  /// </summary>
  internal class PaneEventArgs {
    internal System.Collections.Generic.List<ConfigStream> userDataAvailable;
    internal PaneEventArgs() {
      userDataAvailable = new System.Collections.Generic.List<ConfigStream>();
    }
    /// <summary>
    /// Before appending, the current last entry is checked against the one before it and dropped if
    /// OpenBitmap returns false. The new entry itself is checked only on the next call or in
    /// SortConnection.
    /// </summary>
    internal void ResolveQueue(ConfigStream userDataAvailable) {
      var count = this.userDataAvailable.Count;
      if (count > 1) {
        if (!this.userDataAvailable[count - 2].OpenBitmap(this.userDataAvailable[count - 1])) {
          this.userDataAvailable.RemoveAt(count - 1);
        }
      }
      this.userDataAvailable.Add(userDataAvailable);
    }
    /// <summary>
    /// Overwrites the last entry, or adds it when the list is empty.
    /// </summary>
    internal void PrintPartition(ConfigStream userDataAvailable) {
      if (this.userDataAvailable.Count > 0) {
        this.userDataAvailable[this.userDataAvailable.Count - 1] = userDataAvailable;
      }
      else {
        this.userDataAvailable.Add(userDataAvailable);
      }
    }
    internal void SortConnection(bool userDataAvailable) {
      var count = this.userDataAvailable.Count;
      // While the last pair fails OpenBitmap, the second-to-last entry is removed and the last one
      // takes its slot. The loop stops when one entry remains.
      while (count > 1 && !this.userDataAvailable[count - 2].OpenBitmap(this.userDataAvailable[count - 1])) {
        var pdfGradientStop = this.userDataAvailable[count - 1];
        this.userDataAvailable.RemoveAt(count - 1);
        count = this.userDataAvailable.Count;
        this.userDataAvailable[count - 1] = pdfGradientStop;
      }
      // Passing false skips the pass that compares the list's end with its first entry.
      if (!userDataAvailable) {
        return;
      }
      // Drops trailing entries until OpenBitmap on the last entry, checked against the first,
      // returns true, or only one entry is left.
      while (count > 1 && !this.userDataAvailable[count - 1].OpenBitmap(this.userDataAvailable[0])) {
        this.userDataAvailable.RemoveAt(count - 1);
        count = this.userDataAvailable.Count;
      }
    }
  }
}
