// Stand-in for FastReport, which no registry here serves, and for the printer: Load reads the .frx XML,
// Print writes the printer's name and each text object of the page, its [Name]s filled, to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace FastReport {
    public class PrintSettings {
        public bool ShowDialog { get; set; }

        public string Printer { get; set; }
    }

    public class Report : IDisposable {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private XDocument document;

        public PrintSettings PrintSettings { get; } = new PrintSettings();

        public void Load(string fileName) {
            using (var stream = File.OpenRead(fileName)) {
                document = XDocument.Load(stream);
            }
        }

        public void SetParameterValue(string name, object value) {
            parameters[name] = value;
        }

        /// <summary>
        /// ShowDialog is ignored here, unlike FastReport, which shows a print dialog when it is
        /// true.
        /// </summary>
        public void Print() {
            Console.WriteLine(PrintSettings.Printer);
            foreach (var text in document.Root.Element("ReportPage").Descendants("TextObject")) {
                Console.WriteLine(Regex.Replace((string)text.Attribute("Text"), @"\[(\w+)\]",
                    m => parameters.TryGetValue(m.Groups[1].Value, out var value) ? Convert.ToString(value) : m.Value));
            }
        }

        public void Dispose() {
        }
    }
}

namespace FastReport.Utils {
    public static class Config {
        public static ReportSettings ReportSettings { get; } = new ReportSettings();
    }

    public class ReportSettings {
        public bool ShowProgress { get; set; }
    }
}
