/*
 * Creates a square annotation, or its cloud variant when the constructor flag is set, styled from
 * the appearance held by the base class.
 */
using System.IO;
using System.Windows;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;
namespace MivaFen.View.Wpf {
  internal class TextFileOptions : Directory {
    bool optionsCollection;
    internal TextFileOptions(PdfDocumentView urlList,bool colorHeader,
                              PathVisualAppearance propStoreAvailable) :
                base(urlList,propStoreAvailable,new Rectangle()) {
      optionsCollection=colorHeader;
    }
    protected override void EnableCondition() {
      PdfSquareAnnotation version=optionsCollection?
                            new MivaFen.Annotations.PdfCloudSquareAnnotation():
                            new PdfSquareAnnotation();
      double versionLifecycle=1;
      // The interior colour and the border each take an opacity from the appearance; when both are
      // present, the border's opacity is applied last and wins.
      version.InteriorColor=ToggleReference(namesCollection,out versionLifecycle);
      if(version.InteriorColor!=null) {
        version.Opacity=versionLifecycle;
      }
      version.Border=GenerateOptions(namesCollection,out versionLifecycle);
      if(version.Border!=null) {
        version.Opacity=versionLifecycle;
      }
      FreePlugin(version);
      FindConfig(version);
    }
  }
}
