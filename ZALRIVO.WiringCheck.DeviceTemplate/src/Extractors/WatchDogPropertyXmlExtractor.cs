/*
 * Builds one watchdog option from the 'watchdogusage' and 'watchdogtime' items of a property list
 * and attaches it to each digital IO of the module whose usage is WatchDog. Extract stores module
 * and node in fields and collects those IOs before ExtractWatchDogItems reads them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.Infrastructure.Resources;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
    public class WatchDogPropertyXmlExtractor : IXmlExtractor<Module>
    {
        private Module module;
        private XmlNode propertyListNode;

        /// <summary>
        /// One shared list-item extractor fills both selection options.
        /// </summary>
        private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
        private List<Digital> watchdogDos;

        public void Extract(XmlNode propertyListNode, Module module)
        {
            this.module = module;
            this.propertyListNode = propertyListNode;

            watchdogDos = module.Ios.OfType<Digital>().Where(dio => dio.Usage == IoUsage.WatchDog).ToList();
            ExtractWatchDogItems();
        }

        private void ExtractWatchDogItems()
        {
            string xPath = "Category[@name='watchdog']/Item[@name='watchdogusage']";
            XmlNode watchdogUsageNode = propertyListNode.SelectSingleNode(xPath);

            xPath = "Category[@name='watchdog']/Item[@name='watchdogtime']";
            XmlNode watchdogTimeNode = propertyListNode.SelectSingleNode(xPath);

            // Both items are needed; if either is missing, no IO gets a watchdog option.
            if (watchdogUsageNode == null || watchdogTimeNode == null)
            {
                return;
            }

            var watchdogUsageOption = new SelectionOption(Language.TextWatchDogUsage);
            selectionExtractor.Extract(watchdogUsageNode, watchdogUsageOption);

            var watchdogTimeOption = new SelectionOption(Language.TextWatchDogTime);
            selectionExtractor.Extract(watchdogTimeNode, watchdogTimeOption);

            // A single instance is added to every watchdog IO, so they share the same usage and
            // time selections.
            var watchDogOption = new WatchDogOption(watchdogUsageOption, watchdogTimeOption);

            foreach (Digital watchdogDio in watchdogDos)
            {
                watchdogDio.IoOptions.Add(watchDogOption);
            }
        }
    }
}
