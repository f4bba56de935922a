/*
 * Builds a wiring-check report as a PDF with MigraDoc and saves it with PDFsharp. CreateReport
 * calls CreateDocument, which sets up styles, page orientation from the global PDF options,
 * header, footer and title. It then writes three status icons to temporary JPEG files, adds a
 * heading and an I/O table for each slot that holds a module, and ends with a signature table. The
 * icon fields are shared state: PrepareImages fills them before any table is drawn, the table
 * cells point at those files by path, and CreateReport deletes them only after rendering and
 * saving. GetFileName settles the final path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Win32;

using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;

using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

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
using Utils = ZALRIVO.App.Infrastructure.Utils;

namespace ZALRIVO.WiringCheck.Reporting
{
    /// <summary>
    /// Each instance reports on the one configuration passed to its constructor; the icon paths it
    /// holds point to existing files only between PrepareImages and the end of CreateReport.
    /// </summary>
    internal class PdfReport : IReport
    {
        /// <summary>
        /// Source of the slot containers listed in the report.
        /// </summary>
        private readonly Configuration configuration;
        /// <summary>
        /// Temporary file paths of the three status icons, created by PrepareImages and deleted at
        /// the end of CreateReport.
        /// </summary>
        private string notVerifiedPrintIconImage;
        private string notCheckedPrintIconImage;
        private string checkedPrintIconImage;

        public PdfReport(Configuration configuration)
        {
            this.configuration = configuration;
        }

        #region IReport

        /// <summary>
        /// Returns the path actually written, which differs from filename when an existing file
        /// there could not be deleted; ReportingModule opens that returned path.
        /// </summary>
        public string CreateReport(string filename)
        {
            Document document = this.CreateDocument();
            // Colors in the output are written as CMYK rather than RGB.
            document.UseCmykColor = true;

            // The Core build of PDFsharp 6 finds the Windows fonts only when told to.
            PdfSharp.Fonts.GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer()
                                                  {
                                                      Document = document
                                                  };
            // Lays out the pages; PdfDocument holds nothing to save until this has run.
            pdfRenderer.RenderDocument();

            // A null name falls back to a bare file name, which resolves against the process's
            // current directory.
            if (filename == null)
            {
                filename = "Untitled.pdf";
            }

            // Clears an existing file at this path or picks a suffixed name; see GetFileName.
            filename = this.GetFileName(filename);

            pdfRenderer.PdfDocument.Save(filename);
            // The icon files are deleted only after rendering and saving, because the status cells
            // refer to them by path.
            File.Delete(this.notVerifiedPrintIconImage);
            File.Delete(this.notCheckedPrintIconImage);
            File.Delete(this.checkedPrintIconImage);

            return filename;
        }

        #endregion

        #region Document

        /// <summary>
        /// Copies the three status icons from the WPF application resources into new temporary
        /// files, because MigraDoc images are added by file path. GetTempFileName creates each
        /// empty file, which Save then overwrites with JPEG data; each GDI+ bitmap is disposed
        /// straight after saving.
        /// </summary>
        private void PrepareImages()
        {
            notVerifiedPrintIconImage = Path.GetTempFileName();
            notCheckedPrintIconImage = Path.GetTempFileName();
            checkedPrintIconImage = Path.GetTempFileName();

            // FindResource throws when the key is missing; the as-cast yields null when the
            // resource is not a BitmapImage.
            BitmapImage notVerifiedNew = System.Windows.Application.Current.FindResource("NotVerifiedPrintIconImage") as BitmapImage;
            using (System.Drawing.Bitmap bitmap = this.BitmapImage2Bitmap(notVerifiedNew))
            {
                bitmap.Save(notVerifiedPrintIconImage, ImageFormat.Jpeg);
            }

            BitmapImage notCheckedNew = System.Windows.Application.Current.FindResource("NotCheckedPrintIconImage") as BitmapImage;
            using (System.Drawing.Bitmap bitmap = this.BitmapImage2Bitmap(notCheckedNew))
            {
                bitmap.Save(notCheckedPrintIconImage, ImageFormat.Jpeg);
            }

            BitmapImage checkedNew = System.Windows.Application.Current.FindResource("CheckedPrintIconImage") as BitmapImage;
            using (System.Drawing.Bitmap bitmap = this.BitmapImage2Bitmap(checkedNew))
            {
                bitmap.Save(checkedPrintIconImage, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Order matters here: styles are defined before any paragraph names them, and
        /// PrepareImages runs before the slot tables, whose status cells use the icon paths.
        /// </summary>
        private Document CreateDocument()
        {
            // Create a new empty document
            Document document = new Document();
            DefineStyles(document);

            // Works on a clone so the document's default page setup stays unchanged.
            PageSetup pageSetup = document.DefaultPageSetup.Clone();
            // Since MigraDoc 6.2 a cloned page setup keeps its portrait size unless it is reset.
            pageSetup.ResetPageSize();

            // Any orientation option other than Portrait gives Landscape.
            if (Utils.Options.Instance.PdfOptions.Orientation == Orientations.Portrait)
            {
                pageSetup.Orientation = Orientation.Portrait;
            }
            else
            {
                pageSetup.Orientation = Orientation.Landscape;
            }

            Section section = document.AddSection();
            section.PageSetup = pageSetup;

            // Create header/footer
            Paragraph para = new Paragraph();
            para.AddText(string.Format("{0}\n", Utils.Options.Instance.PdfOptions.DistributorName));
            para.AddText(string.Format("{0}", Utils.Options.Instance.PdfOptions.Author));
            para.Format.Alignment = ParagraphAlignment.Right;
            // Distributor name and author appear on two lines at the top right; even-page headers
            // get a clone of the same paragraph.
            section.Headers.Primary.Add(para);
            section.Headers.EvenPage.Add(para.Clone());

            para = new Paragraph();
            para.AddPageField();
            para.AddText("/");
            // The footer reads current page over total pages, for example 3/7.
            para.AddNumPagesField();
            section.Footers.Primary.Add(para);
            section.Footers.EvenPage.Add(para.Clone());

            // Heading1 has PageBreakBefore set, so the title starts its own page.
            document.LastSection.AddParagraph(Language.TextReportTitle, "Heading1");

            this.PrepareImages();

            // One Heading2 block per slot container, in enumeration order.
            this.configuration.FunctionalUnit.EnumerateSlotContainers().ToList().ForEach(
                container =>
                    {
                        this.DrawSlotContainer(document, container);
                    });
            
            this.DrawSignature(document);

            return document;
        }

        /// <summary>
        /// Adds a table of three labeled rows (tested by, date, signature), each with an empty
        /// 100-point cell whose bottom border is the line to write on; KeepTogether keeps the rows
        /// on one page.
        /// </summary>
        private void DrawSignature(Document document)
        {
            Table table = new Table {Format = {KeepTogether = true}};

            Column column = table.AddColumn(Unit.FromPoint(100));
            column.Format.Alignment = ParagraphAlignment.Left;

            column = table.AddColumn(Unit.FromPoint(100));
            column.Format.Alignment = ParagraphAlignment.Left;

            Row row = table.AddRow();
            row.Style = "RowSignature";
            row.BottomPadding = 2;
            Cell cell = row.Cells[0];
            cell.AddParagraph(Language.TextReportTestedBy);

            cell = row.Cells[1];
            cell.AddParagraph("");
            cell.Format.Borders.Bottom.Visible = true;
            cell.Format.Borders.Bottom.Width = 0.25;
            cell.Format.Borders.Bottom.Color = Colors.Black;

            row = table.AddRow();
            row.BottomPadding = 2;
            row.Style = "RowSignature";
            cell = row.Cells[0];
            cell.AddParagraph(Language.TextReportTestedDate);

            cell = row.Cells[1];
            cell.AddParagraph("");
            cell.Format.Borders.Bottom.Visible = true;
            cell.Format.Borders.Bottom.Width = 0.25;

            row = table.AddRow();
            row.BottomPadding = 2;
            row.Style = "RowSignature";
            cell = row.Cells[0];
            cell.AddParagraph(Language.TextReportTestedSignature);

            cell = row.Cells[1];
            cell.AddParagraph("");
            cell.Format.Borders.Bottom.Visible = true;
            cell.Format.Borders.Bottom.Width = 0.25;

            // The empty paragraph separates the last slot table from the signature block.
            document.LastSection.AddParagraph("");
            document.LastSection.Add(table);
        }

        /// <summary>
        /// Sets fonts and spacing of the built-in styles and adds the row styles used later:
        /// RowHeader for table header rows, RowSignature for the signature block and RowContent for
        /// I/O rows.
        /// </summary>
        public static void DefineStyles(Document document)
        {
            // Get the predefined style Normal.
            Style style = document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Verdana";

            // Heading1 to Heading9 are predefined styles with an outline level. An outline level
            // other than OutlineLevel.BodyText automatically creates the outline (or bookmarks) 
            // in PDF. 

            style = document.Styles["Heading1"];
            style.Font.Name = "Verdana";
            style.Font.Size = 14;
            style.Font.Bold = true;
            style.Font.Color = Colors.DarkGray;
            // Every Heading1 paragraph starts a new page; the report title is the only one.
            style.ParagraphFormat.PageBreakBefore = true;
            style.ParagraphFormat.SpaceAfter = 6;

            style = document.Styles["Heading2"];
            // Heading2 is used for slot container names and Heading3 for single slots; both
            // inherit Verdana from Normal.
            style.Font.Size = 12;
            style.Font.Bold = true;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;

            style = document.Styles["Heading3"];
            style.Font.Size = 10;
            style.Font.Bold = true;
            style.Font.Italic = true;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 3;

            document.Styles["Header"].ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
            document.Styles["Footer"].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            // Create a new style called RowHeader based on style Normal
            style = document.Styles.AddStyle("RowHeader", "Normal");
            style.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            style.Font.Size = 8;
            style.Font.Bold = true;

            style = document.Styles.AddStyle("RowSignature", "Normal");
            style.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            style.Font.Size = 8;
            style.Font.Bold = true;

            style = document.Styles.AddStyle("RowContent", "Normal");
            style.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            style.Font.Size = 8;

            style = document.Styles["Footer"];
            style.ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);
            style.ParagraphFormat.Alignment = ParagraphAlignment.Center;
        }

        /// <summary>
        /// Writes the container name, then one heading and one table per slot that holds a module.
        /// For a Controller its onboard slots come first, followed by the container's regular
        /// slots.
        /// </summary>
        private void DrawSlotContainer(Document document, AbstractSlotContainer slotContainer)
        {
            document.LastSection.AddParagraph(slotContainer.DisplayName, "Heading2");

            List<Slot> slots = new List<Slot>();
            Controller controller = slotContainer as Controller;
            if (controller != null)
            {
                slots.AddRange(controller.OnboardSlots);
            }

            slots.AddRange(slotContainer.Slots);

            slots.ForEach(
                slot =>
                    {
                        // Empty slots and null entries produce no heading and no table.
                        if (slot == null || slot.Module == null)
                        {
                            return;
                        }

                        // Example: an onboard slot with absolute index 2 is titled with the
                        // onboard label, then "2:" and the module's display name.
                        string slotTitle = slot is OnboardSlot ? Language.TextReportOnboardSlot : Language.TextReportSlot;
                        document.LastSection.AddParagraph(
                            $"{slotTitle} {slot.SlotAbsoluteIndex}: {slot.Module.DisplayName}", "Heading3");

                        // Width and height read here are replaced below by A4 dimensions; only the
                        // margins from the page setup enter the width calculation.
                        Unit pageWidth = document.LastSection.PageSetup.PageWidth;
                        Unit pageHeight = document.LastSection.PageSetup.PageHeight;
                        Unit leftMargin = document.LastSection.PageSetup.LeftMargin;
                        Unit rightMargin = document.LastSection.PageSetup.RightMargin;
                        
                        // A4 in points, about 595 by 842; landscape swaps the two.
                        XSize a4Size = PageSizeConverter.ToSize(PageSize.A4);

                        if(document.LastSection.PageSetup.Orientation == Orientation.Landscape)
                        {
                            pageWidth = a4Size.Height;
                            pageHeight = a4Size.Width;
                        }
                        else
                        {
                            pageWidth = a4Size.Width;
                            pageHeight = a4Size.Height;
                        }

                        // Usable width between the margins. Example: portrait with 70-point
                        // margins on both sides gives 595 − 140 = 455 points.
                        float tableWidth = (float)pageWidth - (float)leftMargin - (float)rightMargin;                                                                        

                        // Create the item table
                        Table table = new Table
                                          {
                                              Borders = {Width = 0.5}
                                          };
                        // Tracks the width still unassigned; the Comment column takes whatever
                        // remains.
                        double totalWidth = tableWidth;

                        // Index and Value get 5 percent of the width but at least 32 points: 455 ×
                        // 0.05 = 22.75, so both become 32.
                        double width = tableWidth * 0.05;
                        if (width < 32)
                        {
                            width = 32;
                        }

                        // index
                        Column column = table.AddColumn(width);
                        column.Format.Alignment = ParagraphAlignment.Center;
                        totalWidth -= width;

                        // Value
                        column = table.AddColumn(width);
                        column.Format.Alignment = ParagraphAlignment.Center;
                        totalWidth -= width;

                        // Date
                        width = tableWidth * 0.15;
                        column = table.AddColumn(width);
                        totalWidth -= width;

                        // Status
                        width = tableWidth * 0.15;
                        column = table.AddColumn(width);
                        totalWidth -= width;

                        // Symbol
                        width = tableWidth * 0.3;
                        column = table.AddColumn(width);
                        // With 455 points: 32 + 32 + 68.25 + 68.25 + 136.5 = 337, leaving 118 for
                        // Comment; when the 32-point minimum does not apply, Comment gets 30
                        // percent.
                        totalWidth -= width;

                        // Comment
                        column = table.AddColumn(totalWidth);

                        // Header
                        Row row = table.AddRow();
                        // Header row in light gray, bold and centered through RowHeader; its cells
                        // follow column order: index, value, date, status, symbol, comment.
                        row.Shading.Color = new Color(244, 244, 244);
                        row.Style = "RowHeader";

                        Cell cell = row.Cells[0];
                        cell.AddParagraph(Language.TextReportIndex);

                        cell = row.Cells[1];
                        cell.AddParagraph(Language.TextReportValue);

                        cell = row.Cells[2];
                        cell.AddParagraph(Language.TextReportDate);

                        cell = row.Cells[3];
                        cell.AddParagraph(Language.TextReportStatus);

                        cell = row.Cells[4];
                        cell.AddParagraph(Language.TextReportSymbol);

                        cell = row.Cells[5];
                        cell.AddParagraph(Language.TextReportComment);

                        // One row per I/O of the module, in list order.
                        for (int i = 0; i < slot.Module.Ios.Count; i++)
                        {
                            InputOutput io = slot.Module.Ios[i];
                            row = table.AddRow();
                            row.Style = "RowContent";

                            // Index
                            cell = row.Cells[0];
                            cell.VerticalAlignment = VerticalAlignment.Center;
                            cell.Format.Alignment = ParagraphAlignment.Center;
                            cell.AddParagraph(io.Index.ToString());

                            // Value                            
                            cell = row.Cells[1];
                            // Value and check time stay blank for I/Os that were never verified;
                            // the time is formatted with the current culture.
                            cell.AddParagraph(
                                io.Status != IoStatus.NotVerified ? io.ValueAtCheck.ToString() : "");
                            cell.VerticalAlignment = VerticalAlignment.Center;
                            cell.Format.Alignment = ParagraphAlignment.Center;

                            cell = row.Cells[2];
                            cell.AddParagraph(
                                io.Status != IoStatus.NotVerified
                                    ? io.TimestampChecked.ToString(CultureInfo.CurrentCulture)
                                    : "");
                            cell.VerticalAlignment = VerticalAlignment.Center;
                            cell.Format.Alignment = ParagraphAlignment.Center;
                            
                            // Symbol
                            cell = row.Cells[4];
                            // Cells are filled out of column order; the status cell at index 3
                            // comes last, after the switch picks its icon.
                            cell.AddParagraph(io.SymbolName);
                            cell.VerticalAlignment = VerticalAlignment.Center;
                            cell.Format.Alignment = ParagraphAlignment.Center;

                            cell = row.Cells[5];
                            cell.AddParagraph(io.Comment);

                            //Status
                            string imagePath = "";
                            string imageText = "";
                            // Picks icon file and label per status; a status other than these
                            // three leaves both strings empty.
                            switch (io.Status)
                            {
                                case IoStatus.NotVerified:
                                    imagePath = this.notVerifiedPrintIconImage;
                                    imageText = Language.LabelNotVerified;
                                    break;
                                case IoStatus.NotFunctional:
                                    imagePath = this.notCheckedPrintIconImage;
                                    imageText = Language.LabelNotWorking;
                                    break;
                                case IoStatus.Functional:
                                    imagePath = this.checkedPrintIconImage;
                                    imageText = Language.LabelWorking;
                                    break;
                            }

                            cell = row.Cells[3];
                            Paragraph para = cell.AddParagraph();
                            // A 12-point square icon followed by the status label, in the same
                            // paragraph.
                            Image image = para.AddImage(imagePath);
                            
                            image.Width = Unit.FromPoint(12);
                            image.Height = Unit.FromPoint(12);
                            para.AddText(imageText);

                            cell.VerticalAlignment = VerticalAlignment.Center;
                            cell.Format.Alignment = ParagraphAlignment.Center;
                        }

                        document.LastSection.Add(table);
                    });
        }
   
        #endregion

        #region Internal

        /// <summary>
        /// Returns a path the PDF can be written to. An existing file is deleted first; if that
        /// fails, _n is appended before the extension and the check repeats with n + 1. Example: a
        /// locked report.pdf gives report_1.pdf, and if that is also locked the next try is
        /// report_1_2.pdf, since each suffix is added to the already changed name.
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
                    // For a bare file name GetDirectoryName gives an empty string, and
                    // Path.Combine then returns just the new name.
                    name = Path.Combine(Path.GetDirectoryName(name), $"{Path.GetFileNameWithoutExtension(name)}_{n}{Path.GetExtension(name)}");
                    return this.GetFileName(name, n + 1);
                }
            }

            return name;
        }

        /// <summary>
        /// Converts a WPF BitmapImage to a GDI+ Bitmap by encoding it as BMP into memory and
        /// loading that stream. A Bitmap loaded from a stream needs the stream for its lifetime, so
        /// an independent copy is returned, letting the stream and the first Bitmap be disposed.
        /// The caller owns and disposes the result.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(ms);

                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ms))
                {
                    return new System.Drawing.Bitmap(bitmap);
                }
            }
        }

        #endregion
    }
}
