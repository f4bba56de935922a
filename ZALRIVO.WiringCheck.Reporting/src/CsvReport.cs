/*
 * Writes the IO check results of a configuration as a CSV file with semicolon separators,
 * double-quote quoting and UTF-8 text. CreateReport picks a free file name, writes a header row,
 * and then, for each slot container, writes one row per IO of every fitted module, with a
 * controller's onboard slots before its regular slots. Unverified IOs get empty value and time
 * cells. The path finally used is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Win32;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;

using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

using Color = MigraDoc.DocumentObjectModel.Color;
using Image = MigraDoc.DocumentObjectModel.Shapes.Image;
using Paragraph = MigraDoc.DocumentObjectModel.Paragraph;
using Table = MigraDoc.DocumentObjectModel.Tables.Table;

namespace ZALRIVO.WiringCheck.Reporting
{
    internal class CsvReport : IReport
    {
        private readonly Configuration configuration;
        /// <summary>
        /// Created per CreateReport call and disposed in its finally block; Header and
        /// WriteSlotContainer write through it.
        /// </summary>
        private ElveRo.PG5.CSV.CSVWriter csvWriter;

        public CsvReport(Configuration configuration)
        {
            this.configuration = configuration;
        }

        #region IReport Members

        public string CreateReport(string name)
        {
            if (name == null)
            {
                // A relative default name, so the file lands in the current working directory.
                name = "Untitled.csv";
            }

            // Resolved before the writer opens the file, because an existing file is deleted here
            // or a suffixed name is chosen.
            name = this.GetFileName(name);
            StreamWriter sw = new StreamWriter(name, false, Encoding.UTF8);
            this.csvWriter = new ElveRo.PG5.CSV.CSVWriter(sw, ';', '"');

            try
            {
                this.Header();
                this.configuration.FunctionalUnit.EnumerateSlotContainers().ToList().ForEach(
                    this.WriteSlotContainer);
            }
            finally
            {
                // Runs even when writing throws; the exception still reaches the caller and no
                // name is returned.
                this.csvWriter.Dispose();
            }

            return name;
        }

        #endregion

        #region Internal

        /// <summary>
        /// An absent name is returned unchanged, and an existing file is deleted and its name
        /// reused. When deletion fails, _n is added before the extension and the result is checked
        /// again. For a locked report.csv this tries report_1.csv, then report_1_2.csv, since each
        /// suffix is added to the name already suffixed.
        /// </summary>
        private string GetFileName(string name, int n = 1)
        {
            if (File.Exists(name))
            {
                try
                {
                    File.Delete(name);
                }
                catch (Exception)
                {
                    name = Path.Combine(Path.GetDirectoryName(name), $"{Path.GetFileNameWithoutExtension(name)}_{n}{Path.GetExtension(name)}");
                    return this.GetFileName(name, n + 1);
                }
            }

            return name;
        }

        private void Header()
        {
            // Eight columns, in the same order as the eight cells written for each IO row.
            List<string> header = new List<string>
                {
                    "Slot Container",
                    Language.TextReportSlot,
                    Language.TextReportIndex,
                    Language.TextReportValue,
                    Language.TextReportDate,
                    Language.TextReportStatus,
                    Language.TextReportSymbol,
                    Language.TextReportComment
                };
            this.csvWriter.WriteLine(header, true);
        }

        private void WriteSlotContainer(AbstractSlotContainer slotContainer)
        {
            List<Slot> slots = new List<Slot>();
            // Onboard slots come first, so a controller's rows list them before its pluggable
            // slots.
            Controller controller = slotContainer as Controller;
            if (controller != null)
            {
                slots.AddRange(controller.OnboardSlots);
            }

            slots.AddRange(slotContainer.Slots);

            slots.ForEach(
                slot =>
                    {
                        // Slots without a module produce no rows.
                        if (slot == null || slot.Module == null)
                        {
                            return;
                        }

                        string slotTitle = slot is OnboardSlot
                                               ? Language.TextReportOnboardSlot
                                               : Language.TextReportSlot;
                        
                        foreach (var io in slot.Module.Ios)
                        {
                            List<string> cells = new List<string>();

                            cells.Add(slotContainer.DisplayName);
                            // The second column combines the localized slot label, the absolute
                            // slot index and the module's display name.
                            cells.Add($"{slotTitle} {slot.SlotAbsoluteIndex}: {slot.Module.DisplayName}"); // slot number

                            cells.Add(io.Index.ToString());
                            // Value and timestamp stay empty for NotVerified IOs; the timestamp
                            // uses day.month.year with a 24-hour clock under the invariant
                            // culture.
                            cells.Add(
                                io.Status != IoStatus.NotVerified ? io.ValueAtCheck.ToString() : "");
                            cells.Add(
                                io.Status != IoStatus.NotVerified
                                    ? io.TimestampChecked.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture)
                                    : "");
                            cells.Add(io.Status.ToString()); // status
                            cells.Add(io.SymbolName);
                            cells.Add(io.Comment);

                            this.csvWriter.WriteLine(cells, true);
                        }
                    });
        }

        #endregion
    }
}
