/*
 * Starts the two web servers the tests need and gives tests helpers for HTTP requests and headless
 * browsers. The constructor searches upward for serve.sh and serves tests/site on 8610 and example
 * on 8611. Dispose stops those servers. Send and Open repeat a request while the answer shows the
 * demo notice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using Xunit;

namespace ASPnetMenu.Tests
{
	/// <summary>
	/// Serves tests/site (licensed by its Global.asax) and example/ (unlicensed) through serve.sh
	/// for all tests, and makes the requests and browsers the tests use.
	/// </summary>
	public class Host : IDisposable
	{
		public const string IE6 = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
		public const string Netscape7 = "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US; rv:1.0.1) Gecko/20020823 Netscape/7.0";
		public const string Chrome = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36";
		public const string Site = "http://127.0.0.1:8610/";
		public const string Example = "http://127.0.0.1:8611/";

		private readonly List<Process> servers = new List<Process>();
		/// <summary>
		/// Redirects are not followed, so tests see redirect status codes themselves.
		/// </summary>
		private readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

		public Host()
		{
			string root = AppContext.BaseDirectory;
			// Walks up from the test binaries' folder until it finds the folder that holds
			// serve.sh.
			while (!File.Exists(Path.Combine(root, "serve.sh")))
				root = Path.GetDirectoryName(root);
			Serve(root, "tests/site", 8610);
			Serve(root, "example", 8611);
		}

		private void Serve(string root, string site, int port)
		{
			var start = new ProcessStartInfo("bash", $"serve.sh {site} {port}")
			{
				WorkingDirectory = root,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			Process server = Process.Start(start);
			servers.Add(server);
			string line;
			// Blocks until the server prints a line starting with "serving", or its output ends,
			// so no test runs before the site is up.
			while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("serving"))
			{
			}
		}

		public void Dispose()
		{
			foreach (Process server in servers)
			{
				server.StandardInput.Close();
				// Each server gets its standard input closed and up to 30 s to exit.
				server.WaitForExit(30000);
			}
		}

		/// <summary>
		/// Sends the request again while the answer is the demo notice, which about one render in
		/// 30 shows instead of the menu.
		/// </summary>
		public HttpResponseMessage Send(Func<HttpRequestMessage> request, out string body)
		{
			for (int i = 0; ; i++)
			{
				// A fresh message comes from the factory on each try, since HttpClient will not
				// send one request message twice.
				HttpResponseMessage response = client.Send(request());
				body = response.Content.ReadAsStringAsync().Result;
				// At most 11 requests go out; the 11th answer is returned even if it still shows
				// the notice.
				if (!body.Contains("Demo version") || i == 10)
					return response;
			}
		}

		public string Get(string url, string userAgent, HttpStatusCode status = HttpStatusCode.OK)
		{
			HttpResponseMessage response = Send(() => Request(HttpMethod.Get, url, userAgent), out string body);
			Assert.Equal(status, response.StatusCode);
			return body;
		}

		public static HttpRequestMessage Request(HttpMethod method, string url, string userAgent)
		{
			var request = new HttpRequestMessage(method, url.StartsWith("http") ? url : Site + url);
			// The header is added without validation, so the agent string is sent exactly as
			// given.
			request.Headers.TryAddWithoutValidation("User-Agent", userAgent);
			return request;
		}

		/// <summary>
		/// Debian's chromium, headless, sending the given user agent.
		/// </summary>
		public static ChromeDriver Browser(string userAgent)
		{
			ChromeDriverService service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
			service.SuppressInitialDiagnosticInformation = true;
			var options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
			options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
				"--disable-background-networking", "--disable-component-update", "--disable-sync",
				"--window-size=1000,700", "--user-agent=" + userAgent);
			return new ChromeDriver(service, options);
		}

		/// <summary>
		/// Opens the page, again while it shows the demo notice.
		/// </summary>
		public static void Open(IWebDriver browser, string url)
		{
			// At most 10 loads; after the last one it returns whatever the page shows.
			for (int i = 0; i < 10; i++)
			{
				browser.Navigate().GoToUrl(Site + url);
				if (!browser.PageSource.Contains("Demo version"))
					return;
			}
		}

		public static void Wait(int milliseconds)
		{
			Thread.Sleep(milliseconds);
		}
	}

	/// <summary>
	/// Binds Host to the "host" collection, so one instance serves every class marked with it and
	/// is disposed after them.
	/// </summary>
	[CollectionDefinition("host")]
	public class HostCollection : ICollectionFixture<Host>
	{
	}
}
