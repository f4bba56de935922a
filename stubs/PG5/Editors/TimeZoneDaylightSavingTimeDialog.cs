/*
 * Stand-in for the maker's library ElveRo.PG5.TimeZoneDaylightSavingTimeDialog (not to be had):
 * TimeZoneDaylightSavingTimeDialog chooses a country and its time zone rule (POSIX TZ form, e.g.
 * "CET-1CEST,M3.5.0,M10.5.0/3"), or a rule typed in (then the name is "custom");
 * TimeZoneDaylightSavingTimeExDialog chooses one of the system's time zones by id.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ElveRo.PG5.TimeZoneDaylightSavingTimeDialog
{
    public class TimeZoneDaylightSavingTimeDialog : SmallDialog
    {
        private static readonly string[,] Zones =
        {
            { "Switzerland", "CET-1CEST,M3.5.0,M10.5.0/3" }, { "Germany", "CET-1CEST,M3.5.0,M10.5.0/3" },
            { "France", "CET-1CEST,M3.5.0,M10.5.0/3" }, { "Italy", "CET-1CEST,M3.5.0,M10.5.0/3" },
            { "United Kingdom", "GMT0BST,M3.5.0/1,M10.5.0" }, { "Portugal", "WET0WEST,M3.5.0/1,M10.5.0" },
            { "Finland", "EET-2EEST,M3.5.0/3,M10.5.0/4" }, { "Russia (Moscow)", "MSK-3" },
            { "USA (Eastern)", "EST5EDT,M3.2.0,M11.1.0" }, { "USA (Central)", "CST6CDT,M3.2.0,M11.1.0" },
            { "USA (Pacific)", "PST8PDT,M3.2.0,M11.1.0" }, { "India", "IST-5:30" }, { "China", "CST-8" },
            { "Japan", "JST-9" }, { "Australia (Sydney)", "AEST-10AEDT,M10.1.0,M4.1.0/3" }, { "UTC", "UTC0" }
        };

        private static readonly Regex RuleRe = new Regex(
            @"^[A-Za-z]{3,}[-+]?\d{1,2}(:\d{2})?([A-Za-z]{3,}([-+]?\d{1,2}(:\d{2})?)?(,M\d{1,2}\.[1-5]\.[0-6](/\d{1,2})?){2})?$");

        private readonly ComboBox comboBoxCountry;
        private readonly TextBox textBoxCode;

        public TimeZoneDaylightSavingTimeDialog() : base("TimeZoneDaylightSavingTimeDialog", "Time zone", "TPC_TimeZoneDaylightSavingTimeDialog")
        {
            comboBoxCountry = AddRow("Country:", new ComboBox { Name = "comboBoxCountry", DropDownStyle = ComboBoxStyle.DropDownList });
            textBoxCode = AddRow("Time zone rule:", new TextBox { Name = "textBoxCode" });
            for (int i = 0; i < Zones.GetLength(0); i++) comboBoxCountry.Items.Add(Zones[i, 0]);
            comboBoxCountry.SelectedIndexChanged += (s, e) => { if (comboBoxCountry.SelectedIndex >= 0) textBoxCode.Text = Zones[comboBoxCountry.SelectedIndex, 1]; };
        }

        /// <summary>Selects the country when the list holds it; false otherwise.</summary>
        public bool TrySetCountryName(string name)
        {
            int i = comboBoxCountry.Items.IndexOf(name);
            if (i < 0) return false;
            comboBoxCountry.SelectedIndex = i;
            return true;
        }

        /// <summary>The time zone rule; setting it without a country chosen selects the first country using it.</summary>
        public string TimeZoneCode
        {
            get { return textBoxCode.Text.Trim(); }
            set
            {
                if (comboBoxCountry.SelectedIndex < 0)
                {
                    for (int i = 0; i < Zones.GetLength(0) && comboBoxCountry.SelectedIndex < 0; i++)
                        if (Zones[i, 1] == value) comboBoxCountry.SelectedIndex = i;
                }
                textBoxCode.Text = value ?? string.Empty;
            }
        }

        /// <summary>The chosen country (empty when none).</summary>
        public string TimeZoneName
        {
            get { return comboBoxCountry.SelectedIndex < 0 ? string.Empty : Zones[comboBoxCountry.SelectedIndex, 0]; }
        }

        /// <summary>True when the rule is not the one of the chosen country (typed in).</summary>
        public bool IsTimeZoneNameCustom
        {
            get { return comboBoxCountry.SelectedIndex < 0 || Zones[comboBoxCountry.SelectedIndex, 1] != TimeZoneCode; }
        }

        public bool ReadOnly
        {
            get { return !textBoxCode.Enabled; }
            set { comboBoxCountry.Enabled = textBoxCode.Enabled = !value; }
        }

        protected override bool Accept()
        {
            if (ReadOnly || RuleRe.IsMatch(TimeZoneCode)) return true;
            MessageBox.Show(this, "Not a valid time zone rule: " + TimeZoneCode, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    public class TimeZoneDaylightSavingTimeExDialog : SmallDialog
    {
        private readonly ComboBox comboBoxZone;
        private readonly TimeZoneInfo[] zones;
        private string timeZoneId = string.Empty;

        public TimeZoneDaylightSavingTimeExDialog() : base("TimeZoneDaylightSavingTimeExDialog", "Time zone", "TPC_TimeZoneDaylightSavingTimeDialog")
        {
            comboBoxZone = AddRow("Time zone:", new ComboBox { Name = "comboBoxZone", DropDownStyle = ComboBoxStyle.DropDownList });
            zones = TimeZoneInfo.GetSystemTimeZones().ToArray();
            if (zones.Length == 0) zones = new[] { TimeZoneInfo.Utc };
            comboBoxZone.Items.AddRange(zones.Select(z => (object)z.Id).ToArray());
            comboBoxZone.SelectedIndexChanged += (s, e) => { if (comboBoxZone.SelectedIndex >= 0) timeZoneId = zones[comboBoxZone.SelectedIndex].Id; };
        }

        /// <summary>Id of the time zone (as the system names it); an unknown id is kept as it is.</summary>
        public string TimeZoneId
        {
            get { return timeZoneId; }
            set
            {
                timeZoneId = value ?? string.Empty;
                comboBoxZone.SelectedIndex = Array.FindIndex(zones, z => z.Id == timeZoneId);
            }
        }

        /// <summary>Display name of the chosen time zone (empty when the id is unknown).</summary>
        public string TimeZoneName
        {
            get { return comboBoxZone.SelectedIndex < 0 ? string.Empty : zones[comboBoxZone.SelectedIndex].DisplayName; }
        }
    }
}
