// Stand-in for the app's web server, which can't be had here. It answers the version check
// (app.php: "version#update link", as it was started with) and the licence check (CheckCode.php),
// which it always refuses with "0": a licence server's stand-in never accepts a code.
using System;
using System.Net;
using System.Text;

namespace Server
{
    public static class Program
    {
        /// <summary>
        /// Arguments: port, version, update link. Listens on 127.0.0.1 only.
        /// </summary>
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                string answer = path.EndsWith("app.php") ? args[1] + "#" + args[2] : path.EndsWith("CheckCode.php") ? "0" : null;
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not Found");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
