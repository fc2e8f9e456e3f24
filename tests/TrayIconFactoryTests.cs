/*
 * Compares tray icons pixel by pixel through a text form. Checks that each speed and flag gives a
 * distinct image and that a colour change redraws them.
 */
using System.Drawing;
using System.Linq;
using System.Text;

using MSMTray.IconFactory;
using Xunit;

namespace MSMTray.Tests
{
    public class TrayIconFactoryTests
    {
        private static string pixels(Icon icon)
        {
            StringBuilder sb = new StringBuilder();
            using (Bitmap bm = icon.ToBitmap())
            {
                for (int y = 0; y < bm.Height; y++)
                {
                    for (int x = 0; x < bm.Width; x++)
                    {
                        // Fully transparent pixels are written as 0 whatever their colour
                        // channels, so hidden colour values cannot make two images differ.
                        sb.Append(bm.GetPixel(x, y).A == 0 ? 0 : bm.GetPixel(x, y).ToArgb()).Append(',');
                    }
                }
            }
            return sb.ToString();
        }

        [Fact]
        public void eachSpeedHasADistinctAutoAndManualIconAndOtherSpeedsABlankOne()
        {
            TrayIconFactory factory = new TrayIconFactory();

            string[] icons = Enumerable.Range(1, 20)
                .SelectMany(speed => new[] { pixels(factory.getTraySpeedIcon(speed, true)), pixels(factory.getTraySpeedIcon(speed, false)) })
                .ToArray();

            // Speeds 1 to 20 with both flag values give 40 images, all different; speeds 0 and 21
            // give the same fully transparent image.
            Assert.Equal(40, icons.Distinct().Count());
            Assert.Equal(pixels(factory.getTraySpeedIcon(0, true)), pixels(factory.getTraySpeedIcon(21, false)));
            Assert.All(pixels(factory.getTraySpeedIcon(0, true)).TrimEnd(',').Split(','), p => Assert.Equal("0", p));
        }

        [Fact]
        public void changeColorDrawsNewIcons()
        {
            TrayIconFactory factory = new TrayIconFactory();
            string before = pixels(factory.getTraySpeedIcon(5, true));

            factory.changeColor(Color.Blue, Color.Green);

            Assert.NotEqual(before, pixels(factory.getTraySpeedIcon(5, true)));
            // This is a substring check: the first colour passed to changeColor shows up in the
            // speed 5 icon drawn with the flag true.
            Assert.Contains(Color.Blue.ToArgb().ToString(), pixels(factory.getTraySpeedIcon(5, true)));
        }
    }
}
