/*
 * Yields every text-bearing story range of a document lazily, for code that must reach text
 * outside the main body too.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace PlaceKit.Tools
{
    internal static class WordStories
    {
        /// <summary>
        /// Every story that can hold editable text - the main body, text frames, headers, footers, footnotes
        /// and endnotes.
        /// </summary>
        private static readonly HashSet<WdStoryType> TextStories = new HashSet<WdStoryType>
        {
            WdStoryType.wdMainTextStory,
            WdStoryType.wdFootnotesStory,
            WdStoryType.wdEndnotesStory,
            WdStoryType.wdTextFrameStory,
            WdStoryType.wdPrimaryHeaderStory,
            WdStoryType.wdEvenPagesHeaderStory,
            WdStoryType.wdFirstPageHeaderStory,
            WdStoryType.wdPrimaryFooterStory,
            WdStoryType.wdEvenPagesFooterStory,
            WdStoryType.wdFirstPageFooterStory,
        };

        public static IEnumerable<Range> GetTextStories(Document document)
        {
            // StoryRanges holds only the first range of each story type; the remaining headers,
            // footers and text frames are reached through the NextStoryRange chain below, which
            // ends with null.
            foreach (Range storyRange in document.StoryRanges)
            {
                // The type filter is checked only on the first range; the chained ranges share its
                // story type.
                if (!TextStories.Contains(storyRange.StoryType))
                {
                    continue;
                }

                var current = storyRange;
                while (current is not null)
                {
                    yield return current;
                    current = current.NextStoryRange;
                }
            }
        }
    }
}
