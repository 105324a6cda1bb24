/*
 * Builds two preconfigured PaneEditor instances from inline tables of UInt16 values. Each factory
 * creates a fresh editor, sets RegisterSymbol from ReferenceConverter.ShowStub and turns on
 * SearchGroup, and adds one NetworkLoader with all-zero arguments to HideCommand. It then turns
 * each row of a three-column table into a MemoryDesigner appended to SplitAddin, and finally
 * appends a flat list of values to ShowIcon. The two methods differ only in the ShowStub argument
 * and in their table and list contents.
 */
namespace MivaFen.Wpf {
  using System;

  internal partial class PaneEditor {
    private static PaneEditor ExitDevice() {
      var t = new PaneEditor();
      t.RegisterSymbol = ReferenceConverter.ShowStub(607894);
      t.SearchGroup = true;
      t.HideCommand.Add(new NetworkLoader(0, 0, 0));
      // Each row is { first value, packed value, last value }. The first column rises from row to
      // row, and rows are appended to SplitAddin in this listed order.
      var parameterDataGroups = new UInt16[,] { { 176, 0, 0x204d }, { 8208, 0, 0x1ed5 },
        { 8213, 6, 0 }, { 8216, 5, 0x2059 }, { 8220, 5, 0x2057 }, { 8229, 6, 2 }, { 8242, 6, 4 },
        { 8592, 14, 6 }, { 8597, 0, 0x2fb6 }, { 8644, 10, 10 }, { 8678, 14, 0xd }, { 8741, 0, 0x1ed7 },
        { 8764, 0, 0x1ed6 }, { 8943, 0, 0x1ed9 }, { 9472, 5, 0x1d39 }, { 9474, 5, 0x1d37 }, { 9476, 5, 0x1d3d }, { 9478, 5, 0x1d3b }, { 9480, 5, 0x1d41 }, { 9482, 5, 0x1d3f }, { 9484, 90, 0x11 }, { 9507, 5, 0x1d6a }, { 9509, 30, 40 },
        { 9517, 9, 0x1d5d }, { 9520, 0, 0x1d5c }, { 9521, 9, 0x1d60 }, { 9524, 0, 0x1d53 },
        { 9525, 9, 0x1d55 }, { 9528, 0, 0x1d54 }, { 9529, 9, 0x1d58 }, { 9533, 9, 0x1d77 },
        { 9536, 34, 0x30 }, { 9545, 5, 0x1d7e }, { 9756, 14, 0x39 }, { 9986, 0, 0x2f92 },
        { 10145, 0, 0x2011 }, { 12289, 5, 0x1ecf }, { 12296, 37, 0x1ee3 }, { 12307, 0, 0x204e },
        { 12308, 5, 0x1edd }, { 12316, 6, 0x3d }, { 12319, 0, 0x1f15 }, { 12353, 0, 0x1eee },
        { 12355, 0, 0x1eef }, { 12357, 0, 0x1ef0 }, { 12359, 0, 0x1ef1 }, { 12361, 0, 0x1ef2 },
        { 12387, 0, 0x1ef3 }, { 12419, 0, 0x1ef4 }, { 12421, 0, 0x1ef5 }, { 12423, 0, 0x1ef6 },
        { 12430, 0, 0x1ef7 }, { 12443, 6, 0x3f }, { 12449, 0, 0x1ef8 }, { 12451, 0, 0x1ef9 },
        { 12453, 0, 0x1efa }, { 12455, 0, 0x1efb }, { 12457, 0, 0x1efc }, { 12483, 0, 0x1efd },
        { 12515, 0, 0x1efe }, { 12517, 0, 0x1eff }, { 12519, 0, 0x1f00 }, { 12526, 0, 0x1f01 },
        { 12533, 5, 0x1f02 }, { 12540, 0, 0x1ed3 }, { 13056, 0, 0x209e }, { 13057, 5, 0x2eb6 },
        { 13059, 42, 0x41 }, { 13070, 21, 0x2ec5 }, { 13076, 22, 0x4c }, { 13082, 13, 0x2ed0 },
        { 13086, 0, 0x20a1 }, { 13087, 9, 0x2ed4 }, { 13090, 22, 0x52 }, { 13096, 5, 0x2edc }, { 13098, 6, 0x58 },
        { 13101, 0, 0x2edf }, { 13102, 9, 0x2ee2 }, { 13105, 10, 0x5a }, { 13108, 5, 0x2ee8 }, { 13110, 30, 0x5d },
        { 13118, 9, 0x2ef4 }, { 13121, 6, 0x65 }, { 13123, 13, 0x2ef7 }, { 13127, 14, 0x67 }, { 13131, 5, 0x2efc },
        { 13133, 6, 0x6b }, { 13135, 5, 0x2efe }, { 13137, 14, 0x6d }, { 13141, 5, 0x2f07 }, { 13143, 0, 0x2098 },
        { 13183, 0, 0x2084 }, { 65288, 5, 0x1edb }, { 65292, 0, 0x204c }, { 65294, 0, 0x2052 }, { 65309, 0, 0x1eed },
        { 65339, 0, 0x1edf }, { 65341, 0, 0x1ee0 }, { 65343, 0, 0x1ed2 }, { 65371, 14, 0x71 }, { 65507, 0, 0x1ed1 }
      };
      // GetLength(0) returns the number of rows in the rectangular array, not its total element
      // count, so the loop visits each row exactly once.
      var length = parameterDataGroups.GetLength(0);
      UInt16 i;
      for (i = 0; i < length; i += 1) {
        // The middle column is split in two: the bits above the low two become the UInt16
        // argument, and the low two bits (0 to 3) become the PathHelper value. For the row { 9484,
        // 90, 0x11 }, 90 >> 2 = 22 and 90 & 3 = 2.
        t.SplitAddin.Add(new MemoryDesigner(parameterDataGroups[i, 0],
            (UInt16)((parameterDataGroups[i, 1] >> 2) & 0xffff), (PathHelper)(parameterDataGroups[i, 1] & 0x03), parameterDataGroups[i, 2]));
      }
      var d = new UInt16[] { 0x1ed4, 0x1ed7, 0x1eda, 0x1ed9, 0x2051, 0x205b, 0x2e2, 0x2e0, 0x2e3, 0x2e1, 0x2077,
        0x2076, 0x2078, 0x1f4c, 0x1f4e, 0x1f4b, 0x1f4d, 0x1d47, 0x1d49, 0x1d48, 0x1d4a, 0x1d4f, 0x1d51, 0x1d50,
        0x1d52, 0x1d43, 0x1d45, 0x1d44, 0x1d46, 0x1d4b, 0x1d4d, 0x1d4c, 0x1d4e, 0x1d63, 0x1d67, 0x1d65, 0x1d64,
        0x1d66, 0x1d69, 0x1d68, 0x1d6f, 0x1d6d, 0x1d6c, 0x1d6e, 0x1d71, 0x1d70, 0x1d72, 0x1d5b, 0x1d75, 0x1d74,
        0x1d76, 0x1d7b, 0x1d7d, 0x1d7a, 0x1d7c, 0x1d81, 0x1d80, 0x201d, 0x201b, 0x201e, 0x201c, 0x1ed6, 0x1f14,
        0x2050, 0x204f, 0x2092, 0x2eb8, 0x208d, 0x2eb9, 0x2ebd, 0x2ebb, 0x2ec0, 0x2ebe, 0x2ec2, 0x2ec4, 0x1f0e,
        0x1f05, 0x2094, 0x208a, 0x2ecc, 0x2093, 0x2ece, 0x2089, 0x209c, 0x2ed7, 0x2ed9, 0x1f0f, 0x1f09, 0x20a4,
        0x1f11, 0x20a6, 0x2ee5, 0x208e, 0x1f0b, 0x2eee, 0x2ef0, 0x2097, 0x2ef1, 0x209d, 0x2eea, 0x2ef2, 0x2ef3,
        0x209b, 0x20a5, 0x2efb, 0x1f04, 0x1f12, 0x1f07, 0x2091, 0x1f0c, 0x2f02, 0x2f06, 0x2f03, 0x1ee1, 0x1ed8,
        0x1ee2, 0x1ed6 };
      // ShowIcon is filled after SplitAddin, with the values appended in listed order; 0x1ed6
      // appears twice in the list.
      t.ShowIcon.AddRange(d);
      return t;
    }

