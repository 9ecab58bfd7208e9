/*
 * Checks the GuiUtils chart helpers against a shown chart. Series, points and colors are created
 * from the UI thread first. A worker task then adds a series and changes the legend and enabled
 * state, and the test ends with showing and clearing.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Utils.Tests
{
    public class ChartHelperTests
    {
        [Fact]
        public void ChartHelpers_FromUiAndWorkerThreads()
        {
            using var form = new Form();
            var chart = new Chart();
            form.Controls.Add(chart);
            // Showing the form gives the chart a window handle before any helper runs.
            form.Show();

            GuiUtils.chartAddSerie(chart, "level", "Level", ChartValueType.Double);
            GuiUtils.chartAddPointInSerie(chart, "level", 1.0, 10.0);
            GuiUtils.chartSetColorPoint(chart, "level", 0, Color.Red);
            Series series = chart.Series["level"];
            Assert.Equal("Level", series.LegendText);
            // A Series defaults to Column, so this Line comes from chartAddSerie.
            Assert.Equal(SeriesChartType.Line, series.ChartType);
            Assert.Equal(Color.Red, series.Points[0].Color);

            Task worker = Task.Run(() =>
            {
                GuiUtils.chartAddSerie(chart, "time", "Time", ChartValueType.DateTime);
                GuiUtils.chartAddPointInSerie(chart, "time", new DateTime(2024, 1, 1), 5.0);
                GuiUtils.chartSetLegend(chart, "level", "Level (dB)");
                GuiUtils.SerieEnable(chart, "level", false);
            });
            // The test fails unless PumpUntil reports that the worker completed, and a null
            // Exception shows every call from the worker ran without throwing.
            Assert.True(Gui.PumpUntil(() => worker.IsCompleted));
            Assert.Null(worker.Exception);
            // A DateTime X is stored as its OLE Automation date, so the expected value goes
            // through ToOADate.
            Assert.Equal(new DateTime(2024, 1, 1).ToOADate(), chart.Series["time"].Points[0].XValue);
            Assert.Equal("Level (dB)", series.LegendText);
            Assert.False(series.Enabled);

            GuiUtils.showSerie(chart, "level");
            Assert.True(series.Enabled);
            GuiUtils.ClearChart(chart);
            Assert.Equal(0, series.Points.Count);
            Assert.Equal(0, chart.Series["time"].Points.Count);
        }
    }
}
