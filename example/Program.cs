using System;
using System.IO;
using System.Linq;
using GPOJack.CLASSES;
using GPOJack.DIALOGS;

namespace GPOJack.EXAMPLE
{
	// Opens the three dialogs in turn, as the program that holds them does.
	// Arguments: a domain name, and a file of events with six tab-separated fields a line.
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			var dcSelect = new ADSDCSelect(args[0]);
			dcSelect.ShowDialog();
			Console.WriteLine(dcSelect.IsCancelled ? "Domain controllers: cancelled" : "Domain controllers: " + string.Join(", ", dcSelect.DCNames));

			var ouSelect = new ADSOUSelect(args[0]);
			ouSelect.ShowDialog();
			Console.WriteLine("SOM: " + (ouSelect.SOM ?? "cancelled"));

			var events = File.ReadAllLines(args[1]).Select(line => line.Split('\t')).Select(fields => new PolicyEvent { TimeCreated = DateTime.Parse(fields[0]), DomainController = fields[1], User = fields[2], EventId = int.Parse(fields[3]), Action = fields[4], Object = fields[5] });
			new ADSSecurityEvents(events).ShowDialog();
		}
	}
}
