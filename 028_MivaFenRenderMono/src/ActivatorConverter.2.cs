/*
 * Builds one preconfigured ActivatorConverter. It sets two scalar fields, seeds PublishMenuItem
 * with a zeroed ControlContext, expands a constant table into SelectionEditor entries on
 * AllocateTextFile, and appends a fixed list to OrderConnection. Each call returns a new instance.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
internal partial class ActivatorConverter
{
private static ActivatorConverter DisposeDevice()
{
  ActivatorConverter result = new ActivatorConverter();
  result.DeployIcon = TreeNodeList.DisposeToolbox(0xAE0B);
  result.ResolveAddin = true;
  result.PublishMenuItem.Add(new ControlContext(0, 0, 0));
  // Each row holds three values, and the middle column packs two fields that the loop below splits
  // apart.
  UInt16[,] mapKeys = new UInt16[,]
              {
                {       0x2014,     0,   0x256 },
                {       0x2026,     0,   0x257 },
                {       0x2225,     0,   0x1E1C },
                {       0x3001,     6,      0x000 },
                {       0x3008,    29,   0x248 },
                {       0x3010,     5,   0x252 },
                {       0x3013,     0,   0x1E1A },
                {       0x3014,     5,    0x246 },
                {       0x3016,     5,   0x250 },
                {       0xFF01,     0,    0x242 },
                {       0xFF08,     5,   0x244 },
                {       0xFF0C,     0,    0x23D },
                {       0xFF0E,     0,   0x1E1B },
                {       0xFF1A,     5,   0x240 },
                {       0xFF1D,     0,   0x1E1C },
                {       0xFF1F,     0,    0x243 },
                {       0xFF3B,     0,   0x1E1D },
                {       0xFF3D,     0,   0x1E1E },
                {       0xFF3F,     0,    0x258 },
                {       0xFF5B,     0,   0x254 },
                {       0xFF5D,     6,      0x002 },
                {       0xFFE3,     0,   0x1E1F },
                };
  // Rows are added in table order, so AllocateTextFile receives the entries in the order listed.
  for (Int32 index = 0, length =  mapKeys.GetLength(0); index < length; index++)
  {
     // The middle value is split into its upper bits and its low two bits; for example, 29 gives
     // 29 >> 2 = 7 and 29 & 3 = 1, while 6 gives 1 and 2. The low part is cast to
     // ConnectionEventArgs.
     result.AllocateTextFile.Add(
            new SelectionEditor(mapKeys[index, 0], (UInt16)((mapKeys[index, 1] >> 2) & 0xFFFF),
            (ConnectionEventArgs)(mapKeys[index, 1] & 0x3), mapKeys[index, 2]));

  }
  UInt16[] removeChars = new UInt16[]
               {
                0x23F,
                0x23E,
                0x255,
                0x1E18,
                };
  // AddRange appends these four values after any items OrderConnection already holds, keeping
  // their listed order.
  result.OrderConnection.AddRange(removeChars);
  return result;
}
}
}
