/*
 * Walks a converter's entries, skipping those the flags filter out and those the visitor's context
 * rejects. For each remaining entry it asks the EditorSite for an Int16 amount between that entry
 * and the partner the context names, then records the amount in the token array. assignDirectly
 * chooses between writing the amount onto the partner's token and splitting it over both tokens.
 */
using System;

namespace MivaFen.Inspector
{
  internal class ServerCollection
  {
    #region fields

    private EditorSite site;
    private Boolean assignDirectly;

    #endregion

    #region Constructors

    internal ServerCollection(EditorSite site, Boolean assignDirectly)
    {
      this.site = site;
      this.assignDirectly = assignDirectly;
    }

    #endregion

    internal void HideSolution(
      NetworkInvoker invoker,
      MenuConverter converter,
      Int32 flags,
      Boolean convert)
    {
      converter.GeneratePage(PaneScopeAspectDesigner.HideSolution(1464273), PaneScopeAspectDesigner.HideSolution(1464277));

      ComponentInvoker visitor = new ComponentInvoker(PaneScopeAspectDesigner.HideSolution(1464281), invoker, converter, null);

      visitor.QuoteView(flags, PaneScopeAspectDesigner.HideSolution(1464285) != 0);
      visitor.ListConfig(PaneScopeAspectDesigner.HideSolution(1464289));

      AssemblyManager context = visitor.NavigateDevice;

      Boolean c = PaneSettings.DetachControl(converter.GenerateResource.activeAddress);
      Int32 m = converter.SortActivator;

      BitmapInfo[] cas = converter.AllocatePane;
      ComponentSet[] tokens = converter.InsertProject;

      Int32 i = PaneScopeAspectDesigner.HideSolution(1464293);
      while (i < m)
      {
        // Entries whose BuildFile & flags equals the fetched value are skipped without touching
        // the context.
        if ((cas[i].BuildFile & flags) == PaneScopeAspectDesigner.HideSolution(1464297))
        {
          i += PaneScopeAspectDesigner.HideSolution(1464301);
          continue;
        }

        context.FormatPackage(i);

        if ((context.InsertBookmark(new Int32[PaneScopeAspectDesigner.HideSolution(1464305)]) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1464309))
        {
          i += PaneScopeAspectDesigner.HideSolution(1464313);
          continue;
        }

        // j is the entry itself and k is the partner the context reports after FormatPackage(i);
        // both index cas and tokens, so k must be in range for both arrays.
        Int32 j = i, k = context.Join;

        Int16 cs = this.site.FreeComponent(cas[j].DeployProject, cas[k].DeployProject);

        // The Int16 is compared as unsigned, so a negative amount sign-extends and passes the test
        // like a large positive one; for example, -1 becomes 4294967295.
        if ((UInt32)cs > (UInt32)PaneScopeAspectDesigner.HideSolution(1464317))
        {
          if (c)
          {
            if (convert)
            {
              cs = (Int16)invoker.SortConfig(cs);
            }

            if (this.assignDirectly)
            {
              tokens[k].FormatPackage = cs;
              converter.valuesPosition |= PaneScopeAspectDesigner.HideSolution(1464321);
            }
            else
            {
              // Whatever the shift, l + n equals cs, so the whole amount is shared between entry j
              // and partner k without loss.
              Int32 l = cs >> PaneScopeAspectDesigner.HideSolution(1464325);
              Int32 n = cs - l;

              tokens[j].ToggleResource += l;
              tokens[k].ToggleResource += n;
              tokens[k].DetachControl += n;
            }
          }
          else
          {
            if (convert)
            {
              cs = (Int16)invoker.FindQueue(cs);
            }

            if (this.assignDirectly)
            {
              tokens[k].DetachControl = cs;
              converter.valuesPosition |= PaneScopeAspectDesigner.HideSolution(1464329);
            }
            else
            {
              Int32 l = cs >> PaneScopeAspectDesigner.HideSolution(1464333);
              Int32 n = cs - l;

              tokens[j].ReplaceConnection += l;
              tokens[k].ReplaceConnection += n;
              tokens[k].FormatPackage += n;
            }
          }

          converter.DisconnectToolbar(j, k + PaneScopeAspectDesigner.HideSolution(1464337));
        }

        // The walk resumes at the context's Join value rather than at i + 1, so it moves on only
        // when the context reports an index past i.
        i = context.Join;
      }
    }
  }
}
