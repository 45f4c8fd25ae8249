/*
 * WPF binding converters: one turns a timeout in seconds into text such as "2 Minutes" and parses
 * that text back, the other turns a Package.Device value into display text and back.
 */
using System;
using System.Windows.Data;

namespace IxdeLio
{
	public class TimeoutToStringConverter : IValueConverter
	{
		private const int SECONDS_PER_MINUTE = 60;
		private const int SECONDS_PER_HOUR	 = SECONDS_PER_MINUTE * 60;

		/// <summary>
		/// Under a minute rounds up to "1 Minute"; minutes use integer division, so 150 s gives "2
		/// Minutes". Hours round to one decimal, so 5400 s gives "1.5 Hours", and anything from 48
		/// hours up gives "48 Hours".
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			int seconds = (int)value;
			string rtn = "";

			if(seconds < SECONDS_PER_MINUTE)
			{
				rtn = "1 Minute";
			}
			else if(seconds < SECONDS_PER_HOUR)
			{
				int numMinutes = seconds / SECONDS_PER_MINUTE;
				rtn = numMinutes + " Minute";
				rtn += (numMinutes == 1) ? "" : "s";
			}
			else if(seconds < 48 * SECONDS_PER_HOUR)
			{
				double numHours = Math.Round((double)seconds / SECONDS_PER_HOUR, 1);
				rtn = numHours + " Hour";
				rtn += (numHours == 1) ? "" : "s";
			}
			else
			{
				rtn = "48 Hours";
			}

			return rtn;
		}

		/// <summary>
		/// Expects "&lt;number&gt; &lt;unit&gt;". For example, "1.5 Hours" gives 1.5 × 3600 = 5400.
		/// A missing unit or a bad number throws, which shows a message box and returns 0.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			int seconds = 0;

			try
			{
				int multiplier = 0;
				var parts = ((string)value).Split(' ');
				var value_str = parts[0];
				var units_str = parts[1];
				switch(units_str)
				{
					case "Minute":
					case "Minutes":
						multiplier = SECONDS_PER_MINUTE;
						break;
					case "Hour":
					case "Hours":
						multiplier = SECONDS_PER_HOUR;
						break;
				}
				seconds = (int)(float.Parse(value_str) * multiplier);
			}
			catch{
				System.Windows.MessageBox.Show("Failure converting "+(string)value+" to int.");
			}

			return seconds;
		}
	}

	/// <summary>
	/// Shows the enum name with underscores as spaces, so QUAMEREL70_256MB becomes "QUAMEREL70 256MB".
	/// ConvertBack reverses this and throws for a name not in Package.Device.
	/// </summary>
	public class DeviceToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Package.Device device = (Package.Device)value;
			string rtn = device.ToString();
			rtn = rtn.Replace("_", " ");
			return rtn;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string name = (string)value;
			name = name.Replace(" ", "_");
			Package.Device rtn = (Package.Device)Enum.Parse(typeof(Package.Device), name);
			return rtn;
		}
	}
}
