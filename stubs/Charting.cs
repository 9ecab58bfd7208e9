// Stand-in for System.Windows.Forms.DataVisualization charts: NuGet serves no charting package
// for net48, and Mono's Chart throws NotImplementedException from Series.Add. Used by the builds
// off Windows only. It holds series and points as a chart does and draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartValueType
    {
        Auto,
        Double,
        Single,
        Int32,
        Int64,
        String,
        DateTime,
        Date,
        Time
    }

    public enum SeriesChartType
    {
        Column,
        Line
    }

    public class Chart : Control
    {
        public SeriesCollection Series { get; } = new SeriesCollection();
    }

    public class SeriesCollection : IEnumerable<Series>
    {
        private readonly List<Series> _series = new List<Series>();

        /// <summary>
        /// An unknown name throws, as a chart does.
        /// </summary>
        public Series this[string name]
        {
            get
            {
                Series found = _series.FirstOrDefault(s => s.Name == name);
                if (found == null)
                    throw new ArgumentException($"A chart element with the name '{name}' could not be found.", nameof(name));
                return found;
            }
        }

        public Series Add(string name)
        {
            if (_series.Any(s => s.Name == name))
                throw new ArgumentException($"A chart element with the name '{name}' already exists.", nameof(name));
            var series = new Series(name);
            _series.Add(series);
            return series;
        }

        public IEnumerator<Series> GetEnumerator() => _series.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string LegendText { get; set; } = string.Empty;

        public ChartValueType XValueType { get; set; } = ChartValueType.Auto;

        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;

        public bool Enabled { get; set; } = true;

        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class DataPointCollection
    {
        private readonly List<DataPoint> _points = new List<DataPoint>();

        public int Count => _points.Count;

        public DataPoint this[int index] => _points[index];

        /// <summary>
        /// A DateTime X is kept as an OLE Automation date, as charts keep it.
        /// </summary>
        public int AddXY(object x_value, double y_value)
        {
            double x = x_value is DateTime date ? date.ToOADate() : Convert.ToDouble(x_value);
            _points.Add(new DataPoint(x, y_value));
            return _points.Count - 1;
        }

        public void Clear()
        {
            _points.Clear();
        }
    }

    public class DataPoint
    {
        public DataPoint(double x_value, double y_value)
        {
            XValue = x_value;
            YValues = new[] { y_value };
        }

        public double XValue { get; }

        public double[] YValues { get; }

        public Color Color { get; set; } = Color.Empty;
    }
}
