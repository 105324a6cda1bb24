/*
 * Wraps a TemplateScope and answers match queries by asking a list of per-entry matchers built
 * from its SortControl array. The constructor stores the scope and converts each entry according
 * to its DisablePage kind. The two query methods then try the matchers in order and stop at the
 * first one that reports true.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
  internal class StubSerializer : DatabaseContext
  {
    private TeltanexSettings[] activeValues;

    public StubSerializer(TemplateScope activeValues)
    {
      urlDisposed = activeValues;
      this.activeValues = new TeltanexSettings[activeValues.SortControl.Length];

      for (int i = 0; i < this.activeValues.Length; ++i)
      {
        // Kinds 1 to 6 map to matcher types. Kinds 7 and 8 throw NotSupportedException, so
        // construction fails for a scope that contains them.
        switch (activeValues.SortControl[i].DisablePage)
        {
          case 1:
            this.activeValues[i] = new Pane((PageEditor)activeValues.SortControl[i]);
            break;
          case 2:
            this.activeValues[i] = new XmlFileToken((RegistryInvoker)activeValues.SortControl[i]);
            break;
          case 3:
            this.activeValues[i] = new ConditionManager((AspectProvider)activeValues.SortControl[i]);
            break;
          case 4:
            this.activeValues[i] = new ConnectionSite((GroupDesigner)activeValues.SortControl[i]);
            break;
          case 5:
            this.activeValues[i] = new BuilderDictionary((DomainManager)activeValues.SortControl[i]);
            break;
          case 6:
            this.activeValues[i] = ConnectionSettings.ExtractDeployment((DeploymentType)activeValues.SortControl[i]);
            break;
          case 7:
            throw new NotSupportedException();
          case 8:
            throw new NotSupportedException();
        }
      }
    }

    /// <summary>
    /// Returns false when there are no matchers or when none accepts the argument.
    /// </summary>
    internal override bool CheckVector(IconEventArgs activeValues)
    {
      bool matched = false;

      for (int i = 0; i < this.activeValues.Length; ++i)
      {
        matched = this.activeValues[i].DisconnectWindow(activeValues);
        if (matched)
        {
          break;
        }
      }

      return matched;
    }

    internal override bool DisconnectWindow(PaneQueue activeValues)
    {
      bool matched = false;

      // These checks run in order and return false before any matcher is tried. OpenContext 0
      // stops the call first, before OpenPlugin[0] is read.
      if (activeValues.OpenContext == 0)
      {
        return false;
      }

      if (!CopyPackage(activeValues.OpenPlugin[0]))
      {
        return false;
      }

      for (int i = 0; i < this.activeValues.Length; ++i)
      {
        matched = this.activeValues[i].TestIcon(activeValues);
        if (matched)
        {
          break;
        }
      }

      return matched;
    }

    /// <summary>
    /// Delegates to DisconnectEmulator on the stored scope. DisconnectWindow uses it to vet
    /// OpenPlugin[0].
    /// </summary>
    internal override bool CopyPackage(int activeValues)
    {
      return urlDisposed.DisconnectEmulator(activeValues);
    }
  }
}
