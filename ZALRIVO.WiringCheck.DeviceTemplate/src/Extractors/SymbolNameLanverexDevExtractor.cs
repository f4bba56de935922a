/*
 * Reconciles symbol names and comments between the media mapping properties of a slot node and the
 * IOs of a module. For each mediamapping Category, the mapping index, medium type and direction
 * decide which IO type and direction are targeted. Each non-empty symbol in that mapping is
 * matched to one IO through the IO usage tree. The Merger may change both sides of each pair, and
 * when it reports RequireLanverexDevWrite, the symbol arrays are written back to the slot.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using log4net;
using ElveRo.PG5.XMLTools;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger;
using ZALRIVO.WiringCheck.DeviceTemplate.Helpers;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class SymbolNameLanverexDevExtractor : IXmlExtractor<Module> {
		private static readonly ILog log = LogManager.GetLogger(typeof(SymbolNameLanverexDevExtractor));

		public ILanverexDevTextMerger Merger { get; set; }

		public SymbolNameLanverexDevExtractor(ILanverexDevTextMerger merger) {
			Merger = merger;
		}

		public void Extract(XmlNode slotNode, Module module) {
			var transmitMediaSlotPropertyList = slotNode.SelectNodes("Object/PropertyList/Category[starts-with(@name, 'mediamapping')]");
			if (transmitMediaSlotPropertyList == null)
				return;

			foreach (XmlNode mediaMappingCategory in transmitMediaSlotPropertyList) {
				// The index is the trailing number of the category name, such as 3 for
				// mediamapping3; a name without trailing digits makes int.Parse throw.
				var mediaMappingIndex = int.Parse(Regex.Match(mediaMappingCategory.Attributes["name"].Value, @"\d+$").Value);
				var mediumType = DevTool.GetPropertyValueStringFromSlot(slotNode, string.Format("typemedia{0}", mediaMappingIndex));

				// A register medium targets Analog IOs, and any other medium targets Digital ones.
				// A direction of peripheraltomedia marks the mapping as an input.
				var ioType = mediumType == "register" ? typeof(Analog) : typeof(Digital);
				var directionPropName = string.Format("directionmediamapping{0}", mediaMappingIndex);
				var isInput = DevTool.GetPropertyValueStringFromSlot(slotNode, directionPropName) == "peripheraltomedia";

				var mediumSymbolPropName = string.Format("{0}symbols{1}", mediumType, mediaMappingIndex);
				string[] mediumSymbolNames, mediumSymbolComments, mediumSymbolDatatypes;
				DevTool.GetPropertyValueSymbolsFromSlot(slotNode, mediumSymbolPropName, out mediumSymbolNames, out mediumSymbolComments, out mediumSymbolDatatypes);
				// A mapping with no symbols is logged and skipped, and the slot is not written for
				// that mapping.
				if (mediumSymbolNames == null || mediumSymbolNames.Length == 0) {
					log.ErrorFormat("Could not extract the correct symbol names: {0}", mediumSymbolPropName);
					continue;
				}

				for (var ii = 0; ii < mediumSymbolNames.Length; ii++) {
					if (string.IsNullOrEmpty(mediumSymbolNames[ii]))
						continue;

					// the range of one media maps exacly one IoUsage.
					var usage = TemplateIoUsageHelper.IoUsageTree.Get(module.Type, (uint)mediaMappingIndex, (uint)ii);
					// Symbol positions whose usage is Input are never merged.
					if (usage == IoUsage.Input)
						continue;

					if (usage == IoUsage.Output) {
						#region rename of diits is not necessary for all module tyypes
						// find all mapped input of this DIO, they could also have a symbol name like WrDigitalOutput
						for (int jj = 0; jj < module.Ios.Count; jj++) {
							InputOutput mapped = module.Ios[jj];

							// For an Output usage, every IO at this position and of this type gets
							// its name text swapped according to its own direction. This happens
							// before the lookup below.
							if (mapped.Index == ii && mapped.Usage == usage && mapped.GetType() == ioType) {
								if (mapped.IsInput == true)
									mapped.SymbolName = mapped.SymbolName.Replace("WrDigitalOutput", "RdDigitalIO");
								else mapped.SymbolName = mapped.SymbolName.Replace("RdDigitalIO", "WrDigitalOutput");
							}
						}
						#endregion
					}

					var io = module.Ios.FirstOrDefault(io1 => io1.IsInput == isInput && io1.Index == ii && io1.Usage == usage && io1.GetType() == ioType);
					if (io == null)
						continue;

					// set target module symbol name
					var moduleSymbolName = io.SymbolName;
					// Merge takes both names by ref, so both the array entry and the IO's name can
					// change; the array entry is what a later write-back uses.
					Merger.Merge(ref mediumSymbolNames[ii], ref moduleSymbolName);
					io.SymbolName = moduleSymbolName;

					// set target module symbol comment
					var moduleSymbolComment = io.SymbolComment;
					Merger.Merge(ref mediumSymbolComments[ii], ref moduleSymbolComment);
					io.SymbolComment = moduleSymbolComment;
				}

				if (Merger.RequireLanverexDevWrite)
					DevTool.SetPropertyValueSymbolsFromSlot(slotNode, mediumSymbolPropName, mediumSymbolNames, mediumSymbolComments, mediumSymbolDatatypes);
			}
		}
	}
}
