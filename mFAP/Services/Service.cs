/*
 * Reports whether a DateTime falls on the fixed 1900 marker day, ignoring its time of day.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http.Headers;
using Microsoft.Data.Sqlite;

namespace mFAP.Services
{
	public class Service
	{
		public static bool IsSQLDateNone(DateTime date)
		{
			return date.Year == 1900 && date.Month == 1 && date.Day == 1;
		}
	}
}
