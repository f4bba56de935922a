/*
 * Example: the property grid's part in calling a property editor of SPropEditors52.
 *   PropertyEditorHost.exe <editor> <value> <properties.xml> [device file]
 * <editor> is the method name of the property (Settings/@method, e.g. NetworkGroups). The grid finds
 * the property's Item in the XML file (@type='callback' with that method) for its displayed name (Desc),
 * its default value (Default) and read-only flag (@readonly='true'), calls PropertyEditor.<editor>Dialog
 * with the root element as the property node, then <editor>Check on the returned value, and prints the
 * value, the check and the update indicator (and the property XML when the editor updated it).
 * The device file defaults to the XML file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using ElveRo.PG5.HelpManagement;
using ElveRo.PG5.XmlPropertyGrid;

namespace PropertyEditorHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: PropertyEditorHost.exe <editor> <value> <properties.xml> [device file]");
                return 2;
            }
            string editor = args[0], value = args[1], xmlFile = Path.GetFullPath(args[2]);
            string deviceFile = args.Length > 3 ? Path.GetFullPath(args[3]) : xmlFile;

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlFile);
            XmlElement propertyNode = doc.DocumentElement;
            XmlElement item = propertyNode.SelectSingleNode(string.Format("//Item[@type='callback' and Settings/@method='{0}']", editor)) as XmlElement;
            string displayedName = item == null ? editor : item.SelectSingleNode("Desc")?.InnerText;
            string defaultValue = item?.SelectSingleNode("Default")?.InnerText ?? string.Empty;
            bool readOnly = item != null && item.GetAttribute("readonly") == "true";

            Type editors = typeof(ElveRo.PG5.PropertyEditor.PropertyEditor);
            MethodInfo dialog = editors.GetMethod(editor + "Dialog");
            MethodInfo check = editors.GetMethod(editor + "Check");
            if (dialog == null || check == null)
            {
                Console.Error.WriteLine("no editor named " + editor);
                return 2;
            }

            Application.EnableVisualStyles();
            XmlPropertiesUpdateIndicator indicator = new XmlPropertiesUpdateIndicator();
            string result = (string)dialog.Invoke(null, new object[]
                { null, new HelpManager(), value, defaultValue, displayedName, propertyNode, deviceFile, readOnly, indicator });

            Console.WriteLine("Value: " + result);
            Console.WriteLine("Check: " + check.Invoke(null, new object[] { result }));
            Console.WriteLine("PropertyUpdated: " + indicator.PropertyUpdated);
            if (indicator.PropertyUpdated)
            {
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (XmlWriter writer = XmlWriter.Create(Console.Out, settings)) propertyNode.WriteTo(writer);
                Console.WriteLine();
            }
            return 0;
        }
    }
}
