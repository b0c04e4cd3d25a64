/*
 * Pins the behaviour of the static Utils helpers, the DataTable ToList extension and Xml.GetValue
 * on small inputs, including their null and empty cases. Tests that touch the disk create their
 * own temporary file or directory and delete it in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Application.Domain;
using Application.Utilities;
using Xunit;

namespace Application.Tests
{
	/// <summary>
	/// Jobs 6 to 8 and 13 to 19: the XML, DataTable, file, date, CSV and GUID helpers.
	/// </summary>
	public class UtilsTests
	{
		[Fact]
		public void SerializesAndDeserializes()
		{
			var xml = Utils.Serialize(new QRY { Card = "778899", Restaurant = "1001" });

			// Serialize is expected to emit a UTF-8 declaration and no namespace declarations.
			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
			Assert.DoesNotContain("xmlns", xml);
			Assert.Equal("1001", Utils.Deserialize<QRY>(xml).Restaurant);
			Assert.Null(Utils.Serialize<QRY>(null));
			// Empty input yields the type's default value: null for a class and 0 for int.
			Assert.Null(Utils.Deserialize<QRY>(""));
			Assert.Equal(0, Utils.Deserialize<int>(""));
		}

		[Fact]
		public void TransformsWithXslt()
		{
			const string xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
				"<xsl:template match=\"/QRY\"><Card id=\"{Card}\"><xsl:value-of select=\"Restaurant\"/></Card></xsl:template></xsl:stylesheet>";

			var result = new XmlDocument();
			result.LoadXml(Utils.Transform("<QRY><Card>778899</Card><Restaurant>1001</Restaurant></QRY>", xsl));

			Assert.Equal("778899", Xml.GetValue(result.DocumentElement, "id"));
			Assert.Equal("1001", result.DocumentElement.InnerText);
		}

		[Fact]
		public void MapsDataTableToList()
		{
			var table = new DataTable();
			table.Columns.Add("card", typeof(string));
			table.Columns.Add("RESTAURANT", typeof(string));
			table.Rows.Add("778899", "1001");
			table.Rows.Add("112233", DBNull.Value);

			// Columns match properties regardless of case, so card maps to Card and RESTAURANT to
			// Restaurant. DBNull becomes null.
			var list = table.ToList<QRY>();

			Assert.Equal(new[] { "778899", "1001", "112233", null }, new[] { list[0].Card, list[0].Restaurant, list[1].Card, list[1].Restaurant });
			// A null table gives a null list, not an empty one.
			Assert.Null(((DataTable)null).ToList<QRY>());
		}

		[Fact]
		public void ComparesBytes()
		{
			// Two nulls count as equal, but null against an empty array does not. Otherwise the
			// lengths must match, and then every byte.
			Assert.True(Utils.ByteCompare(null, null));
			Assert.False(Utils.ByteCompare(null, new byte[0]));
			Assert.False(Utils.ByteCompare(new byte[0], null));
			Assert.True(Utils.ByteCompare(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
			Assert.False(Utils.ByteCompare(new byte[] { 1, 2 }, new byte[] { 1, 2, 3 }));
			Assert.False(Utils.ByteCompare(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
		}

		[Fact]
		public void MovesFileToFreeName()
		{
			var dir = Directory.CreateTempSubdirectory().FullName;
			try
			{
				var target = Path.Combine(dir, "report.txt");
				for (var i = 0; i < 3; i++)
				{
					var source = Path.Combine(dir, "in" + i);
					File.WriteAllText(source, "copy" + i);
					// Moving onto an existing target inserts a counter before the extension. The
					// first file keeps report.txt, then come report.1.txt and report.2.txt.
					Utils.MoveFile(source, target);
				}

				Assert.Equal("copy0", File.ReadAllText(target));
				Assert.Equal("copy1", File.ReadAllText(Path.Combine(dir, "report.1.txt")));
				Assert.Equal("copy2", File.ReadAllText(Path.Combine(dir, "report.2.txt")));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void TellsFirstAndEndOfMonth()
		{
			Assert.True(Utils.FirstOfMonth(new DateTime(2026, 3, 1, 9, 30, 0)));
			Assert.False(Utils.FirstOfMonth(new DateTime(2026, 3, 2)));
			// Only the day matters, not the time of day. Leap years count, so day 28 of February
			// ends the month only in a non-leap year.
			Assert.True(Utils.EndOfMonth(new DateTime(2026, 2, 28, 18, 45, 0)));
			Assert.True(Utils.EndOfMonth(new DateTime(2024, 2, 29, 23, 59, 0)));
			Assert.False(Utils.EndOfMonth(new DateTime(2024, 2, 28, 18, 45, 0)));
		}

		[Fact]
		public void ConvertsDates()
		{
			Assert.Equal("15.03.2024", Utils.FormatDate("20240315"));
			// Results are milliseconds as text, here three days' worth. StrToDate2 gives the same
			// count for a date one day earlier, so its base day lies one day earlier too.
			Assert.Equal("259200000", Utils.StrToDate("19000102"));
			Assert.Equal("259200000", Utils.StrToDate2("19000101"));
			// HHmmss becomes milliseconds since midnight: 1 h 30 min 5 s is 5405 s, which is
			// 5405000.
			Assert.Equal("5405000", Utils.StrToTime("013005"));
			Assert.Throws<FormatException>(() => Utils.StrToDate("20241345"));
		}

		[Fact]
		public void ReadsCsvIntoObjects()
		{
			var file = Path.GetTempFileName();
			try
			{
				// The file is semicolon-separated with a header row of property names. Empty cells
				// leave the int properties at 0.
				File.WriteAllLines(file, new[] { "Card;Kind;RKCheck", "778899;2;42", "112233;;" });

				var list = Utils.CsvToObj<TRANSACTION>(file);

				Assert.Equal(new object[] { "778899", 2, 42, "112233", 0, 0 },
					new object[] { list[0].Card, list[0].Kind, list[0].RKCheck, list[1].Card, list[1].Kind, list[1].RKCheck });
			}
			finally
			{
				File.Delete(file);
			}
			// Once the file is gone, CsvToObj returns an empty list rather than throwing.
			Assert.Empty(Utils.CsvToObj<TRANSACTION>(file));
		}

		[Fact]
		public void MakesBracedGuids()
		{
			var first = Utils.GUIDString();

			// A lowercase GUID of 36 characters inside braces.
			Assert.Matches("^{[0-9a-f-]{36}}$", first);
			Assert.NotEqual(first, Utils.GUIDString());
		}

		[Fact]
		public void ReadsAttributeValue()
		{
			var doc = new XmlDocument();
			doc.LoadXml("<GetCardInfoEx Result=\"3\"/>");

			Assert.Equal("3", Xml.GetValue(doc.DocumentElement, "Result"));
			Assert.Null(Xml.GetValue(doc.DocumentElement, "Holder"));
		}
	}
}
