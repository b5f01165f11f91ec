// Stand-in for the licence service that src/LicenseChecker.cs asks: it refuses every licence and
// answers "yes" to a version only when it equals the latest version given here. The second port
// serves the search-page stand-in of SearchPage.cs.
// Usage: dotnet run --project stubs -- <licence port> <search port> <latest version>
using System;
using System.Net;
using System.Text;

namespace FAQer.Stubs
{
    class Program
    {
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + args[1] + "/");
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + args[0] + " and 127.0.0.1:" + args[1]);
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                string page;
                if (request.Url.Port.ToString() == args[0])
                {
                    page = request.Url.AbsolutePath == "/version" && request.QueryString["version"] == args[2] ? "yes" : "no";
                }
                else
                {
                    page = SearchPage.Answer(request.QueryString["q"]);
                }
                var body = Encoding.UTF8.GetBytes(page);
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
