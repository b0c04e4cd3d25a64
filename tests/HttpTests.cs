/*
 * Runs the Utils HTTP helpers against a real HttpListener on a free loopback port. Serve runs on a
 * background task and records each request's method, content type, Authorization header and body
 * into shared fields. Every request overwrites those fields, so each assertion reads them right
 * after the single call that should have set them.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Application.Utilities;
using Xunit;

namespace Application.Tests
{
	/// <summary>
	/// Jobs 9 to 12: the HTTP calls against a listener that each test starts on 127.0.0.1. It keeps
	/// what the last request carried; /missing answers 404 and /slow answers after HttpTimeout.
	/// </summary>
	public class HttpTests : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string server;
		private string method, contentType, authorization, body;

		public HttpTests()
		{
			// Port 0 makes the OS choose a free port, which is read from LocalEndpoint. The probe
			// is stopped so that the listener can bind that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			server = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(server);
			listener.Start();
			Task.Run(Serve);
		}

		private async Task Serve()
		{
			while (listener.IsListening)
			{
				var context = await listener.GetContextAsync();
				var request = context.Request;
				method = request.HttpMethod;
				contentType = request.ContentType;
				authorization = request.Headers["Authorization"];
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				if (request.Url.AbsolutePath == "/missing")
					context.Response.StatusCode = 404;
				if (request.Url.AbsolutePath == "/slow")
					Thread.Sleep(2 * int.Parse(Utils.GetAppSetting("HttpTimeout")));
				var answer = Encoding.UTF8.GetBytes("answer to " + method);
				try
				{
					context.Response.OutputStream.Write(answer, 0, answer.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
					// The client has given up on /slow.
				}
			}
		}

		public void Dispose()
		{
			listener.Close();
		}

		[Fact]
		public void GetsText()
		{
			Assert.Equal("answer to GET", Utils.httpGet(server + "ok"));
			// A 404 makes httpGet return null instead of throwing.
			Assert.Null(Utils.httpGet(server + "missing"));
		}

		[Fact]
		public void PostsXml()
		{
			Assert.Equal("answer to POST", Utils.httpPost(server + "ok", false, "<QRY/>"));
			Assert.Equal(new[] { "text/xml", "<QRY/>", null }, new[] { contentType, body, authorization });

			Utils.httpPost(server + "ok", "user", "secret", false, "<CardInfoRq/>");
			// The credential overload is expected to send Basic authentication: the base64 of the
			// UTF-8 bytes of name, colon and password.
			Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:secret")), authorization);
			Assert.Equal("<CardInfoRq/>", body);

			// Unlike httpGet, both httpPost overloads surface the 404 as a WebException.
			Assert.Throws<WebException>(() => Utils.httpPost(server + "missing", false, "<QRY/>"));
			Assert.Throws<WebException>(() => Utils.httpPost(server + "missing", "user", "secret", false, "<QRY/>"));
		}

		[Fact]
		public void UploadsFileAsMultipart()
		{
			var file = Path.Combine(Path.GetTempPath(), "checks-" + Guid.NewGuid() + ".xml");
			File.WriteAllText(file, "<CHECK/>");
			try
			{
				var fields = new NameValueCollection { { "restaurant", "1001" }, { "station", "3" } };

				Assert.Equal("answer to POST", Utils.httpUploadFile(server + "ok", false, file, "checks", "text/xml", fields));

				// The boundary comes from the Content-Type header and is prefixed with two dashes,
				// the form in which it appears in the body.
				var boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9);
				// Fields come first in collection order, then the file part with its name and
				// content type. The closing delimiter carries two extra dashes.
				Assert.Equal(boundary + "\r\nContent-Disposition: form-data; name=\"restaurant\"\r\n\r\n1001\r\n" +
					boundary + "\r\nContent-Disposition: form-data; name=\"station\"\r\n\r\n3\r\n" +
					boundary + "\r\nContent-Disposition: form-data; name=\"checks\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: text/xml\r\n\r\n<CHECK/>\r\n" +
					boundary + "--\r\n", body);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void TimesOutAfterHttpTimeout()
		{
			Assert.Equal("3000", Utils.GetAppSetting("HttpTimeout"));
			// With the configured 3000 ms timeout, /slow answers after 6000 ms, so httpGet should
			// give up and return null.
			Assert.Null(Utils.httpGet(server + "slow"));
		}
	}
}
