/*
 * Checks the loyalty-card message types by reading literal XML through Utils.Deserialize, or by
 * building objects and reading the output of Utils.Serialize back with XmlDocument and XPath. Each
 * test therefore pins the XML names and the value conversions. The Check template is the shared
 * fixture: string.Format fills in its table name and payment card code, so one test can feed it
 * both good and badly typed values.
 */
using System;
using System.Linq;
using System.Xml;
using Application.Domain;
using Application.Utilities;
using Xunit;

namespace Application.Tests
{
	/// <summary>
	/// Jobs 1 to 5: the loyalty-card messages, read and written with Utils as a caller does.
	/// </summary>
	public class DomainTests
	{
		/// <summary>
		/// Composite format string: {0} is the tablename attribute and {1} the payment cardcode.
		/// The GUID attributes use doubled braces so that Format emits a literal {o} and {c}.
		/// </summary>
		private const string Check =
			"<CHECK stationcode=\"3\" restaurantcode=\"1001\" cashservername=\"MAIN\" chmode=\"1\" generateddatetime=\"2026-03-01T20:15:00\">" +
			"<Cards><string>778899</string></Cards>" +
			"<CHECKDATA checknum=\"42\" tablename=\"{0}\" startservice=\"2026-03-01T19:00:00\" closedatetime=\"2026-03-01T20:10:00\" ordernum=\"A-7\" guests=\"2\" orderguid=\"{{o}}\" checkguid=\"{{c}}\" order_cat=\"1\" order_type=\"4\">" +
			"<CHECKPERSONS><PERSON id=\"1\"/><PERSON id=\"2\"/></CHECKPERSONS>" +
			"<CHECKLINES><LINE code=\"10\"/><LINE code=\"11\"/><LINE code=\"12\"/></CHECKLINES>" +
			"<CHECKCATEGS><CATEG code=\"5\"/></CHECKCATEGS>" +
			"<CHECKDISCOUNTS><DISCOUNT code=\"8\"/><DISCOUNT code=\"9\"/></CHECKDISCOUNTS>" +
			"<CHECKTAXES><TAX code=\"1\"/></CHECKTAXES>" +
			"<CHECKPAYMENTS><PAYMENT id=\"p1\" code=\"2\" name=\"Card\" paytype=\"1\" interface=\"7\" cardcode=\"{1}\" ownerinfo=\"Ann\" exttransactioninfo=\"tx9\" bsum=\"12.5\" sum=\"10.25\"/></CHECKPAYMENTS>" +
			"</CHECKDATA>" +
			"<Transactions><TRANSACTION Card=\"778899\" Kind=\"2\" Summa=\"3.5\" RKDate=\"2026-03-01T20:10:00\"/></Transactions>" +
			"</CHECK>";

