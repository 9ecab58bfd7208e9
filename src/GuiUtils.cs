using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    /// <summary>
    /// Funções auxiliares para manipulação de informações na GUI
    /// </summary>
    public class GuiUtils
    {
        #region Chart

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="chart">Grafico</param>
        /// <param name="name">Nome da serie</param>
        /// <param name="legend">Legenda da serie</param>
        /// <param name="type">Tipo de valor</param>
        delegate void chartAddSerieDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, string legend, System.Windows.Forms.DataVisualization.Charting.ChartValueType type);

        /// <summary>
        /// Chama Metodo Limpar Grafico
        /// </summary>
        /// <param name="chart">Grafico</param>
        delegate void ClearChartDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart);

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="chart">Grafico</param>
        /// <param name="name">Nome da serie</param>
        delegate void chartAddPointInSerieDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, double freq, double value);

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="chart">Grafico</param>
        /// <param name="name">Nome da serie</param>
        delegate void chartAddPointInSerieWDateDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, System.DateTime date, double value);

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="chart">Grafico</param>
        /// <param name="name">Nome da serie</param>
        /// <param name="point_color">Cor a aplicar no ponto</param>
        /// <param name="point">Indice do ponto</param>
        delegate void chartSetColorPointDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, int point, System.Drawing.Color point_color);

        /// <summary>
        /// Delegate para Metodo Enable
        /// </summary>
        /// <param name="chart">Grafico</param>
        /// <param name="name">Nome da serie</param>
        /// <param name="is_visible">Activar</param>
        delegate void SetSerieVisibilityDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, bool is_visible);

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="chart">Grafico</param>
        /// <param name="name">Nome da serie</param>
        /// <param name="legend">Nova legenda</param>
        delegate void chartSetLegendDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, string legend);

        /// <summary>
        /// Metedo que limpa o grafico
        /// </summary>
        /// <param name="chart">grafico</param>
        public static void ClearChart(System.Windows.Forms.DataVisualization.Charting.Chart chart)
        {
            // Only null is checked here, not the handle or disposal state, so a chart without a
            // handle still reaches the InvokeRequired test.
            if (chart is null)
                return;

            // Every public helper in this class follows the same pattern: when called off the UI
            // thread it re-invokes itself through a matching delegate, and on the UI thread
            // InvokeRequired is false, so the second pass does the work.
            if (!chart.InvokeRequired)
                try
                {
                    // Only the points are removed; series names, legends and types stay, so later
                    // calls by series name still find them.
                    foreach (System.Windows.Forms.DataVisualization.Charting.Series s in chart.Series)
                        s.Points.Clear();
                    return;
                }
                catch (Exception ex)
                {
                    Utils.Logging.Logger.Error(ex);
                    return;
                }

            // Invoke blocks the calling thread until the UI thread has run the clear.
            chart.Invoke(new ClearChartDelegate(ClearChart), chart);
        }

        /// <summary>
        /// Altera uma legenda
        /// </summary>
        /// <param name="chart">grafico</param>
        /// <param name="name">nome</param>
        /// <param name="legend">valor</param>
        public static void chartSetLegend(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, string legend)
        {
            // The series is looked up by name, so an unknown name throws from the indexer; nothing
            // here catches it.
            if (!UiElementCanBeManipulated(chart))
                return;

            if (!chart.InvokeRequired)
                chart.Series[name].LegendText = legend;
            else
                chart.Invoke(new chartSetLegendDelegate(chartSetLegend), chart, name, legend);
        }

        /// <summary>
        /// Adiciona um nova serie ao grafico
        /// </summary>
        /// <param name="chart">grafico</param>
        /// <param name="name">nome</param>
        /// <param name="legend">legenda</param>
        /// <param name="type">tipo de valor</param>
        public static void chartAddSerie(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, string legend, System.Windows.Forms.DataVisualization.Charting.ChartValueType type)
        {
            if (!UiElementCanBeManipulated(chart))
                return;

            if (!chart.InvokeRequired)
            {
                // The series must be added before the indexer can find it by name, so these lines
                // cannot be reordered; adding a name that already exists throws.
                chart.Series.Add(name);
                chart.Series[name].LegendText = legend;
                chart.Series[name].XValueType = type;
                // Every series created here is drawn as a line; the X value type comes from the
                // caller.
                chart.Series[name].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            }
            else
                chart.Invoke(new chartAddSerieDelegate(chartAddSerie), chart, name, legend, type);
        }

        /// <summary>
        /// Alterar a cor de um ponto num grafico
        /// </summary>
        /// <param name="chart">chart</param>
        /// <param name="name">nome</param>
        /// <param name="point_color">cor</param>
        /// <param name="point">indice do ponto</param>
        public static void chartSetColorPoint(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, int point, System.Drawing.Color point_color)
        {
            if (!UiElementCanBeManipulated(chart))
                return;

            // The point index is not range-checked; it must be valid for the named series.
            if (!chart.InvokeRequired)
                chart.Series[name].Points[point].Color = point_color;
            else
                chart.Invoke(new chartSetColorPointDelegate(chartSetColorPoint), chart, name, point, point_color);
        }

        /// <summary>
        /// Called to add a new point to the graph
        /// </summary>
        /// <param name="chart">Chart to be changed</param>
        /// <param name="name">Serie Identifier</param>
        /// <param name="freq">Frequency</param>
        /// <param name="value">Point</param>
        public static void chartAddPointInSerie(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, double freq, double value)
        {
            if (!UiElementCanBeManipulated(chart))
                return;

            // The X value is a frequency in this overload; the DateTime overload below stores
            // dates.
            if (!chart.InvokeRequired)
                chart.Series[name].Points.AddXY(freq, value);
            else
                chart.Invoke(new chartAddPointInSerieDelegate(chartAddPointInSerie), chart, name, freq, value);
        }
        /// <summary>
        /// Same as the frequency overload but with a DateTime X value, which suits series created
        /// with a date or time ChartValueType.
        /// </summary>
        public static void chartAddPointInSerie(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, DateTime date, double value)
        {
            if (!UiElementCanBeManipulated(chart))
                return;

            if (!chart.InvokeRequired)
                chart.Series[name].Points.AddXY(date, value);
            else
                chart.Invoke(new chartAddPointInSerieWDateDelegate(chartAddPointInSerie), chart, name, date, value);
        }

        /// <summary>
        /// Enables graph serie
        /// </summary>
        /// <param name="chart">chart</param>
        /// <param name="name">Serie name</param>
        /// <param name="state">state to be set</param>
        public static void SerieEnable(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, bool state)
        {
            // Maps an on/off flag onto show or hide; both end in SetSerieVisibility.
            if (state)
                showSerie(chart, name);
            else
                hideSerie(chart, name);
        }

        public static void hideSerie(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name)
        {
            SetSerieVisibility(chart, name, false);
        }

        public static void showSerie(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name)
        {
            SetSerieVisibility(chart, name, true);
        }

        /// <summary>
        /// Uses Series.Enabled, so a hidden series is left out of drawing but keeps its points.
        /// </summary>
        private static void SetSerieVisibility(System.Windows.Forms.DataVisualization.Charting.Chart chart, string name, bool is_visible)
        {
            if (!UiElementCanBeManipulated(chart))
                return;

            if (!chart.InvokeRequired)
                chart.Series[name].Enabled = is_visible;
            else
                chart.Invoke(new SetSerieVisibilityDelegate(SetSerieVisibility), chart, name, is_visible);

        }

        #endregion

        #region ComboBox

        /// <summary>
        /// Delegate que obtem o item selecionado da combo
        /// </summary>
        /// <param name="ctrl"></param>
        private delegate string GetComboSelectedItemDelegate(System.Windows.Forms.ComboBox ctrl);

        /// <summary>
        /// Delegate que limpa o binding da combo e os seus itens
        /// </summary>
        /// <param name="ctrl">controlo a limpar</param>
        private delegate void ClearComboBoxDelegate(System.Windows.Forms.ComboBox ctrl);

        /// <summary>
        /// Delegate que define quais os itens no controlo
        /// </summary>
        /// <param name="ctrl">controlo a alterar</param>
        private delegate bool ComboBoxSetItemsDelegate<T>(System.Windows.Forms.ComboBox ctrl, List<T> items, object selected);

        /// <summary>
        /// Delegate que obtem os itens do controlo
        /// </summary>
        /// <param name="ctrl">controlo a obter itens</param>
        private delegate System.Collections.ObjectModel.ReadOnlyCollection<object> GetComboItemsDelegate(System.Windows.Forms.ComboBox ctrl);

        /// <summary>
        /// Delegate que define o item selecionado da combo
        /// </summary>
        /// <param name="combo">combo</param>
        /// <param name="index">indice</param>
        private delegate void SetComboSelectedIndexDelegate(System.Windows.Forms.ComboBox combo, int index);

        /// <summary>
        /// Delegate que define o item selecionado da combo
        /// </summary>
        /// <param name="combo">combo</param>
        /// <param name="value">item</param>
        private delegate void SetComboSelectedItemDelegate(System.Windows.Forms.ComboBox combo, object value);

        /// <summary>
        /// Delegate que activa/desactiva a combo
        /// </summary>
        /// <param name="ctrl">combo</param>
        /// <param name="enabled">estado</param>
        private delegate void SetComboEnabledStateDelegate(System.Windows.Forms.ComboBox ctrl, bool enabled);

        /// <summary>
        /// Delegate que esconde/mostra a combo
        /// </summary>
        /// <param name="ctrl">combo</param>
        /// <param name="visible">estado</param>
        private delegate void SetComboVisibleStateDelegate(System.Windows.Forms.ComboBox ctrl, bool visible);

        /// <summary>
        /// Retorna o estado da combo
        /// </summary>
        /// <param name="ctrl">combobox</param>
        /// <returns>true se está aberta, false caso contrario</returns>
        public static bool ComboBoxIsOpen(System.Windows.Forms.ComboBox ctrl)
        {
            // Stays false when the combo cannot be manipulated, so a disposed combo reads as
            // closed.
            bool is_open = false;

            if (!UiElementCanBeManipulated(ctrl))
                return is_open;

            // The lambda writes the captured local on the UI thread; Invoke blocks, so the value
            // is set before the return below.
            if (ctrl.InvokeRequired)
                ctrl.Invoke(new System.Windows.Forms.MethodInvoker(() => { is_open = ctrl.DroppedDown; }));
            else
                is_open = ctrl.DroppedDown;
            return is_open;
        }

        /// <summary>
        /// Faz a selecção de forma segura
        /// </summary>
        /// <param name="combo">combo</param>
        /// <param name="index">indice</param>
        public static void SetComboSelectedIndex(System.Windows.Forms.ComboBox combo, int index)
        {
            if (!UiElementCanBeManipulated(combo))
                return;

            if (!combo.InvokeRequired)
            {
                // Out-of-range indices, including -1, are ignored rather than clearing the
                // selection; an equal index is skipped to avoid a redundant SelectedIndexChanged.
                if (index >= 0 && index < combo.Items.Count && combo.SelectedIndex != index)
                    combo.SelectedIndex = index;
            }
            else
                combo.Invoke(new SetComboSelectedIndexDelegate(SetComboSelectedIndex), new object[] { combo, index });

        }

        /// <summary>
        /// Faz a selecção de forma segura
        /// </summary>
        /// <param name="combo">combo</param>
        /// <param name="value">item</param>
        public static void SetComboSelectedItem(System.Windows.Forms.ComboBox combo, object value)
        {
            if (!UiElementCanBeManipulated(combo))
                return;

            if (!combo.InvokeRequired)
            {
                // Null never clears the selection here, and a value not in Items is ignored. The
                // inequality test compares references.
                if (!(value is null) && combo.Items.Contains(value) && combo.SelectedItem != value)
                    combo.SelectedItem = value;
            }
            else
                combo.Invoke(new SetComboSelectedItemDelegate(SetComboSelectedItem), combo, value);
        }

        /// <summary>
        /// Remove os itens de forma segura
        /// </summary>
        /// <param name="ctrl">combobox</param>
        public static void ClearComboBox(System.Windows.Forms.ComboBox ctrl)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                // DataSource is cleared first because Items cannot be modified while the combo is
                // data-bound.
                ctrl.DataSource = null;
                ctrl.Items.Clear();
            }
            else
                ctrl.Invoke(new ClearComboBoxDelegate(ClearComboBox), ctrl);
        }

        /// <summary>
        /// Contem os mesmos elementos
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public static bool ComboBoxItemsMatch<T>(System.Windows.Forms.ComboBox ctrl, List<T> items)
        {
            // Runs on the calling thread and reads Items without marshalling, so it is meant to be
            // called from the UI thread, as ComboBoxSetItems does.
            bool match = true;

            if (ctrl is null || items is null || !UiElementCanBeManipulated(ctrl))
                return false;

            // Counts must be equal first; then each item must be contained in the combo. Order is
            // not compared, so [a, b] matches a combo holding [b, a].
            match = ctrl.Items.Count == items.Count;
            int i = 0;
            while (match && i < items.Count)
            {
                match = ctrl.Items.Contains(items[i]);
                ++i;
            }

            return match;
        }

        /// <summary>
        /// Define os itens de uma combobox
        /// </summary>
        /// <param name="ctrl">combobox</param>
        /// <param name="items">itens a definir</param>
        /// <returns></returns>
        public static bool ComboBoxSetItems<T>(System.Windows.Forms.ComboBox ctrl, List<T> items, object selected)
        {
            bool ret = false;

            if (ctrl is null || items is null || !UiElementCanBeManipulated(ctrl))
                return ret;

            if (!ctrl.InvokeRequired)
            {
                try
                {
                    // The items are rebuilt only when the contents differ, which avoids clearing
                    // and refilling the list, and losing the current selection, on every refresh.
                    if (!ComboBoxItemsMatch(ctrl, items))
                    {
                        ctrl.Items.Clear();
                        for (int i = 0; i < items.Count; ++i)
                            ctrl.Items.Add(items[i]);
                    }

                    // Reference comparison; setting an object not in Items leaves no selection,
                    // and null clears it.
                    if (ctrl.SelectedItem != selected)
                        ctrl.SelectedItem = selected;

                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            else
                ret = (bool)ctrl.Invoke(new ComboBoxSetItemsDelegate<T>(ComboBoxSetItems), ctrl, items, selected);

            return ret;
        }

        /// <summary>
        /// Faz o enable/disable do controlo de forma segura
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="enabled">estado</param>
        public static void SetComboEnabledState(System.Windows.Forms.ComboBox ctrl, bool enabled)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                // Enabled is only written on a change so no extra EnabledChanged event fires.
                if (!(ctrl.Enabled == enabled))
                    ctrl.Enabled = enabled;
            }
            else
                ctrl.Invoke(new SetComboEnabledStateDelegate(SetComboEnabledState), ctrl, enabled);
        }

        /// <summary>
        /// Torna o controlo visivel de forma segura
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="visible">estado</param>
        public static void SetComboVisibleState(System.Windows.Forms.ComboBox ctrl, bool visible)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                // Visible is only written on a change so no extra VisibleChanged event fires.
                if (!(ctrl.Visible == visible))
                    ctrl.Visible = visible;
            }
            else
                ctrl.Invoke(new SetComboVisibleStateDelegate(SetComboVisibleState), ctrl, visible);
        }

        /// <summary>
        /// Obtem o item selecionado de forma segura
        /// </summary>
        /// <param name="ctrl">combo</param>
        /// <returns></returns>
        public static string GetComboSelectedItem(System.Windows.Forms.ComboBox ctrl)
        {
            // Returns null when the combo cannot be manipulated or nothing is selected.
            string str = null;
            if (!UiElementCanBeManipulated(ctrl))
                return str;

            if (!ctrl.InvokeRequired)
            {
                // The item is returned as ToString text, not the object itself.
                str = ctrl.SelectedItem?.ToString();
            }
            else
                str = (string)ctrl.Invoke(new GetComboSelectedItemDelegate(GetComboSelectedItem), ctrl);

            return str;
        }

        /// <summary>
        /// Obtem a colecção de itens de forma segura
        /// </summary>
        /// <param name="ctrl">combo</param>
        /// <returns></returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<object> GetComboItems(System.Windows.Forms.ComboBox ctrl)
        {
            // An empty read-only collection is returned when the combo cannot be used, never null.
            List<object> items = new();

            if (!UiElementCanBeManipulated(ctrl))
                return new System.Collections.ObjectModel.ReadOnlyCollection<object>(items);

            if (!ctrl.InvokeRequired)
            {
                // Items are copied into a new list so the caller does not hold the live
                // ObjectCollection after returning to its own thread.
                foreach (object o in ctrl.Items)
                    items.Add(o);
            }
            else
                items = new List<object>((System.Collections.ObjectModel.ReadOnlyCollection<object>)ctrl.Invoke(new GetComboItemsDelegate(GetComboItems), ctrl));

            return new System.Collections.ObjectModel.ReadOnlyCollection<object>(items);
        }
        #endregion

        #region Forms
        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="form">Formulario</param>
        /// <returns>True em caso de sucesso</returns>
        delegate bool CloseFormDelegate(System.Windows.Forms.Form form);

        /// <summary>
        /// Verifica se pode ser despoletado o refresh da form
        /// </summary>
        /// <param name="control"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        public static bool UiElementCanBeManipulated(System.Windows.Forms.Control control, out System.Windows.Forms.Form form)
        {

            // A control counts as usable if it is not disposed and either has its own handle or
            // sits on a form that has a live handle. Null yields false.
            bool can_be_manipulated = false;

            // The out form is only filled when the control has no handle of its own, because the
            // || short-circuits; callers can receive null even when the method returns true.
            form = null;
            if (control is not null &&
               !control.IsDisposed &&
               (control.IsHandleCreated || ((form = control.FindForm()) is not null && !form.IsDisposed && form.IsHandleCreated)))
                can_be_manipulated = true;
            return can_be_manipulated;
        }

        /// <summary>
        /// Overload for callers that do not need the form.
        /// </summary>
        public static bool UiElementCanBeManipulated(System.Windows.Forms.Control control)
        {
            return UiElementCanBeManipulated(control, out _);
        }

        /// <summary>
        /// Faz close da form de forma segura
        /// </summary>
        /// <param name="form">formulario</param>
        /// <returns>true em caso de sucesso, falso caso contrario</returns>
        public static bool CloseForm(System.Windows.Forms.Form form)
        {
            bool status = false;
            // A form without a handle is treated as not closable and returns false without
            // logging.
            if (form is null || form.IsDisposed || !form.IsHandleCreated)
                return false;

            try
            {
                if (!form.InvokeRequired)
                {
                    form.Close();
                    status = true;
                }
                else
                    status = (bool)form.Invoke(new CloseFormDelegate(CloseForm), form);
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }

            return status;
        }

        /// <summary>
        /// Chama Metodo para adicionar uma form a um tabPage
        /// </summary>
        /// <param name="page">TabPage</param>
        /// <param name="form">Formulario</param>
        delegate void AddFormAsTabPageContentDelegate(System.Windows.Forms.TabPage page, System.Windows.Forms.Form form);

        /// <summary>
        /// Adiciona de forma segura uma form como conteudo de um tabPage
        /// </summary>
        /// <param name="page">TabPage</param>
        /// <param name="form">Formulario</param>
        public static void AddFormAsTabPageContent(System.Windows.Forms.TabPage page, System.Windows.Forms.Form form)
        {
            if (!UiElementCanBeManipulated(page))
                return;

            if (!page.InvokeRequired)
            {
                // TopLevel must be false before the form can be added as a child control; adding a
                // top-level form to Controls throws.
                form.TopLevel = false;
                // Shown before docking so it paints inside the page once added.
                form.Visible = true;
                // Border and state are reset so the embedded form looks like page content, not a
                // window.
                form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                form.Dock = System.Windows.Forms.DockStyle.Fill;
                form.WindowState = System.Windows.Forms.FormWindowState.Normal;
                // Explicit size matches the page until docking takes over after Controls.Add.
                form.Width = page.ClientSize.Width;
                form.Height = page.ClientSize.Height;
                page.Controls.Add(form);
                // Forces a repaint after the form has been added to the page.
                form.Invalidate();
            }
            else
                page.Invoke(new AddFormAsTabPageContentDelegate(AddFormAsTabPageContent), page, form);
        }
        #endregion

        #region Tabs

        /// <summary>
        /// Metodo de delegate para os Threads da ThreadUI
        /// </summary>
        /// <param name="ctrl">Controlo Tabcontrol</param>
        /// <param name="page">Tab a seleccionar</param>
        /// <returns></returns>
        delegate bool SetSelectedTabDelegate(System.Windows.Forms.TabControl ctrl, System.Windows.Forms.TabPage page);

        /// <summary>
        /// Muda de forma segura o tabcontrol
        /// </summary>
        /// <param name="ctrl">Tabcontrol</param>
        /// <param name="page">tab a seleccionar</param>
        /// <returns></returns>
        public static bool SetSelectedTab(System.Windows.Forms.TabControl ctrl, System.Windows.Forms.TabPage page)
        {
            bool status = false;

            // A null page returns false without touching the tab control.
            if (page is null || !UiElementCanBeManipulated(ctrl))
                return false;

            try
            {
                if (!ctrl.InvokeRequired)
                {
                    // Setting a page that does not belong to this TabControl is not checked here.
                    ctrl.SelectedTab = page;
                    status = true;
                }
                else
                    status = (bool)ctrl.Invoke(new SetSelectedTabDelegate(SetSelectedTab), ctrl, page);
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }

            return status;
        }
        #endregion

        #region Controlos

        /// <summary>
        /// metodo para delegar as thread ordens
        /// </summary>
        /// <param name="control">controlo a afectar</param>
        /// <returns>true em caso de sucesso, </returns>
        delegate bool CallMethodThatUpdatesControlUIDelegate(System.Windows.Forms.Control control, Action Method);

        /// <summary>
        /// Chama de forma segura a execução de uma subrotina e valida se a mesma se deve executar
        /// </summary>
        /// <param name="control">Controlo</param>
        /// <param name="Method">Metodo a chamar</param>
        /// <returns>true em caso de sucesso</returns>
        public static bool CallMethodThatUpdatesControlUI(System.Windows.Forms.Control control, Action Method)
        {
            // Returns true only when Method actually ran, on this thread or via the UI thread.
            bool state = false;
            try
            {
                // The first check avoids touching InvokeRequired on a disposed control.
                if (!UiElementCanBeManipulated(control)) 
                    return state;

                if (!control.InvokeRequired)
                {
                    Method();
                    state = true;
                }
                else if (UiElementCanBeManipulated(control))
                    state = (bool)control.Invoke(new CallMethodThatUpdatesControlUIDelegate(CallMethodThatUpdatesControlUI), control, Method);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
            {
                Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
            }

            return state;
        }

        /// <summary>
        /// metodo para delegar as thread ordens
        /// </summary>
        /// <typeparam name="T">Tipo de parametro</typeparam>
        /// <param name="control">controlo a afectar</param>
        /// <returns>true em caso de sucesso, </returns>
        delegate bool CallMethodThatUpdatesControlUIDelegate<T>(System.Windows.Forms.Control control, Action<T> do_action, T param);

        /// <summary>
        /// Chama de forma segura a execução de uma subrotina e valida se a mesma se deve executar
        /// </summary>
        /// <typeparam name="T">Tipo de parametro da função</typeparam>
        /// <param name="control">Controlo</param>
        /// <param name="do_action">Metodo a chamar</param>
        /// <param name="param">Parametro do metodo</param>
        /// <returns>true em caso de sucesso</returns>
        public static bool CallMethodThatUpdatesControlUI<T>(System.Windows.Forms.Control control, Action<T> do_action, T param)
        {
            // Same flow as the Action overload, passing one typed argument to the action.
            bool state = false;
            try
            {
                if (!UiElementCanBeManipulated(control))
                    return state;

                if (!control.InvokeRequired)
                {
                    do_action(param);
                    state = true;
                }
                else if (UiElementCanBeManipulated(control))
                    state = (bool)control.Invoke(new CallMethodThatUpdatesControlUIDelegate<T>(CallMethodThatUpdatesControlUI<T>), control, do_action, param);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
            {
                Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
            }

            return state;
        }



        /// <summary>
        /// Chama Metodo para obter os dados de uma DataTable e colocar num DataGridView
        /// </summary>
        /// <param name="dataGrid">DataGridView</param>
        /// <param name="datatable">Datatable</param>
        delegate void setDataSourceGridViewDelegate(System.Windows.Forms.DataGridView dataGrid, System.Data.DataTable datatable);

        /// <summary>
        /// Define de forma segura o data source de um dataGridView
        /// </summary>
        /// <param name="dataGrid">DataGridView</param>
        /// <param name="datatable">DataTable</param>
        public static void setDataSource(System.Windows.Forms.DataGridView dataGrid, System.Data.DataTable datatable)
        {
            if (!UiElementCanBeManipulated(dataGrid))
                return;

            // The grid binds to the table directly; it is not copied.
            if (!dataGrid.InvokeRequired)
                dataGrid.DataSource = datatable;
            else
                dataGrid.Invoke(new setDataSourceGridViewDelegate(setDataSource), dataGrid, datatable);
        }
        #endregion

        #region Labels
        /// <summary>
        /// Delegate para alterar a localização de uma label
        /// </summary>
        /// <param name="label">Label a mudar</param>
        /// <param name="point">Novo ponto</param>
        delegate void SetLocationDelegate(System.Windows.Forms.Label label, System.Drawing.Point point);

        /// <summary>
        /// Delegate para alterar o texto de um controlo
        /// </summary>
        /// <param name="item">Controlo a mudar</param>
        /// <param name="new_text">Novo texto</param>
        delegate void SetTextDelegate(System.Windows.Forms.Control item, string new_text);

        /// <summary>
        /// Alterar texto do controlo de forma segura
        /// </summary>
        /// <param name="control">Controlo a alterar</param>
        /// <param name="new_text">Texto a definir</param>
        public static void SetText(System.Windows.Forms.Control control, string new_text)
        {
            // No early return: the whole body is skipped when the control cannot be manipulated.
            if (UiElementCanBeManipulated(control))
                try
                {
                    if (!control.InvokeRequired)
                    {
                        // Ordinal-culture compare; Text is only written when it differs so
                        // TextChanged does not fire needlessly.
                        if (String.Compare(control.Text, new_text) != 0)
                            control.Text = new_text;
                    }
                    else if (UiElementCanBeManipulated(control))
                        control.Invoke(new SetTextDelegate(SetText), control, new_text);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
                }
        }

        /// <summary>
        /// Altera a localização de forma segura
        /// </summary>
        /// <param name="label">Label</param>
        /// <param name="point">Ponto</param>
        public static void SetLocation(System.Windows.Forms.Label label, System.Drawing.Point point)
        {
            if (!UiElementCanBeManipulated(label))
                return;

            if (!label.InvokeRequired)
                label.Location = point;
            else
                label.Invoke(new SetLocationDelegate(SetLocation), label, point);
        }

        #endregion

        #region Buttons
        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="button">Botão</param>
        /// <param name="new_tag">Novo objeto a associar ao botão</param>
        delegate void SetButtonTagDelegate(System.Windows.Forms.Button button, object new_tag);

        /// <summary>
        /// Altera a tag de um botão de forma segura
        /// </summary>
        /// <param name="button">Botão </param>
        /// <param name="new_tag">Novo objeto a associar ao botão</param>
        public static void SetTag(System.Windows.Forms.Button button, object new_tag)
        {
            if (!UiElementCanBeManipulated(button))
                return;

            if (!button.InvokeRequired)
                button.Tag = new_tag;
            else
                button.Invoke(new SetButtonTagDelegate(SetTag), button, new_tag);
        }

        #endregion

        #region ProgressBar

        /// <summary>
        /// metodo delegate para as threads UI
        /// </summary>
        /// <param name="progress_bar"></param>
        /// <param name="value"></param>
        delegate void SetProgressBarValueDelegate(System.Windows.Forms.ProgressBar progress_bar, int value);

        /// <summary>
        /// Alterar de forma segura a progress bar
        /// </summary>
        /// <param name="progress_bar"></param>
        /// <param name="value"></param>
        public static void SetProgressBarValue(System.Windows.Forms.ProgressBar progress_bar, int value)
        {
            if (!UiElementCanBeManipulated(progress_bar))
                return;

            if (!progress_bar.InvokeRequired)
            {
                // Values outside Minimum..Maximum are ignored instead of throwing; e.g. with a
                // 0..100 bar, 150 leaves the bar unchanged.
                if (progress_bar.Value != value && progress_bar.Minimum <= value && progress_bar.Maximum >= value)
                    progress_bar.Value = value;
            }
            else
                progress_bar.Invoke(new SetProgressBarValueDelegate(SetProgressBarValue), progress_bar, value);
        }

        #endregion

        #region Colors

        /// <summary>
        /// Delegate para aplicar cores
        /// </summary>
        /// <param name="item">item do controlo</param>
        /// <param name="color">Cor a aplicar</param>
        delegate void SetControlColorDelegate(System.Windows.Forms.Control item, System.Drawing.Color color);

        /// <summary>
        /// muda o fundo de forma segura
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="color">Cor para aplicar</param>
        public static void SetControlBackcolor(System.Windows.Forms.Control ctrl, System.Drawing.Color color)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                // Only written on a change to avoid an unneeded repaint.
                if (ctrl.BackColor != color)
                    ctrl.BackColor = color;
            }
            else if (UiElementCanBeManipulated(ctrl))
                try
                {
                    ctrl.Invoke(new SetControlColorDelegate(SetControlBackcolor), ctrl, color);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
                }
        }

        /// <summary>
        /// muda a cor do texto de varios controlos de forma segura
        /// </summary>
        /// <param name="control_colors">controlos e cores para aplicar</param>
        public static void SetControlForecolor(Tuple<System.Windows.Forms.Control, System.Drawing.Color>[] control_colors)
        {
            // A null array throws here; each pair is applied independently.
            foreach (Tuple<System.Windows.Forms.Control, System.Drawing.Color> control_color in control_colors)
                SetControlForecolor(control_color.Item1, control_color.Item2);
        }

        /// <summary>
        /// muda a cor do texto de forma segura
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="color">Cor para aplicar</param>
        public static void SetControlForecolor(System.Windows.Forms.Control ctrl, System.Drawing.Color color)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                if (ctrl.ForeColor != color)
                    ctrl.ForeColor = color;
            }
            else
                ctrl.Invoke(new SetControlColorDelegate(SetControlForecolor), ctrl, color);
        }

        /// <summary>
        /// muda a cor do texto de forma segura
        /// </summary>
        /// <param name="item">controlo</param>
        /// <param name="color">Cor para aplicar</param>
        public static void SetControlForecolor(System.Windows.Forms.ToolStripItem item, System.Drawing.Color color)
        {
            if (!UiElementCanBeManipulated(item))
                return;

            // An unchanged colour returns before any marshalling.
            if (!(item.ForeColor != color))
                return;

            // ToolStripItem is not a Control, so marshalling goes through its owning ToolStrip;
            // items with no current parent are skipped.
            System.Windows.Forms.ToolStrip? tool = item.GetCurrentParent();
            if (tool is null)
                return;

            if (!tool.InvokeRequired)
                item.ForeColor = color;
            else
                tool.Invoke(new SetToolstripBackcolorDelegate(SetControlForecolor), item, color);
        }

        #endregion

        #region Enables

        /// <summary>
        /// Activa de forma segura um controlo
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void EnableControl(System.Windows.Forms.Control ctrl)
        {
            SetControlEnabledState(ctrl, true);
        }

        /// <summary>
        /// Desactiva de forma segura um controlo
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void DisableControl(System.Windows.Forms.Control ctrl)
        {
            SetControlEnabledState(ctrl, false);
        }

        /// <summary>
        /// Delegate que desactiva os controlos
        /// </summary>
        /// <param name="ctrl">controlos</param>
        /// <param name="enabled">estado</param>
        private delegate void SetControlEnabledStateDelegate(System.Windows.Forms.Control ctrl, bool enabled);

        /// <summary>
        /// Altera o estado do controlo (Enabled a true/false)
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void SetControlEnabledState(System.Windows.Forms.Control ctrl, bool enabled)
        {
            // Only these exact container types are walked into; subclasses are not, because
            // GetType is compared with ==.
            System.Type[] types = new System.Type[] {
                typeof(System.Windows.Forms.GroupBox),
                typeof(System.Windows.Forms.Panel),
            };

            if (UiElementCanBeManipulated(ctrl))
            {
                foreach (var item in types)
                {
                    // Children are set before the container itself, recursively, so nested
                    // GroupBox or Panel contents follow as well.
                    if (ctrl.GetType() == item)
                        foreach (System.Windows.Forms.Control c in ctrl.Controls)
                            SetControlEnabledState(c, enabled);
                }

                try
                {
                    if (!ctrl.InvokeRequired)
                    {
                        // Only written on a change so no extra EnabledChanged event fires.
                        if (ctrl.Enabled != enabled)
                            ctrl.Enabled = enabled;
                    }
                    else if (UiElementCanBeManipulated(ctrl))
                        ctrl.Invoke(new SetControlEnabledStateDelegate(SetControlEnabledState), ctrl, enabled);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
                }
            }
        }

        /// <summary>
        /// Delegate que remove os controlos
        /// </summary>
        /// <param name="ctrl">controlos</param>
        private delegate void RemoveControlDelegate(System.Windows.Forms.Control ctrl);

        /// <summary>
        /// Remove de forma segura o controlo do parent ou do form, caso não exista é ignorado
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void RemoveControl(System.Windows.Forms.Control ctrl)
        {
            System.Windows.Forms.Form form;
            // The out form is used below when the control has no parent. It stays null for a
            // control with its own handle, such as one already removed, which is then ignored.
            if (!UiElementCanBeManipulated(ctrl, out form))
                return;

            if (ctrl.Parent is not null)
            {
                // The removal is marshalled to the parent's thread; the re-invoke goes through the
                // control itself, which shares that thread.
                if (!ctrl.Parent.InvokeRequired)
                    ctrl.Parent.Controls.Remove(ctrl);
                else
                    ctrl.Invoke(new RemoveControlDelegate(RemoveControl), ctrl);
            }
            else if (form is not null)
            {
                if (!form.InvokeRequired)
                    form.Controls.Remove(ctrl);
                else
                    ctrl.Invoke(new RemoveControlDelegate(RemoveControl), ctrl);
            }
        }
        #endregion

        #region Visibility

        /// <summary>
        /// Esconde os controlos
        /// </summary>
        /// <param name="controls">controlos</param>
        public static void HideControl(System.Windows.Forms.Control[] controls)
        {
            // A null array throws; each control is hidden independently.
            foreach (System.Windows.Forms.Control ctrl in controls)
                HideControl(ctrl);
        }

        /// <summary>
        /// Esconde o controlo de forma segura
        /// </summary>
        /// <param name="ctrl"> Controlo para esconder</param>
        public static void HideControl(System.Windows.Forms.Control ctrl)
        {
            SetControlVisibility(ctrl, false);
        }

        /// <summary>
        /// Mostra de forma segura os controlos
        /// </summary>
        /// <param name="controls">controlos</param>
        public static void ShowControl(System.Windows.Forms.Control[] controls)
        {
            foreach (System.Windows.Forms.Control ctrl in controls)
                ShowControl(ctrl);
        }

        /// <summary>
        /// Mostra de forma segura o controlo
        /// </summary>
        /// <param name="ctrl">Controlo para mostrar</param>
        public static void ShowControl(System.Windows.Forms.Control ctrl)
        {
            SetControlVisibility(ctrl, true);
        }

        /// <summary>
        /// Delegate que muda a visibilidade dos controlos
        /// </summary>
        /// <param name="ctrl">controlos</param>
        /// <param name="is_visible">estado</param>
        private delegate void SetControlVisibilityDelegate(System.Windows.Forms.Control ctrl, bool is_visible);

        /// <summary>
        /// Função base que muda a visibilidade do controlo
        /// </summary>
        /// <param name="ctrl">controlo </param>
        /// <param name="is_visible">estado de visibilidade</param>
        public static void SetControlVisibility(System.Windows.Forms.Control ctrl, bool is_visible)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            // Visible is written even when unchanged, unlike the Enabled helpers.
            if (!ctrl.InvokeRequired)
                ctrl.Visible = is_visible;
            else if (UiElementCanBeManipulated(ctrl))
                try
                {
                    ctrl.Invoke(new SetControlVisibilityDelegate(SetControlVisibility), ctrl, is_visible);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
                }
        }
        #endregion

        #region UpDown

        /// <summary>
        /// Delegate caso seja preciso modificar a updown na ui
        /// </summary>
        /// <param name="ctrl">updown</param>
        /// <param name="new_val">novo valor</param>
        delegate void SetUpDownValueDelegate(System.Windows.Forms.NumericUpDown ctrl, int new_val);

        /// <summary>
        /// Altera o valor da UpDown de forma segura
        /// </summary>
        /// <param name="ctrl">updown</param>
        /// <param name="new_val">novo valor</param>
        public static void SetUpDownValue(System.Windows.Forms.NumericUpDown ctrl, int new_val)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                // The int is compared with the decimal Value and range; values outside
                // Minimum..Maximum are ignored instead of throwing.
                if (new_val != ctrl.Value)
                    if (new_val >= ctrl.Minimum && new_val <= ctrl.Maximum)
                        ctrl.Value = new_val;
            }
            else
                ctrl.Invoke(new SetUpDownValueDelegate(SetUpDownValue), ctrl, new_val);
        }

        #endregion

        #region CheckBox
        /// <summary>
        /// Delegate check box para as threads na UI
        /// </summary>
        /// <param name="ctrl">Controlo a alterar</param>
        /// <param name="check">Estado a definir no cotrolo</param>
        delegate void SetControlCheckedStateDelegate(System.Windows.Forms.Control ctrl, bool check);

        /// <summary>
        /// Altera de forma segura o estado Checked do controlo
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="check">estado</param>
        public static void SetControlCheckedState(System.Windows.Forms.Control ctrl, bool check)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
            {
                // Reflection lets any control with a public writable bool Checked property work,
                // such as CheckBox or RadioButton; controls without it are silently skipped.
                System.Reflection.PropertyInfo? propertyInfo = ctrl.GetType().GetProperty("Checked", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (null != propertyInfo && propertyInfo.CanWrite)
                    if ((bool)propertyInfo.GetValue(ctrl, null) != check)
                        propertyInfo.SetValue(ctrl, check, null);
            }
            else if (UiElementCanBeManipulated(ctrl))
                try
                {
                    ctrl.Invoke(new SetControlCheckedStateDelegate(SetControlCheckedState), ctrl, check);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    Utils.Logging.Logger.Trace("Tried to manipulate disposed object");
                }
        }
        #endregion

        #region Font

        /// <summary>
        /// Delegate que altera a fonte do controlo
        /// </summary>
        /// <param name="ctrl">controlos</param>
        /// <param name="font">nova fonte</param>
        private delegate void SetFontDelegate(System.Windows.Forms.Control ctrl, System.Drawing.Font font);

        /// <summary>
        /// Altera a fonte do controlo de forma segura
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="font">nova fonte</param>
        public static void SetFont(System.Windows.Forms.Control ctrl, System.Drawing.Font font)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            if (!ctrl.InvokeRequired)
                ctrl.Font = font;
            else
                ctrl.Invoke(new SetFontDelegate(SetFont), ctrl, font);
        }

        #endregion

        #region DateTime

        /// <summary>
        /// Delegate que altera a data do controlo
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="date">nova data</param>
        private delegate void SetDateTimeValueDelegate(System.Windows.Forms.DateTimePicker ctrl, System.DateTime date);

        /// <summary>
        /// Altera a data do controlo de forma segura
        /// </summary>
        /// <param name="ctrl">controlo</param>
        /// <param name="date">nova data</param>
        public static void SetDateTimeValue(System.Windows.Forms.DateTimePicker ctrl, DateTime date)
        {
            // DateTime.MinValue and MaxValue are rejected, so only dates strictly between them are
            // set; the picker's own MinDate and MaxDate still apply.
            if (!UiElementCanBeManipulated(ctrl) || date <= DateTime.MinValue || date >= DateTime.MaxValue)
                return;

            if (!ctrl.InvokeRequired)
                ctrl.Value = date;
            else
                ctrl.Invoke(new SetDateTimeValueDelegate(SetDateTimeValue), ctrl, date);
        }

        #endregion

        #region Focus
        /// <summary>
        /// Delegate para metodo SetFocus
        /// </summary>
        /// <param name="ctrl">controlo a fazer focus</param>
        delegate void SetFocusDelegate(System.Windows.Forms.Control ctrl);

        /// <summary>
        /// activa de forma segura o foco sobre um controlo
        /// </summary>
        /// <param name="ctrl">controlo a fazer o focus</param>
        public static void SetFocus(System.Windows.Forms.Control ctrl)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            // Focus may return false, for example for a hidden or disabled control; the result is
            // discarded.
            if (!ctrl.InvokeRequired)
                ctrl.Focus();
            else
                ctrl.Invoke(new SetFocusDelegate(SetFocus), ctrl);
        }
        #endregion

        #region Invoke

        /// <summary>
        /// Executa dentro de um InvokeRequired
        /// </summary>
        /// <param name="action">Subrotina para chamar</param>
        public static void InvokeIfRequired(System.Windows.Forms.Control control, System.Windows.Forms.MethodInvoker action)
        {
            // Unlike the other helpers, no usability check is made; a null or disposed control
            // throws.
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
        #endregion

        #region ListBox

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="ctrl">Lista</param>
        delegate void ListBoxRemoveSelectedItemDelegate(System.Windows.Forms.ListBox ctrl);

        /// <summary>
        /// Remove o item selecionado da lista generica
        /// </summary>
        /// <param name="ctrl">lista</param>
        public static void ListBoxRemoveSelectedItem(System.Windows.Forms.ListBox ctrl)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            // The selection is read before marshalling; the UI-thread pass reads it again, so it
            // removes whatever is selected at that moment.
            if (ctrl.SelectedIndex >= 0 && ctrl.SelectedIndex < ctrl.Items.Count)
            {
                if (!ctrl.InvokeRequired)
                    ctrl.Items.RemoveAt(ctrl.SelectedIndex);
                else
                    ctrl.Invoke(new ListBoxRemoveSelectedItemDelegate(ListBoxRemoveSelectedItem), ctrl);
            }
        }

        /// <summary>
        /// Delegate Generico
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctrl"></param>
        /// <param name="items"></param>
        delegate void ListBoxSetItemsDelegate<T>(System.Windows.Forms.ListBox ctrl, List<T> items);

        /// <summary>
        ///  Delegate
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="data"></param>
        delegate void setDataSourceDelegate(System.Windows.Forms.ListBox ctrl, object data);

        /// <summary>
        /// Define de forma segura o data source de uma ListBox
        /// </summary>
        /// <param name="ctrl">Lista</param>
        /// <param name="data">lista de itens</param>
        public static void setDataSource(System.Windows.Forms.ListBox ctrl, object data)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            // Assigning null unbinds the list.
            if (!ctrl.InvokeRequired)
               ctrl.DataSource = data;
            else
                ctrl.Invoke(new setDataSourceDelegate(setDataSource), ctrl, data);
        }

        /// <summary>
        /// Returns true when the list was rebuilt; the delegate returns the bool from the UI-thread
        /// pass.
        /// </summary>
        delegate bool CheckedListBoxSetItemsDelegate<T>(System.Windows.Forms.CheckedListBox ctrl, List<T> items, List<bool> checks);

        /// <summary>
        /// Define de forma segura os itens de uma lista generica
        /// </summary>
        /// <typeparam name="T">Tipo de elementos na lista</typeparam>
        /// <param name="ctrl">lista</param>
        /// <param name="items">itens a gravar</param>
        public static bool CheckedListBoxSetItems<T>(System.Windows.Forms.CheckedListBox ctrl, List<T> items, List<bool> checks)
        {
            int topIndex = 0;
            bool status = false;

            if (!UiElementCanBeManipulated(ctrl) || items is null || checks is null)
                return status;

            // Each item needs exactly one check flag, matched by position; mismatched lengths
            // return false with nothing changed.
            if (items.Count != checks.Count)
                return status;

            try
            {
                if (!ctrl.InvokeRequired)
                {
                    // The scroll position is saved before clearing because Clear resets it.
                    topIndex = ctrl.TopIndex;

                    ctrl.Items.Clear();

                    for (int i = 0; i < items.Count; ++i)
                        ctrl.Items.Add(items[i], checks[i]);

                    // Restored only when still inside the new item count; e.g. top 12 with 10 new
                    // items keeps the reset position.
                    if (topIndex >= 0 && topIndex < items.Count)
                        ctrl.TopIndex = topIndex;

                    status = true;
                }
                else
                    status = (bool)ctrl.Invoke(new CheckedListBoxSetItemsDelegate<T>(CheckedListBoxSetItems), ctrl, items, checks);
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }

            return status;
        }

        delegate bool CheckedListBoxAddItemDelegate<T>(System.Windows.Forms.CheckedListBox ctrl, T item, bool is_checked);

        /// <summary>
        /// Adiciona um item a uma lista com checkboxes
        /// </summary>
        /// <typeparam name="T">Tipo de elementos na lista</typeparam>
        /// <param name="ctrl">lista</param>
        /// <param name="item">item a adicionar</param>
        /// <param name="is_checked">estado do item</param>
        public static bool CheckedListBoxAddItem<T>(System.Windows.Forms.CheckedListBox ctrl, T item, bool is_checked)
        {
            bool status = false;

            try
            {
                // Unlike its neighbours, this adds directly with no usability or thread check, so
                // it must be called on the UI thread with a live list.
                ctrl.Items.Add(item, is_checked);
                status = true;
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }

            return status;
        }

        /// <summary>
        /// Delegate que recebe controlo e o item seleccionado
        /// </summary>
        /// <param name="ctrl">lista</param>
        /// <param name="selected">item selecionado</param>
        delegate bool ListBoxSetSelectedDelegate(System.Windows.Forms.ListBox ctrl, object selected);

        /// <summary>
        /// Define de forma segura o item selecionado de uma lista generica
        /// </summary>
        /// <param name="ctrl">lista</param>
        /// <param name="selected">selecção </param>
        /// <returns>estado da operação</returns>
        public static bool ListBoxSetSelected(System.Windows.Forms.ListBox ctrl, object selected)
        {
            bool status = false;

            if (!UiElementCanBeManipulated(ctrl))
                return status;

            try
            {
                if (!ctrl.InvokeRequired)
                {
                    // An object not in Items leaves no selection; null clears it.
                    ctrl.SelectedItem = selected;
                    status = true;
                }
                else
                    status = (bool)ctrl.Invoke(new ListBoxSetSelectedDelegate(ListBoxSetSelected), ctrl, selected);
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }

            return status;
        }

        /// <summary>
        /// Limpa a seleção
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static bool ListBoxClearSelection(System.Windows.Forms.ListBox ctrl)
        {
            // Passes -1: single selection takes it as no selection; in multi-select modes no index
            // matches, so the loop deselects every item.
            return ListBoxSetSelectedIndex(ctrl, -1);
        }

        /// <summary>
        /// Delegate que recebe controlo e o indice seleccionado
        /// </summary>
        /// <param name="ctrl">lista</param>
        /// <param name="selected_index">item selecionado</param>
        delegate bool ListBoxSetSelectedIndexDelegate(System.Windows.Forms.ListBox ctrl, int selected_index);

        /// <summary>
        /// Define de forma segura o item selecionado de uma lista generica
        /// </summary>
        /// <param name="ctrl">lista</param>
        /// <param name="selected_index">selecção </param>
        /// <returns>estado da operação</returns>
        public static bool ListBoxSetSelectedIndex(System.Windows.Forms.ListBox ctrl, int selected_index)
        {
            bool status = false;

            if (!UiElementCanBeManipulated(ctrl))
                return status;

            try
            {
                if (!ctrl.InvokeRequired)
                {
                    // Single-selection lists use SelectedIndex; the other modes deselect all items
                    // except the given index through SetSelected.
                    if (ctrl.SelectionMode == System.Windows.Forms.SelectionMode.One)
                        ctrl.SelectedIndex = selected_index;
                    else
                        for(int i = 0; i < ctrl.Items.Count; ++i)
                            ctrl.SetSelected(i, i == selected_index);

                    status = true;
                }
                else
                    status = (bool)ctrl.Invoke(new ListBoxSetSelectedIndexDelegate(ListBoxSetSelectedIndex), ctrl, selected_index);
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }

            return status;
        }

        delegate bool ListBoxClearDelegate(System.Windows.Forms.ListBox ctrl);

        /// <summary>
        /// Limpa os itens de uma ListBox
        /// </summary>
        /// <param name="ctrl">lista</param>
        public static bool ListBoxClear(System.Windows.Forms.ListBox ctrl)
        {
            bool status = false;

            if (!UiElementCanBeManipulated(ctrl))
                return status;

            if (!ctrl.InvokeRequired)
            {
                ctrl.Items.Clear();
                status = true;
            }
            else
                status = (bool)ctrl.Invoke(new ListBoxClearDelegate(ListBoxClear), ctrl);

            return status;
        }

        delegate bool ListBoxEnsureSelectedIsVisibleDelegate(System.Windows.Forms.ListBox ctrl);

        public static bool ListBoxEnsureSelectedIsVisible(System.Windows.Forms.ListBox listbox)
        {
            bool status = false;

            if (!UiElementCanBeManipulated(listbox))
                return status;

            if (!listbox.InvokeRequired)
            {
                // Estimates visible rows as client height over item height plus 2 pixels; e.g. 100
                // / (13 + 2) = 6 rows.
                int visibleItems = listbox.ClientSize.Height / (listbox.ItemHeight + 2);

                // An empty list or a stale index counts as success without scrolling.
                if (listbox.Items.Count == 0 || listbox.SelectedIndex >= listbox.Items.Count)
                    return true;

                // Scrolls only when the selection lies above the top row or past the last
                // estimated visible row, then puts it at the top.
                if (listbox.SelectedIndex < listbox.TopIndex || listbox.SelectedIndex >= (listbox.TopIndex + visibleItems))
                {
                    listbox.TopIndex = listbox.SelectedIndex;
                    status = true;
                }

                // Returns true whether or not a scroll was needed.
                status = true;
            }
            else
                status = (bool)listbox.Invoke(new ListBoxEnsureSelectedIsVisibleDelegate(ListBoxEnsureSelectedIsVisible), listbox);

            return status;
        }

        /// <summary>
        /// Define de forma segura os itens de uma lista generica
        /// </summary>
        /// <typeparam name="T">Tipo de elementos na lista</typeparam>
        /// <param name="ctrl">lista</param>
        /// <param name="items">itens a gravar</param>
        public static void ListBoxSetItems<T>(System.Windows.Forms.ListBox ctrl, List<T> items)
        {
            int topIndex = 0;

            if (!UiElementCanBeManipulated(ctrl) || items is null)
                return;

            if (!ctrl.InvokeRequired)
            {
                // Rebuilt only when contents or order differ; every current item is cast to T, so
                // the list must hold only T items.
                if (!(items.ContentMatchesInOrder(ctrl.Items.Cast<T>().ToList())))
                {
                    // Saved before clearing because Clear resets the scroll position.
                    topIndex = ctrl.TopIndex;

                    ctrl.Items.Clear();

                    for (int i = 0; i < items.Count; ++i)
                        ctrl.Items.Add(items[i]);

                    // Restored only when it still fits the new item count.
                    if (topIndex >= 0 && topIndex < items.Count)
                        ctrl.TopIndex = topIndex;
                }
            }
            else
                ctrl.Invoke(new ListBoxSetItemsDelegate<T>(ListBoxSetItems), ctrl, items);
        }

        #endregion

        #region ListView

        /// <summary>
        /// Delegate para alterar o AllowDrop de uma ListView
        /// </summary>
        /// <param name="view">view a alterar</param>
        /// <param name="allow_drop">novo estado</param>
        delegate void SetListViewAllowDropDelegate(System.Windows.Forms.ListView view, bool allow_drop);

        /// <summary>
        /// Muda o estado do AllowDrop numa ListView de forma segura
        /// </summary>
        /// <param name="view">view dir</param>
        /// <param name="allow_drop">novo estado</param>
        public static void SetListViewAllowDrop(System.Windows.Forms.ListView view, bool allow_drop)
        {
            if (!UiElementCanBeManipulated(view))
                return;

            if (!view.InvokeRequired)
                view.AllowDrop = allow_drop;
            else
                view.Invoke(new SetListViewAllowDropDelegate(SetListViewAllowDrop), view, allow_drop);
        }

        /// <summary>
        /// Delegate para obter os itens de um ListView
        /// </summary>
        /// <param name="lstview">controlo</param>
        /// <returns>colecção de items</returns>
        delegate System.Windows.Forms.ListView.ListViewItemCollection GetListViewItemsDelegate(System.Windows.Forms.ListView lstview);

        /// <summary>
        /// Obtem a lista de items de um ListView
        /// </summary>
        /// <param name="lstview">controlo</param>
        /// <returns>colecção de items</returns>
        public static System.Windows.Forms.ListView.ListViewItemCollection? GetListViewItems(System.Windows.Forms.ListView lstview)
        {
            System.Windows.Forms.ListView.ListViewItemCollection? items = null;

            if (!UiElementCanBeManipulated(lstview))
                return items;

            if (!lstview.InvokeRequired)
            {
                // Each item is cloned into a collection owned by a new, separate ListView, because
                // a ListViewItem belongs to one list at a time; the caller gets copies detached
                // from the source view.
                items = new System.Windows.Forms.ListView.ListViewItemCollection(new System.Windows.Forms.ListView());
                foreach (System.Windows.Forms.ListViewItem i in lstview.Items)
                    items.Add((System.Windows.Forms.ListViewItem)i.Clone());
            }
            else
                items = (System.Windows.Forms.ListView.ListViewItemCollection?)lstview.Invoke(new GetListViewItemsDelegate(GetListViewItems), lstview);

            return items;

        }

        /// <summary>
        /// Metodo de Delegate para os Threads da Thread UI
        /// </summary>
        /// <param name="list">Listview a modificar</param>
        /// <param name="index">Indice a modificar</param>
        /// <param name="column">Coluna a modificar</param>
        /// <param name="new_text">Novo valor</param>
        delegate void SetListViewTextDelegate(System.Windows.Forms.ListView list, int index, int column, string new_text);

        /// <summary>
        /// Altera o texto de um view de forma segura
        /// </summary>
        /// <param name="list">view</param>
        /// <param name="index">row</param>
        /// <param name="column">coluna</param>
        /// <param name="new_text">texto</param>
        public static void SetText(System.Windows.Forms.ListView list, int index, int column, string new_text)
        {
            if (!UiElementCanBeManipulated(list))
                return;

            if (!list.InvokeRequired)
            {
                // Neither index nor column is range-checked; text is only written when it differs.
                if (String.Compare(list.Items[index].SubItems[column].Text, new_text) != 0)
                    list.Items[index].SubItems[column].Text = new_text;
            }
            else
                list.Invoke(new SetListViewTextDelegate(SetText), list, index, column, new_text);
        }

        /// <summary>
        /// Altera de forma segura a TAG associada a um item da lista
        /// </summary>
        /// <param name="list"></param>
        /// <param name="index"></param>
        /// <param name="tag"></param>
        delegate void SetTagDelegate(System.Windows.Forms.ListView list, int index, object tag);

        /// <summary>
        /// Muda o TAG
        /// </summary>
        /// <param name="list">Lista</param>
        /// <param name="index">indice do item</param>
        /// <param name="tag">tag</param>
        public static void SetTag(System.Windows.Forms.ListView list, int index, object tag)
        {
            if (!UiElementCanBeManipulated(list))
                return;

            // The index is not range-checked.
            if (!list.InvokeRequired)
                list.Items[index].Tag = tag;
            else
                list.Invoke(new SetTagDelegate(SetTag), list, index, tag);
        }

        /// <summary>
        /// Valida se as 2 ListViewItemCollection contem iguais elementos, não importa a ordem dos elementos
        /// </summary>
        /// <param name="list1_original">Lista 1</param>
        /// <param name="list2_original">Lista 2</param>
        /// <returns>TRUE se contem os mesmos elementos</returns>
        public static bool ListViewItemCollectionContainSameElements(System.Windows.Forms.ListView.ListViewItemCollection list1_original, System.Windows.Forms.ListView.ListViewItemCollection list2_original)
        {
            // Returns false when the counts differ.
            bool ret = false;

            // Two scratch ListViews own the temporary collections, one each, since a collection is
            // a view of its owner's items; both are disposed at the end.
            System.Windows.Forms.ListView lstview = new System.Windows.Forms.ListView();
            System.Windows.Forms.ListView lstview2 = new System.Windows.Forms.ListView();

            if (list1_original.Count == list2_original.Count)
            {
                System.Windows.Forms.ListView.ListViewItemCollection list1 = new System.Windows.Forms.ListView.ListViewItemCollection(lstview);
                System.Windows.Forms.ListView.ListViewItemCollection list2 = new System.Windows.Forms.ListView.ListViewItemCollection(lstview2);

                for (int i = 0; i < list1_original.Count && i < list2_original.Count; ++i)
                {
                    // Only item Text is compared; tags, subitems and colours are ignored.
                    list1.Add(list1_original[i].Text);
                    list2.Add(list2_original[i].Text);
                }

                ret = true;
                while (ret && list1.Count > 0 && list2.Count == list1.Count)
                {
                    System.Windows.Forms.ListViewItem item1 = list1[0];

                    ret = false;
                    for (int i = 0; !ret && i < list2.Count; ++i)
                    {
                        System.Windows.Forms.ListViewItem item2 = list2[i];
                        // Case-sensitive comparison of the texts.
                        if (String.Compare(item1.Text, item2.Text, false) == 0)
                        {
                            list1.RemoveAt(0);
                            list2.RemoveAt(i);

                            ret = true;
                        }
                    }
                }

                // True only when every element was paired off and both lists are empty.
                if (ret && list1.Count == list2.Count && list1.Count == 0)
                    ret = true;
                else
                    ret = false;

                try
                {
                    list1.Clear();
                    list2.Clear();

                }
                catch
                {
                }
            }

            try
            {
                // Disposal errors are swallowed so the result is still returned.
                lstview.Dispose();
                lstview2.Dispose();
            }
            catch
            {

            }

            return ret;
        }

        #endregion

        #region TextBox

        /// <summary>
        /// Delegate para anexar texto a textbox
        /// </summary>
        /// <param name="text_box">TextBox</param>
        /// <param name="new_line">Linha de Texto</param>
        delegate void AppendTextDelegate(System.Windows.Forms.TextBoxBase text_box, string new_line);

        /// <summary>
        /// Remove os caracteres não numericos de um campo
        /// </summary>
        /// <param name="text_box">textBox a validar</param>
        public static void RemoveNonNumericChars(System.Windows.Forms.TextBoxBase text_box)
        {
            if (!UiElementCanBeManipulated(text_box, out _))
                return;

            int value;
            // Text that already parses as an Int32 is left as is; note this accepts a leading
            // sign, which the stripping would otherwise touch.
            if (text_box.Text.Length > 0 && !Int32.TryParse(text_box.Text, out value))
                SetText(text_box, StringUtils.RemoveNonNumericChars(text_box.Text));
        }


        /// <summary>
        /// Remove os caracteres não hexadecimais de um campo
        /// </summary>
        /// <param name="text_box">textBox a validar</param>
        public static void RemoveNonHexChars(System.Windows.Forms.TextBoxBase text_box)
        {
            if (!UiElementCanBeManipulated(text_box, out _))
                return;

            // Written back through SetText, which only assigns when the text changed.
            SetText(text_box, StringUtils.RemoveNonHexChars(text_box.Text));
        }

        /// <summary>
        /// adiciona uma linha de texto a uma textbox
        /// </summary>
        /// <param name="text_box">textbox</param>
        /// <param name="new_line">texto da nova linha</param>
        public static void AppendText(System.Windows.Forms.TextBoxBase text_box, string new_line)
        {
            if (!UiElementCanBeManipulated(text_box))
                return;

            // AppendText does not add a newline; the caller supplies any line break.
            if (!text_box.InvokeRequired)
                text_box.AppendText(new_line);
            else if (UiElementCanBeManipulated(text_box))
                try
                {
                    text_box.Invoke(new AppendTextDelegate(AppendText), text_box, new_line);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    Utils.Logging.Logger.Trace("Tried to manipulate a disposed object");
                }

        }

        /// <summary>
        /// Delegate com as Cores
        /// </summary>
        /// <param name="text_box">TextBox</param>
        /// <param name="new_line">Linha de Texto</param>
        /// <param name="color">Cor a aplicar</param>
        delegate void AppendTextWColorDelegate(System.Windows.Forms.RichTextBox text_box, string new_line, System.Drawing.Color color);

        /// <summary>
        /// adiciona uma linha de texto a uma textbox com cores
        /// </summary>
        /// <param name="text_box">textbox</param>
        /// <param name="new_line">texto da nova linha</param>
        /// <param name="color">cor</param>
        public static void AppendText(System.Windows.Forms.RichTextBox text_box, string new_line, System.Drawing.Color color)
        {

            if (!UiElementCanBeManipulated(text_box))
                return;

            if (!text_box.InvokeRequired)
            {
                // The length before appending marks where the new text starts, so only that text
                // is coloured.
                int old_len = text_box.TextLength;
                text_box.AppendText(new_line);
                //set the highlighting-start-point to the last char received
                text_box.Select(old_len, new_line.Length);
                // Applies the colour to the selected new text only.
                text_box.SelectionColor = color;
                //set the highlighting-start-point back to the last char in buffer
                text_box.Select(text_box.Text.Length, 0);
            }
            else if (UiElementCanBeManipulated(text_box))
                try
                {
                    text_box.Invoke(new AppendTextWColorDelegate(AppendText), text_box, new_line, color);
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is System.ComponentModel.InvalidAsynchronousStateException)
                {
                    // Logged at Debug, not Trace like the other disposal handlers.
                    Utils.Logging.Logger.Debug("Tried to manipulate a disposed object");
                }
        }

        /// <summary>
        /// Delegate usada para alterar o estado read only de uma textBox de forma segura
        /// </summary>
        /// <param name="text_box">TextBox</param>
        /// <param name="is_read_only">Novo estado</param>
        delegate void SetTextBoxReadOnlyStateDelegate(System.Windows.Forms.TextBox text_box, bool is_read_only);

        /// <summary>
        /// Altera de forma segura o estado read_only da textbox
        /// </summary>
        /// <param name="text_box">textbox</param>
        /// <param name="is_read_only">novo estado</param>
        public static void SetTextBoxReadOnlyState(System.Windows.Forms.TextBox text_box, bool is_read_only)
        {
            if (!UiElementCanBeManipulated(text_box, out _))
                return;

            if (!text_box.InvokeRequired)
                text_box.ReadOnly = is_read_only;
            else
                text_box.Invoke(new SetTextBoxReadOnlyStateDelegate(SetTextBoxReadOnlyState), text_box, is_read_only);
        }

        /// <summary>
        /// Delegate usada para fazer auto scroll de uma textbox
        /// </summary>
        /// <param name="text_box">textBox:</param>
        delegate void ScrollTextBoxToLastDataDelegate(System.Windows.Forms.TextBoxBase text_box);

        /// <summary>
        /// Faz de forma segura o scroll numa textBox para a ultima actualização de dados
        /// </summary>
        /// <param name="text_box"></param>
        public static void ScrollTextBoxToLastData(System.Windows.Forms.TextBoxBase text_box)
        {
            if (!UiElementCanBeManipulated(text_box, out _))
                return;

            if (!text_box.InvokeRequired)
            {
                // Multiline boxes need ScrollToCaret to scroll; single-line boxes only move the
                // caret to the end.
                if (text_box.Multiline)
                {
                    text_box.SelectionStart = text_box.TextLength;
                    text_box.ScrollToCaret();
                }
                else
                    text_box.Select(text_box.Text.Length, 0);
            }
            else
                text_box.Invoke(new ScrollTextBoxToLastDataDelegate(ScrollTextBoxToLastData), text_box);
        }

        delegate void SetReadonlyStateDelegate(System.Windows.Forms.TextBox text_box, bool is_readonly);

        public static void SetReadonlyState(System.Windows.Forms.TextBox text_box, bool is_readonly)
        {
            if (!UiElementCanBeManipulated(text_box))
                return;

            if (!text_box.InvokeRequired)
            {
                // Only written on a change so no extra ReadOnlyChanged event fires.
                if (text_box.ReadOnly != is_readonly)
                    text_box.ReadOnly = is_readonly;
            }
            else
                text_box.Invoke(new SetReadonlyStateDelegate(SetReadonlyState), text_box, is_readonly);
        }

        #endregion

        #region Toolstrip

        /// <summary>
        /// Verifica se pode ser despoletado o refresh da form
        /// </summary>
        /// <param name="tool_strip"></param>
        /// <returns></returns>
        public static bool UiElementCanBeManipulated(System.Windows.Forms.ToolStripItem tool_strip)
        {
            return UiElementCanBeManipulated(tool_strip, out _);
        }

        /// <summary>
        /// Verifica se pode ser despoletado o refresh da form
        /// </summary>
        /// <param name="tool_strip"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        public static bool UiElementCanBeManipulated(System.Windows.Forms.ToolStripItem tool_strip, out System.Windows.Forms.Form form)
        {

            bool can_be_manipulated = false;

            // As with controls, form is only set when the parent strip has no handle.
            form = null;
            // An item is usable only when it has a current parent that is not disposed and has a
            // handle, either its own or via its form, and the item itself is not disposed.
            if (tool_strip is not null &&
                tool_strip.GetCurrentParent() is not null &&
                !tool_strip.GetCurrentParent().IsDisposed &&
                (tool_strip.GetCurrentParent().IsHandleCreated || ((form = tool_strip.GetCurrentParent().FindForm()) is not null && !form.IsDisposed && form.IsHandleCreated)) &&
                !tool_strip.IsDisposed)
                can_be_manipulated = true;
            return can_be_manipulated;
        }

        /// <summary>
        /// Delegate que altera o valor da barra de progresso
        /// </summary>
        delegate void SetToolStripProgressBarValueDelegate(System.Windows.Forms.ToolStripProgressBar tool_strip, int value);

        /// <summary>
        /// Seta o valor da barra de progresso
        /// </summary>
        public static void SetProgressBarValue(System.Windows.Forms.ToolStripProgressBar tool_strip, int value)
        {
            if (!UiElementCanBeManipulated(tool_strip))
                return;

            // Thread checks and marshalling go through the owning ToolStrip because the item is
            // not a Control.
            if (!tool_strip.GetCurrentParent().InvokeRequired)
            {
                // Values outside Minimum..Maximum are ignored instead of throwing.
                if (tool_strip.Value != value && tool_strip.Minimum <= value && tool_strip.Maximum >= value)
                    tool_strip.Value = value;
            }
            else
                tool_strip.GetCurrentParent().Invoke(new SetToolStripProgressBarValueDelegate(SetProgressBarValue), tool_strip, value);
        }

        /// <summary>
        /// muda o fundo de forma segura
        /// </summary>
        /// <param name="item">controlo</param>
        /// <param name="color">Cor para aplicar</param>
        public static void SetControlBackcolor(System.Windows.Forms.ToolStripItem item, System.Drawing.Color color)
        {
            try
            {
                if (!UiElementCanBeManipulated(item))
                    return;

                System.Windows.Forms.ToolStrip? tool = item.GetCurrentParent();
                // An unchanged colour or a missing parent does nothing.
                if (tool is not null && item.BackColor != color)
                {
                    if (!tool.InvokeRequired)
                        item.BackColor = color;
                    else
                        tool.Invoke(new SetToolstripBackcolorDelegate(SetControlBackcolor), item, color);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including in the marshalled call, is logged and swallowed.
                Utils.Logging.Logger.Error(ex);
            }
        }

        delegate bool SetImageDelegate(System.Windows.Forms.StatusStrip strip, System.Windows.Forms.ToolStripStatusLabel ctrl, System.Drawing.Image image);

        /// <summary>
        /// Delegate com as Cores
        /// </summary>
        /// <param name="item">Item da toolstrip</param>
        /// <param name="color">Cor a aplicar</param>
        delegate void SetToolstripBackcolorDelegate(System.Windows.Forms.ToolStripItem item, System.Drawing.Color color);

        public static bool SetImage(System.Windows.Forms.StatusStrip strip, System.Windows.Forms.ToolStripStatusLabel ctrl, System.Drawing.Image image)
        {
            bool state = false;
            // Null label or image returns false; the strip is checked separately below.
            if (ctrl is null || image is null)
                return state;

            // The thread check uses the strip passed in, while the Invoke goes through the label's
            // current parent.
            if (!UiElementCanBeManipulated(strip))
                return state;

            if(!strip.InvokeRequired)
            {
                ctrl.Image = image;
                state = true;
            }
            else
                state = (bool)ctrl.GetCurrentParent().Invoke(new SetImageDelegate(SetImage), strip, ctrl, image);


            return state;
        }

        /// <summary>
        /// Delegate do texto da toolstrip
        /// </summary>
        /// <param name="item">Item da toolstrip</param>
        /// <param name="new_text">Texto a atribuir</param>
        delegate void SetToolStripTextDelegate(System.Windows.Forms.ToolStripItem item, string new_text);

        /// <summary>
        /// metodo para alterar o texto de um item da toolstrip de forma segura
        /// </summary>
        /// <param name="item">item da toolstrip</param>
        /// <param name="new_text">texto a definir</param>
        public static void SetToolStripText(System.Windows.Forms.ToolStripItem item, string new_text)
        {   
            if(!UiElementCanBeManipulated(item))
                return;

            // An unchanged text returns before any marshalling.
            if (String.Compare(item.Text, new_text) == 0)
                return;

            System.Windows.Forms.ToolStrip tool = item.GetCurrentParent();

            if (tool is not null)
            {   
                if (!tool.InvokeRequired)
                {
                    // Compared again on the UI thread because the text may have changed while the
                    // call was queued.
                    if (String.Compare(item.Text, new_text) != 0)
                        item.Text = new_text;
                }
                else
                    tool.Invoke(new SetToolStripTextDelegate(SetToolStripText), item, new_text);
            }
        }

        /// <summary>
        /// Delegate caso seja preciso modificar o item do menu na ui
        /// </summary>
        /// <param name="ctrl">item do menu</param>
        /// <param name="enabled">enable</param>
        delegate void SetToolStripItemEnabledStateDelegate(System.Windows.Forms.ToolStripMenuItem ctrl, bool enabled);

        /// <summary>
        /// Altera o estado do controlo (Enabled a true/false)
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void SetControlEnabledState(System.Windows.Forms.ToolStripMenuItem ctrl, bool enabled)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            // The menu item marshals through its current parent strip.
            if (!ctrl.GetCurrentParent().InvokeRequired)
            {
                if (ctrl.Enabled != enabled)
                    ctrl.Enabled = enabled;
            }
            else
                ctrl.GetCurrentParent().Invoke(new SetToolStripItemEnabledStateDelegate(SetControlEnabledState), ctrl, enabled);
        }

        /// <summary>
        /// Activa de forma segura um item do menu
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void EnableControl(System.Windows.Forms.ToolStripMenuItem ctrl)
        {
            SetControlEnabledState(ctrl, true);
        }

        /// <summary>
        /// Desactiva de forma segura um item do menu
        /// </summary>
        /// <param name="ctrl">controlo</param>
        public static void DisableControl(System.Windows.Forms.ToolStripMenuItem ctrl)
        {
            SetControlEnabledState(ctrl, false);
        }

        /// <summary>
        /// Delegate que esconde controlos na GUI
        /// </summary>
        /// <param name="ctrl"></param>
        private delegate void SetToolStripVisibilityDelegate(System.Windows.Forms.ToolStripMenuItem ctrl, bool is_visible);


        /// <summary>
        /// Esconde o controlo de forma segura
        /// </summary>
        /// <param name="ctrl"> Controlo para esconder</param>
        public static void HideControl(System.Windows.Forms.ToolStripMenuItem ctrl)
        {
            SetControlVisibility(ctrl, false);
        }

        /// <summary>
        /// Mostra de forma segura o controlo
        /// </summary>
        /// <param name="ctrl">Controlo para mostrar</param>
        public static void ShowControl(System.Windows.Forms.ToolStripMenuItem ctrl)
        {
            SetControlVisibility(ctrl, true);
        }

        /// <summary>
        /// Função base que muda a visibilidade do controlo
        /// </summary>
        /// <param name="ctrl">controlo </param>
        /// <param name="is_visible">estado de visibilidade</param>
        public static void SetControlVisibility(System.Windows.Forms.ToolStripMenuItem ctrl, bool is_visible)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            // Visible is written even when unchanged.
            if (!ctrl.GetCurrentParent().InvokeRequired)
                ctrl.Visible = is_visible;
            else
                ctrl.GetCurrentParent().Invoke(new SetToolStripVisibilityDelegate(SetControlVisibility), ctrl, is_visible);
        }

        /// <summary>
        /// Delegate que esconde controlos na GUI
        /// </summary>
        /// <param name="ctrl"></param>
        private delegate void SetToolStripLabelVisibilityDelegate(System.Windows.Forms.ToolStripStatusLabel ctrl, bool is_visible);

        /// <summary>
        /// Mostra de forma segura o controlo
        /// </summary>
        /// <param name="ctrl">Controlo para mostrar</param>
        public static void ShowControl(System.Windows.Forms.ToolStripStatusLabel ctrl)
        {
            SetControlVisibility(ctrl, true);
        }

        /// <summary>
        /// Esconde o controlo de forma segura
        /// </summary>
        /// <param name="ctrl"> Controlo para esconder</param>
        public static void HideControl(System.Windows.Forms.ToolStripStatusLabel ctrl)
        {
            SetControlVisibility(ctrl, false);
        }

        /// <summary>
        /// Função base que muda a visibilidade do controlo
        /// </summary>
        /// <param name="ctrl">controlo </param>
        /// <param name="is_visible">estado de visibilidade</param>
        public static void SetControlVisibility(System.Windows.Forms.ToolStripStatusLabel ctrl, bool is_visible)
        {
            if (!UiElementCanBeManipulated(ctrl))
                return;

            try
            {
                // Errors are logged rather than propagated, unlike the menu item overload.
                if (!ctrl.GetCurrentParent().InvokeRequired)
                    ctrl.Visible = is_visible;
                else
                    ctrl.GetCurrentParent().Invoke(new SetToolStripLabelVisibilityDelegate(SetControlVisibility), ctrl, is_visible);
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
            }
        }
        #endregion
    }
}