    /// <summary>
    /// Uses the same construction steps as ExitDevice, but with a different ShowStub argument and a
    /// four-row table.
    /// </summary>
    private static PaneEditor PublishDomain() {
      var t = new PaneEditor();
      t.RegisterSymbol = ReferenceConverter.ShowStub(607921);
      t.SearchGroup = true;
      t.HideCommand.Add(new NetworkLoader(0, 0, 0));
      var parameterDataGroups = new UInt16[,] { { 32, 237, 0xe7 }, { 92, 0, 0x220f }, { 93, 133, 0x124 },
        { 165, 0, 0x123 }
      };
      var length = parameterDataGroups.GetLength(0);
      UInt16 i;
      for (i = 0; i < length; i += 1) {
        // For the row { 32, 237, 0xe7 }, 237 >> 2 = 59 and 237 & 3 = 1, so it yields
        // MemoryDesigner(32, 59, (PathHelper)1, 0xe7).
        t.SplitAddin.Add(new MemoryDesigner(parameterDataGroups[i, 0],
            (UInt16)((parameterDataGroups[i, 1] >> 2) & 0xffff), (PathHelper)(parameterDataGroups[i, 1] & 0x03), parameterDataGroups[i, 2]));
      }
      // Here ShowIcon receives a single zero entry.
      var d = new UInt16[] { 0 };
      t.ShowIcon.AddRange(d);
      return t;
    }
  }
}