		[Fact]
		public void ReadsClosedCheck()
		{
			var check = Utils.Deserialize<CHECK>(string.Format(Check, "15", "778899"));

			Assert.Equal(3, check.StationCode);
			Assert.Equal(1001L, check.RestaurantCode);
			Assert.Equal("MAIN", check.CashServerName);
			Assert.Equal(1, check.chMode);
			Assert.Equal(new DateTime(2026, 3, 1, 20, 15, 0), check.GeneratedDateTime);
			Assert.Equal("778899", Assert.Single(check.Cards));
			var data = check.CheckData;
			// Both sides are object arrays, so each pair is compared with object.Equals and the
			// boxed types must match as well: a TableName of long or string fails even with the
			// same digits.
			Assert.Equal(new object[] { 42, 15, new DateTime(2026, 3, 1, 19, 0, 0), new DateTime(2026, 3, 1, 20, 10, 0), "A-7", 2, "{o}", "{c}", 1, 4 },
				new object[] { data.CheckNum, data.TableName, data.StartService, data.CloseDateTime, data.OrderNum, data.Guests, data.OrderGuid, data.CheckGuid, data.OrderCat, data.OrderType });
			Assert.Equal(new[] { 2, 3, 1, 2, 1 }, new[] { data.Persons.Count, data.Lines.Count, data.Categories.Count, data.Discounts.Count, data.Taxes.Count });
			var pay = Assert.Single(data.Payments);
			// The expected CardCode is boxed as a long and the sums as doubles, so an int or
			// decimal property would not compare equal.
			Assert.Equal(new object[] { "p1", 2, "Card", 1, 7, 778899L, "Ann", "tx9", 12.5, 10.25 },
				new object[] { pay.Id, pay.Code, pay.Name, pay.PayType, pay.Interface, pay.CardCode, pay.OwnerInfo, pay.ExtTransactionInfo, pay.bSum, pay.Sum });
			var tr = Assert.Single(check.Transactions);
			Assert.Equal(new object[] { "778899", 2, 3.5, new DateTime(2026, 3, 1, 20, 10, 0) }, new object[] { tr.Card, tr.Kind, tr.Summa, tr.RKDate });

			// A non-numeric value in either slot is expected to throw InvalidOperationException
			// rather than produce a default. T5 goes into the int table name and 77A into the long
			// card code.
			Assert.Throws<InvalidOperationException>(() => Utils.Deserialize<CHECK>(string.Format(Check, "T5", "778899")));
			Assert.Throws<InvalidOperationException>(() => Utils.Deserialize<CHECK>(string.Format(Check, "15", "77A")));
		}

		[Fact]
		public void LooksUpCard()
		{
			var request = new XmlDocument();
			request.LoadXml(Utils.Serialize(new CardInfoRq
			{
				RqHeader = new RqHeader { MerchantId = "m1", Password = "pw" },
				CustomerIdentifier = new CustomerIdentifier { IDType = "Card", ID = "778899", Restaurant = "1001" }
			}));
			Assert.Equal("m1|pw|Card|778899|1001", string.Join("|", request.SelectNodes("/CardInfoRq/*/*").Cast<XmlNode>().Select(n => n.InnerText)));

			// Every CardInfoEx property except Result becomes an attribute whose value is v
			// followed by its name. A property without a matching XML mapping then fails the loop
			// below.
			var names = typeof(CardInfoEx).GetProperties().Select(p => p.Name).Where(n => n != "Result").ToList();
			var reply = "<Root><GetCardInfoEx Result=\"0\" " + string.Join(" ", names.Select(n => n + "=\"v" + n + "\"")) + "/></Root>";
			var info = Utils.Deserialize<CardInfoRs>(reply).CardInfoEx;
			// The same reply must map through CardInfoRs and through CardInfoExRs to equal
			// CardInfoEx values.
			var infoEx = Utils.Deserialize<CardInfoExRs>(reply).CardInfoEx;
			Assert.Equal(21, names.Count);
			foreach (var name in names)
			{
				Assert.Equal("v" + name, typeof(CardInfoEx).GetProperty(name).GetValue(info));
				Assert.Equal("v" + name, typeof(CardInfoEx).GetProperty(name).GetValue(infoEx));
			}
			Assert.Equal(0, infoEx.Result);

			// A not-found reply uses the same element name and carries only Result.
			Assert.Equal(3, Utils.Deserialize<CardNotFoundRs>("<Root><GetCardInfoEx Result=\"3\"/></Root>").CardNotFound.Result);
		}

