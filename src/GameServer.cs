/*
 * Sends each request asynchronously to url+path with one shared HttpClient, and polls the task
 * from a coroutine so the callback runs in the frame loop. A reply counts as a success only with a
 * success status and a body starting with '{', which is parsed into Result. Any other reply, and a
 * task that failed, reaches the callback as a RequestData with isSuccess false and no Result.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Sends requests to the game server at url (a setting, ending with '/') and calls back in the
/// frame loop.
/// </summary>
public class GameServer:MonoBehaviour
{
    public static GameServer current;
    public string url;
    static HttpClient client=new HttpClient();

    void Awake()
    {
        current=this;
    }

    public void Request(string path,string method,Action<RequestData> callback)
    {
        StartCoroutine(WaitForResult(Send(path,method),callback));
    }

    async Task<RequestData> Send(string path,string method)
    {
        HttpResponseMessage response=await client.SendAsync(new HttpRequestMessage(new HttpMethod(method),url+path));
        string text=await response.Content.ReadAsStringAsync();
        RequestData data=new RequestData();
        data.isSuccess=response.IsSuccessStatusCode&&text.TrimStart().StartsWith("{");
        if(data.isSuccess)
            data.Result=new JSON(text);
        return data;
    }

    IEnumerator WaitForResult(Task<RequestData> task,Action<RequestData> callback)
    {
        while(!task.IsCompleted)
            yield return task;
        callback(task.IsCompletedSuccessfully?task.Result:new RequestData());
    }
}

public class RequestData
{
    public bool isSuccess;
    public JSON Result;
}
