// Replacement for the build-sharing web service that the planner talks to (it cannot be had here):
// on 127.0.0.1, `?action=put&value=<build>` keeps a build and answers its new id, digits only;
// `?action=get&value=<id>` answers the build kept under the id, or nothing for an unknown id;
// `?action=log&value=<device id>` records the device and prints it. Builds are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

public static class BuildService
{
    public const int DefaultPort = 5080;

    /// <summary>
    /// Serves on the port given as the argument, or the default one, until the program is ended.
    /// </summary>
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
        var listener = Listen(port);
        Console.WriteLine("Build service listening on 127.0.0.1:" + port);
        Serve(listener, Console.Out);
    }

    public static HttpListener Listen(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        return listener;
    }

    /// <summary>
    /// Answers requests one at a time until the listener is stopped; devices are logged to log.
    /// </summary>
    public static void Serve(HttpListener listener, TextWriter log)
    {
        var builds = new Dictionary<string, string>();
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception exception) when (exception is HttpListenerException || exception is ObjectDisposedException)
            {
                // The listener was stopped.
                return;
            }
            var query = context.Request.QueryString;
            var answer = string.Empty;
            switch (query["action"])
            {
                case "put":
                    answer = (builds.Count + 1).ToString();
                    builds[answer] = query["value"] ?? string.Empty;
                    break;
                case "get":
                    builds.TryGetValue(query["value"] ?? string.Empty, out answer);
                    break;
                case "log":
                    log.WriteLine("Device logged: " + query["value"]);
                    break;
            }
            var body = Encoding.UTF8.GetBytes(answer ?? string.Empty);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
