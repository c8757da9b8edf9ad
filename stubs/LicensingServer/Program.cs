// Stand-in for the licensing server that AppLicensingServicePortTypeClient (Engine.MultiThreading) calls,
// which can't be had. It ALWAYS REFUSES: whatever it is sent, each of the four operations (Register,
// Validate, Block, Activate) gets the SOAP 1.1 reply "refused"; nothing can make it accept.
// Start: mono LicensingServer.exe PORT (it listens on http://127.0.0.1:PORT/).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace LicensingServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Start(int.Parse(args[0]));
			Console.WriteLine("Licensing stand-in on http://127.0.0.1:" + args[0] + "/ (always refuses)");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Listens on 127.0.0.1 at the given port and answers every request with a refusal; closing the
		/// listener stops it.
		/// </summary>
		public static HttpListener Start(int port)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); }
					catch (Exception) { return; }
					Refuse(context);
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		// The operation is the last part of the SOAPAction (".../AppLicensingServicePortType/Validate").
		static void Refuse(HttpListenerContext context)
		{
			context.Request.InputStream.CopyTo(Stream.Null);
			string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
			string op = XmlConvert.EncodeLocalName(action.Substring(action.LastIndexOf('/') + 1));
			byte[] reply = Encoding.UTF8.GetBytes(
				"<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
				"<" + op + "Response xmlns=\"http://tempuri.org/\"><" + op + "Result>refused</" + op + "Result></" +
				op + "Response></s:Body></s:Envelope>");
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = reply.Length;
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}
}
