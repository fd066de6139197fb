using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the HTTP requests of PlusConnector: get starts a coroutine that waits for the WWW and then
/// raises OnHttpRequest with the command it was started for.
/// </summary>
public class WWWHelper : MonoBehaviour {

	private static WWWHelper current = null;
	private static GameObject container = null;

	public delegate void OnHttpRequestDele(PlusDefine.Command CMD, WWW www);
	public event OnHttpRequestDele OnHttpRequest;

	/// <summary>
	/// 싱글톤 인스턴스
	/// </summary>
	public static WWWHelper Instance {
		// Lazily creates its own GameObject, as PlusConnector.Instance does, and like the
		// connector's it goes with the scene: the next scene's connector (made anew, since
		// MainManager.AMPlus then compares equal to null) gets a new helper, so no answer reaches
		// the connector of a scene that is gone.
		get {
			if (current == null) {
				container = new GameObject();
				container.name = "WWWHelper";
				current = container.AddComponent(typeof(WWWHelper)) as WWWHelper;
			}
			return current;
		}
	}

	public void get(PlusDefine.Command CMD, string url) {
		StartCoroutine(request(CMD, new WWW(url)));
	}

	private IEnumerator request(PlusDefine.Command CMD, WWW www) {
		yield return www;

		if (OnHttpRequest != null) {
			OnHttpRequest(CMD, www);
		}
	}
}
