/*
 * Builds a layout object from an array of integers and an Options value. InsertOutline is the
 * entry point: it calls GeneratePlugin to turn each integer into a DeploymentManager, then fills
 * the remaining state with starting values. GeneratePlugin decodes the word that
 * NetworkSerializer.ExtractDeployment returns for each integer into a kind, an optional signed
 * offset and two flags. The rest of the class is get/set access to this state.
 */
namespace MivaFen.Xamarin.iOS
{
  internal class NetworkLayout
  {
    private MenuInvoker activeValues;
    private int urlDisposed;
    private long keywordsMap;
    private Options versionSet;
    private int valuesLength;
    private int nextData;
    private DeploymentManager[] variable;
    private BitmapEditor handlerInstance;
    private BitmapEditor namesSet;
    private DiskList lastUrl;
    private DiskList variableAvailable;
    private int addressCount;
    private string filterHandle;
    private int idCollection;

    public NetworkLayout()
    {
    }

    internal MenuInvoker EditIcon
    {
      get
      {
        return this.activeValues;
      }

      set
      {
        this.activeValues = value;
      }
    }

    internal int PublishTreeNode
    {
      get
      {
        return this.urlDisposed;
      }

      set
      {
        this.urlDisposed = value;
      }
    }

    internal long ExtractDeployment
    {
      get
      {
        return this.keywordsMap;
      }

      set
      {
        this.keywordsMap = value;
      }
    }

    internal Options CheckTextFile
    {
      get
      {
        return this.versionSet;
      }

      set
      {
        this.versionSet = value;
      }
    }

    internal int SearchActivity
    {
      get
      {
        return this.valuesLength;
      }

      set
      {
        this.valuesLength = value;
      }
    }

    internal int IncreaseTextFile
    {
      get
      {
        return this.nextData;
      }

      set
      {
        this.nextData = value;
      }
    }

    internal DeploymentManager[] SaveProcess
    {
      get
      {
        return this.variable;
      }

      set
      {
        this.variable = value;
      }
    }

    internal BitmapEditor BatchBuildEditor
    {
      get
      {
        return this.handlerInstance;
      }

      set
      {
        this.handlerInstance = value;
      }
    }

    internal BitmapEditor JoinLine
    {
      get
      {
        return this.namesSet;
      }

      set
      {
        this.namesSet = value;
      }
    }

    internal DiskList HideServer
    {
      get
      {
        return this.lastUrl;
      }

      set
      {
        this.lastUrl = value;
      }
    }

    internal DiskList ClearConfig
    {
      get
      {
        return this.variableAvailable;
      }

      set
      {
        this.variableAvailable = value;
      }
    }

    internal int ListAddin
    {
      get
      {
        return this.addressCount;
      }

      set
      {
        this.addressCount = value;
      }
    }

    internal string RemoveTemplate
    {
      get
      {
        return this.filterHandle;
      }

      set
      {
        this.filterHandle = value;
      }
    }

    internal int RegisterImage
    {
      get
      {
        return this.idCollection;
      }

      set
      {
        this.idCollection = value;
      }
    }

    /// <summary>
    /// Zero counters, null editors and lists, and -1 in addressCount give a fresh starting state.
    /// idCollection is not set here and keeps its default 0.
    /// </summary>
    internal static NetworkLayout InsertOutline(int[] activeValues, Options urlDisposed)
    {
      NetworkLayout instance = new NetworkLayout();

      DeploymentManager[] tabTree = NetworkLayout.GeneratePlugin(activeValues);

      instance.activeValues = MenuInvoker.urlDisposed;
      instance.keywordsMap = 0x0;
      instance.urlDisposed = 0x0;
      instance.versionSet = urlDisposed;
      instance.valuesLength = 0x0;
      // nextData records how many integers came in, which equals the length of the variable array
      // built above.
      instance.nextData = activeValues.Length;
      instance.variable = tabTree;
      instance.handlerInstance = null;
      instance.namesSet = null;
      instance.lastUrl = null;
      instance.variableAvailable = null;
      instance.addressCount = -0x0001;
      instance.filterHandle = null;

      return instance;
    }

    /// <summary>
    /// Returns one entry per input integer in the same order, so an empty input yields an empty
    /// array.
    /// </summary>
    private static DeploymentManager[] GeneratePlugin(int[] activeValues)
    {
      DeploymentManager[] tabTree = new DeploymentManager[activeValues.Length];

      for (int i = 0x0; i < tabTree.Length; ++i)
      {
        tabTree[i] = new DeploymentManager();
        tabTree[i].FindXmlFile = activeValues[i];

        uint node = NetworkSerializer.ExtractDeployment(activeValues[i]);

        // The low 5 bits of the decoded word, a value from 0 to 31, are cast to TemplateStack as
        // the entry's kind.
        tabTree[i].ExtractImage = (TemplateStack)(node & 0x1F);

        // Bits 5 and 6 give an offset size of 0 to 3, and bit 7 gives its sign. For example, node
        // 0xC3 gives kind 3, size 2 and sign 1, so input 100 gets ExtractDeployment 98 and
        // CheckTextFile NodeSettings.urlDisposed.
        int copy = (int)((node >> 0x5) & 0x3);

        // When the size is 0, neither ExtractDeployment nor CheckTextFile is assigned for this
        // entry.
        if (copy != 0x0)
        {
          int sign = (int)((node >> 0x7) & 0x1);

          int multiplier = 0x1;
          NodeSettings type = NodeSettings.activeValues;

          if (sign == 0x1)
          {
            multiplier = -0x1;
            type = NodeSettings.urlDisposed;
          }

          copy = multiplier * copy;

          tabTree[i].ExtractDeployment = activeValues[i] + copy;
          tabTree[i].CheckTextFile = type;
        }

        // JoinVector starts as a copy of the decoded kind.
        tabTree[i].JoinVector = tabTree[i].ExtractImage;

        tabTree[i].EditIcon = false;
        tabTree[i].PublishTreeNode = false;

        // The two flags are exclusive. Kinds namesSet and nextData set EditIcon, kinds
        // parentKeywords, session and rootSession set PublishTreeNode, and every other kind leaves
        // both false.
        if (tabTree[i].ExtractImage == TemplateStack.namesSet || tabTree[i].ExtractImage == TemplateStack.nextData)
        {
          tabTree[i].EditIcon = true;
        }
        else if (tabTree[i].ExtractImage == TemplateStack.parentKeywords || tabTree[i].ExtractImage == TemplateStack.session || tabTree[i].ExtractImage == TemplateStack.rootSession)
        {
          tabTree[i].PublishTreeNode = true;
        }

        tabTree[i].SearchActivity = 0x0;
        tabTree[i].IncreaseTextFile = 0x0;
        // SaveProcess and BatchBuildEditor both start as the entry's own index in the array.
        tabTree[i].SaveProcess = i;
        tabTree[i].BatchBuildEditor = i;
      }

      return tabTree;
    }
  }
}
