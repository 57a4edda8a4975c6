// A small working replacement for the dreamlo leaderboard server, on this machine, keeping the board in memory:
// GET /lb/PRIVATE/add/NAME/SCORE adds an entry; GET /lb/PUBLIC/pipe/ answers "name|score" lines, highest first, 100 at most.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class Dreamlo
{
    // usage: dreamlo PORT PRIVATE_CODE PUBLIC_CODE
    public static void Main(string[] args)
    {
        Serve(int.Parse(args[0]), args[1], args[2]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Serve(int port, string privateCode, string publicCode)
    {
        List<(string name, int score)> board = new();
        HttpListener listener = new();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(() =>
        {
            while (true) // until Stop ends GetContext
            {
                HttpListenerContext context = listener.GetContext();
                string[] path = context.Request.RawUrl.Split('/').Select(Uri.UnescapeDataString).ToArray();
                string answer = "";
                if (path.Length == 6 && path[1] == "lb" && path[2] == privateCode && path[3] == "add" && int.TryParse(path[5], out int score)) board.Add((path[4], score));
                else if (string.Join("/", path) == "/lb/" + publicCode + "/pipe/")
                {
                    answer = string.Concat(board.OrderByDescending(e => e.score).Take(100).Select(e => e.name + "|" + e.score + "\n"));
                }
                else context.Response.StatusCode = 404;
                context.Response.Close(Encoding.UTF8.GetBytes(answer), false);
            }
        });
        return listener;
    }
}
