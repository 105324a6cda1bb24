/*
 * Runs a compact byte program on a value store and turns its operators into calls on an
 * AssistantSettings output. OrderPackage maps a key to a program through NodeContext and prepares
 * the seed. It then calls Publish with a fresh PackageAttribute and packs the chosen ProjectLayout
 * and seed.SortDisk() into a DeploymentContext. Publish walks the bytes: operand forms become
 * numbers pushed with ReduceAspect, and operator bytes dispatch to handlers. Drawing handlers pass
 * grouped values to the seed, and arithmetic handlers pop operands and push results. The value
 * store, the currentNode counter and _heap are shared across a run, including nested programs
 * started by FreeCommand, AllocatePane and NavigateDevice.
 */
using System;

namespace MivaFen.Inspector
{
  /// <summary>
  /// One instance keeps its NodeContext and its _heap across OrderPackage calls, so values stored
  /// in _heap by one run are still there for later runs on the same instance.
  /// </summary>
  internal class DatabaseEditor
  {
    internal DatabaseEditor(NodeContext data)
    {
      _data = data;

      _stack = new byte[PaneScopeAspectDesigner.HideSolution(82524)];
      // The size of _heap comes from the constant table, and PublishServer and GenerateResource
      // test indices against _heap.Length, so changing the size changes which slot indices are
      // accepted.
      _heap = new double[PaneScopeAspectDesigner.HideSolution(82528)];
    }

    /// <summary>
    /// Looks up the program for mainSolution, runs it into seed and returns a DeploymentContext
    /// whose BuildDomain receives at most one entry; every early return hands back the result with
    /// nothing added.
    /// </summary>
    internal DeploymentContext OrderPackage(int mainSolution, AssistantSettings seed)
    {
      // The result is built before any checks so that each early return and the failure path still
      // return a non-null object.
      DeploymentContext result = new DeploymentContext();

      // Picks between two lookup modes: when OrderAction.userDataCount equals a table constant the
      // outcome is another constant; otherwise it depends on whether
      // ViewDeployment.userDataDisposed is set.
      if (((int)_data.OrderAction.userDataCount == PaneScopeAspectDesigner.HideSolution(81276) ? PaneScopeAspectDesigner.HideSolution(81280) : (_data.ViewDeployment.userDataDisposed != null ? 1 : 0)) != 0)
      {
        // The unsigned cast makes a negative key compare as a very large value, so negatives also
        // take the remapping path; for example -1 compares as 4294967295.
        if ((uint)mainSolution > (uint)PaneScopeAspectDesigner.HideSolution(81284))
        {
          // The ushort cast keeps only the low 16 bits, so 65537 is remapped as 1; a remapped key
          // equal to the table's sentinel stops the run with the empty result.
          mainSolution = _data.ViewDeployment.Publish((ushort)mainSolution);
          if (mainSolution == PaneScopeAspectDesigner.HideSolution(81288))
            return result;
        }
      }
      else if ((mainSolution < _data.TestStream ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81292))
        return result;

      // A null program means nothing is run and the empty result is returned.
      byte[] release = _data.UpdateControl(mainSolution);

      if (release != null)
      {
        // releaseStop travels into Publish as projectFile and from there to FreeCommand,
        // AllocatePane and NavigateDevice as their mainSolution, where it keys nested program
        // lookups.
        int releaseStop = _data.EditSelection(mainSolution);

        // currentNode is passed by ref through every handler and nested Publish call, so the skip
        // lengths computed by Join and ToggleResource count pairs consumed anywhere in this run.
        int currentNode = PaneScopeAspectDesigner.HideSolution(81296);

        // A new store per call means values left over from one package never reach the next.
        PackageAttribute decisionListener = new PackageAttribute();

        // The seed is prepared before the run because the drawing handlers write into it while the
        // bytes are walked.
        seed.Allocate();

        try
        {
          // Any exception thrown while walking the bytes, including an operand read past the end
          // of the array, lands in the catch below and skips the Add, so the caller gets an empty
          // BuildDomain.
          Publish(release, releaseStop, decisionListener, ref currentNode, seed);

          // The default layout is the OrderAction handler; the ExitStub check below may replace or
          // extend it.
          ProjectLayout releaseHandler = _data.OrderAction.handler;
          DiskScope abortPane;

          // A null ExitStub yields a table constant here; otherwise Count must exceed a constant,
          // which also guards the indexed read that follows.
          if ((_data.ExitStub == null ? PaneScopeAspectDesigner.HideSolution(81304) : (_data.ExitStub.Count > PaneScopeAspectDesigner.HideSolution(81300) ? 1 : 0)) != 0)
          {
            abortPane = _data.ExitStub[PaneScopeAspectDesigner.HideSolution(81308)];
            // A null entry yields a table constant; otherwise the entry needs a handler before it
            // can change the layout.
            if ((abortPane == null ? PaneScopeAspectDesigner.HideSolution(81312) : (abortPane.handler != null ? 1 : 0)) != 0)
            {
              // With lockAvailable the override is merged by GenerateForm into a new ProjectLayout
              // built from the default; without it the override's handler is used in place of the
              // default.
              if (_data.OrderAction.lockAvailable)
              {
                releaseHandler = new ProjectLayout(releaseHandler);
                releaseHandler.GenerateForm(abortPane.handler);
              }
              else
                releaseHandler = abortPane.handler;
            }
          }

          // The seed receives a new ProjectLayout built from the chosen handler, not the chosen
          // handler object itself.
          ProjectLayout releaseAction = new ProjectLayout(releaseHandler);

          seed.HideTreeNode(releaseAction);

          // This is the only place the result gains an entry, and it runs only after the program
          // finished without throwing.
          result.BuildDomain.Add(seed.SortDisk());
        }
        catch
        {
          //We just ignore any errors
        }
      }

      return result;
    }

    #region Encoding-handlers

