/*
 * Sends a GET request through the NetworkManager singleton with a name in its query, then logs the
 * returned Person's name, age and count.
 */
using Newtonsoft.Json;
using Brirovel.Api;
using Brirovel.Core;
using UnityEngine;
using MileLio.Utils;
using System;

[Serializable]
public class Person : IResponseData
{
    public string name;
    public int age;
    public int count;
}

public class TestHttpApi : HttpApi<Person> {
    private string name;

    /// <summary>
    /// The placeholder takes the stored name, so "Alex" yields "?name=Alex".
    /// </summary>
    protected override string ApiUrl => "?name={0}";

    public TestHttpApi(string name) {
        this.name = name;
    }
    protected override Duck.Http.Service.IHttpRequest GetHttpRequest() =>  
        AutoSingletonMono<NetworkManager>.Instance.HttpGet(string.Format(ApiUrl,name) ,null);
}

public class TestCallApi : MonoBehaviour {
    /// <summary>
    /// Runs once, when the component first becomes enabled, so each instance fires a single
    /// request.
    /// </summary>
    void Start() {
        TestHttpApi httpApi = new TestHttpApi("Alex");
        httpApi.Send(p=> {
            Debug.Log("name: " + p.name);
            Debug.Log(string.Format("age: {0}",p.age));
            Debug.Log(String.Format("count: {0}",p.count));
        }, null);
    }
}
