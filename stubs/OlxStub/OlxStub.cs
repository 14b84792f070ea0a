/*
 * A stand-in for the classifieds site, serving its two answers from catalogue.json on 127.0.0.1:
 * search?q=KEYWORD&page=N, a page of the listings whose title holds the keyword; users/ID, the seller.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Obsalin
{
    public class OlxStub
    {
        private const int PageSize = 2;
        private static readonly JObject Catalogue = JObject.Parse(new StreamReader(
            typeof(OlxStub).Assembly.GetManifestResourceStream("OlxStub.catalogue.json")).ReadToEnd());

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("OlxStub on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            JToken body = null;
            if (path[0] == "search")
            {
                string keyword = request.QueryString["q"] ?? "";
                int page = int.Parse(request.QueryString["page"] ?? "1");
                body = new JArray(Catalogue["listings"]
                    .Where(l => ((string)l["title"]).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Skip((page - 1) * PageSize).Take(PageSize));
            }
            else if (path[0] == "users" && Catalogue["users"][path.Last()] != null)
            {
                body = new JObject { ["data"] = Catalogue["users"][path.Last()] };
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            using (var writer = new StreamWriter(context.Response.OutputStream))
            {
                writer.Write(body);
            }
        }
    }
}