    /// <summary>
    /// Interprets one byte program. Each byte is either an operand, which is pushed onto
    /// decisionListener, or an operator, which is dispatched to a handler. Forms that span several
    /// bytes add their extra length to markDocumentation inside the body, on top of the loop step.
    /// projectFile is passed unchanged to the handlers that start nested programs, and currentNode
    /// is shared with them by ref.
    /// </summary>
    void Publish(byte[] member, int projectFile, PackageAttribute decisionListener, ref int currentNode, AssistantSettings visual)
    {
      // aborted is local to each Publish call, so a nested program starts its own leading-value
      // check, while currentNode is shared with the caller.
      bool aborted = PaneScopeAspectDesigner.HideSolution(81316) != 0;

      int nextParameter = PaneScopeAspectDesigner.HideSolution(81320);
      double memberParameter = PaneScopeAspectDesigner.ReduceAspect(81324);

      // The loop condition checks only the lead byte's index; the reads at markDocumentation plus
      // an offset in the operand forms rely on the program holding those following bytes.
      for (int markDocumentation = PaneScopeAspectDesigner.HideSolution(81332); markDocumentation < member.Length; markDocumentation += PaneScopeAspectDesigner.HideSolution(81496))
      {
        nextParameter = member[markDocumentation];

        // One-byte operand: a lead byte inside a range bounded by two table constants becomes a
        // number by subtracting a base constant, and that number is pushed.
        if ((nextParameter < PaneScopeAspectDesigner.HideSolution(81336) ? PaneScopeAspectDesigner.HideSolution(81348) : ((nextParameter > PaneScopeAspectDesigner.HideSolution(81340) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81344) ? 1 : 0)) != 0)
        {
          memberParameter = nextParameter - PaneScopeAspectDesigner.HideSolution(81352);
          decisionListener.ReduceAspect(memberParameter);

          continue;
        }

        // Two-byte positive operand: the lead byte minus a base, times a multiplier, plus the
        // following byte and an offset; the index is then advanced past the extra byte.
        if ((nextParameter < PaneScopeAspectDesigner.HideSolution(81356) ? PaneScopeAspectDesigner.HideSolution(81368) : ((nextParameter > PaneScopeAspectDesigner.HideSolution(81360) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81364) ? 1 : 0)) != 0)
        {
          memberParameter = (nextParameter - PaneScopeAspectDesigner.HideSolution(81376)) * PaneScopeAspectDesigner.HideSolution(81380);
          memberParameter += member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81372)] + PaneScopeAspectDesigner.HideSolution(81384);

          decisionListener.ReduceAspect(memberParameter);

          markDocumentation += PaneScopeAspectDesigner.HideSolution(81388);

          continue;
        }

        // Two-byte negative operand: the same arithmetic as the positive form over a different
        // lead-byte range, with the sum negated before it is pushed.
        if ((nextParameter < PaneScopeAspectDesigner.HideSolution(81392) ? PaneScopeAspectDesigner.HideSolution(81404) : ((nextParameter > PaneScopeAspectDesigner.HideSolution(81396) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81400) ? 1 : 0)) != 0)
        {
          memberParameter = (nextParameter - PaneScopeAspectDesigner.HideSolution(81412)) * PaneScopeAspectDesigner.HideSolution(81416);
          memberParameter += member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81408)] + PaneScopeAspectDesigner.HideSolution(81420);
          memberParameter = -memberParameter;

          decisionListener.ReduceAspect(memberParameter);

          markDocumentation += PaneScopeAspectDesigner.HideSolution(81424);

