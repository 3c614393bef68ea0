using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : Singleton<AssetBundleManager>
{
    public delegate void OnDownLoadNotification(bool isSuccess);
    public delegate void OnDownLoadProgress(float f, int index, int totalSize);


    public bool isStop = false;
    public OnDownLoadProgress downloadProgress { get; set; }
    public OnDownLoadNotification downloadComplete { get; set; }

    Dictionary<string, AssetBundle> assetPool = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// True when Unity's cache holds this path at exactly this version; it says nothing about
    /// whether the bundle is already in assetPool.
    /// </summary>
    public bool isCashedFile(string path, int version)
    {
        return Caching.IsVersionCached(path, version);        
    }
    /// <summary>
    /// True only if every path is cached at the given version; it returns at the first miss, and an
    /// empty array yields true.
    /// </summary>
    public bool isCashedFileArray(string[] paths, int version)
    {
        for (int i = 0; i < paths.Length; i++)
        {
            if (Caching.IsVersionCached(paths[i], version) == false)
                return false;
        }

        return true;
    }

    /*******************************************************************
     * download assetbunle
     *******************************************************************/ 
    public void assetBundleRequest(string path, int version)
    {
        StartCoroutine(assetBundleRequestCoroutine(path, version));
    }
    IEnumerator assetBundleRequestCoroutine(string path, int version)
    {
        // Caching must be ready before LoadFromCacheOrDownload is used, so the coroutine waits one
        // frame at a time until it is.
        while (!Caching.ready)
            yield return null;

        WWW asset = null;
        bool isSuccess = false;

        try
        {
            isStop = false;

            // A pooled path counts as success with no download; the yield break still runs the
            // finally block, so downloadComplete is called.
            if (assetPool.ContainsKey(path))
            {
                isSuccess = true;
                yield break;
            }

            using (asset = WWW.LoadFromCacheOrDownload(path, version))
            {
                while (asset.isDone != true)
                {
                    float p = asset.progress;
                    // Progress is reported only once it is above zero, and a single request always
                    // reports itself as item 1 of 1.
                    if (p > 0 && downloadProgress != null)
                        downloadProgress(p, 1, 1);                        

                    yield return null;
                    
                    // The stop check follows the frame yield, so a stop set during a frame takes
                    // effect on the next pass through the loop.
                    if (isStop == true)
                    {
                        isSuccess = false;
                        yield break;
                    }
                }

                yield return asset;

                // On an error nothing is added to the pool and the request ends as a failure.
                if (asset.error != null)
                {
                    isSuccess = false;
                    yield break;
                }
                
                assetPool.Add(path, asset.assetBundle);
                isSuccess = true;
            }

        }
        finally
        {
            // The finally block runs on success, stop, error and the pooled-path exit alike, so
            // listeners hear about each of these outcomes.
            if (downloadComplete != null)
                downloadComplete(isSuccess);

            if (asset != null)
                asset.Dispose();
        }
    }
    
    public void assetBundleRequestArray(string[] path, int version)
    {
        StartCoroutine(assetBundleRequestArrayCoroutine(path, version));
    }
    IEnumerator assetBundleRequestArrayCoroutine(string[] path, int version)
    {
        while (!Caching.ready)
            yield return null;

        WWW asset = null;
        bool isSuccess = false;
        try
        {
            isStop = false;

            // Paths are loaded one after another, each waiting for the previous one; progress
            // passes i + 1 and path.Length, so the second of three paths reports index 2 of 3.
            for (int i = 0; i < path.Length; i++)
            {
                // This inner finally disposes each WWW before the loop moves on to the next path.
                try
                {
                    if (assetPool.ContainsKey(path[i]))
                    {
                        isSuccess = true;
                        continue;
                    }

                    using (asset = WWW.LoadFromCacheOrDownload(path[i], version))
                    {
                        while (asset.isDone != true)
                        {
                            float p = asset.progress;
                            if (p > 0 && downloadProgress != null)
                                downloadProgress(p, i + 1, path.Length);

                            yield return null;

                            if (isStop == true)
                            {
                                isSuccess = false;
                                // A stop on any path ends the whole batch as a failure; bundles
                                // already added stay in the pool.
                                yield break;
                            }
                        }

                        yield return asset;

                        if (asset.error != null)
                        {
                            isSuccess = false;
                            // An error on one path also ends the batch, so later paths are never
                            // requested.
                            yield break;
                        }                        

                        assetPool.Add(path[i], asset.assetBundle);
                    }

                    isSuccess = true;

                }
                finally
                {
                    if (asset != null)
                        asset.Dispose();
                }
            }
        }
        finally
        {
            // The outer finally reports once for the whole batch, not once per path; an empty
            // array reports false because isSuccess starts false.
            if (downloadComplete != null)
                downloadComplete(isSuccess);
        }
    }    

    /*******************************************************************
     * 기능
     *******************************************************************/    	
	public UnityEngine.Object getObject(string name, Type type)
	{
		// Bundles are searched in the dictionary's enumeration order and the first one holding a
		// matching asset of that type wins; with no match the result is null.
		foreach(KeyValuePair<string, AssetBundle> pair in assetPool)
		{
			AssetBundle bundle = pair.Value;

			UnityEngine.Object obj = bundle.LoadAsset(name, type);
            if (obj != null)
				return obj;
		}

		return null;
	}
	/// <summary>
	/// Returns null for an unknown path instead of throwing.
	/// </summary>
	public AssetBundle getAssetBundle(string path)
	{
		if(assetPool.ContainsKey(path) == true)
		{
			return assetPool[path];
		}
		
		return null; 
	}

    /*******************************************************************
     * 해제
     *******************************************************************/
    public void unloadPool()
    {
        foreach (KeyValuePair<string, AssetBundle> pair in assetPool)
        {
            AssetBundle bundle = pair.Value;
            // Unload(false) frees the bundle itself but keeps objects already loaded from it.
            bundle.Unload(false);
        }

        // After clearing, later requests for these paths load from the cache or download again.
        assetPool.Clear();
    }
}
