// Stand-in for WMI (System.Management) on machines without Windows: ManagementClass answers
// from machine.txt beside the binaries, which describes the stand-in machine, one instance a
// line: class, property, value. On Windows the real System.Management package is used instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            var instances = new ManagementObjectCollection();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "machine.txt")))
            {
                string[] parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 3 && string.Equals(parts[0], path, StringComparison.OrdinalIgnoreCase))
                    instances.Add(new ManagementObject(parts[1], parts[2]));
            }
            return instances;
        }

        /// <summary>The stand-in holds no native handle; there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects = new List<ManagementObject>();

        internal void Add(ManagementObject mo)
        {
            objects.Add(mo);
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        public PropertyDataCollection Properties { get; }

        internal ManagementObject(string property, string value)
        {
            Properties = new PropertyDataCollection(property, value);
        }

        public void Dispose()
        {
        }
    }

    public class PropertyDataCollection
    {
        private readonly string name;
        private readonly PropertyData data;

        internal PropertyDataCollection(string name, string value)
        {
            this.name = name;
            data = new PropertyData { Value = value };
        }

        /// <summary>The property, or null when the instance lacks it.</summary>
        public PropertyData this[string propertyName]
        {
            get { return string.Equals(name, propertyName, StringComparison.OrdinalIgnoreCase) ? data : null; }
        }
    }

    public class PropertyData
    {
        public object Value { get; internal set; }
    }
}
