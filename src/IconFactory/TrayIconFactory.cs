/*
 * Builds and caches the tray icons that show the speed as a number: two sets of twenty icons for
 * the numbers 1 to 20, one in the automatic-mode colour and one in the manual-mode colour. Each
 * constructor loads defaults, overrides what it was given, then renders both sets; changeColor
 * renders them again and frees the native handles of the previous set. getTraySpeedIcon picks an
 * icon by speed and mode and falls back to a fresh transparent icon outside 1 to 20. Each number
 * is sized by growing the font until the text touches the bitmap's border and then stepping back
 * one point.
 */
namespace MSMTray.IconFactory
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    public class TrayIconFactory
    {

        private int iconsize;
        private Color iconColorAuto;
        private Color iconColorManual;
        private int pensize;
        private FontFamily fontfamily;
        private FontStyle fontstyle;

        /// <summary>
        /// Both arrays are null until the first render and are replaced as a pair; index i in
        /// either holds the number i + 1.
        /// </summary>
        private Icon[] traySpeedIconsAuto = null;
        private Icon[] traySpeedIconsManual = null;

        /// <summary>
        /// Used to free the HICONs created by Bitmap.GetHicon.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public TrayIconFactory()
        {
            setDefault();
            createTraySpeedIcons();
        }

        /// <summary>
        /// Every constructor calls setDefault before assigning its arguments, so any field it does
        /// not receive keeps its default when the icons are rendered.
        /// </summary>
        public TrayIconFactory(Color iconColorAuto, Color iconColorManual)
        {
            setDefault();
            this.iconColorAuto = iconColorAuto;
            this.iconColorManual = iconColorManual;
            createTraySpeedIcons();
        }

        /// <summary>
        /// iconsize is the bitmap side in pixels; the fallback icon in getTraySpeedIcon stays 16 by
        /// 16 whatever size is chosen.
        /// </summary>
        public TrayIconFactory(int iconsize, Color iconColorAuto,Color iconColorManual, int pensize,FontFamily fontfamily, FontStyle fontstyle)
        {
            setDefault();
            this.iconsize = iconsize;
            this.iconColorAuto = iconColorAuto;
            this.iconColorManual = iconColorManual;
            this.pensize = pensize;
            this.fontfamily = fontfamily;
            this.fontstyle = fontstyle;
            createTraySpeedIcons();
        }

        /// <summary>
        /// Renders all forty icons again in the new colours, which also frees the handles of every
        /// icon from the previous set.
        /// </summary>
        public void changeColor(Color iconColorAuto, Color iconColorManual)
        {
            this.iconColorAuto = iconColorAuto;
            this.iconColorManual = iconColorManual;

            createTraySpeedIcons();
        }

        /// <summary>
        /// Defaults are 16 pixels, opaque red for automatic mode, opaque yellow for manual mode,
        /// bold generic sans-serif.
        /// </summary>
        private void setDefault()
        {
            iconsize = 16;
            iconColorAuto = Color.FromArgb(255, 255, 0, 0);
            iconColorManual = Color.FromArgb(255, 255, 255, 0);
            pensize = 2;
            fontfamily = new FontFamily(GenericFontFamilies.SansSerif);
            fontstyle = FontStyle.Bold;
        }

        private void createTraySpeedIcons()
        {
            // Icons made by FromHandle do not own their handles, so the last set's are destroyed
            // here. The tray is given one of the new icons right after.
            if (traySpeedIconsAuto != null)
            {
                // Only the auto array is null-checked; both arrays are created together below, so
                // one check covers both.
                foreach (Icon ico in traySpeedIconsAuto.Concat(traySpeedIconsManual))
                {
                    DestroyIcon(ico.Handle);
                }
            }

            // Twenty per set; getTraySpeedIcon takes its valid range of 1 to 20 from this length.
            traySpeedIconsAuto = new Icon[20];
            traySpeedIconsManual = new Icon[20];

            for(int i=0;i<=(traySpeedIconsAuto.GetLength(0)-1);i++)
            {
                // Index i shows the text i + 1, so index 0 shows "1" and index 19 shows "20".
                traySpeedIconsAuto[i] = Icon.FromHandle(drawTraySpeedIcon(iconsize, Convert.ToString(i + 1),iconColorAuto,pensize,fontfamily,fontstyle).GetHicon());
                traySpeedIconsManual[i] = Icon.FromHandle(drawTraySpeedIcon(iconsize, Convert.ToString(i + 1), iconColorManual, pensize, fontfamily, fontstyle).GetHicon());
            }

        }

        public Icon getTraySpeedIcon(int speed,bool automodeOn)
        {
            // Speed 0, a negative speed or one above 20 takes the else branch; speed 7 with
            // automodeOn true returns traySpeedIconsAuto[6].
            if ((speed > 0 ) && ( speed <= traySpeedIconsAuto.GetLength(0)))
            {
                if(automodeOn)
                    return traySpeedIconsAuto[speed - 1];
                else
                    return traySpeedIconsManual[speed - 1];
            }
            else
            {
                // The fallback is a fully transparent 16 by 16 icon, drawn anew on every call.
                Bitmap bm = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(bm);
                g.Clear(Color.FromArgb(0, 0, 0, 0));
                g.Dispose();
                IntPtr hicon = bm.GetHicon();
                bm.Dispose();
                // The copy owns its handle and frees it with the caller's icon.
                Icon icon = (Icon)Icon.FromHandle(hicon).Clone();
                DestroyIcon(hicon);
                return icon;
            }
        }

        /// <summary>
        /// Creates the folder if needed and writes all forty icons as .ico files; names come from
        /// each icon's hash code rather than the number it shows, and FileMode.OpenOrCreate reuses
        /// a file that already has the name.
        /// </summary>
        public void saveIconsToFolder(string path) 
        {
            DirectoryInfo di = Directory.CreateDirectory(path);

            if (di.Exists)
            {
                foreach (Icon ico in traySpeedIconsAuto)
                {
                    using (FileStream fs = new FileStream(Path.Combine(di.FullName, "traySpeedIcon_" + Convert.ToString(ico.GetHashCode()) + ".ico"), FileMode.OpenOrCreate))
                    {
                        ico.Save(fs);
                    }
                }

                foreach (Icon ico in traySpeedIconsManual)
                {
                    using (FileStream fs = new FileStream(Path.Combine(di.FullName, "traySpeedIcon_" + Convert.ToString(ico.GetHashCode()) + ".ico"), FileMode.OpenOrCreate))
                    {
                        ico.Save(fs);
                    }
                }
            }
        }

        /// <summary>
        /// Tries whole font sizes from 1 to 49 and returns a bitmap with the text drawn one point
        /// below the first size whose text reaches any border pixel. For a 16-pixel icon, if size
        /// 11 is the first to touch, the text is drawn at 10; if no size up to 49 touches, it is
        /// drawn at 48.
        /// </summary>
        private static Bitmap drawTraySpeedIcon(int size, string numberString,Color color,int pensize,FontFamily fontfamily, FontStyle fontstyle)
        {
            Bitmap bm = new Bitmap(size,
                                    size,
                                    System.Drawing.Imaging.PixelFormat.Format32bppArgb
                                    );

            Graphics g = Graphics.FromImage(bm);


            Brush brush = new SolidBrush(color);
            Pen pen = new Pen(brush, pensize);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            RectangleF drawRect = new RectangleF(0, 0, size, size);

            Font font = null;

            bool is_filled = false;

            for (int i = 1; i < 50; i++)
            {
                // Clearing first means only this size's pixels are tested.
                g.Clear(Color.FromArgb(0, 0, 0, 0));

                if (font != null)
                {
                    font.Dispose();
                }
                font = new Font(fontfamily, i, fontstyle);

                g.DrawString(numberString, font, brush, drawRect, drawFormat);

                // One pass checks index x on all four edges at once: left column, right column,
                // top row and bottom row. Any pixel that is not fully transparent black counts as
                // touching, including faint anti-aliased fringes.
                for (int x = 0; x < size; x++)
                {
                    if (
                            (bm.GetPixel(0, x).Equals(Color.FromArgb(0, 0, 0, 0)))
                            && (bm.GetPixel(size - 1, x).Equals(Color.FromArgb(0, 0, 0, 0)))
                            && (bm.GetPixel(x, 0).Equals(Color.FromArgb(0, 0, 0, 0)))
                            && (bm.GetPixel(x, size - 1).Equals(Color.FromArgb(0, 0, 0, 0)))
                       )
                    {
                    }
                    else
                    {
                        is_filled = true;
                        break;
                    }
                }

                if (is_filled)
                {
                    break;
                }

            }

            // Steps back from the size that touched to the largest size that was checked to fit.
            Font lastFont = font;
            font = new Font(fontfamily, lastFont.Size - 1, fontstyle);
            lastFont.Dispose();

            g.Clear(Color.FromArgb(0, 0, 0, 0));

            g.DrawString(numberString, font, brush, drawRect, drawFormat);

            font.Dispose();
            drawFormat.Dispose();
            pen.Dispose();
            brush.Dispose();
            g.Dispose();

            return bm;
        }
    }
}