          continue;
        }

        int nextAddress = nextParameter;

        // Operators are matched by their offset from a base constant, so the case labels are
        // relative values, not raw byte values.
        switch (nextAddress - PaneScopeAspectDesigner.HideSolution(81428))
        {
          // Two-byte signed integer: the first byte is shifted and added to the second, and the
          // short cast makes combined values with the top bit set negative.
          case 27:
            memberParameter = (short)((member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81468)] << PaneScopeAspectDesigner.HideSolution(81472)) + member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81476)]);
            decisionListener.ReduceAspect(memberParameter);

            markDocumentation += PaneScopeAspectDesigner.HideSolution(81480);

            break;
          // Offsets 0 and 17 share one handler, as do 2 and 22, so both bytes in each pair consume
          // pairs and raise currentNode in the same way.
          case 0:
            ReduceAspect(decisionListener, ref currentNode, ref aborted);
            break;
          case 2:
            SplitBookmark(decisionListener, ref currentNode, ref aborted);
            break;
          case 3:
            FormatPackage(decisionListener, visual, ref aborted);
            break;
          case 4:
            CleanEditor(decisionListener, visual);
            break;
          case 5:
            UncheckEmulator(decisionListener, visual);
            break;
          case 6:
            IncreaseDatabase(decisionListener, visual);
            break;
          case 7:
            DeployProject(decisionListener, visual);
            break;
          case 9:
            // Starts a nested program through the NodeContext lookup; it runs on the same store
            // and counter.
            FreeCommand(projectFile, decisionListener, ref currentNode, visual);
            break;
          case 11:
            // Escape form: the byte after the operator selects a sub-operator by its offset from
            // another base constant.
            byte releaseCode = member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81484)];
            switch (releaseCode - PaneScopeAspectDesigner.HideSolution(81488))
            {
              case 0:
                SortActivator(decisionListener);

                break;
              case 1:
                ChangeNetwork(decisionListener);

                break;
              case 2:
                DisconnectXmlFile(decisionListener);

                break;
              case 6:
                SearchAction(decisionListener);

                break;
              case 7:
                QuoteView(decisionListener);

                break;
              case 8:
                DisposeActivator(decisionListener);

                break;
              case 9:
                SortDisk(decisionListener);

                break;
              case 11:
                NavigateIcon(decisionListener);

                break;
              case 12:
                InsertProject(decisionListener);

                break;
              case 15:
                UpdateIcon(decisionListener);

                break;
              case 17:
                PublishServer(decisionListener);

                break;
              case 18:
                GenerateResource(decisionListener);

                break;
              case 19:
                FindBuilder(decisionListener);

                break;
              case 20:
                CheckTeltanex(decisionListener);

                break;
              case 21:
                EditStub(decisionListener);

                break;
              case 23:
                ListConfig(decisionListener);

                break;
              case 24:
                DeployRegistry(decisionListener);

                break;
              case 25:
                JoinFile(decisionListener);

                break;
              case 26:
                SaveActivator(decisionListener);

                break;
              case 27:
                HideTreeNode(decisionListener);

                break;
              case 31:
                RemoveEmulator(decisionListener, visual);

                break;
              case 32:
                CopyConfig(decisionListener, visual);

                break;
              case 33:
                Allocate(decisionListener, visual);

                break;
              case 34:
                ClearDomain(decisionListener, visual);

                break;
            }

            // Advances past the sub-operator byte even when no case matched, so an unknown
            // sub-operator does nothing and parsing continues at the next byte.
            markDocumentation += PaneScopeAspectDesigner.HideSolution(81492);

            break;
          case 13:
            NavigateDevice(projectFile, decisionListener, ref currentNode, visual);
            break;
          case 17:
            ReduceAspect(decisionListener, ref currentNode, ref aborted);

            break;
          case 18:
            // The returned count is added to the index, so that many bytes following the operator
            // are skipped rather than interpreted.
            int jumpLength = Join(decisionListener, ref currentNode, ref aborted);
            markDocumentation += jumpLength;

            break;
          case 19:
            int defferLength = ToggleResource(decisionListener, ref currentNode, ref aborted);
            markDocumentation += defferLength;

            break;
          case 20:
            ReplaceConnection(decisionListener, visual, ref aborted);

            break;
          case 21:
            DetachControl(decisionListener, visual, ref aborted);

            break;
          case 22:
            SplitBookmark(decisionListener, ref currentNode, ref aborted);

            break;
          case 23:
            InsertBookmark(decisionListener, visual);
            break;
          case 24:
            BuildFile(decisionListener, visual);

            break;
          case 25:
            GenerateForm(decisionListener, visual);

            break;
          case 26:
            QuoteReference(decisionListener, visual);

            break;
          case 28:
            AllocatePane(projectFile, decisionListener, ref currentNode, visual);

            break;
          case 29:
            EnablePage(decisionListener, visual);

            break;
          case 30:
            PrintNetwork(decisionListener, visual);

            break;
          // These offsets are accepted and ignored; any values pushed before them stay in the
          // store for the next operator.
          case 1:
          case 8:
          case 10:
          case 12:
          case 14:
          case 15:
          case 16:
            break;
          default:
            // Only one exact lead byte is handled in the default branch: a fixed-point number
            // built from a signed 16-bit whole part and an unsigned 16-bit part divided by a table
            // value. Any other unmatched byte is skipped with no effect.
            if (nextAddress == PaneScopeAspectDesigner.HideSolution(81432))
            {
              int first = (short)((member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81436)] << PaneScopeAspectDesigner.HideSolution(81440)) + member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81444)]);
              int second = ((member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81448)] << PaneScopeAspectDesigner.HideSolution(81452)) + member[markDocumentation + PaneScopeAspectDesigner.HideSolution(81456)]);
              memberParameter = first + second / PaneScopeAspectDesigner.Publish(81460);

              decisionListener.ReduceAspect(memberParameter);

              // Advances past the operand bytes of the fixed-point form.
              markDocumentation += PaneScopeAspectDesigner.HideSolution(81464);
            }

            break;
        }
      }
    }

    /// <summary>
    /// Consumes pending values in pairs. The optional leading value is gated by aborted: false
    /// gives a fixed outcome from a constant, and true applies a remainder test on the count.
    /// Taking that value then sets aborted from a table constant. Every pair popped adds a constant
    /// to currentNode.
    /// </summary>
    void ReduceAspect(PackageAttribute decisionListener, ref int currentNode, ref bool aborted)
    {
      if ((!aborted ? PaneScopeAspectDesigner.HideSolution(81508) : (decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81500) == PaneScopeAspectDesigner.HideSolution(81504) ? 1 : 0)) != 0)
      {
        double firstX = decisionListener.ToggleResource();
        aborted = PaneScopeAspectDesigner.HideSolution(81512) != 0;
      }

      // Each pass pops two values, so currentNode ends up counting pairs, and Join and
      // ToggleResource later turn that count into a skip length.
      while (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81520))
      {
        currentNode = currentNode + PaneScopeAspectDesigner.HideSolution(81516);
        decisionListener.Join();

        double secondY = decisionListener.Join();
      }
    }

    /// <summary>
    /// Uses the same body as ReduceAspect, and Publish reaches it through a second operator byte
    /// and through Join and ToggleResource before they compute a skip length.
    /// </summary>
    void SplitBookmark(PackageAttribute decisionListener, ref int currentNode, ref bool aborted)
    {
      if ((!aborted ? PaneScopeAspectDesigner.HideSolution(81532) : (decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81524) == PaneScopeAspectDesigner.HideSolution(81528) ? 1 : 0)) != 0)
      {
        decisionListener.ToggleResource();
        aborted = PaneScopeAspectDesigner.HideSolution(81536) != 0;
      }

      while (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81544))
      {
        currentNode = currentNode + PaneScopeAspectDesigner.HideSolution(81540);
        decisionListener.Join();

        double secondY = decisionListener.Join();
      }
    }

    /// <summary>
    /// Flushes pending pairs through SplitBookmark, then turns currentNode into a byte count:
    /// (currentNode minus a constant) divided by another, plus a third. The division is an integer
    /// division that truncates toward zero. The count stays at its initial constant when
    /// currentNode is at or below the threshold, and the store is cleared before returning.
    /// </summary>
    int Join(PackageAttribute decisionListener, ref int currentNode, ref bool aborted)
    {
      int newPosition = PaneScopeAspectDesigner.HideSolution(81548);

      if (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81552))
      {
        SplitBookmark(decisionListener, ref currentNode, ref aborted);
      }

      if (currentNode > PaneScopeAspectDesigner.HideSolution(81556))
      {
        newPosition = (currentNode - PaneScopeAspectDesigner.HideSolution(81560)) / PaneScopeAspectDesigner.HideSolution(81564) + PaneScopeAspectDesigner.HideSolution(81568);
      }

      decisionListener.ReplaceConnection();

      return newPosition;
    }

    /// <summary>
    /// Same computation as Join; Publish adds either result to the byte index, so changing the
    /// formula in only one of them makes the two operators skip different amounts.
    /// </summary>
    int ToggleResource(PackageAttribute decisionListener, ref int currentNode, ref bool aborted)
    {
      int newPosition = PaneScopeAspectDesigner.HideSolution(81572);

      if (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81576))
      {
        SplitBookmark(decisionListener, ref currentNode, ref aborted);
      }

      if (currentNode > PaneScopeAspectDesigner.HideSolution(81580))
      {
        newPosition = (currentNode - PaneScopeAspectDesigner.HideSolution(81584)) / PaneScopeAspectDesigner.HideSolution(81588) + PaneScopeAspectDesigner.HideSolution(81592);
      }

      decisionListener.ReplaceConnection();

      return newPosition;
    }

    /// <summary>
    /// The optional leading value is handled as in ReduceAspect; the next two values are passed to
    /// DisconnectXmlFile in the order they were taken, and then the store is cleared.
    /// </summary>
    void ReplaceConnection(PackageAttribute decisionListener, AssistantSettings visual, ref bool aborted)
    {
      if ((!aborted ? PaneScopeAspectDesigner.HideSolution(81604) : (decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81596) == PaneScopeAspectDesigner.HideSolution(81600) ? 1 : 0)) != 0)
      {
        decisionListener.ToggleResource();
        aborted = PaneScopeAspectDesigner.HideSolution(81608) != 0;
      }

      double valueB = decisionListener.ToggleResource();
      double valueA = decisionListener.ToggleResource();

      visual.DisconnectXmlFile(valueB, valueA);

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// A single value goes in the first argument of DisconnectXmlFile and a constant fills the
    /// second.
    /// </summary>
    void DetachControl(PackageAttribute decisionListener, AssistantSettings visual, ref bool aborted)
    {
      if ((!aborted ? PaneScopeAspectDesigner.HideSolution(81620) : (decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81612) == PaneScopeAspectDesigner.HideSolution(81616) ? 1 : 0)) != 0)
      {
        double firstX = decisionListener.ToggleResource();
        aborted = PaneScopeAspectDesigner.HideSolution(81624) != 0;
      }

      double valueB = decisionListener.ToggleResource();

      visual.DisconnectXmlFile(valueB, PaneScopeAspectDesigner.ReduceAspect(81628));

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Mirrors DetachControl: the constant fills the first argument and the taken value the second.
    /// </summary>
    void FormatPackage(PackageAttribute decisionListener, AssistantSettings visual, ref bool aborted)
    {
      if ((!aborted ? PaneScopeAspectDesigner.HideSolution(81644) : (decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81636) == PaneScopeAspectDesigner.HideSolution(81640) ? 1 : 0)) != 0)
      {
        double firstX = decisionListener.ToggleResource();
        aborted = PaneScopeAspectDesigner.HideSolution(81648) != 0;
      }

      double valueB = decisionListener.ToggleResource();

      visual.DisconnectXmlFile(PaneScopeAspectDesigner.ReduceAspect(81652), valueB);

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Passes values in pairs to FindBuilder while the count comparison against the table constants
    /// holds, then clears the store.
    /// </summary>
    void CleanEditor(PackageAttribute decisionListener, AssistantSettings visual)
    {
      while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81660) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81664))
      {
        double valueOrZero = decisionListener.ToggleResource();
        double depthCredit = decisionListener.ToggleResource();

        visual.FindBuilder(valueOrZero, depthCredit);
      }

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Each value goes to FindBuilder paired with a constant, and the argument position alternates
    /// from call to call. The count's remainder decides whether the sequence starts with the value
    /// in the first position or in the second.
    /// </summary>
    void UncheckEmulator(PackageAttribute decisionListener, AssistantSettings visual)
    {
      if ((decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81668)) == PaneScopeAspectDesigner.HideSolution(81672))
      {
        double depthCredit = decisionListener.ToggleResource();

        visual.FindBuilder(depthCredit, PaneScopeAspectDesigner.ReduceAspect(81676));

        while (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81700))
        {
          double firstX = decisionListener.ToggleResource();
          visual.FindBuilder(PaneScopeAspectDesigner.ReduceAspect(81684), firstX);

          depthCredit = decisionListener.ToggleResource();
          visual.FindBuilder(depthCredit, PaneScopeAspectDesigner.ReduceAspect(81692));
        }
      }
      else
      {
        while (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81720))
        {
          double valueOrZero = decisionListener.ToggleResource();
          visual.FindBuilder(valueOrZero, PaneScopeAspectDesigner.ReduceAspect(81704));

          double firstX = decisionListener.ToggleResource();
          visual.FindBuilder(PaneScopeAspectDesigner.ReduceAspect(81712), firstX);
        }
      }
    }

    /// <summary>
    /// Mirror of UncheckEmulator with the argument positions swapped, so for the same remainder the
    /// sequence starts on the other position.
    /// </summary>
    void IncreaseDatabase(PackageAttribute decisionListener, AssistantSettings visual)
    {
      if ((decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81724)) == PaneScopeAspectDesigner.HideSolution(81728))
      {
        double depthCredit = decisionListener.ToggleResource();

        visual.FindBuilder(PaneScopeAspectDesigner.ReduceAspect(81732), depthCredit);

        while (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81756))
        {
          double firstX = decisionListener.ToggleResource();
          visual.FindBuilder(firstX, PaneScopeAspectDesigner.ReduceAspect(81740));

          depthCredit = decisionListener.ToggleResource();
          visual.FindBuilder(PaneScopeAspectDesigner.ReduceAspect(81748), depthCredit);
        }
      }
      else
      {
        while (decisionListener.Publish > PaneScopeAspectDesigner.HideSolution(81776))
        {
          double valueOrZero = decisionListener.ToggleResource();
          visual.FindBuilder(PaneScopeAspectDesigner.ReduceAspect(81760), valueOrZero);

          double firstX = decisionListener.ToggleResource();
          visual.FindBuilder(firstX, PaneScopeAspectDesigner.ReduceAspect(81768));
        }
      }
    }

    /// <summary>
    /// Groups of six values go to QuoteView, in the order they are taken, while the count test
    /// holds; the store is cleared afterwards.
    /// </summary>
    void DeployProject(PackageAttribute decisionListener, AssistantSettings visual)
    {
      while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81780) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81784))
      {
        double firstX = decisionListener.ToggleResource();
        double firstY = decisionListener.ToggleResource();
        double secondX = decisionListener.ToggleResource();
        double secondY = decisionListener.ToggleResource();
        double thirdX = decisionListener.ToggleResource();
        double thirdY = decisionListener.ToggleResource();

        visual.QuoteView(firstX, firstY, secondX, secondY, thirdX, thirdY);
      }

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Groups of six go to QuoteView first; the two values left after the loop go to FindBuilder,
    /// so the loop's count test decides where the groups end.
    /// </summary>
    void InsertBookmark(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double firstX, firstY;

      while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81788) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81792))
      {
        firstX = decisionListener.ToggleResource();
        firstY = decisionListener.ToggleResource();

        double secondX = decisionListener.ToggleResource();
        double secondY = decisionListener.ToggleResource();
        double thirdX = decisionListener.ToggleResource();
        double thirdY = decisionListener.ToggleResource();

        visual.QuoteView(firstX, firstY, secondX, secondY, thirdX, thirdY);
      }

      double height = decisionListener.ToggleResource();
      double width = decisionListener.ToggleResource();

      visual.FindBuilder(height, width);

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// The reverse of InsertBookmark: pairs go to FindBuilder while the count test holds, then one
    /// final group of six goes to QuoteView.
    /// </summary>
    void BuildFile(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double firstX, firstY;

      while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81796) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81800))
      {
        firstX = decisionListener.ToggleResource();
        firstY = decisionListener.ToggleResource();

        visual.FindBuilder(firstX, firstY);
      }

      double secondX = decisionListener.ToggleResource();
      double secondY = decisionListener.ToggleResource();
      double thirdX = decisionListener.ToggleResource();
      double thirdY = decisionListener.ToggleResource();
      double fourthX = decisionListener.ToggleResource();
      double fourthY = decisionListener.ToggleResource();

      visual.QuoteView(secondX, secondY, thirdX, thirdY, fourthX, fourthY);

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// An optional leading value, taken when the count's remainder matches, fills the first
    /// argument of the first group only; lastX is reset to a constant after each call, so later
    /// groups get the constant there.
    /// </summary>
    void GenerateForm(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double lastX = PaneScopeAspectDesigner.ReduceAspect(81804);

      if ((decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81812)) == PaneScopeAspectDesigner.HideSolution(81816))
      {
        lastX = decisionListener.ToggleResource();
      }

      while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81836) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81840))
      {
        double firstX = decisionListener.ToggleResource();
        double firstY = decisionListener.ToggleResource();
        double secondX = decisionListener.ToggleResource();
        double secondY = decisionListener.ToggleResource();

        visual.QuoteView(lastX, firstX, firstY, secondX, PaneScopeAspectDesigner.ReduceAspect(81820), secondY);

        lastX = PaneScopeAspectDesigner.ReduceAspect(81828);
      }

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Same shape as GenerateForm, but the optional leading value fills the second argument of the
    /// first group.
    /// </summary>
    void QuoteReference(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double lastY = PaneScopeAspectDesigner.ReduceAspect(81844);

      if ((decisionListener.Publish % PaneScopeAspectDesigner.HideSolution(81852)) == PaneScopeAspectDesigner.HideSolution(81856))
      {
        lastY = decisionListener.ToggleResource();
      }

      while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81876) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81880))
      {
        double firstX = decisionListener.ToggleResource();
        double firstY = decisionListener.ToggleResource();
        double secondX = decisionListener.ToggleResource();
        double secondY = decisionListener.ToggleResource();

        visual.QuoteView(firstX, lastY, firstY, secondX, secondY, PaneScopeAspectDesigner.ReduceAspect(81860));

        lastY = PaneScopeAspectDesigner.ReduceAspect(81868);
      }

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// firstItem is the count on entry, and two remainder tests on it choose between two
    /// alternating sequences. In each pass two QuoteView calls take four values each, with
    /// constants in the remaining slots. When none of the tests match, only the clear at the end
    /// runs and every value is dropped.
    /// </summary>
    void EnablePage(PackageAttribute decisionListener, AssistantSettings visual)
    {
      int firstItem = decisionListener.Publish;
      if ((((firstItem - PaneScopeAspectDesigner.HideSolution(81884)) % PaneScopeAspectDesigner.HideSolution(81888) == 0) ? PaneScopeAspectDesigner.HideSolution(81904) : ((firstItem - PaneScopeAspectDesigner.HideSolution(81892)) % PaneScopeAspectDesigner.HideSolution(81896) == PaneScopeAspectDesigner.HideSolution(81900) ? 1 : 0)) != 0)
      {
        double firstXY = PaneScopeAspectDesigner.ReduceAspect(81908);

        // When the count equals a table constant, one extra value is popped with Join before any
        // grouped values are taken and becomes the last argument of the first call.
        if (firstItem == PaneScopeAspectDesigner.HideSolution(81916))
        {
          firstXY = decisionListener.Join();
        }

        // C# evaluates arguments left to right, so the four ToggleResource calls take values in
        // argument order; firstXY was settled before this call.
        visual.QuoteView(PaneScopeAspectDesigner.ReduceAspect(81920), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), firstXY);

        while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(81964) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(81968))
        {
          visual.QuoteView(decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(81928), decisionListener.ToggleResource(), decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(81936), decisionListener.ToggleResource());
          // Tested after the first call of the pass has taken its four values, so the extra value
          // is only popped when the count left at that point equals the constant.
          firstXY = decisionListener.Publish == PaneScopeAspectDesigner.HideSolution(81944) ? decisionListener.Join() : PaneScopeAspectDesigner.ReduceAspect(81948);
          visual.QuoteView(PaneScopeAspectDesigner.ReduceAspect(81956), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), firstXY);
        }
      }
      else
      {
        // Second sequence, chosen by the count's remainder without the offset; it starts with the
        // call that puts its first taken value in the first argument.
        if (((firstItem % PaneScopeAspectDesigner.HideSolution(81972) == 0) ? PaneScopeAspectDesigner.HideSolution(81984) : (firstItem % PaneScopeAspectDesigner.HideSolution(81976) == PaneScopeAspectDesigner.HideSolution(81980) ? 1 : 0)) != 0)
        {
          while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(82024) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82028))
          {
            visual.QuoteView(PaneScopeAspectDesigner.ReduceAspect(81988), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(81996));
            double firstY = decisionListener.Publish == PaneScopeAspectDesigner.HideSolution(82004) ? decisionListener.Join() : PaneScopeAspectDesigner.ReduceAspect(82008);
            visual.QuoteView(decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(82016), decisionListener.ToggleResource(), decisionListener.ToggleResource(), firstY, decisionListener.ToggleResource());
          }
        }
      }

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Same structure as EnablePage with the constant slots of each pair of calls swapped, so each
    /// sequence starts on the opposite argument layout; the inner braces are a plain block.
    /// </summary>
    void PrintNetwork(PackageAttribute decisionListener, AssistantSettings visual)
    {
      int firstItem = decisionListener.Publish;
      {
        if ((((firstItem - PaneScopeAspectDesigner.HideSolution(82032)) % PaneScopeAspectDesigner.HideSolution(82036) == 0) ? PaneScopeAspectDesigner.HideSolution(82052) : ((firstItem - PaneScopeAspectDesigner.HideSolution(82040)) % PaneScopeAspectDesigner.HideSolution(82044) == PaneScopeAspectDesigner.HideSolution(82048) ? 1 : 0)) != 0)
        {
          double firstXY = PaneScopeAspectDesigner.ReduceAspect(82056);

          if (firstItem == PaneScopeAspectDesigner.HideSolution(82064))
          {
            firstXY = decisionListener.Join();
          }

          visual.QuoteView(decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(82068), decisionListener.ToggleResource(), decisionListener.ToggleResource(), firstXY, decisionListener.ToggleResource());

          while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(82112) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82116))
          {
            visual.QuoteView(PaneScopeAspectDesigner.ReduceAspect(82076), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(82084));
            firstXY = decisionListener.Publish == PaneScopeAspectDesigner.HideSolution(82092) ? decisionListener.Join() : PaneScopeAspectDesigner.ReduceAspect(82096);
            visual.QuoteView(decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(82104), decisionListener.ToggleResource(), decisionListener.ToggleResource(), firstXY, decisionListener.ToggleResource());
          }
        }
        else
        {
          if (((firstItem % PaneScopeAspectDesigner.HideSolution(82120) == 0) ? PaneScopeAspectDesigner.HideSolution(82132) : (firstItem % PaneScopeAspectDesigner.HideSolution(82124) == PaneScopeAspectDesigner.HideSolution(82128) ? 1 : 0)) != 0)
          {
            while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(82172) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82176))
            {
              visual.QuoteView(decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(82136), decisionListener.ToggleResource(), decisionListener.ToggleResource(), PaneScopeAspectDesigner.ReduceAspect(82144), decisionListener.ToggleResource());
              double firstY = decisionListener.Publish == PaneScopeAspectDesigner.HideSolution(82152) ? decisionListener.Join() : PaneScopeAspectDesigner.ReduceAspect(82156);
              visual.QuoteView(PaneScopeAspectDesigner.ReduceAspect(82164), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), decisionListener.ToggleResource(), firstY);
            }
          }
        }

        decisionListener.ReplaceConnection();
      }
    }

    /// <summary>
    /// Twelve values go out as two groups of six, and both groups are taken before the store is
    /// cleared.
    /// </summary>
    void CopyConfig(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double firstX = decisionListener.ToggleResource();
      double firstY = decisionListener.ToggleResource();
      double secondX = decisionListener.ToggleResource();
      double secondY = decisionListener.ToggleResource();
      double thirdX = decisionListener.ToggleResource();
      double thirdY = decisionListener.ToggleResource();

      visual.QuoteView(firstX, firstY, secondX, secondY, thirdX, thirdY);

      firstX = decisionListener.ToggleResource();
      firstY = decisionListener.ToggleResource();
      secondX = decisionListener.ToggleResource();
      secondY = decisionListener.ToggleResource();
      thirdX = decisionListener.ToggleResource();
      thirdY = decisionListener.ToggleResource();

      visual.QuoteView(firstX, firstY, secondX, secondY, thirdX, thirdY);

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Takes seven values for two QuoteView calls, with constants in four slots; the second call
    /// passes the negated firstX and the seventh value in the fifth argument.
    /// </summary>
    void RemoveEmulator(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double tempX = decisionListener.ToggleResource();
      double tempY = decisionListener.ToggleResource();
      double firstX = decisionListener.ToggleResource();
      double firstY = decisionListener.ToggleResource();
      double secondX = decisionListener.ToggleResource();
      double secondY = decisionListener.ToggleResource();
      double beta = decisionListener.ToggleResource();

      visual.QuoteView(tempX, PaneScopeAspectDesigner.ReduceAspect(82180), tempY, firstX, firstY, PaneScopeAspectDesigner.ReduceAspect(82188));
      visual.QuoteView(secondX, PaneScopeAspectDesigner.ReduceAspect(82196), secondY, -firstX, beta, PaneScopeAspectDesigner.ReduceAspect(82212));

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// The larger absolute sum of x or y offsets decides which coordinate of the last point takes
    /// the popped value; the other returns to the start.
    /// </summary>
    void ClearDomain(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double firstX = decisionListener.ToggleResource();
      double firstY = decisionListener.ToggleResource();
      double secondX = decisionListener.ToggleResource();
      double secondY = decisionListener.ToggleResource();
      double thirdX = decisionListener.ToggleResource();
      double thirdY = decisionListener.ToggleResource();
      double fourthX = decisionListener.ToggleResource();
      double fourthY = decisionListener.ToggleResource();
      double fifthX = decisionListener.ToggleResource();
      double fifthY = decisionListener.ToggleResource();

      //Sum of the x-values of the five points
      double d1ix = firstX + secondX + thirdX + fourthX + fifthX;

      //Sum of the y-values of the five points
      double d1iy = firstY + secondY + thirdY + fourthY + fifthY;

      // The eleventh value taken is bia, which fills exactly one slot of the final point.
      double bia = decisionListener.ToggleResource();

      double bit = -d1ix;
      double bib = -d1iy;

      // Example: x values summing to 10 and y values summing to 3 give |10| > |3|, so bit becomes
      // bia and bib stays -3.
      if (Math.Abs(d1ix) > Math.Abs(d1iy))
      {
        bit = bia;
      }
      else
      {
        bib = bia;
      }

      visual.QuoteView(firstX, firstY, secondX, secondY, thirdX, thirdY);

      visual.QuoteView(fourthX, fourthY, fifthX, fifthY, bit, bib);

      decisionListener.ReplaceConnection();
    }

    /// <summary>
    /// Takes nine values for two QuoteView calls; the last argument is the negated sum of tempY,
    /// firstY and thirdY. For example, 5, -2 and 1 give -4, so those four y values add to zero.
    /// </summary>
    void Allocate(PackageAttribute decisionListener, AssistantSettings visual)
    {
      double tempX = decisionListener.ToggleResource();
      double tempY = decisionListener.ToggleResource();
      double firstX = decisionListener.ToggleResource();
      double firstY = decisionListener.ToggleResource();
      double secondX = decisionListener.ToggleResource();
      double secondY = decisionListener.ToggleResource();
      double thirdX = decisionListener.ToggleResource();
      double thirdY = decisionListener.ToggleResource();
      double fourthX = decisionListener.ToggleResource();

      visual.QuoteView(tempX, tempY, firstX, firstY, secondX, PaneScopeAspectDesigner.ReduceAspect(82236));
      visual.QuoteView(secondY, PaneScopeAspectDesigner.ReduceAspect(82244), thirdX, thirdY, fourthX, -(tempY + firstY + thirdY));

      decisionListener.ReplaceConnection();
    }

    void NavigateDevice(int mainSolution, PackageAttribute decisionListener, ref int currentNode, AssistantSettings visual)
    {
      byte[] member, accessor;
      double trafficModel, urgentSensor;
      // The out arguments are bound in the opposite order to SearchConnection's parameter names.
      // The program fetched for firstReference arrives here in member, and the one for
      // secondReference arrives in accessor, so the secondReference program runs first.
      SearchConnection(decisionListener, out member, out accessor, out trafficModel, out urgentSensor);

      // A null member yields a table constant; otherwise accessor must also be non-null before
      // either program runs.
      if ((member == null ? PaneScopeAspectDesigner.HideSolution(82260) : (accessor != null ? 1 : 0)) != 0)
      {
        Publish(accessor, mainSolution, decisionListener, ref currentNode, visual);

        // Between the two runs the pair of parameters goes to SortActivator, and currentNode is
        // reset so the second program's skip lengths do not include pairs counted by the first.
        visual.SortActivator(trafficModel, urgentSensor);

        currentNode = PaneScopeAspectDesigner.HideSolution(82264);

        Publish(member, mainSolution, decisionListener, ref currentNode, visual);
      }
    }

    /// <summary>
    /// Reads the operands of the two-program operator and fetches both programs. Every output keeps
    /// its initial null or constant value when the count test fails, which makes the caller skip
    /// both runs.
    /// </summary>
    void SearchConnection(PackageAttribute decisionListener, out byte[] accessor, out byte[] member, out double firstParameter, out double secondParameter)
    {
      int firstReference = PaneScopeAspectDesigner.HideSolution(82268);
      int secondReference = PaneScopeAspectDesigner.HideSolution(82272);

      accessor = member = null;
      firstParameter = secondParameter = PaneScopeAspectDesigner.ReduceAspect(82276);

      if ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(82284) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82288))
      {
        // Discards values until the count comparison changes, so only the trailing values are read
        // as parameters and references.
        while ((decisionListener.Publish < PaneScopeAspectDesigner.HideSolution(82292) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82296))
          decisionListener.ToggleResource();

        firstParameter = decisionListener.ToggleResource();
        secondParameter = decisionListener.ToggleResource();

        // secondReference is taken before firstReference, and the int casts truncate toward zero,
        // so 3.9 becomes 3.
        secondReference = (int)decisionListener.ToggleResource();
        firstReference = (int)decisionListener.ToggleResource();

        // Each reference is mapped through DisableDrive before UpdateControl fetches it, and
        // either fetch may come back null.
        firstReference = this._data.DisableDrive(firstReference);
        accessor = this._data.UpdateControl(firstReference);

        secondReference = this._data.DisableDrive(secondReference);
        member = this._data.UpdateControl(secondReference);
      }
    }

    /// <summary>
    /// Pops a program index and fetches the bytes through FormatDisk, keyed by mainSolution. The
    /// nested program runs on the same store and currentNode, so values it leaves behind are still
    /// there when this program continues.
    /// </summary>
    void FreeCommand(int mainSolution, PackageAttribute decisionListener, ref int currentNode, AssistantSettings visual)
    {
      int requestDsp = (int)decisionListener.Join();

      byte[] visibleIndex = this._data.FormatDisk(mainSolution, requestDsp, PaneScopeAspectDesigner.HideSolution(82300) != 0);

      if (visibleIndex != null)
        Publish(visibleIndex, mainSolution, decisionListener, ref currentNode, visual);
    }

    /// <summary>
    /// Like FreeCommand but fetches through DeployDockingPane, which takes no mainSolution;
    /// mainSolution is still passed on so deeper nesting keeps the same key.
    /// </summary>
    void AllocatePane(int mainSolution, PackageAttribute decisionListener, ref int currentNode, AssistantSettings visual)
    {
      int requestDsp = (int)decisionListener.Join();

      byte[] visibleIndex = this._data.DeployDockingPane(requestDsp, PaneScopeAspectDesigner.HideSolution(82304) != 0);

      if (visibleIndex != null)
        Publish(visibleIndex, mainSolution, decisionListener, ref currentNode, visual);
    }

    #endregion

    #region Memory handlers

    /// <summary>
    /// Pops two values and pushes one of two constants depending on their comparison with
    /// constants, so the count drops by one.
    /// </summary>
    void SortActivator(PackageAttribute decisionListener)
    {
      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      if ((secondParameter == PaneScopeAspectDesigner.ReduceAspect(82308) ? PaneScopeAspectDesigner.HideSolution(82328) : ((firstParameter == PaneScopeAspectDesigner.ReduceAspect(82316) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82324) ? 1 : 0)) != 0)
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82332));
      }
      else
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82340));
      }
    }

    /// <summary>
    /// Same shape as SortActivator, with the test on the second value inverted.
    /// </summary>
    void ChangeNetwork(PackageAttribute decisionListener)
    {
      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      if ((secondParameter != PaneScopeAspectDesigner.ReduceAspect(82348) ? PaneScopeAspectDesigner.HideSolution(82368) : ((firstParameter == PaneScopeAspectDesigner.ReduceAspect(82356) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82364) ? 1 : 0)) != 0)
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82372));
      }
      else
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82380));
      }
    }

    /// <summary>
    /// Pops one value and pushes one of two constants depending on whether it equals a constant.
    /// </summary>
    void DisconnectXmlFile(PackageAttribute decisionListener)
    {
      double firstParameter = decisionListener.Join();

      if ((firstParameter == PaneScopeAspectDesigner.ReduceAspect(82388) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82396))
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82400));
      }
      else
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82408));
      }
    }

    void InsertProject(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      #endregion

      // Exact double equality: 0.1 + 0.2 and 0.3 compare unequal here.
      if (secondParameter == firstParameter)
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82416));
      }
      else
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82424));
      }
    }

    /// <summary>
    /// Pops four values, compares the second with the first, and pushes either the fourth or the
    /// third; the table constant sets which outcome selects which.
    /// </summary>
    void FindBuilder(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();
      double thirdParameter = decisionListener.Join();
      double fourthParameter = decisionListener.Join();

      #endregion

      if ((!(secondParameter <= firstParameter) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82432))
      {
        decisionListener.ReduceAspect(fourthParameter);
      }
      else
      {
        decisionListener.ReduceAspect(thirdParameter);
      }
    }

    void PublishServer(PackageAttribute decisionListener)
    {
      int gammaRegister;
      double firstParameter;

      // The first value taken is the slot index, truncated toward zero, so 2.7 addresses slot 2;
      // the second is the value to store.
      gammaRegister = (int)decisionListener.Join();
      firstParameter = decisionListener.Join();

      #region If gammaRegister is outside the registred range do not store the loaded parameter

      // An index below the lower constant yields a constant outcome; otherwise it must be below
      // _heap.Length. A store that fails the check is dropped, but both values have already been
      // popped.
      if ((gammaRegister < PaneScopeAspectDesigner.HideSolution(82436) ? PaneScopeAspectDesigner.HideSolution(82440) : (gammaRegister < this._heap.Length ? 1 : 0)) == 0)
        return;

      #endregion

      _heap[gammaRegister] = firstParameter;
    }

    void GenerateResource(PackageAttribute decisionListener)
    {
      int gammaRegister;

      #region Import the parameter 

      gammaRegister = (int)decisionListener.Join();

      #endregion

      #region If gammaRegister is outside the registred range do not load a value

      // A failed bounds check pushes nothing, so the count ends one lower than after an in-range
      // load, and later handlers that test the count see the difference.
      if ((gammaRegister < PaneScopeAspectDesigner.HideSolution(82444) ? PaneScopeAspectDesigner.HideSolution(82448) : (gammaRegister < this._heap.Length ? 1 : 0)) == 0)
        return;

      #endregion

      decisionListener.ReduceAspect(_heap[gammaRegister]);
    }

    void SearchAction(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();

      #endregion

      // Pops one value and pushes its absolute value, so the count is unchanged.
      decisionListener.ReduceAspect(Math.Abs(firstParameter));
    }

    void QuoteView(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      #endregion

      // Pops two values and pushes their sum, so the count drops by one.
      decisionListener.ReduceAspect(secondParameter + firstParameter);
    }

    void DisposeActivator(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      #endregion

      // The result is the second value taken minus the first: taking 3 and then 10 pushes 7.
      decisionListener.ReduceAspect(secondParameter - firstParameter);
    }

    void SortDisk(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      #endregion

      // The first value taken is the divisor; when it equals a table constant, a constant is
      // pushed instead of a quotient. Taking 4 and then 10 pushes 2.5.
      if (firstParameter == PaneScopeAspectDesigner.ReduceAspect(82452))
      {
        decisionListener.ReduceAspect(PaneScopeAspectDesigner.ReduceAspect(82460));
      }
      else
      {
        decisionListener.ReduceAspect(secondParameter / firstParameter);
      }
    }

    void NavigateIcon(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();

      #endregion

      // Pops one value and pushes its negation, so the count is unchanged.
      decisionListener.ReduceAspect(-firstParameter);
    }

    void CheckTeltanex(PackageAttribute decisionListener)
    {
      // A new Random is built on each call, and NextDouble returns a value in [0, 1).
      Random floatGenerator = new Random();

      // The float cast can round values just below 1 up to 1, and the result is widened back to
      // double after rounding.
      double randomFloat = (float)floatGenerator.NextDouble();

      // A random value equal to a table constant is replaced by another constant before it is
      // pushed.
      if (randomFloat == PaneScopeAspectDesigner.ReduceAspect(82468))
      {
        randomFloat = PaneScopeAspectDesigner.ReduceAspect(82476);
      }

      decisionListener.ReduceAspect(randomFloat);
    }

    void EditStub(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      #endregion

      // Pops two values and pushes their product, so the count drops by one.
      decisionListener.ReduceAspect(secondParameter * firstParameter);
    }

    void ListConfig(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();

      #endregion

      // Values below a table constant are replaced by a constant before the square root is taken.
      if (firstParameter < PaneScopeAspectDesigner.ReduceAspect(82484))
      {
        firstParameter = PaneScopeAspectDesigner.ReduceAspect(82492);
      }

      // The root is narrowed to float before it is pushed, so 1.41421356... becomes 1.4142135.
      decisionListener.ReduceAspect((float)Math.Sqrt(firstParameter));
    }

    /// <summary>
    /// Pops one value and discards it, so the count drops by one.
    /// </summary>
    void UpdateIcon(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();

      #endregion
    }

    void JoinFile(PackageAttribute decisionListener)
    {
      #region Read values from stack

      double firstParameter = decisionListener.Join();
      double secondParameter = decisionListener.Join();

      #endregion

      // The two values are pushed back in the order Join took them out, which reverses their
      // relative order in the store.
      decisionListener.ReduceAspect(firstParameter);
      decisionListener.ReduceAspect(secondParameter);
    }

    void SaveActivator(PackageAttribute decisionListener)
    {
      #region Read values from stack

      // The index is truncated toward zero and counts back from the end of the store.
      int firstReference = (int)decisionListener.Join();

      #endregion

      // An index below the lower constant, or one that is not below the current count, is replaced
      // by a table constant before the read.
      if ((firstReference < PaneScopeAspectDesigner.HideSolution(82500) ? PaneScopeAspectDesigner.HideSolution(82508) : ((firstReference < decisionListener.Publish ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(82504) ? 1 : 0)) != 0)
        firstReference = PaneScopeAspectDesigner.HideSolution(82512);

      // Reads the element at count minus index minus an offset constant, so larger indices reach
      // further from the end; the element is pushed without being removed.
      decisionListener.ReduceAspect(decisionListener[decisionListener.Publish - firstReference - PaneScopeAspectDesigner.HideSolution(82516)]);
    }

    void HideTreeNode(PackageAttribute decisionListener)
    {
      #region Read values from stack

      // Two values are popped, and the first popped goes to FormatPackage as its second argument.
      int firstReference = (int)decisionListener.Join();
      int secondReference = (int)decisionListener.Join();

      #endregion

      // FormatPackage runs only when secondReference exceeds a constant; otherwise both popped
      // values are simply dropped.
      if (secondReference > PaneScopeAspectDesigner.HideSolution(82520))
      {
        decisionListener.FormatPackage(secondReference, firstReference);
      }
    }

    void DeployRegistry(PackageAttribute decisionListener)
    {
      // Pushes the value returned by SplitBookmark, so the count grows by one.
      decisionListener.ReduceAspect(decisionListener.SplitBookmark());
    }

    #endregion

    #region Variables

    byte[] _stack;
    /// <summary>
    /// Slots are addressed by popped values truncated to int; nothing resets them between
    /// OrderPackage calls on the same instance.
    /// </summary>
    double[] _heap; //Heap for storing user-data

    NodeContext _data;
    #endregion
  }
}
