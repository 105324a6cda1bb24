/*
 * Lets the user drag across a page's text to select it, then turns the selection into a text
 * markup annotation or raises a selection event. A left press records the start point and loads
 * the page's text fragments. Each move maps the start and end points to fragment and glyph index
 * pairs, puts them in order and pushes them to the site's AddinInfo for display. Release builds
 * the selected fragments, the text to copy and, for markup, the quad points. The four index fields
 * are shared by every step and hold -1 when nothing is selected; Ctrl+C copies the text stored at
 * the last release.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;
namespace MivaFen.View.Wpf {
  internal class ConfigStack : ComponentToken {
    /// <summary>
    /// True between a left press on a site and the matching release; moves are ignored while it is
    /// false.
    /// </summary>
    bool                colorHeader;
    /// <summary>
    /// Drag start point, set on press.
    /// </summary>
    Point dataAvailable;
    /// <summary>
    /// Current drag end point; it equals the start until the pointer moves.
    /// </summary>
    Point namesToken;
    PathVisualAppearance                rootOptions;
    /// <summary>
    /// Text fragments of the pressed page; the index fields below point into this collection.
    /// </summary>
    PdfTextFragmentCollection   managerCollection;
    /// <summary>
    /// Markup kind for created annotations; a value of -1 makes release raise NavigateComponent
    /// instead.
    /// </summary>
    PdfTextMarkupAnnotationType currentCancel;
    /// <summary>
    /// Start fragment index, start glyph index, end fragment index and end glyph index, in that
    /// field order; once PublishAddin has run, the start never comes after the end.
    /// </summary>
    int optionsHandle;
    int timerToken;
    int namesHeader;
    int colorSet;
    List<Path> nameLength;
    /// <summary>
    /// Text of the last completed selection, used by Ctrl+C.
    /// </summary>
    string keywordsCollection;
    /// <summary>
    /// Fraction of the font size by which corner 0 and corner 3 must both move vertically before
    /// OrderMenuItem treats two fragments as separate lines.
    /// </summary>
    double versionAvailable=0.3;
    internal ConfigStack(PdfDocumentView urlList,PathVisualAppearance colorHeader,
                PdfTextMarkupAnnotationType propStoreAvailable) : base(urlList) {
      nameLength=new List<Path>();
      rootOptions=colorHeader;
      currentCancel=propStoreAvailable;
      keywordsCollection="";
    }
    bool SearchDatabase(Point urlList) {
      bool colorHeader=false;
      Point dataAvailable= 
           new Point(urlList.X-fontList.DetachWindow,urlList.Y-fontList.SearchAction);
      return colorHeader;
    }
    /// <summary>
    /// Copies on Ctrl+C with either Ctrl key; returns true for every key.
    /// </summary>
    internal override bool EditStream(KeyEventArgs urlList) {
      if(Keyboard.IsKeyDown(Key.LeftCtrl) ||
         Keyboard.IsKeyDown(Key.RightCtrl)) {
        if(urlList.Key==Key.C) {
          Clipboard.SetText(keywordsCollection);
        }
      }
      return true;
    }
    /// <summary>
    /// For a non-left button, returns true whenever SearchDatabase reports false; otherwise returns
    /// true only when the drag end still equals its start, meaning the pointer has not moved since
    /// the press.
    /// </summary>
    internal override bool RegisterOptions(Point urlList,MouseButton colorHeader) {
      bool dataAvailable=false;
      if(colorHeader!=MouseButton.Left) {
        if(!SearchDatabase(urlList)) {
          dataAvailable=true;
          return dataAvailable;
        }
      }
      dataAvailable=(this.dataAvailable.X==namesToken.X && this.dataAvailable.Y==namesToken.Y);
      return dataAvailable;
    }
    /// <summary>
    /// Raises ViewStream with the fragments and text of the current index range, without changing
    /// the selection.
    /// </summary>
    internal void OpenVector(Point urlList,Point colorHeader) {
      PdfTextFragmentCollection propStoreAvailable=JoinAssembly();
      string dataAvailable=OrderMenuItem(propStoreAvailable);
      PdfTextSelectEventArgs namesToken=
            new PdfTextSelectEventArgs(fontList.RegisterOptions,propStoreAvailable,
                    dataAvailable);
      activePath.ViewStream(namesToken);
    }
    /// <summary>
    /// Starts a selection: it clears the indices and text, clears the site's display, then loads
    /// the fragments of the site's page so later moves can hit-test them.
    /// </summary>
    internal override void FindTreeNode(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      if(nodeCount==MouseButton.Left) {
        if(urlList!=null) {
          this.colorHeader=true;
          dataAvailable=colorHeader;
          namesToken=colorHeader;
          fontList=urlList;
          optionsHandle=timerToken=-1;
          namesHeader=colorSet=-1;
          keywordsCollection="";
          ListPath();
          TextFileContext managerCollection=activePath.Document.EnablePath(activePath.UISyncContext,urlList.RegisterOptions.Page);
          this.managerCollection=managerCollection.SearchAspect;
        }
      }
    }
    /// <summary>
    /// While dragging, updates the end point, recomputes the ordered index range and hands it to
    /// the site's AddinInfo, so the shown range follows the pointer.
    /// </summary>
    internal override void IncreaseDatabase(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      if(this.colorHeader) {
        if(managerCollection!=null) {
          colorHeader=AttachAddin(colorHeader);
          namesToken=colorHeader;
          PublishAddin(dataAvailable,namesToken);
          (fontList.GenerateQueue as AddinInfo).ReplaceBookmark(
                                                currentCancel,managerCollection,
                                               optionsHandle,timerToken,namesHeader,colorSet);
        }
      }
    }
    /// <summary>
    /// Ends the drag. A release at the exact press point clears the selection. Otherwise the range
    /// is finalised and its text stored for copying; when it covers any fragment, it becomes a
    /// markup annotation or is reported as a selection event.
    /// </summary>
    internal override void AttachTemplate(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      if(!this.colorHeader) {
        return;
      }
      this.colorHeader=false;
      // No movement: clear the indices and the display so a plain click leaves nothing selected.
      if(dataAvailable.Equals(namesToken)) {
        optionsHandle=timerToken=-1;
        namesHeader=colorSet=-1;
        ListPath();
        return;
      }
      colorHeader=AttachAddin(colorHeader);
      namesToken=colorHeader;
      PublishAddin(dataAvailable,namesToken);
      (fontList.GenerateQueue as AddinInfo).ReplaceBookmark(
                                              currentCancel,managerCollection,
                                              optionsHandle,timerToken,namesHeader,colorSet);
      // The range is rebuilt from the indices, so the text and quads match what was last
      // displayed.
      PdfTextFragmentCollection versionLifecycle=JoinAssembly();
      keywordsCollection=OrderMenuItem(versionLifecycle);
      if(versionLifecycle.Count>0) {
        // Markup path; a type of -1 goes to the event path below.
        if(currentCancel!=(PdfTextMarkupAnnotationType)(-1)) {
          PdfTextMarkupAnnotation m_ActiveTextMarkupAnnotation=new PdfTextMarkupAnnotation();
          m_ActiveTextMarkupAnnotation.TextMarkupType=currentCancel;
          // Four quad points per covered piece, taken from typographic glyph or fragment corners.
          m_ActiveTextMarkupAnnotation.VisualQuadPoints=ClearAddin();
          switch(currentCancel) {
            case PdfTextMarkupAnnotationType.Highlight: {
              // Highlight takes its colour from the appearance fill. Only R, G and B are copied,
              // so brush alpha is dropped, and a null fill leaves the annotation's default colour.
              SolidColorBrush version=rootOptions.Fill;
              if(version!=null) {
                m_ActiveTextMarkupAnnotation.TextMarkupColor=
                             new PdfRgbColor(version.Color.R,version.Color.G,version.Color.B);
              }
              }
              break;
            case PdfTextMarkupAnnotationType.StrikeOut:
            case PdfTextMarkupAnnotationType.Squiggly:
            case PdfTextMarkupAnnotationType.Underline: {
              // Line-style markups take their colour from the outline pen, and only when its brush
              // is a SolidColorBrush.
              Pen apiVersion=rootOptions.Outline;
              if(apiVersion!=null) {
                SolidColorBrush version=apiVersion.Brush as SolidColorBrush;
                if(version!=null) {
                  m_ActiveTextMarkupAnnotation.TextMarkupColor=
                               new PdfRgbColor(version.Color.R,version.Color.G,version.Color.B);
                }
              }
              }
              break;
          }
          // Adds the annotation, then clears the displayed range.
          FindConfig(m_ActiveTextMarkupAnnotation);
          ListPath();
        }
        else {
          // Without a markup type, the selection is only reported through NavigateComponent.
          PdfTextSelectEventArgs enableCondition=new PdfTextSelectEventArgs(fontList.RegisterOptions,versionLifecycle,keywordsCollection);
          activePath.NavigateComponent(enableCondition);
        }
      }
    }
    /// <summary>
    /// After the base handling, reapplies the current range to the site's AddinInfo so the display
    /// keeps in step.
    /// </summary>
    internal override void CloseDirectory(int urlList) {
      base.CloseDirectory(urlList);
      (fontList.GenerateQueue as AddinInfo).ReplaceBookmark(
                                              currentCancel,managerCollection,
                                              optionsHandle,timerToken,namesHeader,colorSet);
    }
    /// <summary>
    /// Hit-tests both points and stores them as an ordered range only when both land on a fragment;
    /// a miss at either end keeps the previous range. Example: start (5, 2) and end (3, 7) become
    /// start (3, 7) and end (5, 2), while start (4, 9) and end (4, 1) swap only the glyphs, giving
    /// (4, 1) to (4, 9). A glyph index can still be -1 when the point is inside a fragment but on
    /// no glyph; JoinAssembly and ClearAddin then return empty.
    /// </summary>
    void PublishAddin(Point urlList,Point colorHeader) {
      int propStoreAvailable, dataAvailable;
      int namesToken=DeleteTextFile(fontList,managerCollection,urlList,out propStoreAvailable);
      int keywordsCollection=DeleteTextFile(fontList,managerCollection,colorHeader,out dataAvailable);
      if(namesToken!=-1 && keywordsCollection!=-1) {
        optionsHandle=namesToken;
        timerToken=propStoreAvailable;
        namesHeader=keywordsCollection;
        colorSet=dataAvailable;
        // Fragments out of order: swap fragment and glyph indices together and stop, since glyph
        // order only matters within one fragment.
        if(optionsHandle>namesHeader) {
          int versionLifecycle=optionsHandle;
          optionsHandle=namesHeader;
          namesHeader=versionLifecycle;
          versionLifecycle=timerToken;
          timerToken=colorSet;
          colorSet=versionLifecycle;
          return;
        }
        if(optionsHandle==namesHeader) {
          if(timerToken>colorSet) {
            int version=timerToken;
            timerToken=colorSet;
            colorSet=version;
          }
        }
      }
    }
    /// <summary>
    /// Builds the selected fragments. Within one fragment it takes glyphs start through end
    /// inclusive, so start 2 and end 5 give length 4. Across fragments it takes the tail of the
    /// first, every whole fragment between, and glyphs 0 through end of the last. Returns an empty
    /// collection when any index is -1.
    /// </summary>
    PdfTextFragmentCollection JoinAssembly() {
      List<PdfTextFragment> urlList=new List<PdfTextFragment>();
      if(optionsHandle!=-1) {
        if(timerToken!=-1 && namesHeader!=-1 && colorSet!=-1) {
          if(optionsHandle==namesHeader) {
            urlList.Add(managerCollection[optionsHandle].
                         ExtractTextFragment(timerToken,
                                  colorSet-timerToken+1));
          }
          else {
            urlList.Add(managerCollection[optionsHandle].ExtractTextFragment(timerToken,
                                managerCollection[optionsHandle].Glyphs.Count-timerToken));
            for(int i=optionsHandle+1;i<namesHeader;i++) {
              urlList.Add(managerCollection[i]);
            }
            urlList.Add(managerCollection[namesHeader].ExtractTextFragment(
                       0,colorSet+1));
          }
        }
      }
      return new PdfTextFragmentCollection(urlList);
    }
    /// <summary>
    /// Joins the fragment texts and adds a separator between neighbours in two cases. The first
    /// applies when both corner 0 and corner 3 Y values differ by more than 0.3 of the font size.
    /// The second applies otherwise, when the gap from the previous corner 2 X to the next corner 0
    /// X exceeds a space width and the next text does not start with a space. Example: font size 10
    /// gives a 3-unit threshold, so Y values 100 and 112 count as a line change.
    /// </summary>
    string OrderMenuItem(PdfTextFragmentCollection urlList) {
      StringBuilder collectionMenu=new StringBuilder() ;
      for(int i=0;i<urlList.Count;i++) {
        if(i>0) {
          if(Math.Abs(urlList[i-1].FragmentCorners[0].Y-urlList[i].FragmentCorners[0].Y)
                  >urlList[i].TransformedFontSize*versionAvailable &&
             Math.Abs(urlList[i-1].FragmentCorners[3].Y-urlList[i].FragmentCorners[3].Y)
                    >urlList[i].TransformedFontSize*versionAvailable) {
            collectionMenu.Append(DirectorySet.TestPartition(9012));
          }
          else if(Math.Abs(urlList[i].FragmentCorners[0].X-urlList[i-1].FragmentCorners[2].X)
                    >urlList[i].GetSpaceWidth()) {
            if(urlList[i].Text.Length==0 || urlList[i].Text[0]!=' ') {
              collectionMenu.Append(DirectorySet.TestPartition(9017));
            }
          }
        }
        collectionMenu.Append(urlList[i].Text);
      }
      return collectionMenu.ToString();
    }
    /// <summary>
    /// Produces annotation quad points, four per covered piece, in corner order 3, 2, 0, 1. A
    /// single-fragment range gives one quad from the start glyph to the end glyph. Otherwise there
    /// is one quad from the start glyph to the last glyph of the first fragment, one per whole
    /// middle fragment, and one from glyph 0 to the end glyph of the last fragment.
    /// </summary>
    PdfPoint[] ClearAddin() {
      List<PdfPoint> listPath=new List<PdfPoint>() ;
      if(optionsHandle!=-1) {
        if(timerToken!=-1 && namesHeader!=-1 && colorSet!=-1) {
          if(optionsHandle==namesHeader) {
            listPath.Add(managerCollection[optionsHandle].
                Glyphs[timerToken].TypographicGlyphCorners[3]);
            listPath.Add(managerCollection[namesHeader].
                Glyphs[colorSet].TypographicGlyphCorners[2]);
            listPath.Add(managerCollection[optionsHandle].
                Glyphs[timerToken].TypographicGlyphCorners[0]);
            listPath.Add(managerCollection[namesHeader].
                Glyphs[colorSet].TypographicGlyphCorners[1]);
          }
          else {
            listPath.Add(managerCollection[optionsHandle].
                Glyphs[timerToken].TypographicGlyphCorners[3]);
            listPath.Add(managerCollection[optionsHandle].
                Glyphs[managerCollection[optionsHandle].
                        Glyphs.Count-1].TypographicGlyphCorners[2]);
            listPath.Add(managerCollection[optionsHandle].
                Glyphs[timerToken].TypographicGlyphCorners[0]);
            listPath.Add(managerCollection[optionsHandle].
                Glyphs[managerCollection[optionsHandle].
                            Glyphs.Count-1].TypographicGlyphCorners[1]);
            for(int i=optionsHandle+1;i<namesHeader;i++) {
              listPath.Add(managerCollection[i].TypographicFragmentCorners[3]);
              listPath.Add(managerCollection[i].TypographicFragmentCorners[2]);
              listPath.Add(managerCollection[i].TypographicFragmentCorners[0]);
              listPath.Add(managerCollection[i].TypographicFragmentCorners[1]);
            }
            listPath.Add(managerCollection[namesHeader].
                Glyphs[0].TypographicGlyphCorners[3]);
            listPath.Add(managerCollection[namesHeader].
                Glyphs[colorSet].TypographicGlyphCorners[2]);
            listPath.Add(managerCollection[namesHeader].
                Glyphs[0].TypographicGlyphCorners[0]);
            listPath.Add(managerCollection[namesHeader].
                Glyphs[colorSet].TypographicGlyphCorners[1]);
          }
        }
      }
      return listPath.ToArray();
    }
    /// <summary>
    /// Maps a view point to page coordinates through the site's ReplaceBookmark. It returns the
    /// index of the first fragment whose corners contain the point and, through nodeCount, the
    /// first glyph in that fragment that contains it. Both are -1 on a miss; the fragment index can
    /// be set while nodeCount stays -1.
    /// </summary>
    internal static int DeleteTextFile(EditorSite urlList,PdfTextFragmentCollection colorHeader,
                                         Point propStoreAvailable,out int nodeCount) {
      nodeCount=-1;
      int dataAvailable=-1;
      PdfPoint versionLifecycle=
                       urlList.ReplaceBookmark(propStoreAvailable.X,propStoreAvailable.Y);
      for (int i=0;i<colorHeader.Count;i++) {
        if(ClearTextFile(colorHeader[i].FragmentCorners,versionLifecycle)) {
          dataAvailable=i;
          for (int e=0; e<colorHeader[i].Glyphs.Count;e++ ) {
            if(ClearTextFile(colorHeader[i].Glyphs[e].GlyphCorners,versionLifecycle)) {
              nodeCount=e;
              break;
            }
          }
          break;
        }
      }
      return dataAvailable;
    }
    /// <summary>
    /// Point-in-polygon test: a bounding-box check rejects far points, then an even-odd ray cast
    /// flips the result for each edge that straddles the point's Y and crosses to the right of it.
    /// The straddle check also keeps the divisor from being zero. Example: square
    /// (0,0),(10,0),(10,10),(0,10) with point (5,5); the edge at X 10 crosses right of 5 and the
    /// edge at X 0 does not, so there is one flip and the result is true.
    /// </summary>
    static bool ClearTextFile(PdfPoint[] urlList,PdfPoint colorHeader) {
      double dataAvailable=urlList[0].X;
      double namesToken=urlList[0].X;
      double optionsHandle=urlList[0].Y;
      double timerToken=urlList[0].Y;
      for (int namesHeader=1; namesHeader<urlList.Length; namesHeader++) {
        PdfPoint colorSet=urlList[namesHeader];
        dataAvailable=Math.Min(colorSet.X,dataAvailable);
        namesToken=Math.Max(colorSet.X,namesToken);
        optionsHandle=Math.Min(colorSet.Y,optionsHandle);
        timerToken=Math.Max(colorSet.Y,timerToken);
      }
      if(colorHeader.X<dataAvailable || colorHeader.X>namesToken) {
        return false;
      }
      if(colorHeader.Y<optionsHandle || colorHeader.Y>timerToken) {
        return false;
      }
      bool nameLength=false;
      for (int namesHeader=0, colorSet=urlList.Length-1; namesHeader<urlList.Length; colorSet=namesHeader++) {
        if(urlList[namesHeader].Y>colorHeader.Y!=urlList[colorSet].Y>colorHeader.Y) {
          if(colorHeader.X<(urlList[colorSet].X-urlList[namesHeader].X)*
                                            (colorHeader.Y-urlList[namesHeader].Y)/
                                            (urlList[colorSet].Y-urlList[namesHeader].Y)
                                            +urlList[namesHeader].X) {
            nameLength=!nameLength;
          }
        }
      }
      return nameLength;
    }
    /// <summary>
    /// Clears the site's display through its AddinInfo; does nothing without a site or queue.
    /// </summary>
    void ListPath() {
      if(fontList!=null) {
        if(fontList.GenerateQueue!=null) {
          (fontList.GenerateQueue as AddinInfo).CloseDirectory();
        }
      }
    }
    /// <summary>
    /// Clears the displayed range; the selection indices are kept.
    /// </summary>
    internal override void IncreaseMenu() {
      ListPath();
    }
  }
}
