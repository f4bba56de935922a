/*
 * Fills a Range from the digits at the end of a string.
 */
using System;
using System.Text.RegularExpressions;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors {
	public class RangeFromStringExtractor : IExtractor<String, Range> {
		public void Extract(String fromString, Range toRange) {
			// For example, range4to20 gives From 4 and To 20. Failing that, trailing digits as in
			// gain8 give From and To both 8. A string with no trailing digits leaves the Range
			// unchanged.
			var match = Regex.Match(fromString, @"(\d+)to(\d+)$");
			if (match.Success) {
				var fromValue = Int32.Parse(match.Groups[1].Value);
				var toValue = Int32.Parse(match.Groups[2].Value);
				toRange.From = fromValue;
				toRange.To = toValue;
				return;
			}

			match = Regex.Match(fromString, @"\d+$");
			if (match.Success) {
				var value = Int32.Parse(match.Value);
				toRange.From = value;
				toRange.To = value;
			}
		}
	}

	public class Range {
		public int From { get; set; }
		public int To { get; set; }
	}
}
