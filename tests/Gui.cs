/*
 * Test helpers that find a control by name anywhere below a parent, raise Click and LinkClicked by
 * calling the protected On… methods through reflection, and pump messages until a condition holds
 * or 10 s pass.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Utils.Tests
{
    /// <summary>
    /// Reaches a form's controls by name and plays the user's clicks on them.
    /// </summary>
    public static class Gui
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches the child controls recursively; a name that is not found leaves an empty
            // array, and [0] then throws IndexOutOfRangeException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Click(Control control)
        {
            // Calling the protected OnClick runs the click handlers as a real click would, with no
            // mouse input.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        public static void ClickLink(LinkLabel link)
        {
            // The event arguments use the label's first link.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        public static bool PumpUntil(Func<bool> condition)
        {
            // Pumping keeps timers and posted messages running on this thread while the test
            // waits.
            return Waiter.WaitForConditionWithTimeout(condition, 10000);
        }
    }
}
