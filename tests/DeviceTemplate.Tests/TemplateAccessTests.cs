/*
 * Checks that TemplateAccess builds controllers, extensions and modules from the device templates:
 * their slots, IOs and options, ranges with units and converters, which modules and extensions a
 * container allows, and default symbol names. The extractor test runs the extractors on a
 * hand-written property list instead of a template. The language test changes a static setting on
 * SingletonTemplateMgr, so that test restores it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Xunit;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.DeviceTemplate.Extractors;

namespace DeviceTemplate.Tests
{
    public class TemplateAccessTests
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own TemplateAccess.
        /// </summary>
        private readonly TemplateAccess access = new TemplateAccess();

        [Fact]
        public void NewConfiguration_OffersSupportedControllersAndBuildsTheChosenOne()
        {
            var controllers = access.GetAllController();

            // The list offers exactly two controllers, and the second one is built as a
            // ControllerELine.
            Assert.Equal(new[] { "controller.pcd3m5540", "controllereline.pcd1g3600" }, controllers.Select(c => c.Name));
            Assert.Equal("PCD3.M5540", controllers[0].DisplayName);
            Assert.IsType<ControllerELine>(controllers[1]);

            var controller = access.GetControllerFromTemplate(controllers[0].Name);
            Assert.Equal("PCD3.M5540", controller.DisplayName);
            Assert.Equal("pcd3m5540", controller.Type);
            // This controller has 4 slots. Slot 0 is empty, slot 1 is free, slot 2 holds a fixed
            // module and slot 3 is reserved.
            Assert.Equal(4, controller.SlotCount);
            Assert.Null(controller.Slots[0].Module);
            Assert.True(controller.Slots[2].IsModuleFixed);
            Assert.Equal("module.pcd3e110", controller.Slots[2].Module.Name);
            Assert.True(controller.Slots[3].Reserved);
            Assert.False(controller.Slots[1].Reserved || controller.Slots[1].IsModuleFixed);
            // Its two onboard slots hold modules with 16 and 2 IOs.
            Assert.Equal(new[] { 16, 2 }, controller.OnboardSlots.Select(s => s.Module.Ios.Count));

            var eLine = access.GetControllerFromTemplate(controllers[1].Name);
            Assert.IsType<ControllerELine>(eLine);
            // The ELine controller has no regular slots and exactly one onboard slot.
            Assert.Equal(0, eLine.SlotCount);
            Assert.Single(eLine.OnboardSlots);
        }

        [Fact]
        public void DigitalModules_HaveTheirIosAndOptions()
        {
            var inputs = access.GetModuleFromTemplate("module.pcd3e110");
            Assert.Equal("pcd3e110", inputs.Type);
            // The digital input module has eight input IOs, indexed 0 to 7, all with Usage Free.
            Assert.Equal(Enumerable.Range(0, 8), inputs.Ios.Select(io => io.Index));
            Assert.All(inputs.Ios, io => Assert.True(io is Digital && io.IsInput && io.Usage == IoUsage.Free));
            var mode = Assert.IsType<DigitalInputModeOption>(Assert.Single(inputs.Ios[0].IoOptions));
            // All IOs share one mode option instance, so a change made through one IO is seen by
            // every IO.
            Assert.Same(mode, inputs.Ios[7].IoOptions[0]);

            // A lookup without the "module." prefix returns the full module name.
            var outputs = access.GetModuleFromTemplate("pcd3a200");
            Assert.Equal("module.pcd3a200", outputs.Name);
            Assert.Equal(4, outputs.Ios.Count(io => io is Digital && !io.IsInput));
            var reset = Assert.IsType<LinkableResetOption>(Assert.Single(outputs.Ios[3].IoOptions));
            // The reset option's name ends with its IO index, 3. Its default is "off".
            Assert.Equal("resetoutputstate3", reset.Name);
            Assert.Equal("off", reset.SelectedItem.Name);
            Assert.Equal(new[] { "Off", "On", "Keep state" }, reset.SelectableItems.Select(i => i.DisplayName));
        }

        [Fact]
        public void AnalogModules_RangeGivesUnitAndConversion()
        {
            var inputs = access.GetModuleFromTemplate("module.pcd3w340");
            Assert.Equal(2, inputs.Ios.Count(io => io is Analog && io.IsInput));
            var range = Assert.IsType<RangeSelectionOption>(Assert.Single(inputs.Ios[1].IoOptions));
            Assert.Equal("rangeinput1", range.Name);
            var volts = Assert.IsType<RangeItem>(range.SelectedItem);
            Assert.Equal("0..10000", volts.Name);
            Assert.Equal("V", volts.Unit);
            // The volts range divides by 1000 (2500 gives 2.5). The pt1000 range divides by 10
            // (-500 gives -50.0 °C).
            Assert.Equal(2.5, volts.Converter.Convert(2500));
            Assert.Equal(10000, volts.MaxValue);
            var pt1000 = range.SelectableItems.OfType<RangeItem>().Single(i => i.Name == "pt1000");
            Assert.Equal("°C", pt1000.Unit);
            Assert.Equal(-50.0, pt1000.Converter.Convert(-500));

            var outputs = access.GetModuleFromTemplate("module.pcd3w400");
            var option = Assert.IsType<AnalogOutputResetOption>(Assert.Single(outputs.Ios[0].IoOptions));
            // The reset option is one of the composite's child options, next to the range option.
            var reset = option.GetChildOptions().OfType<ResetOption>().Single();
            Assert.Equal("minvalue", reset.ModeSelection.SelectedItem.Name);
            Assert.Equal("resetoutput0", reset.ResetValueOption.Name);
        }

        // a category or item missing from a module's property list leaves only that option out
        [Fact]
        public void Extractors_MissingCategoryOrItem_LeaveThatOptionOut()
        {
            var list = new XmlDocument();
            // The category channel0 is empty, and analogueoutput0 holds only the reset value and
            // reset mode items. Every other option the extractors look for is missing.
            list.LoadXml("<PropertyList><Category name='channel0'/><Category name='analogueoutput0'>"
                         + "<Item name='resetoutput0'><Default>0</Default><Range min='0' max='9'/></Item>"
                         + "<Item name='resetmodeoutput0'><Default>userdef</Default>"
                         + "<StringList lang='en'><StringItem value='userdef'>User</StringItem></StringList></Item></Category></PropertyList>");
            var module = new Module();
            var output = new Analog { Index = 0 };
            var input = new Analog { Index = 1, IsInput = true };
            var basic = new Digital { Index = 0, IsInput = true, Usage = IoUsage.BasicInterruptInput };
            var modifiable = new Digital { Index = 1, IsInput = true, Usage = IoUsage.ModifiableInterruptInput };
            foreach (InputOutput io in new InputOutput[] { output, input, basic, modifiable })
            {
                module.Ios.Add(io);
            }

            // All four extractors run on the same module. Each one adds only the options whose
            // category and items are present.
            foreach (IXmlExtractor<Module> extractor in new IXmlExtractor<Module>[]
                { new ChannelPropertyXmlExtractor(), new TriacOutputExtractor(), new AnalogPropertyXmlExtractor(), new InterruptPropertyXmlExtractor() })
            {
                extractor.Extract(list.DocumentElement, module);
            }

            Assert.IsType<ResetOption>(Assert.Single(output.IoOptions));
            // Only the analog output gets an option. The analog input and both interrupt inputs
            // stay empty because their entries are missing from the list.
            Assert.Empty(input.IoOptions.Concat(basic.IoOptions).Concat(modifiable.IoOptions));
        }

        [Fact]
        public void Hardware_AllowedModulesAndExtensions()
        {
            var controller = access.GetControllerFromTemplate("controller.pcd3m5540");
            var anyModule = new[] { "module.pcd3e110", "module.pcd3a200", "module.pcd3w340", "module.pcd3w400" };

            // A free slot allows all four modules. The fixed slot 2 allows only the module it
            // already holds.
            Assert.Equal(anyModule, access.GetAllAllowedModules(controller, 0).Select(m => m.Name));
            Assert.Equal(new[] { "PCD3.E110" }, access.GetAllAllowedModules(controller, 2).Select(m => m.DisplayName));

            var extensions = access.GetAllAllowedExtensions(controller);
            // The controller may be followed by either extension. The first extension may be
            // followed only by another of its kind, the second by none, and the ELine controller
            // by none.
            Assert.Equal(new[] { "extension.pcd3c100", "extension.pcd3c200" }, extensions.Select(e => e.Name));
            var c100 = access.GetExtensionFromTemplate(extensions[0].Name);
            Assert.Equal(4, c100.SlotCount);
            Assert.Equal(anyModule, access.GetAllAllowedModules(c100, 3).Select(m => m.Name));
            Assert.Equal(new[] { "extension.pcd3c100" }, access.GetAllAllowedExtensions(c100).Select(e => e.Name));
            Assert.Empty(access.GetAllAllowedExtensions(access.GetExtensionFromTemplate("extension.pcd3c200")));
            Assert.Empty(access.GetAllAllowedExtensions(access.GetControllerFromTemplate("controllereline.pcd1g3600")));
        }

        [Fact]
        public void DefaultSymbolNames_AreUniquePerSlot()
        {
            var unit = new FunctionalUnit { Controller = access.GetControllerFromTemplate("controller.pcd3m5540") };
            unit.Controller.Slots[0].Module = access.GetModuleFromTemplate("module.pcd3e110");
            var extension = access.GetExtensionFromTemplate("extension.pcd3c100");
            unit.AddExtension(extension);
            extension.Slots[0].Module = access.GetModuleFromTemplate("module.pcd3e110");

            // Names are updated per container, and both containers are updated here.
            access.UpdateDefaultSymbolNames(unit.Controller);
            access.UpdateDefaultSymbolNames(extension);

            var modules = unit.Controller.OnboardSlots.Concat(unit.EnumerateSlots(false)).Select(s => s.Module).Where(m => m != null).ToList();
            // Five modules: two onboard, controller slot 0, the fixed module in slot 2 and
            // extension slot 0.
            Assert.Equal(5, modules.Count);
            var names = modules.SelectMany(m => m.Ios).Select(io => io.SymbolName).ToList();
            Assert.DoesNotContain("", names);
            Assert.Equal(names.Count, names.Distinct().Count());
            Assert.Equal("Slot00_RdDigitalInput3", unit.Controller.Slots[0].Module.Ios[3].SymbolName);
            // The slot number is the two-digit absolute slot index. Extension slot 0 follows the
            // controller's 4 slots, so it is 04.
            Assert.Equal("Slot04_RdDigitalInput3", extension.Slots[0].Module.Ios[3].SymbolName);
        }

        [Fact]
        public void SecondLanguage_TextsInThatLanguageElseEnglish()
        {
            // TemplateLanguage is static and affects every later template lookup. That is why the
            // finally block sets it back to "en".
            SingletonTemplateMgr.TemplateLanguage = "de";
            try
            {
                var inputs = access.GetModuleFromTemplate("module.pcd3w340");
                // GetObjectInfo is queried with the short type, not the full name.
                Assert.Equal("8 digitale Eingänge 24 VDC", access.GetObjectInfo("pcd3e110").Description);
                var range = (SelectionOption)inputs.Ios[0].IoOptions[0];
                Assert.Equal("Pt 1000 (Temperatur)", range.SelectableItems.Single(i => i.Name == "pt1000").DisplayName);

                var outputs = access.GetModuleFromTemplate("module.pcd3w400");
                var option = outputs.Ios[0].IoOptions[0];
                Assert.Equal("Minimalwert", option.GetChildOptions().OfType<ResetOption>().Single().ModeSelection.SelectedItem.DisplayName);
                // the output ranges have English texts only
                Assert.Equal(new[] { "0..10 V", "-10..10 V" },
                             option.GetChildOptions().OfType<RangeSelectionOption>().Single().SelectableItems.Select(i => i.DisplayName));
            }
            finally
            {
                SingletonTemplateMgr.TemplateLanguage = "en";
            }
        }
    }
}
