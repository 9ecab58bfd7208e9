/*
 * Checks a file name against a regex that a derived class supplies, then stores the named values
 * that the class parses out of it so they can be looked up by name. The constructor matches first
 * and parses only on success; a name that does not match throws, so a constructed instance always
 * has is_valid true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;


namespace Utils.FileSystem.Generics
{
    public abstract class FileNameGeneric
    {
        private System.Text.RegularExpressions.Regex pattern;

        public string Name { get; set; }
        public string FilePath { get; set; }

        public abstract string Pattern { get; }

        public string extension { get 
            {
                return _extension;
            }
        }

        private string _extension = string.Empty;

        public bool is_valid
        {
            get
            {
                return _is_valid;
            }
        }

        private bool _is_valid;

        Dictionary<string, Param> parameters = new Dictionary<string, Param>();

        /// <summary>
        /// The regex is tested against the file name only, not the folder, and ignores case. The
        /// derived Pattern and ParseFileName run here, before any derived constructor body, so they
        /// can rely only on state set by this point.
        /// </summary>
        public FileNameGeneric(string path)
        {
            _is_valid = true;
            FilePath = path;
            Name = Path.GetFileName(path);
            // Gives the extension without its dot, e.g. "log" for "a.log", and an empty string
            // when there is none.
            _extension = Path.GetExtension(path).TrimStart('.');
            pattern = new Regex(Pattern, RegexOptions.IgnoreCase);
            if (!pattern.IsMatch(Name))
            {
                _is_valid = false;
            }
            if (_is_valid)
            {
                LoadParameters(ParseFileName());
            }
            else
            {
                throw new ArgumentException("Name does not match pattern", "path");
            }
        }

        public abstract List<Param> ParseFileName();

        /// <summary>
        /// Returns false with p null for a null or empty name and for an unknown one; lookup uses
        /// the default case-sensitive string comparison.
        /// </summary>
        public bool TryGetValue(string param_name, out Param p)
        {
            // Fast writing to improve readability
            if (string.IsNullOrEmpty(param_name) ||
                !parameters.TryGetValue(param_name, out p))
                p = null;  // Assign null to the output parameter if the key is not found  
            return p != null;
        }

        public Param GetParam(string param_name)
        {
            Param p;
            if (!TryGetValue(param_name, out p))
            {
                p = null;
            }
            return p;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a name already present, so a ParseFileName
        /// result with repeated names makes construction fail.
        /// </summary>
        public void Set(Param p)
        {
            parameters.Add(p.Name, p);
        }

        private void LoadParameters(List<Param> @params)
        {
            foreach (var p in @params)
            {
                Set(p);
            }
        }
    }

    public abstract class Param
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public abstract int CompareTo(Param obj);
    }

    public partial class Param<T> : Param where T : IComparable
    {
        public Param(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public bool Equals(T obj)
        {
            return Value.Equals(obj);
        }
    }
}
