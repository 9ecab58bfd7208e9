/*
 * Sets a control's background color at once and hands RestoreOriginalColor to
 * TimerUtils.RunDelayedFunction with the given delay, so the color is set back later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

namespace Utils.Gui
{
    public class BackgroundColorTemporaryChanger
    {
        public Color color_original { get; set; }
        public Color color_temporal { get; set; }
        public Control control { get; protected set; }

        public BackgroundColorTemporaryChanger(Control ctrl, Color new_color, int time_ms)
        {
            control = ctrl;
            color_temporal = new_color;
            color_original = ctrl.BackColor;
            GuiUtils.SetControlBackcolor(ctrl, color_temporal);
            TimerUtils.RunDelayedFunction(RestoreOriginalColor, time_ms);
        }

        /// <summary>
        /// Restores a given color instead of the current BackColor. The first constructor would
        /// capture a temporary color if an earlier change on the same control is still pending.
        /// </summary>
        public BackgroundColorTemporaryChanger(Control ctrl, Color color_temporal_, Color restablished_color, int time_ms)
        {
            control = ctrl;
            color_temporal = color_temporal_;
            color_original = restablished_color;
            GuiUtils.SetControlBackcolor(ctrl, color_temporal);
            TimerUtils.RunDelayedFunction(RestoreOriginalColor, time_ms);
        }

        private void RestoreOriginalColor(object sender, EventArgs e)
        {
            GuiUtils.SetControlBackcolor(control, color_original);
        }
    }
}
