/*
 * Exercises the GuiUtils helpers against live Windows Forms controls. A Controls fixture builds
 * and shows one form holding one control of each kind, so the controls have window handles. Apply
 * drives the setters once and AssertApplied reads the controls back, mostly through their own
 * properties. Because the same pair is used for a call on the test thread and for one from a
 * Task.Run worker, it checks that the helpers give the same result from either thread. Further
 * tests cover controls with no handle or already disposed, combo and list selection edge cases,
 * range checks in value setters, recursion into containers, list view comparison and embedding or
 * closing forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Utils.Tests
{
    public class GuiUtilsTests
    {
        /// <summary>
        /// A shown form holding one control of each kind the helpers serve.
        /// </summary>
        private sealed class Controls : IDisposable
        {
            /// <summary>
            /// Dispose disposes only this form; disposing a form also disposes the controls added
            /// to it in the constructor, and the status label and tab pages are reached through the
            /// strip and the tab control.
            /// </summary>
            public readonly Form form = new Form();
            public readonly Label label = new Label();
            public readonly CheckBox check = new CheckBox();
            /// <summary>
            /// Maximum 10 with the default minimum of 0 gives the range check a value to refuse: 4
            /// is taken and 11 is not, while Apply's 3 and 7 both fit.
            /// </summary>
            public readonly NumericUpDown updown = new NumericUpDown { Maximum = 10 };
            public readonly ComboBox combo = new ComboBox();
            public readonly ListBox list = new ListBox();
            public readonly CheckedListBox checked_list = new CheckedListBox();
            public readonly ListView view = new ListView();
            public readonly TextBox text = new TextBox();
            public readonly RichTextBox rich = new RichTextBox();
            /// <summary>
            /// The default range of 0 to 100 is what makes 50 accepted and 150 ignored in the value
            /// test.
            /// </summary>
            public readonly ProgressBar progress = new ProgressBar();
            public readonly DataGridView grid = new DataGridView();
            public readonly StatusStrip strip = new StatusStrip();
            /// <summary>
            /// Starts as "ready", so a later match with the tag shows the helper wrote it.
            /// </summary>
            public readonly ToolStripStatusLabel status = new ToolStripStatusLabel("ready");
            public readonly TabControl tabs = new TabControl();
            public readonly TabPage page1 = new TabPage("one");
            public readonly TabPage page2 = new TabPage("two");

            public Controls()
            {
                // Items and pages are attached before the controls join the form, so everything
                // exists when the form is shown.
                strip.Items.Add(status);
                tabs.TabPages.AddRange(new[] { page1, page2 });
                form.Controls.AddRange(new Control[] { label, check, updown, combo, list, checked_list, view, text, rich, progress, grid, strip, tabs });
                // Gives the view row 0 with two sub-items, so SetText(view, 0, 1, ...) and
                // SetTag(view, 0, ...) have a cell and a row to write.
                view.Items.Add(new ListViewItem(new[] { "a", "b" }));
                // Show comes last; it gives the form and its children handles, without which the
                // helpers decline to act, as the loose-label test shows.
                form.Show();
            }

            public void Dispose() => form.Dispose();
        }

        /// <summary>
        /// Each helper once, with values that tell the two callers apart.
        /// </summary>
        private static void Apply(Controls c, string tag, bool flag, int number)
        {
            GuiUtils.SetText(c.label, tag);
            GuiUtils.SetControlBackcolor(c.label, flag ? Color.Red : Color.Blue);
            GuiUtils.SetControlForecolor(c.label, flag ? Color.Green : Color.Yellow);
            GuiUtils.SetControlEnabledState(c.text, flag);
            GuiUtils.SetControlVisibility(c.check, flag);
            GuiUtils.SetControlCheckedState(c.check, flag);
            GuiUtils.SetUpDownValue(c.updown, number);
            // The tag is both an item and the requested selection, so AssertApplied can read it
            // back through GetComboSelectedItem.
            GuiUtils.ComboBoxSetItems(c.combo, new List<string> { "x", tag }, tag);
            GuiUtils.ListBoxSetItems(c.list, new List<string> { tag, "y" });
            // Index 1 is "y", the second item set on the line above.
            GuiUtils.ListBoxSetSelectedIndex(c.list, 1);
            // One item with one check flag; lists of unequal length are refused with false, as the
            // combo and list test shows.
            GuiUtils.CheckedListBoxSetItems(c.checked_list, new List<string> { tag }, new List<bool> { flag });
            // Row 0, sub-item 1 is the "b" the fixture added, now overwritten with the tag.
            GuiUtils.SetText(c.view, 0, 1, tag);
            GuiUtils.SetTag(c.view, 0, number);
            // AppendText keeps earlier text, so after both passes the box holds both tags and
            // AssertApplied checks only the ending.
            GuiUtils.AppendText(c.text, tag);
            GuiUtils.AppendText(c.rich, tag, Color.Red);
            GuiUtils.SetProgressBarValue(c.progress, number);
            GuiUtils.SetToolStripText(c.status, tag);
            GuiUtils.SetControlBackcolor(c.status, flag ? Color.Red : Color.Blue);
            GuiUtils.SetSelectedTab(c.tabs, flag ? c.page2 : c.page1);
            // A fresh table per call whose single column is named after the tag, so the grid's
            // bound source shows which caller ran last.
            var table = new DataTable();
            table.Columns.Add(tag);
            GuiUtils.setDataSource(c.grid, table);
        }

        /// <summary>
        /// Reads each property straight off the control; only the combo selection goes through a
        /// GuiUtils getter.
        /// </summary>
        private static void AssertApplied(Controls c, string tag, bool flag, int number)
        {
            Assert.Equal(tag, c.label.Text);
            Assert.Equal(flag ? Color.Red : Color.Blue, c.label.BackColor);
            Assert.Equal(flag ? Color.Green : Color.Yellow, c.label.ForeColor);
            Assert.Equal(flag, c.text.Enabled);
            Assert.Equal(flag, c.check.Visible);
            Assert.Equal(flag, c.check.Checked);
            // The int is promoted to decimal, so xUnit compares it with NumericUpDown.Value as a
            // decimal.
            Assert.Equal(number, c.updown.Value);
            Assert.Equal(new object[] { "x", tag }, c.combo.Items.Cast<object>());
            Assert.Equal(tag, GuiUtils.GetComboSelectedItem(c.combo));
            Assert.Equal(new object[] { tag, "y" }, c.list.Items.Cast<object>());
            Assert.Equal(1, c.list.SelectedIndex);
            Assert.Equal(tag, c.checked_list.Items[0]);
            Assert.Equal(flag, c.checked_list.GetItemChecked(0));
            Assert.Equal(tag, c.view.Items[0].SubItems[1].Text);
            Assert.Equal(number, c.view.Items[0].Tag);
            Assert.EndsWith(tag, c.text.Text);
            Assert.EndsWith(tag, c.rich.Text);
            Assert.Equal(number, c.progress.Value);
            Assert.Equal(tag, c.status.Text);
            Assert.Equal(flag ? Color.Red : Color.Blue, c.status.BackColor);
            Assert.Same(flag ? c.page2 : c.page1, c.tabs.SelectedTab);
            Assert.Equal(tag, ((DataTable)c.grid.DataSource).Columns[0].ColumnName);
        }

        [Fact]
        public void Helpers_FromTheUiThreadAndFromAWorker()
        {
            using var c = new Controls();
            Apply(c, "ui", true, 3);
            AssertApplied(c, "ui", true, 3);

            // Apply now runs off the thread that owns the controls; the test thread waits through
            // Gui.PumpUntil rather than blocking on the task.
            Task worker = Task.Run(() => Apply(c, "worker", false, 7));
            Assert.True(Gui.PumpUntil(() => worker.IsCompleted));
            // A faulted task also counts as completed, so this is what shows that no helper threw
            // on the worker.
            Assert.Null(worker.Exception);
            AssertApplied(c, "worker", false, 7);

            // InvokeRequired is false only on the thread that created the label's handle, so a
            // result of "on" shows the delegate was moved to the UI thread rather than run on the
            // worker.
            Task<bool> called = Task.Run(() => GuiUtils.CallMethodThatUpdatesControlUI(c.label, () => c.label.Text = c.label.InvokeRequired ? "off" : "on"));
            Assert.True(Gui.PumpUntil(() => called.IsCompleted));
            Assert.True(called.Result);
            Assert.Equal("on", c.label.Text);
        }

        [Fact]
        public void Helpers_SkipControlsWithoutHandleOrDisposed()
        {
            // Never placed on a shown form, so it has no handle and SetText leaves its text as it
            // was.
            var loose = new Label { Text = "before" };
            Assert.False(GuiUtils.UiElementCanBeManipulated(loose));
            GuiUtils.SetText(loose, "after");
            Assert.Equal("before", loose.Text);

            var form = new Form();
            var on_form = new Label();
            form.Controls.Add(on_form);
            form.Show();
            Assert.True(GuiUtils.UiElementCanBeManipulated(on_form));
            // Disposing the form disposes its label too, so the same check that passed just before
            // now fails.
            form.Dispose();
            Assert.False(GuiUtils.UiElementCanBeManipulated(on_form));
            // Returns false for the disposed label rather than letting the delegate's exception
            // reach the test.
            Assert.False(GuiUtils.CallMethodThatUpdatesControlUI(on_form, () => throw new InvalidOperationException()));
            // A null control is refused with false as well.
            Assert.False(GuiUtils.CallMethodThatUpdatesControlUI<int>(null, v => { }, 1));
            Assert.False(GuiUtils.CloseForm(form));
            // A combo that was never placed on a shown form has no handle, so setting its items
            // fails.
            Assert.False(GuiUtils.ComboBoxSetItems(new ComboBox(), new List<int> { 1 }, 1));
            Assert.Empty(GuiUtils.GetComboItems(new ComboBox()));
            // For controls without a handle, the combo getter returns an empty collection but the
            // list view getter returns null.
            Assert.Null(GuiUtils.GetListViewItems(new ListView()));
        }

        [Fact]
        public void ComboAndListHelpers_MatchingAndNonMatchingItems()
        {
            using var c = new Controls();
            GuiUtils.ComboBoxSetItems(c.combo, new List<string> { "a", "b" }, "b");
            // Matching ignores order: {"b", "a"} matches the items set as "a", "b", while {"a",
            // "c"} does not.
            Assert.True(GuiUtils.ComboBoxItemsMatch(c.combo, new List<string> { "b", "a" }));
            Assert.False(GuiUtils.ComboBoxItemsMatch(c.combo, new List<string> { "a", "c" }));
            // A missing item, an index past the end and -1 are all ignored, so "b" stays selected.
            GuiUtils.SetComboSelectedItem(c.combo, "missing");
            GuiUtils.SetComboSelectedIndex(c.combo, 5);
            GuiUtils.SetComboSelectedIndex(c.combo, -1);
            Assert.Equal("b", GuiUtils.GetComboSelectedItem(c.combo));
            GuiUtils.SetComboSelectedIndex(c.combo, 0);
            Assert.Equal("a", GuiUtils.GetComboSelectedItem(c.combo));
            Assert.Equal(new object[] { "a", "b" }, GuiUtils.GetComboItems(c.combo));
            GuiUtils.ClearComboBox(c.combo);
            Assert.Empty(c.combo.Items);
            // Once the items are cleared nothing is selected, and the getter reports null.
            Assert.Null(GuiUtils.GetComboSelectedItem(c.combo));

            // Two items against one flag is refused; the single add that follows puts a checked
            // item at index 0.
            Assert.False(GuiUtils.CheckedListBoxSetItems(c.checked_list, new List<int> { 1, 2 }, new List<bool> { true }));
            Assert.True(GuiUtils.CheckedListBoxAddItem(c.checked_list, 3, true));
            Assert.True(c.checked_list.GetItemChecked(0));

            GuiUtils.ListBoxSetItems(c.list, new List<string> { "p", "q", "r" });
            Assert.True(GuiUtils.ListBoxSetSelected(c.list, "q"));
            // Removes "q", the item just selected by value, leaving "p" and "r".
            GuiUtils.ListBoxRemoveSelectedItem(c.list);
            Assert.Equal(new object[] { "p", "r" }, c.list.Items.Cast<object>());
            Assert.True(GuiUtils.ListBoxSetSelectedIndex(c.list, 1));
            Assert.True(GuiUtils.ListBoxEnsureSelectedIsVisible(c.list));
            Assert.True(GuiUtils.ListBoxClearSelection(c.list));
            Assert.Equal(-1, c.list.SelectedIndex);
            // In MultiExtended mode several rows can be selected, and clearing must also empty
            // SelectedIndices.
            c.list.SelectionMode = SelectionMode.MultiExtended;
            c.list.SetSelected(0, true);
            Assert.True(GuiUtils.ListBoxClearSelection(c.list));
            Assert.Empty(c.list.SelectedIndices);
            Assert.True(GuiUtils.ListBoxClear(c.list));
            Assert.Empty(c.list.Items);
            // The list box binds to the list, so its items show the bound strings.
            GuiUtils.setDataSource(c.list, new List<string> { "bound" });
            Assert.Equal("bound", c.list.Items[0]);
        }

        [Fact]
        public void ValueHelpers_IgnoreOutOfRangeAndRecurseContainers()
        {
            using var c = new Controls();
            GuiUtils.SetUpDownValue(c.updown, 4);
            // 11 is above the Maximum of 10, so the value stays at 4.
            GuiUtils.SetUpDownValue(c.updown, 11);
            Assert.Equal(4, c.updown.Value);
            GuiUtils.SetProgressBarValue(c.progress, 50);
            // 150 is above the progress bar's Maximum of 100, so the value stays at 50.
            GuiUtils.SetProgressBarValue(c.progress, 150);
            Assert.Equal(50, c.progress.Value);
            var picker = new DateTimePicker();
            // Added to the shown form like the fixture's controls before the helper touches it.
            c.form.Controls.Add(picker);
            GuiUtils.SetDateTimeValue(picker, new DateTime(2020, 5, 6));
            // DateTime.MinValue is refused and the earlier date stays; comparing .Date leaves any
            // time part out of the check.
            GuiUtils.SetDateTimeValue(picker, DateTime.MinValue);
            Assert.Equal(new DateTime(2020, 5, 6), picker.Value.Date);

            var panel = new Panel();
            var inner = new GroupBox();
            var button = new Button();
            inner.Controls.Add(button);
            panel.Controls.Add(inner);
            c.form.Controls.Add(panel);
            // Disabling the panel reaches the button two levels down, inside the group box, and
            // enabling it does the same.
            GuiUtils.DisableControl(panel);
            Assert.False(button.Enabled);
            GuiUtils.EnableControl(panel);
            Assert.True(button.Enabled);
            GuiUtils.HideControl(new Control[] { button });
            Assert.False(button.Visible);
            // Detaches the group box from the panel, its only child, so the panel ends up empty.
            GuiUtils.RemoveControl(inner);
            Assert.Empty(panel.Controls);
            // Removing it again, with no parent left, is ignored.
            GuiUtils.RemoveControl(inner);

            GuiUtils.SetText(c.text, "a1-b2");
            // Digits are kept along with a minus at the start: "a1-b2" gives "12" because the
            // inner minus goes, while "-15" keeps its sign.
            GuiUtils.RemoveNonNumericChars(c.text);
            Assert.Equal("12", c.text.Text);
            GuiUtils.SetText(c.text, "-15");
            GuiUtils.RemoveNonNumericChars(c.text);
            Assert.Equal("-15", c.text.Text);
            GuiUtils.SetText(c.text, "0xZ1");
            // From "0xZ1" the 'x' and 'Z' are dropped, giving "01", so no "0x" prefix is kept.
            GuiUtils.RemoveNonHexChars(c.text);
            Assert.Equal("01", c.text.Text);
            GuiUtils.SetReadonlyState(c.text, true);
            Assert.True(c.text.ReadOnly);
        }

        [Fact]
        public void ListViewCollections_CompareTextsInAnyOrder()
        {
            var first = new ListView();
            first.Items.AddRange(new[] { new ListViewItem("a"), new ListViewItem("b") });
            var second = new ListView();
            second.Items.AddRange(new[] { new ListViewItem("b"), new ListViewItem("a") });
            var other = new ListView();
            other.Items.AddRange(new[] { new ListViewItem("a"), new ListViewItem("A") });
            // Same texts in a different order count as equal.
            Assert.True(GuiUtils.ListViewItemCollectionContainSameElements(first.Items, second.Items));
            Assert.False(GuiUtils.ListViewItemCollectionContainSameElements(first.Items, other.Items));
            // An empty collection does not match one with two items.
            Assert.False(GuiUtils.ListViewItemCollectionContainSameElements(first.Items, new ListView().Items));
        }

        [Fact]
        public void Forms_EmbeddedInTabsAndClosed()
        {
            using var c = new Controls();
            var child = new Form();
            // Embeds the child form as a borderless, non-top-level control inside page1; the
            // asserts below check each of these.
            GuiUtils.AddFormAsTabPageContent(c.page1, child);
            Assert.False(child.TopLevel);
            Assert.Same(c.page1, child.Parent);
            Assert.Equal(FormBorderStyle.None, child.FormBorderStyle);
            // A null page is refused with false.
            Assert.False(GuiUtils.SetSelectedTab(c.tabs, null));

            var other = new Form();
            other.Show();
            bool closed = false;
            other.FormClosed += (s, e) => closed = true;
            // CloseForm runs on a worker and must close the form on its own thread; the FormClosed
            // flag is read only after pumping has finished.
            Task<bool> closing = Task.Run(() => GuiUtils.CloseForm(other));
            Assert.True(Gui.PumpUntil(() => closing.IsCompleted));
            Assert.True(closing.Result);
            Assert.True(closed);
        }
    }
}
