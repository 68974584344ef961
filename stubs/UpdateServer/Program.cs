// Stand-in for the update server at http://updates.example/fcu/FCU_Updater/, which these machines can't
// reach. A small web server on 127.0.0.1 that serves the files under its files/ folder by URL path
// (/fcu/FCU_Updater/<path> is files/<path>) and answers 404 for a path with no file. The program
// reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:<port>/), so no address in the code changes.
//
//   mono UpdateServer.exe [--port N] [--root FOLDER]      (default port 47880, root: files/ beside it)
using System;
using System.IO;
using System.Net;

namespace UpdateServer
{
    static class Program
    {
        const string Prefix = "/fcu/FCU_Updater/";

        static int Main(string[] args)
        {
            int port = 47880;
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files");
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--root": root = Path.GetFullPath(args[++i]); break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            listener.Start();
            Console.WriteLine("update server on 127.0.0.1:{0}, serving {1}", port, root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Serve(context, root);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        static void Serve(HttpListenerContext context, string root)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            string file = null;
            if (path.StartsWith(Prefix) && !path.Contains(".."))
                file = Path.Combine(root, path.Substring(Prefix.Length).Replace('/', Path.DirectorySeparatorChar));
            if (file == null || !File.Exists(file))
            {
                context.Response.StatusCode = 404;
                Console.WriteLine("404 " + path);
                return;
            }
            byte[] content = File.ReadAllBytes(file);
            context.Response.ContentType = file.EndsWith(".xml") ? "text/xml" : "application/octet-stream";
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
            Console.WriteLine("200 " + path);
        }
    }
}
