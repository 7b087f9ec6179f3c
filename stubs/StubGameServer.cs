// Stand-in for the game's server (not the real one): an HttpListener on 127.0.0.1 at a free port
// that pays the day's prize once on POST /bonus/daily_collect.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class StubGameServer
{
    public string url;
    public int coins;
    public int prize;
    public bool collected;

    public StubGameServer(int coins,int prize)
    {
        this.coins=coins;
        this.prize=prize;
        TcpListener probe=new TcpListener(IPAddress.Loopback,0);
        probe.Start();
        url="http://127.0.0.1:"+((IPEndPoint)probe.LocalEndpoint).Port+"/";
        probe.Stop();
        HttpListener listener=new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(async()=>
        {
            while(true)
                Answer(await listener.GetContextAsync());
        });
    }

    void Answer(HttpListenerContext context)
    {
        string body="";
        if(context.Request.Url.AbsolutePath!="/bonus/daily_collect"||context.Request.HttpMethod!="POST")
            context.Response.StatusCode=404;
        else if(collected)
            context.Response.StatusCode=409;
        else
        {
            collected=true;
            coins+=prize;
            body="{\"player\":{\"coins\":"+coins+"}}";
        }
        byte[] bytes=Encoding.UTF8.GetBytes(body);
        context.Response.OutputStream.Write(bytes,0,bytes.Length);
        context.Response.Close();
    }
}