		[Fact]
		public void MakesCardTransaction()
		{
			var request = new XmlDocument();
			request.LoadXml(Utils.Serialize(new TransactionRq
			{
				RqHeader = new RqHeader { MerchantId = "m1", Password = "pw" },
				CustomerIdentifier = new CustomerIdentifier { IDType = "Card", ID = "778899", Restaurant = "1001" },
				Transaction = new Transaction { TxnType = "Accrual", InvoiceNo = "42", GrossTransactionAmount = "10.25", RefundAmount = "0" },
				DiscountPoolList = new[] { new DiscountPool { PoolId = "D1", Summa = 1.5 } },
				RedeemPoolList = new[] { new RedeemPool { PoolId = "R1", PoolUnitsToRedeem = 2 } }
			}));
			// Pool elements join their children's text with no separator. D1 with 1.5 gives D11.5,
			// and R1 with 2 gives R12.
			Assert.Equal("m1|pw|Card|778899|1001|Accrual|42|10.25|0|D11.5|R12",
				string.Join("|", request.SelectNodes("/TransactionRq/*/*").Cast<XmlNode>().Select(n => n.InnerText)));

			// {0} is the error_code slot. Both response types read the same reply, and the loop
			// checks that they map Result and OutBuf alike.
			const string reply = "<Root><TransactionsEx Result=\"1\"/><OutBuf OutKind=\"2\"><TRRESPONSE error_code=\"{0}\" err_text=\"done\">" +
				"<TRANSACTION cardcode=\"778899\" ext_id=\"55\" num=\"6\" slip=\"slip text\" value=\"10.25\"/></TRRESPONSE></OutBuf></Root>";
			var withCode = string.Format(reply, "7");
			var rs = Utils.Deserialize<TransactionRs>(withCode);
			var exRs = Utils.Deserialize<TransactionsExRs>(withCode);
			foreach (var (result, outBuf) in new[] { (rs.Result, rs.OutBuf), (exRs.Result, exRs.OutBuf) })
			{
				var t = outBuf.TRRESPONSE.TRANSACTION;
				Assert.Equal(new object[] { 1, 2, 7, "done", "778899", 55, 6, "slip text", "10.25" },
					new object[] { result.Result, outBuf.OutKind, outBuf.TRRESPONSE.error_code, outBuf.TRRESPONSE.err_text, t.cardcode, t.ext_id, t.num, t.slip, t.value });
			}

			// Removing the attribute together with its trailing space leaves error_code at its int
			// default of 0.
			Assert.Equal(0, Utils.Deserialize<TransactionRs>(reply.Replace("error_code=\"{0}\" ", "")).OutBuf.TRRESPONSE.error_code);
		}

		[Fact]
		public void ReadsTransactionList()
		{
			// The second item sets only Card and Kind, so its other fields keep their defaults.
			var list = Utils.Deserialize<TRANSACTIONS>(
				"<Transactions><TransactionsEx Card=\"778899\" PersonID=\"4\" Account=\"12\" Kind=\"2\" Summa=\"3.5\" Restaurant=\"1001\" RKDate=\"2026-03-01T20:10:00\" RKUnit=\"3\" RKCheck=\"42\"/>" +
				"<TransactionsEx Card=\"112233\" Kind=\"1\"/></Transactions>").Transactions;

			Assert.Equal(2, list.Count);
			var t = list[0];
			Assert.Equal(new object[] { "778899", 4, 12, 2, 3.5, 1001, new DateTime(2026, 3, 1, 20, 10, 0), 3, 42 },
				new object[] { t.Card, t.PersonID, t.Account, t.Kind, t.Summa, t.Restaurant, t.RKDate, t.RKUnit, t.RKCheck });
			Assert.Equal("112233", list[1].Card);

			// An empty root may yield a null list, so ?? new() lets the assertion accept either
			// null or an empty list.
			Assert.Empty(Utils.Deserialize<TRANSACTIONS>("<Transactions/>").Transactions ?? new());
		}

		[Fact]
		public void WritesQuery()
		{
			var query = new XmlDocument();
			query.LoadXml(Utils.Serialize(new QRY { Card = "778899", Restaurant = "1001" }));

			Assert.Equal("778899", query.SelectSingleNode("/QRY/Card").InnerText);
			Assert.Equal("1001", query.SelectSingleNode("/QRY/Restaurant").InnerText);
		}
	}
}
