/*
 * Marks glyphs in a buffer with feature masks. HidePackage calls OrderDeployment, then walks the
 * buffer in segments whose ends come from ViewDatabase and passes each one to HideControl. It then
 * applies the cluster mask and the position masks, using the same segment walk. AssignSyllable
 * packs a serial and a category into each glyph's FindNode byte, and ApplyPositionMasks reads the
 * low four bits of that byte back.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal partial class StreamService : AddinInfo
    {
        public bool HidePackage(EmulatorDictionary plan, OtfFont font, TeltanexEventArgs buffer)
        {
            OrderDeployment(buffer);
            int count = buffer.DisposeDirectory;
            int start = 0;
            // An empty buffer gets end 0, so the loop never runs.
            int end = count == 0 ? 0 : buffer.ViewDatabase(0);
            while (start < count)
            {
                buffer.HideControl(start, end);
                start = end;
                end = buffer.ViewDatabase(start);
            }

            ApplyClusterMask(plan, buffer);
            ApplyPositionMasks(plan, buffer);
            return false;
        }

        private int AssignSyllable(DriveLoader[] glyphs, QueueFactory first,
            QueueFactory last, int serial, int category)
        {
            var i = first.UncheckDevice.HidePackage;
            while (i < last.UncheckDevice.HidePackage)
            {
                // The serial goes in the high four bits and the category in the low four, so
                // serial 2 with category 5 gives 0x25.
                glyphs[i].FindNode = (byte) ((serial << 4) | category);
                i++;
            }

            serial++;
            // The serial wraps from 15 to 1, never 0, so it always fits in four bits.
            if (serial == 16)
                serial = 1;
            return serial;
        }


        private void ApplyClusterMask(EmulatorDictionary plan, TeltanexEventArgs buffer)
        {
            var mask = ((DriveSettings) plan.CleanSymbol).generatorToken;
            if (mask == 0)
                return;

            var glyphs = buffer.DisableTemplate;
            var count = buffer.DisposeDirectory;
            int start = 0;
            int end = count == 0 ? 0 : buffer.ViewDatabase(0);
            while (start < count)
            {
                // When the first glyph's DisableTemplate is 18, only that glyph gets the mask.
                // Otherwise up to three glyphs do, so a five-glyph segment marks start through
                // start+2.
                var length = glyphs[start].DisableTemplate == 18 ? 1 : Math.Min(3, end - start);

                for (var j = start; j < start + length; j++)
                    glyphs[j].PublishAction |= mask;
                
                start = end;
                end = buffer.ViewDatabase(start);
            }
        }

        private void ApplyPositionMasks(EmulatorDictionary plan, TeltanexEventArgs buffer)
        {
            if (((DriveSettings) plan.CleanSymbol).userDataSet != null)
                return;

            var masks = new int[4];
            var allMasks = 0;
            for (var i = 0; i < 4; i++)
            {
                masks[i] = plan.BuildPackage.ReplaceSelection((DeviceSettings) (int) FormScope.parentWindow[i]);
                // A lookup equal to DisposeEmulator counts as no mask.
                if (masks[i] == plan.BuildPackage.DisposeEmulator)
                    masks[i] = 0;
                allMasks |= masks[i];
            }

            if (allMasks == 0)
                return;

            // clearMask removes all four position masks, so each write below replaces the old one.
            var clearMask = ~allMasks;
            var previousStart = 0;
            var state = 4;
            var glyphs = buffer.DisableTemplate;
            var count = buffer.DisposeDirectory;
            int start = 0;
            int end = count == 0 ? 0 : buffer.ViewDatabase(0);
            while (start < count)
            {
                int category;
                category = glyphs[start].FindNode & 15;
                switch (category)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 7:
                    {
                        // Traced from state 4, joinable segments A, B and C end with masks[1],
                        // masks[2] and masks[3]. A lone segment keeps masks[0].
                        var joined = state == 3 || state == 0;
                        if (joined)
                        {
                            state = state == 3 ? 2 : 1;
                            for (var j = previousStart; j < start; j++)
                                glyphs[j].PublishAction = glyphs[j].PublishAction & clearMask | masks[state];
                        }

                        state = joined ? 3 : 0;
                        for (var k = start; k < end; k++)
                            glyphs[k].PublishAction = (glyphs[k].PublishAction & clearMask) | masks[state];
                        break;
                    }
                    // Categories 6 and 8 end a run. Categories not listed leave the state
                    // unchanged and their glyphs unmarked.
                    case 6:
                    case 8:
                        state = 4;
                        break;
                }

                previousStart = start;
                start = end;
                end = buffer.ViewDatabase(start);
            }
        }
    }
}
