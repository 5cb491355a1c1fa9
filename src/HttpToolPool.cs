/*
 * A lazily created singleton wraps the PathologicalGames spawn pool named "HttpToolPool".
 * GetHttpTool spawns a pooled "HttpTool" instance and hands back its HttpTool component, while
 * Recycle and Clear despawn instances back into the pool. The pool must already be registered in
 * PoolManager before Instance is first read, because the constructor looks it up only once.
 */
using PathologicalGames;
using UnityEngine;

public class HttpToolPool
{
    private SpawnPool HttpToolManagerPool;
    private string obj_name = "HttpTool";

    private HttpToolPool()
    {
        Init();
    }

    private static HttpToolPool instance = null;
    /// <summary>
    /// 获得Http对象的单例
    /// </summary>
    public static HttpToolPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HttpToolPool();
            }
            return instance;
        }
    }
    /// <summary>
    /// 获得HttpTool组件对象
    /// </summary>
    public HttpTool GetHttpTool()
    {
        return HttpToolManagerPool.Spawn(obj_name).GetComponent<HttpTool>();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        HttpToolManagerPool = PoolManager.Pools["HttpToolPool"];
    }

    /// <summary>
    /// 回收Http对象
    /// </summary>
    public void Recycle(HttpTool httpTool)
    {
        HttpToolManagerPool.Despawn(httpTool.transform);
    }

    /// <summary>
    /// 清除Pool
    /// </summary>
    public void Clear()
    {
        HttpToolManagerPool.DespawnAll();
    }
}
