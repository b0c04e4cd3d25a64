using System;
using System.IO;
using Application.Domain;
using Application.Utilities;

namespace Application.Example
{
	/// <summary>
	/// Reads a closed check from the file given, prints it, then writes the card lookup request for
	/// the check's first card.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("usage: dotnet run --project example -- <closed check XML file>");
				return 1;
			}

			var check = Utils.Deserialize<CHECK>(File.ReadAllText(args[0]));
			var data = check.CheckData;
			Console.WriteLine("Check {0}, table {1}, guests {2}, lines {3}", data.CheckNum, data.TableName, data.Guests, data.Lines.Count);
			foreach (var payment in data.Payments)
				Console.WriteLine("Payment {0}: {1}", payment.Name, payment.Sum);

			var request = new CardInfoRq
			{
				CustomerIdentifier = new CustomerIdentifier { ID = check.Cards[0], Restaurant = check.RestaurantCode.ToString() }
			};
			Console.WriteLine(Utils.Serialize(request));
			return 0;
		}
	}
}
