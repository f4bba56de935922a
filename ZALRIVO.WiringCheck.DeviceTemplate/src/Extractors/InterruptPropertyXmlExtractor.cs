/*
 * Adds interrupt options to the module's IOs in two passes: first modifiable interrupt inputs,
 * each read from its own inputx{Index} category, then basic interrupt inputs read from the shared
 * interrupts category. The private Extract helpers take no arguments. They read the category node,
 * interrupt index and current IO that each loop assigns just before calling them, so those fields
 * must be set first. Modifiable options are also linked to one another in pairs.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
	using System.Linq;
	using System.Xml;
	using DeviceModel.Element;
	using DeviceModel.InputOutput;
	using DeviceModel.PropertyItem;
	using Infrastructure.Interfaces;
	using Infrastructure.Resources;

	public class InterruptPropertyXmlExtractor : IXmlExtractor<Module>
	{
		private readonly IXmlExtractor<SelectionOption> selectionExtractor = new StringListItemXmlExtractor<SelectableItem>();
		/// <summary>
		/// Working state for the helpers, overwritten for every IO in both passes and meaningful
		/// only during a call to Extract.
		/// </summary>
		private XmlNode interruptCategoryNode;
		private int currentInterruptIndex;
		private InputOutput currentIo;
		private Module module;
		private XmlNode propertyListNode;

		public void Extract(XmlNode propertyListNode, Module module)
		{
			this.module = module;
			this.propertyListNode = propertyListNode;
			this.ExtractModifiableInputInterruptCounter();
			this.ExtractBasicInterrupt();
		}

		private void ExtractModifiableInputInterruptCounter()
		{
			InputOutput prevInterruptIo = null;
			ModifiableInterruptInputOption prevInterruptOption = null;

			// ToList takes a snapshot of the matching IOs in list order, and that order decides
			// which options are paired below.
			foreach (var interruptIo in this.module.Ios.Where(io => io.Usage == IoUsage.ModifiableInterruptInput).ToList())
			{
				this.interruptCategoryNode = this.propertyListNode.SelectSingleNode(string.Format("Category[@name='inputx{0}']", interruptIo.Index));
				if (this.interruptCategoryNode == null)
				{
					continue;
				}

				this.currentInterruptIndex = interruptIo.Index;
				this.currentIo = interruptIo;
				var interruptModeOption = this.ExtractInterrupt();
				var inputModeOption = this.ExtractInput();

				var counterOption = this.ExtractCounter();
				// Without its own counter item, an IO reuses the counter selection instance of the
				// last IO that got a modifiable option, so both share one counter setting.
				if (counterOption == null && prevInterruptIo != null)
				{
					var previousCounter = prevInterruptIo.IoOptions.OfType<ModifiableInterruptInputOption>().FirstOrDefault();
					if (previousCounter != null)
					{
						counterOption = previousCounter.CounterSelection;
					}
				}

				// An IO lacking any of the three parts gets no option and takes no part in pairing
				// or counter reuse.
				if (interruptModeOption == null || inputModeOption == null || counterOption == null)
				{
					continue;
				}

				var interruptOption = new ModifiableInterruptInputOption(inputModeOption, interruptModeOption, counterOption);
				
				this.currentIo.IoOptions.Add(interruptOption);

				// Pairs successive successful IOs: with four in a row, the first and second link
				// to each other, then the third and fourth; a lone last one stays unlinked.
				if (prevInterruptOption == null)
				{
					prevInterruptOption = interruptOption;
				}
				else
				{
					prevInterruptOption.LinkedInterruptInputOption = interruptOption;
					interruptOption.LinkedInterruptInputOption = prevInterruptOption;
					prevInterruptOption = null;
				}

				prevInterruptIo = this.currentIo;
			}
		}

		private void ExtractBasicInterrupt()
		{
			var interruptIos = this.module.Ios.Where(io => io.Usage == IoUsage.BasicInterruptInput).ToList();
			for (var i = 0; i < interruptIos.Count; i++)
			{
				// Every basic interrupt IO reads the same interrupts category; if that category is
				// missing, no basic IO gets an option.
				this.interruptCategoryNode = this.propertyListNode.SelectSingleNode("Category[@name='interrupts']");
				if (this.interruptCategoryNode == null)
				{
					continue;
				}

				// The index is the IO's position among basic interrupt IOs, not its Index
				// property, so the third such IO reads interruptx2 and its xob items.
				this.currentInterruptIndex = i;
				this.currentIo = interruptIos[i];
				var interruptModeOption = this.ExtractInterrupt();
				if (interruptModeOption != null)
				{
					this.currentIo.IoOptions.Add(interruptModeOption);
				}
			}
		}

		private InterruptOption ExtractInterrupt()
		{
			var itemName = string.Format("Item[@name='interruptx{0}']", this.currentInterruptIndex);
			var interruptModeNode = this.interruptCategoryNode.SelectSingleNode(itemName);

			itemName = string.Format("Item[@name='interruptx{0}xob']", this.currentInterruptIndex);
			var linkToInterruptoutObjectNumberNode = this.interruptCategoryNode.SelectSingleNode(itemName);

			itemName = string.Format("Item[@name='interruptx{0}xobinfo']", this.currentInterruptIndex);
			var linkToInterruptOutInfoNumberNode = this.interruptCategoryNode.SelectSingleNode(itemName);
			// Returns null unless the mode, object-number and info-number items all exist.
			if (interruptModeNode == null || linkToInterruptoutObjectNumberNode == null || linkToInterruptOutInfoNumberNode == null)
			{
				return null;
			}

			var interruptModeOption = new SelectionOption(Language.LabelInterruptMode);
			this.selectionExtractor.Extract(interruptModeNode, interruptModeOption);

			var objectNumberOption = new ValueOption { DisplayName = Language.LabelXobNumber };
			var valueOptionExtractor = new ValueOptionExtractor();
			// One ValueOptionExtractor fills both number options, each from its own item's Default
			// and limits.
			valueOptionExtractor.Extract(linkToInterruptoutObjectNumberNode, objectNumberOption);

			var infoNumberOption = new ValueOption { DisplayName = Language.LabelXobStartInfo };
			valueOptionExtractor.Extract(linkToInterruptOutInfoNumberNode, infoNumberOption);

			return new InterruptOption(interruptModeOption, objectNumberOption, infoNumberOption);
		}

		private SelectionOption ExtractInput()
		{
			var itemName = string.Format("Item[@name='inputx{0}mode']", this.currentInterruptIndex);
			var inputNode = this.interruptCategoryNode.SelectSingleNode(itemName);
			if (inputNode == null)
			{
				return null;
			}

			var inputOption = new SelectionOption(Language.LabelInterruptInputMode);
			this.selectionExtractor.Extract(inputNode, inputOption);
			return inputOption;
		}

		private SelectionOption ExtractCounter()
		{
			var itemName = string.Format("Item[@name='counterx{0}']", this.currentInterruptIndex);
			var counterNode = this.interruptCategoryNode.SelectSingleNode(itemName);
			if (counterNode == null)
			{
				return null;
			}

			var counterOption = new SelectionOption(Language.LabelCounterMode);
			this.selectionExtractor.Extract(counterNode, counterOption);
			return counterOption;
		}
	}
}
