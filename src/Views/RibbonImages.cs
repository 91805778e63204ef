using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PlaceKit.Views
{
    /// <summary>
    /// Ribbon glyphs, one square per RibbonIcon, sliced from an embedded strip.
    /// There is one strip per size and theme: light and dark.
    /// </summary>
    internal static class RibbonImages
    {
        /// <summary>
        /// The square sizes that are shipped as strips.
        /// </summary>
        internal static readonly int[] Sizes = { 32, 40, 48, 56, 64, 80, 96 };

        /// <summary>Loads the glyphs from the strip that suits the given scale.</summary>
        public static System.Collections.Generic.IReadOnlyDictionary<RibbonIcon, Bitmap> Load(double scale, bool darkTheme)
        {
            // Maps the scale to a shipped strip size first, so the other overload never sees a
            // size without a strip.
            return Load(SizeFor(scale), darkTheme);
        }

        /// <summary>
        /// One Bitmap per glyph. The caller owns the dictionary and must dispose the bitmaps.
        /// </summary>
        /// <exception cref="FileNotFoundException">The strip for <paramref name="size"/> is not shipped.</exception>
        internal static System.Collections.Generic.IReadOnlyDictionary<RibbonIcon, Bitmap> Load(int size, bool darkTheme)
        {
            string name = string.Format("PlaceKit.Resources.RibbonIcons.{0}{1}.png", darkTheme ? "Dark" : "Light", size);
            using (Stream stream = typeof(RibbonImages).Assembly.GetManifestResourceStream(name) ?? throw new FileNotFoundException("Ribbon images not found.", name))
            using (Bitmap strip = new Bitmap(stream))
            {
                // Glyph N is the square starting at x = N * size. RibbonIcon values must therefore
                // run 0, 1, 2… in strip order. With size 40, icon 3 is cut from x = 120.
                return System.Enum.GetValues(typeof(RibbonIcon)).Cast<RibbonIcon>()
                    .ToDictionary(icon => icon, icon => strip.Clone(new Rectangle((int)icon * size, 0, size, size), PixelFormat.Format32bppArgb));
            }
        }

        /// <summary>The smallest shipped strip that is at least as large as what the ribbon will draw at this scale.</summary>
        internal static int SizeFor(double scale)
        {
            // Example: scale 1.1 gives 35.2, which rounds to 35 and picks the 40 strip. Scale 1.25
            // gives exactly 40.
            int wanted = (int)System.Math.Round(32d * scale);
            // Above the largest size (scale 4 wants 128), fall back to 96 rather than failing.
            return Sizes.Where(size => size >= wanted).DefaultIfEmpty(Sizes.Last()).First();
        }
    }
}
