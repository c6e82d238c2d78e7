// Stand-in for the subscription (licence) service: a SOAP responder for the nine operations of
// 006's TALTANORSubscriptionProxy. It always refuses: no update is allowed, no licence changes and
// the action is Stop. It listens at the address given as its argument, for example
// http://127.0.0.1:8731/, until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SubscriptionResponder
{
    internal static class Program
    {
        private const string Refusal = "<ExceptionThrown>false</ExceptionThrown><Message>The subscription service refuses this request.</Message>" +
            "<SubscriptionStatus>Refused</SubscriptionStatus><Action>Stop</Action><AllowSRUpdate>false</AllowSRUpdate><LicenseChanged>false</LicenseChanged><Mode>Refused</Mode>";

        private static readonly Dictionary<string, string> Results = new Dictionary<string, string>
        {
            { "AppPing", "<AllowUpdate>false</AllowUpdate><UpdateExists>false</UpdateExists><Mode>Refused</Mode>" },
            { "DevicePing", "<Mode>Refused</Mode>" },
            { "CheckDeviceStatus", Refusal },
            { "BuildNewLicense", Refusal },
            { "UploadRegistrationInfo", Refusal },
            { "LogUpdateResult", null },
            { "DeleteRecord", null },
            { "SetSubcriptionStatus", "false" },
            { "GetTableContents", "" },
        };

        private static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Refusing subscription requests at " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                string operation = Regex.Match(context.Request.Headers["SOAPAction"] ?? "", @"/(\w+)""?$").Groups[1].Value;
                string result;
                string body;
                if (Results.TryGetValue(operation, out result))
                {
                    body = "<" + operation + "Response xmlns=\"http://service.example\">" +
                        (result == null ? "" : "<" + operation + "Result>" + result + "</" + operation + "Result>") +
                        "</" + operation + "Response>";
                }
                else
                {
                    context.Response.StatusCode = 500;
                    body = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown operation " + operation + "</faultstring></soap:Fault>";
                }
                byte[] reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }
    }
}
