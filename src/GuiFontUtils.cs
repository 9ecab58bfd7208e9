/*
 * Fits a WinForms control's text to its area by measuring the text with a Graphics from the
 * control and changing the point size one step at a time. One method may grow or shrink the font,
 * while the other only shrinks it and leaves room for the control's margins. Both skip empty text
 * and stop once the size reaches 1 or 100 points. When called from another thread, they assign the
 * new font on the UI thread through Invoke.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Utils;

public class GuiFontUtils
{
    /// <summary>
    /// Grows or shrinks the font in 1-point steps until the text just fits, staying between 1 and
    /// 100 points. The font's style, such as bold, is kept, and each step's font is disposed once
    /// replaced.
    /// </summary>
    public static void SizeSetBiggestThatFits(Control control)
    {
        if (control.Text.Length > 0)
        {
            Graphics g = control.CreateGraphics();
            Font newFont = (Font)control.Font.Clone();

            bool hit = false;
            bool initiallyFits = false;
            float fontSizeInPointChange = 1f;

            // This first check against the control's own size sets the direction for the whole
            // loop: text that fits grows, and text that overflows shrinks.
            SizeF drawingSize = g.MeasureString(control.Text, newFont, new SizeF(control.Width, control.Height));
            if ((drawingSize.Width <= control.Width) && (drawingSize.Height <= control.Height))
                initiallyFits = true;

            do
            {
                // Measuring with twice the height lets the result exceed the control, so growth
                // can detect overflow, while the width still limits line wrapping.
                drawingSize = g.MeasureString(control.Text, newFont, new SizeF(control.Width, control.Height * 2));
                if (initiallyFits)
                {
                    // Growing stops at the first size whose height overflows and then takes one
                    // point back: 12-point text that overflows at 16 ends at 15.
                    if (drawingSize.Height > control.Height)
                    {
                        // Too big for the control, back down
                        using (Font old = newFont) newFont = new Font(control.Font.Name, old.SizeInPoints - fontSizeInPointChange, control.Font.Style);
                        hit = true;
                    }
                    else
                        using (Font old = newFont) newFont = new Font(control.Font.Name, old.SizeInPoints + fontSizeInPointChange, control.Font.Style);
                }
                else
                {
                    // Text that began too big shrinks until both its width and height fit.
                    if ((drawingSize.Width <= control.Width) && (drawingSize.Height <= control.Height))
                        hit = true;
                    else
                        using (Font old = newFont) newFont = new Font(control.Font.Name, old.SizeInPoints - fontSizeInPointChange, control.Font.Style);
                }
            } while (false == hit && newFont.SizeInPoints > 1 && newFont.SizeInPoints < 100);

            g.Dispose();

            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(() =>
                {
                    control.Font = newFont;
                }));
            }
            else
            {
                control.Font = newFont;
            }
        }
    }

    public static void SizeShrinkIfNecessary(Control control)
    {
        if (control.Text.Length > 0)
        {
            Graphics g = control.CreateGraphics();
            Font newFont = (Font)control.Font.Clone();

            bool hit = false;
            float fontSizeInPointChange = 1f;

            do
            {
                SizeF drawingSize = g.MeasureString(control.Text, newFont, new SizeF(control.Width, control.Height));
                // Unlike the other method, the fit test subtracts the margins, and a font that
                // already fits keeps its size.
                if ((drawingSize.Width <= control.Width - control.Margin.Left - control.Margin.Right) && (drawingSize.Height <= control.Height - control.Margin.Top - control.Margin.Bottom))
                {
                    hit = true;
                }
                else
                {
                    using (Font old = newFont) newFont = new Font(control.Font.Name, old.SizeInPoints - fontSizeInPointChange, control.Font.Style);
                }
            } while (false == hit && newFont.SizeInPoints > 1 && newFont.SizeInPoints < 100);

            g.Dispose();

            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(() =>
                {
                    control.Font = newFont;
                }));
            }
            else
            {
                control.Font = newFont;
            }
        }
    }
}
