using System;
using System.Collections.Generic;

namespace SmartCart
{
	/// <summary>
	/// What is bought each month, in kr: year ("2026") to month ("1" to "12") to the month's total.
	/// </summary>
	public static class Statistics
	{
		public static Dictionary<string, Dictionary<string, int>> years = new Dictionary<string, Dictionary<string, int>>();

		/// <summary>
		/// Adds the current year, with twelve months at 0, when it is missing.
		/// </summary>
		public static void checkStatYear()
		{
			string year = DateTime.Now.Year.ToString();
			if (!years.ContainsKey(year))
			{
				years[year] = new Dictionary<string, int>();
				for (int month = 1; month <= 12; month++)
				{
					years[year][month.ToString()] = 0;
				}
			}
		}

		/// <summary>
		/// Adds the value to the current month of the current year; a negative value takes off.
		/// </summary>
		public static void AddValue(int value)
		{
			years[DateTime.Now.Year.ToString()][DateTime.Now.Month.ToString()] += value;
		}
	}
}
