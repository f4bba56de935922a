using System.Runtime.CompilerServices;

// CsvReport is internal; its tests reach it from the test assembly.
[assembly: InternalsVisibleTo("Reporting.Tests")]
