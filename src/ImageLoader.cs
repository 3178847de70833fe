using System.Collections;
using UnityEngine;

/// <summary>
/// Caches downloaded textures by key, shared by every screen.
/// </summary>
public class ImageLoader : MonoBehaviour {
    public static Hashtable textures = new Hashtable();

    public static void LoadImage(string url, string key) {
        // Skips starting a download when the key is already cached.
        if (!textures.ContainsKey(key)) { 
            Coroutiner.StartCoroutine(AsyncLoadImage(url, key));
        }
    }

    private static IEnumerator AsyncLoadImage(string url, string key) {
        WWW www = new WWW(url);
        yield return www;

        // Checked again because two requests for the same key can both start before either
        // finishes. The first to finish wins. A failed download is not kept, so a later call asks
        // again.
        if (www.error == null && !textures.ContainsKey(key)) {
            textures.Add(key, www.texture);
        }
    }
}
