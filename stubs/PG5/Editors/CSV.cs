/*
 * Stand-in for the maker's library ElveRo.PG5.CSV (not to be had): writes and reads
 * separated-value files. A field holding the separator, the qualifier or a line break is written
 * between qualifiers (always, when quoteAll), a qualifier inside doubled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ElveRo.PG5.CSV
{
    public class CSVWriter : IDisposable
    {
        private readonly TextWriter writer;
        private readonly char separator;
        private readonly char qualifier;

        public CSVWriter(Stream stream, char separator, char qualifier)
            : this(new StreamWriter(stream, new UTF8Encoding(false)), separator, qualifier)
        {
        }

        public CSVWriter(TextWriter writer, char separator, char qualifier)
        {
            this.writer = writer;
            this.separator = separator;
            this.qualifier = qualifier;
        }

        /// <summary>Writes one line of fields.</summary>
        public void WriteLine(IEnumerable<string> fields, bool quoteAll)
        {
            writer.WriteLine(string.Join(separator.ToString(), fields.Select(f => Quote(f ?? string.Empty, quoteAll))));
        }

        private string Quote(string field, bool quoteAll)
        {
            if (!quoteAll && field.IndexOfAny(new[] { separator, qualifier, '\r', '\n' }) < 0) return field;
            string q = qualifier.ToString();
            return q + field.Replace(q, q + q) + q;
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }

    public class CSVReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly char separator;
        private readonly char qualifier;
        private readonly bool skipHeader;

        public CSVReader(Stream stream, char separator, char qualifier, bool skipHeader)
        {
            reader = new StreamReader(stream, Encoding.UTF8, true);
            this.separator = separator;
            this.qualifier = qualifier;
            this.skipHeader = skipHeader;
        }

        /// <summary>The lines of the file split into fields (the first line left out when it is a header).</summary>
        public IEnumerable<string[]> Lines()
        {
            bool first = true;
            string[] fields;
            while ((fields = ReadRecord()) != null)
            {
                if (first && skipHeader) { first = false; continue; }
                first = false;
                yield return fields;
            }
        }

        private string[] ReadRecord()
        {
            string line = reader.ReadLine();
            if (line == null) return null;
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; ; i++)
            {
                if (i == line.Length)
                {
                    if (!quoted) break;
                    string next = reader.ReadLine(); // a line break inside a qualified field
                    if (next == null) break;
                    field.Append('\n');
                    line = next;
                    i = -1;
                    continue;
                }
                char c = line[i];
                if (quoted)
                {
                    if (c != qualifier) field.Append(c);
                    else if (i + 1 < line.Length && line[i + 1] == qualifier) { field.Append(c); i++; }
                    else quoted = false;
                }
                else if (c == qualifier) quoted = true;
                else if (c == separator) { fields.Add(field.ToString()); field.Clear(); }
                else field.Append(c);
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
