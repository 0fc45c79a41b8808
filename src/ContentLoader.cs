/*
 * Loads every file in the persistent data folder as an AssetBundle at startup and hands each
 * bundle's ContentPack to LevelManager. Awake records the singleton and then starts one coroutine
 * per file. Each coroutine waits for the WWW download and takes the bundle's main asset. When that
 * asset is not a ContentPack, it logs an error instead of registering anything.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using Application = UnityEngine.Application;

public class ContentLoader : MonoBehaviour {
	private static ContentLoader instance;
	public static ContentLoader Instance {
		get {
			AssertExistence();
			return instance;
		}
	}

	private static void AssertExistence() {
		if (instance == null) {
			Debug.LogError("ContentLoader does not exist!");
		}
	}

	private void Awake() {
		if (instance != null) {
			Debug.LogError("Multiple ContentLoaders present in the scene!", this);
		}
		// A second instance still replaces the first; the duplicate is only logged.
		instance = this;
		LoadDownloadedContentDir();
	}

	public void LoadDownloadedContentDir() {
		string[] contentPackPaths = Directory.GetFiles(Application.persistentDataPath);
		foreach (string path in contentPackPaths) {
			StartCoroutine(LoadContent("file://" + path));
		}
	}

	public IEnumerator LoadContent(string path) {

		WWW request = new WWW(path);
		yield return request;

		AssetBundle bundle = request.assetBundle;

		ContentPack pack = bundle != null ? bundle.mainAsset as ContentPack : null;

		if (pack == null) {
			Debug.LogError(string.Format("AssetBundle at path '{0}' does not contain a ContentPack as main asset!", path));
		} else {
			LevelManager.Instance.AddContent(pack);
		}
	}
}
