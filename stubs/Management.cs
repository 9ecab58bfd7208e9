// Stand-in for WMI (System.Management), which Mono does not implement: every query there throws
// NotImplementedException. Used by the builds off Windows only. It answers
// "select ... from CLASS [where PROPERTY='VALUE']" from the instances, and the relations between
// them, that its caller registers in place of the machine's own; it knows no instance by itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> _properties;

        public string ClassName { get; }

        public ManagementBaseObject(string class_name, IDictionary<string, object> properties)
        {
            ClassName = class_name;
            _properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
        }

        public object this[string property_name] => GetPropertyValue(property_name);

        /// <summary>
        /// A property the instance doesn't have gives null.
        /// </summary>
        public object GetPropertyValue(string property_name)
        {
            _properties.TryGetValue(property_name, out object value);
            return value;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private static readonly List<ManagementObject> _registered = new List<ManagementObject>();
        private readonly List<ManagementObject> _related = new List<ManagementObject>();

        public ManagementObject(string class_name, IDictionary<string, object> properties)
            : base(class_name, properties)
        {
        }

        /// <summary>
        /// Makes the instance visible to queries, as if the machine had it.
        /// </summary>
        public static void Register(ManagementObject instance)
        {
            lock (_registered) _registered.Add(instance);
        }

        public static void ClearRegistered()
        {
            lock (_registered) _registered.Clear();
        }

        internal static List<ManagementObject> Registered()
        {
            lock (_registered) return new List<ManagementObject>(_registered);
        }

        /// <summary>
        /// Relates the two instances both ways, as a disk and its partitions are.
        /// </summary>
        public void Relate(ManagementObject other)
        {
            _related.Add(other);
            other._related.Add(this);
        }

        public ManagementObjectCollection GetRelated(string related_class)
        {
            return new ManagementObjectCollection(_related.Where(o =>
                string.Equals(o.ClassName, related_class, StringComparison.OrdinalIgnoreCase)));
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            _objects = objects.ToList();
        }

        public IEnumerator<ManagementObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly Regex _query_syntax = new Regex(
            @"^\s*select\s+.+?\s+from\s+(?<class>\w+)(\s+where\s+(?<property>\w+)\s*=\s*'(?<value>[^']*)')?\s*$",
            RegexOptions.IgnoreCase);

        private readonly string _query;

        public ManagementObjectSearcher(string query)
        {
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            Match match = _query_syntax.Match(_query);
            if (!match.Success)
                throw new ArgumentException("Invalid query: " + _query);
            string class_name = match.Groups["class"].Value;
            string property = match.Groups["property"].Success ? match.Groups["property"].Value : null;
            string value = match.Groups["value"].Value;
            return new ManagementObjectCollection(ManagementObject.Registered().Where(o =>
                string.Equals(o.ClassName, class_name, StringComparison.OrdinalIgnoreCase) &&
                (property == null || string.Equals(Convert.ToString(o.GetPropertyValue(property)), value, StringComparison.OrdinalIgnoreCase))));
        }

        public void Dispose()
        {
        }
    }
}
