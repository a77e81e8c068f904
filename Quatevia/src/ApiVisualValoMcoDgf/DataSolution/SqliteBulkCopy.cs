// Stand-in written from its callers (ApiVisualValoMcoDgf.Services.DruidesEPmsi): reads a delimited
// file into objects and runs DestinationQuery once per object, in one transaction, binding each
// @name of the query to the object's property of that name (case ignored).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Quatevia.DataSolution.Common
{
    public class SqliteBulkCopy
    {
        private readonly string _connectionString;

        public string DestinationQuery { get; set; }

        public SqliteBulkCopy(string connectionString)
        {
            _connectionString = connectionString;
        }

        private static PropertyInfo Find(Type t, string name) =>
            t.GetProperty(name) ?? t.GetProperties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>With a header line, columns go to the properties of the same name; without, in property order.
        /// Lines that do not fit throw, unless ignoreErrors.</summary>
        public List<T> GetListFromCSVFile<T>(string path, char separator = ';', bool hasHeader = true, bool ignoreErrors = false) where T : new()
        {
            var result = new List<T>();
            PropertyInfo[] columns = null;
            foreach (var line in File.ReadLines(path))
            {
                if (line.Length == 0) continue;
                var fields = line.Split(separator);
                if (columns == null)
                {
                    columns = hasHeader ? fields.Select(f => Find(typeof(T), f.Trim())).ToArray() : typeof(T).GetProperties();
                    if (hasHeader) continue;
                }
                if (fields.Length < columns.Length)
                {
                    if (ignoreErrors) continue;
                    throw new FormatException("Ligne incomplète : " + line);
                }
                var item = new T();
                for (int i = 0; i < Math.Min(fields.Length, columns.Length); i++)
                    columns[i]?.SetValue(item, fields[i]);
                result.Add(item);
            }
            return result;
        }

        public void Execute<T>(IEnumerable<T> items)
        {
            var names = Regex.Matches(DestinationQuery, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            using (var cnx = new SqliteConnection(_connectionString))
            {
                cnx.Open();
                using (var tr = cnx.BeginTransaction())
                using (var cmd = cnx.CreateCommand())
                {
                    cmd.Transaction = tr;
                    cmd.CommandText = DestinationQuery;
                    var props = names.Select(n => Find(typeof(T), n)).ToList();
                    var parameters = names.Select(n => cmd.Parameters.Add(new SqliteParameter("@" + n, null))).ToList();
                    foreach (var item in items)
                    {
                        for (int i = 0; i < names.Count; i++)
                            parameters[i].Value = props[i]?.GetValue(item) ?? DBNull.Value;
                        cmd.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
            }
        }
    }
}
