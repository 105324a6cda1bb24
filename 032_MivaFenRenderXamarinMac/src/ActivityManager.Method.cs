/*
 * Builds CommandInvoker maps in three ways: an identity map over all two-byte codes, a map parsed
 * from a stream's tokens, and predefined maps chosen by name. SortActivator walks the tokens with
 * MenuHelper and tracks the current section by matching keyword lines. It feeds codespace ranges
 * into RemoveActivity and single or range mappings into RebuildDatabase, then finishes with
 * ExtractAssistant so lookups can binary-search. Small helpers turn token bytes into numbers.
 */
using System;
using System.IO;
using System.Text;
using pdf = MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
   internal partial class CommandInvoker
   {
      /// <summary>
      /// Creates a map in which every code 0x0000..0xffff maps to itself, with one codespace range
      /// whose byte count is versionToken. The name joins two indexed strings from
      /// BuilderSettings.HideMenu, the second chosen by activeContainer, which is also stored in
      /// UnregisterOptions.
      /// </summary>
      internal static CommandInvoker ShowReference(bool activeContainer, int versionToken)
      {
         CommandInvoker linkHolder = new CommandInvoker();

         linkHolder.BatchBuildOutline = BuilderSettings.HideMenu(144) + (activeContainer ? BuilderSettings.HideMenu(166) : BuilderSettings.HideMenu(163));
         linkHolder.UnregisterOptions = activeContainer;

         linkHolder.RemoveActivity.Add(new DriveQueue((ushort)versionToken, 0, 0xffff));

         // RebuildDatabase splits the full range into chunks of at most 0x3fff codes, and
         // ExtractAssistant then sorts them for the binary search.
         linkHolder.CloneRegistry(0x0000, 0xffff, 0x0000);

         linkHolder.ExtractAssistant();

         return linkHolder;
      }

      internal static CommandInvoker SortActivator(pdf.Core.Cos.PdfCosStream stream)
      {
         CommandInvoker cmp = new CommandInvoker();

         cmp.UnregisterOptions = true;

         byte[] line = new byte[16384];

         bool inBranch = false;
         bool inLeafSpace = false;
         bool inCloneSpace = false;

         pdf.Core.PdfBlockStream cmsStream = stream.DecodedStream as pdf.Core.PdfBlockStream;

         bool breakCyclem = false;

         int lineLength = 0;
         int items = 0;

         // Holds value and length pairs for the current entry: two pairs for codespace and
         // single-code entries, three for range entries. Only the first six slots are ever used.
         ushort[] preload = new ushort[128]; // temp storage

         MenuHelper tokenizer = new MenuHelper(cmsStream);

         XmlFileType wordID = XmlFileType.timerInstance;

         while (!breakCyclem)
         {
            lineLength = tokenizer.CloseDockingPane(line, out wordID);

            // A negative length or the end-of-input token type ends parsing; whatever was
            // collected so far is still compacted and returned.
            if (lineLength < 0 || (wordID == XmlFileType.timerInstance))
            {
               breakCyclem = true;
               break;
            }

            string lineString = Encoding.UTF8.GetString(line, 0, lineLength).Trim();

            // Keyword lines compared with BuilderSettings.HideMenu strings open and close three
            // sections. Opening a section resets items, so a partial entry from before is dropped.
            if (lineString == BuilderSettings.HideMenu(169))
            {
               inCloneSpace = true;
               items = 0;
            }
            else if (lineString == BuilderSettings.HideMenu(208))
            {
               inCloneSpace = false;
            }
            else if (lineString == BuilderSettings.HideMenu(243))
            {
               inBranch = true;
               items = 0;
            }
            else if (lineString == BuilderSettings.HideMenu(268))
            {
               inLeafSpace = true;
               items = 0;
            }
            else if (lineString == BuilderSettings.HideMenu(295))
            {
               inBranch = false;
            }
            else if (lineString == BuilderSettings.HideMenu(316))
            {
               inLeafSpace = false;
            }
            else if (inCloneSpace)
            {
               // Codespace section: each token stores its value and byte length, and every second
               // token completes a range whose byte count comes from the low token's length.
               preload[items++] = UncheckControl(line, lineLength);
               preload[items++] = (ushort)lineLength;

               if (items == 4)
               {
                  cmp.RemoveActivity.Add(new DriveQueue(preload[1], preload[0], preload[2]));
                  items = 0;
               }
            }
            else if (inBranch || inLeafSpace)
            {
               // Tokens of type wrapperHandle carry raw code bytes; all others are read as decimal
               // digits.
               if (wordID == XmlFileType.wrapperHandle)
                  preload[items++] = UncheckControl(line, lineLength);
               else
                  preload[items++] = (ushort)IncreaseBitmap(line, lineLength);

               preload[items++] = (ushort)lineLength;

               // In the single-code section, two tokens give the source code and its encoding. In
               // the range section items goes on to 6, giving first code, last code and starting
               // encoding.
               if (items == 4)
               {
                  if (inBranch)
                  {
                     cmp.RebuildDatabase(preload[0], preload[0], Pane.activeContainer, preload[2]);

                     items = 0;
                  }
                  else if (!inLeafSpace)
                     items = 0;
               }

               if (items == 6)
               {
                  if (inLeafSpace)
                  {
                     cmp.RebuildDatabase(preload[0], preload[2], Pane.versionToken, preload[4]);
                  }

                  items = 0;
               }
            }
         } // while

         cmp.ExtractAssistant();

         return cmp;
      }

      /// <summary>
      /// Reads one whitespace-separated token from stream into line. Leading spaces, tabs, CR and
      /// LF are skipped, and reading stops at the end of the stream, a full buffer, or the first
      /// whitespace after the token, which is consumed. Returns the token length, or 0 when only
      /// whitespace remained.
      /// </summary>
      private static int UpdateStore(Stream stream, byte[] line)
      {
         int cnt = 0;
         int b = 0;
         bool nonSpace = false;

         while (cnt < line.Length)
         {
            b = stream.ReadByte();

            if (b == -1)
               break;

            if (b == 32 || b == 10 || b == 13 || b == 9)
            {
               if (nonSpace)
                  break;

               continue;
            }

            line[cnt++] = (byte)b;

            nonSpace = true;
         }

         return cnt;
      }

      /// <summary>
      /// Reads the first one or two bytes as a big-endian code, with startIndex acting as the byte
      /// count: bytes 0x12 0x34 with count 2 give 0x1234. Any other count returns 0.
      /// </summary>
      private static ushort UncheckControl(byte[] value, int startIndex)
      {
         ushort result = 0;

         if (startIndex == 1)
         {
            result = value[0];
         }
         else if (startIndex == 2)
         {
            result = (ushort)((256 * value[0]) + value[1]);
         }

         return result;
      }

      /// <summary>
      /// Parses startIndex ASCII digits as a decimal number, working from the last digit backwards:
      /// "205" gives 5 + 0*10 + 2*100 = 205. Non-digit bytes are not rejected and simply add their
      /// offset from '0'.
      /// </summary>
      private static int IncreaseBitmap(byte[] v, int startIndex)
      {
         int result = 0;
         int pos = 1;

         for (int i = startIndex - 1; i >= 0; i--)
         {
            result += (v[i] - 0x30) * pos;
            pos *= 10;
         }

         return result;
      }

      /// <summary>
      /// Returns a predefined map by name. The hash from PluginAttribute.FindTemplate picks a case,
      /// and the full string comparison then confirms the name, so another string with the same
      /// hash falls through to the exception. Several names lead to the same builder.
      /// </summary>
      internal static CommandInvoker GenerateTeltanex(string v)
      {
         switch (PluginAttribute.FindTemplate(v))
         {
            case 4263314825u:
               if (v == BuilderSettings.HideMenu(339))
                  return RebuildActivity();
               break;

            case 1582044006u:
               if (v == BuilderSettings.HideMenu(372))
                  return SaveActivator();
               break;

            case 2486247263u:
               if (v == BuilderSettings.HideMenu(403))
                  return ProcessControl();
               break;

            case 2853211756u:
               if (v == BuilderSettings.HideMenu(440))
                  return ProcessControl();
               break;

            case 2044433993u:
               if (v == BuilderSettings.HideMenu(477))
                  return RemoveCondition();
               break;

            case 670269791u:
               if (v == BuilderSettings.HideMenu(514))
                  return FreeGroup();
               break;

            case 727162453u:
               if (v == BuilderSettings.HideMenu(539))
                  return FindComponent();
               break;

            case 492275787u:
               if (v == BuilderSettings.HideMenu(564))
                  return FindComponent();
               break;

            case 1666120111u:
               if (v == BuilderSettings.HideMenu(589))
                  return ViewDeployment();
               break;

            case 4276642653u:
               if (v == BuilderSettings.HideMenu(616))
                  return AddDisk();
               break;

            case 2578414776u:
               if (v == BuilderSettings.HideMenu(645))
                  return IncreaseNetwork();
               break;

            case 3515917100u:
               if (v == BuilderSettings.HideMenu(676))
                  return ToggleNetwork();
               break;

            case 3885024718u:
               if (v == BuilderSettings.HideMenu(703))
                  return ShowControl();
               break;

            case 665989503u:
               if (v == BuilderSettings.HideMenu(730))
                  return ConnectDevice();
               break;

            case 2616882323u:
               if (v == BuilderSettings.HideMenu(759))
                  return AllocateSelection();
               break;

            case 2331790659u:
               if (v == BuilderSettings.HideMenu(780))
                  return AllocateSelection();
               break;

            case 858053874u:
               if (v == BuilderSettings.HideMenu(803))
                  return AttachPlugin();
               break;

            case 1160051016u:
               if (v == BuilderSettings.HideMenu(820))
                  return AttachPlugin();
               break;

            case 119755987u:
               if (v == BuilderSettings.HideMenu(837))
                  return CopySelection();
               break;

            case 623084557u:
               if (v == BuilderSettings.HideMenu(858))
                  return JoinAssembly();
               break;

            case 3000590789u:
               if (v == BuilderSettings.HideMenu(879))
                  return ProcessSymbol();
               break;

            case 3302587931u:
               if (v == BuilderSettings.HideMenu(908))
                  return DisposeClient();
               break;

            case 812699211u:
               if (v == BuilderSettings.HideMenu(937))
                  return FreeSelection();
               break;

            case 447284496u:
               if (v == BuilderSettings.HideMenu(972))
                  return ProcessSymbol();
               break;

            case 1841403943u:
               if (v == BuilderSettings.HideMenu(1003))
                  return DeployProject();
               break;

            case 1142403802u:
               if (v == BuilderSettings.HideMenu(1028))
                  return UpdateAssembly();
               break;

            case 927157739u:
               if (v == BuilderSettings.HideMenu(1049))
                  return ChangeActivity();
               break;

            case 100171260u:
               if (v == BuilderSettings.HideMenu(1074))
                  return RegisterConfig();
               break;

            case 3667469633u:
               if (v == BuilderSettings.HideMenu(1103))
                  return UnregisterSelection();
               break;
         }

         // Any name without a matching case, or one that fails the string check, raises
         // NotSupportedException with v in the message.
         throw new NotSupportedException(BuilderSettings.HideMenu(1130) + v + BuilderSettings.HideMenu(1149));
      }
   }
}
