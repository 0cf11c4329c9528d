// Stand-in for Microsoft Excel's interop assembly: Office is a host program that can't be had here.
// It holds only the members Hermes calls, and reads the real .xls or .xlsx file through
// ExcelDataReader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string fileName)
        {
            Workbook workbook = new Workbook();
            using (FileStream stream = File.OpenRead(fileName))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[i] = reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                    workbook.Worksheets.Add(new Worksheet(reader.Name, rows));
                } while (reader.NextResult());
            }
            return workbook;
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        public void Close()
        {
        }
    }

    /// <summary>
    /// Numbered from 1, as in Excel; an item comes as an object.
    /// </summary>
    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal void Add(Worksheet sheet)
        {
            sheets.Add(sheet);
        }

        public object this[object index]
        {
            get { return sheets[(int)index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return sheets.GetEnumerator();
        }
    }

    public class Worksheet
    {
        internal Worksheet(string name, List<object[]> rows)
        {
            Name = name;
            UsedRange = new Range(rows);
        }

        public string Name { get; }
        public Range UsedRange { get; }
    }

    public class Range
    {
        private readonly object[,] cells;

        /// <summary>
        /// Lays the rows out from A1 in an array numbered from 1, as Excel gives it; an empty sheet
        /// has no array.
        /// </summary>
        internal Range(List<object[]> rows)
        {
            int columns = 0;
            foreach (object[] row in rows)
            {
                columns = Math.Max(columns, row.Length);
            }
            if (columns == 0)
            {
                return;
            }
            cells = (object[,])Array.CreateInstance(typeof(object), new[] { rows.Count, columns }, new[] { 1, 1 });
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < rows[i].Length; j++)
                {
                    cells[i + 1, j + 1] = rows[i][j];
                }
            }
        }

        public object Value2
        {
            get { return cells; }
        }
    }
}
