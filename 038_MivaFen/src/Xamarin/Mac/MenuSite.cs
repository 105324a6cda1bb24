/*
 * Holds ten settable values behind paired getter and setter methods: two object references, seven
 * integers and a PackageToken. A null reference or an integer of -1 marks a value as unset.
 * Callers fill the fields through the setters in any order, then call ReplaceRegistry to check
 * that every value is set and that the values agree with one another. SortStream forwards a lookup
 * to the stored PackageToken, so that token must be set first. ToString renders every field
 * between text pieces fetched from FileSerializer by numeric key.
 */
namespace MivaFen.Xamarin.Mac
{
  internal sealed class MenuSite
  {
    /// <summary>
    /// Equals the exclusive upper bound that ReduceStream checks against, though that method uses
    /// the literal 8 rather than this constant. Parameters named variableID in the methods below
    /// hide it.
    /// </summary>
    internal const int variableID = 8;

    #region Fields

    private Assistant categoryHeader;
    private ActivityOptions urlID;
    private int parentKeywords;
    private int activeUrl;
    private int childColor;
    private int firstAddress;
    private int previousUri;
    private int nextLog;
    private int currentVersion;
    private PackageToken keywordsAvailable;

    #endregion

    #region Constructors

    internal MenuSite()
    {
      categoryHeader = null;
      urlID = null;
      // -1 marks each integer as unset, and ReplaceRegistry returns false while any of the seven
      // is still -1.
      parentKeywords = -1;
      activeUrl = -1;
      childColor = -1;
      firstAddress = -1;
      previousUri = -1;
      nextLog = -1;
      currentVersion = -1;
      keywordsAvailable = null;
    }

    #endregion

    #region Properties

    internal Assistant SelectBookmark()
    {
      return categoryHeader;
    }

    internal ActivityOptions LoadGroup()
    {
      return urlID;
    }

    internal int FreeComponent()
    {
      return parentKeywords;
    }

    internal int SortBookmark()
    {
      return activeUrl;
    }

    internal int DeployNetwork()
    {
      return childColor;
    }

    internal int SaveNetwork()
    {
      return firstAddress;
    }

    internal int RegisterControl()
    {
      return previousUri;
    }

    internal int ShowTreeNode()
    {
      return nextLog;
    }

    internal int TestView()
    {
      return currentVersion;
    }

    internal PackageToken SaveTemplate()
    {
      return keywordsAvailable;
    }

    internal int SortStream(int variableID, int categoryHeader)
    {
      // Throws NullReferenceException if BatchBuildTemplate has not stored a token yet, since no
      // null check guards this call.
      int result = keywordsAvailable.SearchImage(variableID, categoryHeader);
      return result;
    }
    #endregion
    internal bool ReplaceRegistry()
    {
      // Beyond every field being set, the values must agree. childColor must lie within 0 to 7,
      // and firstAddress must equal previousUri plus nextLog, so 4 and 6 require 10. activeUrl
      // must equal the token's QuoteDomain, which in turn must equal its TestCommand. The && chain
      // short-circuits, so the token is null-checked before either of its methods is called.
      if (categoryHeader != null && urlID != null && parentKeywords != -1 && activeUrl != -1 && childColor != -1 && firstAddress != -1 && previousUri != -1 && nextLog != -1 && currentVersion != -1 && ReduceStream(childColor) && firstAddress == previousUri + nextLog && keywordsAvailable != null && activeUrl == keywordsAvailable.QuoteDomain() && keywordsAvailable.QuoteDomain() == keywordsAvailable.TestCommand())
        return true;
      else
        return false;
    }

    #region Methods

    public override string ToString()
    {
      // Capacity 200 is only an initial size, and the builder grows if the text runs longer.
      System.Text.StringBuilder functionKindSchemeID = new System.Text.StringBuilder(200);
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80830));
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80837));
      functionKindSchemeID.Append(categoryHeader);
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80852));
      functionKindSchemeID.Append(urlID);

      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80875));
      functionKindSchemeID.Append(parentKeywords);

      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80898));
      functionKindSchemeID.Append(activeUrl);

      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80929));
      functionKindSchemeID.Append(childColor);
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80960));
      functionKindSchemeID.Append(firstAddress);
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(80995));
      functionKindSchemeID.Append(previousUri);
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(81028));
      functionKindSchemeID.Append(nextLog);
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(81057));
      functionKindSchemeID.Append(currentVersion);
      // A missing token gets a single text piece in place of the label and the token's own
      // ToString, so rendering never dereferences null.
      if (keywordsAvailable == null)
        functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(81088));
      else
      {
        functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(81119));
        functionKindSchemeID.Append(keywordsAvailable.ToString());
      }

      // A final fixed piece closes the text after the token branch, whichever way it went.
      functionKindSchemeID.Append(FileSerializer.ExtractTreeNode(81140));
      return functionKindSchemeID.ToString();
    }

    internal void BuildControl(Assistant variableID)
    {
      categoryHeader = variableID;
    }

    internal void InsertLine(ActivityOptions variableID)
    {
      urlID = variableID;
    }

    internal void ExitStream(int variableID)
    {
      parentKeywords = variableID;
    }

    internal void AttachFunction(int variableID)
    {
      activeUrl = variableID;
    }

    internal void ClearMenuItem(int variableID)
    {
      childColor = variableID;
    }

    internal void PrintView(int variableID)
    {
      firstAddress = variableID;
    }

    internal void InsertBookmark(int variableID)
    {
      previousUri = variableID;
    }

    internal void TestServer(int variableID)
    {
      nextLog = variableID;
    }

    internal void TestAspect(int variableID)
    {
      currentVersion = variableID;
    }

    internal void BatchBuildTemplate(PackageToken variableID)
    {
      keywordsAvailable = variableID;
    }

    internal static bool ReduceStream(int variableID)
    {
      // Accepts 0 through 7 inclusive: 7 passes, while 8 and -1 fail, so the unset sentinel never
      // counts as in range.
      if (variableID >= 0 && variableID < 8)
        return true;
      else
        return false;
    }

    #endregion
  }
}
