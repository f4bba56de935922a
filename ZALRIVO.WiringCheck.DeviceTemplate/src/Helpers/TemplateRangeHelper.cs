/*
 * Holds static lookup tables that map an analog range key, such as "pt1000" or "0..10000", to
 * per-module range settings: minimum, maximum, unit, write flag and converter. A lookup takes two
 * indexer steps. AnalogStringItemDict resolves the range key to a DefaultableDict. That table then
 * resolves a module name to its own StringItemProp, or to the entry stored under "default" when
 * the module has none, e.g. AnalogStringItemDict["pt1000"]["pcd2w360"]. The tables are built once
 * by static initializers and shared by all callers.
 */
using System.Collections;
using System.Collections.Generic;
using ZALRIVO.WiringCheck.DeviceModel.Converters;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Helpers
{
    /// <summary>
    /// Provides some value range mathc for analog input/output for easily manages ODS based analog input/output range data.
    /// </summary>
    public class TemplateRangeHelper
    {
        /// <summary>
        /// Dictionary wrapper whose indexer falls back to the "default" entry. Implementing
        /// IEnumerable and exposing Add lets the tables below use collection-initializer syntax,
        /// where each {key, value} pair becomes an Add call.
        /// </summary>
        public class DefaultableDict<T> : IEnumerable
        {
            /// <summary>
            /// Uses the default string comparer, which is ordinal and case-sensitive, so "PCD2W340"
            /// does not match "pcd2w340" and falls back to the default entry.
            /// </summary>
            private readonly Dictionary<string, T> _itemDictionary = new Dictionary<string, T>();
            /// <summary>
            /// Returns the stored StringItemProp instance itself. Its properties have public
            /// setters, so changing a returned item changes it for every later lookup.
            /// </summary>
            public T this[string module]
            {
                get
                {
                    // If neither the module nor "default" is present, the Dictionary indexer
                    // throws KeyNotFoundException. Every table below defines "default", so lookups
                    // on them do not throw.
                    if (!_itemDictionary.ContainsKey(module))
                    {
                        return _itemDictionary["default"];
                    }
                    return _itemDictionary[module];
                }
            }
            /// <summary>
            /// Add an element to the collection. default key is a default value which is applied to not-declared-modules.
            /// </summary>
            public DefaultableDict<T> Add(string module, T prop)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key. A table that lists
                // the same module twice would therefore fail during static initialization,
                // surfacing as TypeInitializationException on first use of TemplateRangeHelper.
                _itemDictionary.Add(module, prop);
                // Returns this so Add calls can be chained.
                return this;
            }

            /// <summary>
            /// Yields boxed KeyValuePair&lt;string, T&gt; entries, the "default" one included.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                // iterate collection
                return _itemDictionary.GetEnumerator();
            }
        }

        /// <summary>
        /// Range settings for one module. Properties left out of an initializer keep their type
        /// defaults, so WriteEnabled is false unless set; every entry below sets Converter
        /// explicitly.
        /// </summary>
        public class StringItemProp
        {
            public int Min { get; set; }
            public int Max { get; set; }
            /// <summary>
            /// The units used below are "V", "mA", "°C", "Ω", "bit" and "-".
            /// </summary>
            public string Unit { get; set; }
            public bool WriteEnabled { get; set; }
            public IValueToDecimalConverter Converter { get; set; }
        }

        /// <summary>
        /// Only the "default" entry leaves WriteEnabled false; each named module has the same 0 to
        /// 10000 "V" values with writing enabled. For example, w5300analoginputs gives WriteEnabled
        /// true, while an unlisted module gets false.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> zero_10000 = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=10000, Unit="V", Converter=new DecimalConverter(1000)} },
            {"g3600analoginputs", new StringItemProp {Min=0, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            {"w5300analoginputs", new StringItemProp {Min=0, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            {"g3600analogoutputs", new StringItemProp {Min=0, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            {"w5300analogoutputs", new StringItemProp {Min=0, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            {"g1100analogoutputs", new StringItemProp {Min=0, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            {"m90io8analoginput5universalinputs", new StringItemProp {Min=0, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} }
        };

        /// <summary>
        /// The 12-bit and 14-bit tables have only a default entry, with Max 4095 (2^12 − 1) or
        /// 16383 (2^14 − 1), unit "-" and DecimalConverter.None.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> zero_10000_12bit = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=4095, Unit="-", Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> zero_10000_14bit = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=16383, Unit="-", Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// The "mA" counterpart of zero_10000: the default leaves writing off, and only
        /// m90io8analoginput5universalinputs turns it on.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> zero_20000 = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=20000, Unit="mA", Converter=new DecimalConverter(1000)} },
            {"m90io8analoginput5universalinputs", new StringItemProp {Min=0, Max=20000, Unit="mA", WriteEnabled=true, Converter=new DecimalConverter(1000)} }
        };

        private static readonly DefaultableDict<StringItemProp> zero_20000_12bit = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=4095, Unit="-", Converter=DecimalConverter.None} }
        };
        /// <summary>
        /// Holds values equal to zero_20000_12bit but as separate instances, so editing one does
        /// not affect the other.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> four_20000_12bit = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=4095, Unit="-", Converter=DecimalConverter.None} }
        };
        private static readonly DefaultableDict<StringItemProp> zero_20000_14bit = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=16383, Unit="-", Converter=DecimalConverter.None} }
        };
        private static readonly DefaultableDict<StringItemProp> four_20000_14bit = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=16383, Unit="-", Converter=DecimalConverter.None} }
        };
        /// <summary>
        /// Plain count ranges whose Max is the key's upper bound; none sets WriteEnabled.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> zero_4095 = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=4095, Unit="-", Converter=DecimalConverter.None} }
        };
        private static readonly DefaultableDict<StringItemProp> zero_1023 = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=1023, Unit="-", Converter=DecimalConverter.None} }
        };
        private static readonly DefaultableDict<StringItemProp> zero_255 = new DefaultableDict<StringItemProp>
        {
            {"default", new StringItemProp {Min=0, Max=255, Unit="-", Converter=DecimalConverter.None} }
        };
        /// <summary>
        /// Unlike zero_10000, this table has no g3600analogoutputs or g1100analogoutputs entry, so
        /// those modules get the default with writing disabled.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> minus10000_10000 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=-10000, Max=10000, Unit="V", Converter=new DecimalConverter(1000)} },
            { "g3600analoginputs", new StringItemProp {Min=-10000, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            { "w5300analoginputs", new StringItemProp {Min=-10000, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            { "w5300analogoutputs", new StringItemProp {Min=-10000, Max=10000, Unit="V", WriteEnabled=true, Converter=new DecimalConverter(1000)} }
        };

        /// <summary>
        /// Only the two analog-input modules enable writing; every other module, including
        /// w5300analogoutputs, resolves to the default.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> minus20000_20000 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=-20000, Max=20000, Unit="mA", Converter=new DecimalConverter(1000)} },
            { "g3600analoginputs", new StringItemProp {Min=-20000, Max=20000, Unit="mA", WriteEnabled=true, Converter=new DecimalConverter(1000)} },
            { "w5300analoginputs", new StringItemProp {Min=-20000, Max=20000, Unit="mA", WriteEnabled=true, Converter=new DecimalConverter(1000)} }
        };

        /// <summary>
        /// Temperature tables pair unit "°C" with DecimalConverter(10).
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> ptc10 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-500, Max=1000, Unit="°C", Converter=new DecimalConverter(10)} }
        };

        private static readonly DefaultableDict<StringItemProp> pt100 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-500, Max=6000, Unit="°C", Converter=new DecimalConverter(10)} }
        };

        private static readonly DefaultableDict<StringItemProp> pt500 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} }
        };

        /// <summary>
        /// Most module entries repeat the default of -500 to 4000. pcd2w360 and pcd3w360 lower Max
        /// to 1500. The two analog-input modules use 0 to 1000 with writing enabled.
        /// m90io8analoginput5universalinputs widens to -1000 to 2000 without writing. So
        /// AnalogStringItemDict["pt1000"]["pcd3w360"].Max is 1500, while an unlisted module gets
        /// 4000.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> pt1000 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w340", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w340", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w380", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w380", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w360", new StringItemProp{Min=-500, Max=1500, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w360", new StringItemProp{Min=-500, Max=1500, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w525", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w525", new StringItemProp{Min=-500, Max=4000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "g3600analoginputs", new StringItemProp{Min=0, Max=1000, Unit="°C", WriteEnabled=true, Converter=new DecimalConverter(10)} },
            { "w5300analoginputs", new StringItemProp{Min=0, Max=1000, Unit="°C", WriteEnabled=true, Converter=new DecimalConverter(10)} },
            { "m90io8analoginput5universalinputs", new StringItemProp{Min=-1000, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} }
        };

        private static readonly DefaultableDict<StringItemProp> ni100 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-500, Max=2500, Unit="°C", Converter=new DecimalConverter(10)} }
        };

        /// <summary>
        /// Entries match the default of -500 to 2000, except pcd2w525 and pcd3w525, which start at
        /// -600, and the two analog-input modules, which use 0 to 1000 with writing enabled.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> ni1000 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-500, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w340", new StringItemProp{Min=-500, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w340", new StringItemProp{Min=-500, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w380", new StringItemProp{Min=-500, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w380", new StringItemProp{Min=-500, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "m90io8analoginput5universalinputs", new StringItemProp{Min=-500, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w525", new StringItemProp{Min=-600, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w525", new StringItemProp{Min=-600, Max=2000, Unit="°C", Converter=new DecimalConverter(10)} },
            { "g3600analoginputs", new StringItemProp {Min=0, Max=1000, Unit="°C", WriteEnabled=true, Converter=new DecimalConverter(10)} },
            { "w5300analoginputs", new StringItemProp {Min=0, Max=1000, Unit="°C", WriteEnabled=true, Converter=new DecimalConverter(10)} }
        };

        /// <summary>
        /// pcd2w380 and pcd3w380 narrow the range to -300..1300, and pcd2w525 and pcd3w525 start at
        /// -700. pcd2w340 and pcd3w340 equal the default of -600..2400.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> ni1000ls = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=-600, Max=2400, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w340", new StringItemProp{Min=-600, Max=2400, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w340", new StringItemProp{Min=-600, Max=2400, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w380", new StringItemProp{Min=-300, Max=1300, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w380", new StringItemProp{Min=-300, Max=1300, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd2w525", new StringItemProp{Min=-700, Max=2400, Unit="°C", Converter=new DecimalConverter(10)} },
            { "pcd3w525", new StringItemProp{Min=-700, Max=2400, Unit="°C", Converter=new DecimalConverter(10)} },
            { "g3600analoginputs", new StringItemProp {Min=0, Max=1000, Unit="°C", WriteEnabled=true, Converter=new DecimalConverter(10)} },
            { "w5300analoginputs", new StringItemProp {Min=0, Max=1000, Unit="°C", WriteEnabled=true, Converter=new DecimalConverter(10)} }
        };

        /// <summary>
        /// The "specific" tables are the only ones whose default entry enables writing, so every
        /// module gets WriteEnabled true for these keys.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> specific = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=0, Max=1000, Unit="bit", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> specific_0_10V = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=0, Max=1000, Unit="-", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// The bipolar keys specific-10..10v and specific-20..20ma use Min -1000; the other
        /// specific tables start at 0.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> specific_10_10V = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=-1000, Max=1000, Unit="-", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> specific_0_20_mA = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=0, Max=1000, Unit="-", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> specific_4_20_mA = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=0, Max=1000, Unit="-", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> specific_20_20_mA = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=-1000, Max=1000, Unit="-", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// specific-universal uses Max 4095 where the other specific tables use 1000.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> specific_universal = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp {Min=0, Max=4095, Unit="-", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// Default and module entries differ in both value and converter. The default is 0 to 25000
        /// with DecimalConverter(10). g3600analoginputs and w5300analoginputs hold 0 to 2500 with
        /// DecimalConverter.None and writing enabled. r7500 follows the same pattern with 75000 and
        /// 7500.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> r2500 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=0, Max=25000, Unit="Ω", Converter=new DecimalConverter(10)} },
            { "g3600analoginputs", new StringItemProp{Min=0, Max=2500, Unit="Ω", WriteEnabled=true, Converter=DecimalConverter.None} },
            { "w5300analoginputs", new StringItemProp{Min=0, Max=2500, Unit="Ω", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> r7500 = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=0, Max=75000, Unit="Ω", Converter=new DecimalConverter(10)} },
            { "g3600analoginputs", new StringItemProp{Min=0, Max=7500, Unit="Ω", WriteEnabled=true, Converter=DecimalConverter.None} },
            { "w5300analoginputs", new StringItemProp{Min=0, Max=7500, Unit="Ω", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// The default spans 0 to 300000 with no converter, while the two analog-input modules cap
        /// at 10000 and enable writing.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> r300k = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=0, Max=300000, Unit="Ω", Converter=DecimalConverter.None} },
            {"g3600analoginputs", new StringItemProp {Min=0, Max=10000, Unit="Ω", WriteEnabled=true, Converter=DecimalConverter.None} },
            {"w5300analoginputs", new StringItemProp {Min=0, Max=10000, Unit="Ω", WriteEnabled=true, Converter=DecimalConverter.None} }
        };

        private static readonly DefaultableDict<StringItemProp> diode = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=0, Max=5000, Unit="-", Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// Min and Max are both 0, so the range holds only the value 0.
        /// </summary>
        private static readonly DefaultableDict<StringItemProp> highImpedance = new DefaultableDict<StringItemProp>
        {
            { "default", new StringItemProp{Min=0, Max=0, Unit="-", Converter=DecimalConverter.None} }
        };

        /// <summary>
        /// A plain Dictionary, so an unknown or differently cased range key throws
        /// KeyNotFoundException instead of falling back; all keys are lowercase. This field must
        /// stay below the tables: static field initializers run in textual order, and a table
        /// declared after it would still be null when read here.
        /// </summary>
        public static readonly Dictionary<string, DefaultableDict<StringItemProp>> AnalogStringItemDict = new Dictionary<string, DefaultableDict<StringItemProp>>
        {
            {"0..10000", zero_10000},
            { "0..10v12bit", zero_10000_12bit },
            { "0..10v14bit", zero_10000_14bit },
            {"0..20000", zero_20000},
            {"0..20ma12bit", zero_20000_12bit},
            {"4..20ma12bit", four_20000_12bit},
            {"0..20ma14bit", zero_20000_14bit},
            {"4..20ma14bit", four_20000_14bit},
            { "0..4095", zero_4095 },
            { "0..1023", zero_1023 },
            { "0..255", zero_255 },
            {"-10000..10000", minus10000_10000},
            {"-20000..20000", minus20000_20000},
            {"ptc10", ptc10},
            {"pt100", pt100},
            {"pt500", pt500},
            {"pt1000", pt1000},
            {"ni100", ni100},
            {"ni1000", ni1000},
            {"ni1000ls", ni1000ls},
            {"r2500", r2500},
            {"r7500", r7500},
            {"r300k", r300k},
            { "diode", diode },
            { "highimpedance", highImpedance },
            { "specific", specific },
            { "specific0..10v", specific_0_10V },
            { "specific-10..10v", specific_10_10V },
            { "specific0..20ma", specific_0_20_mA },
            { "specific4..20ma", specific_4_20_mA },
            { "specific-20..20ma", specific_20_20_mA },
            { "specific-universal", specific_universal }
        };
    }
}
