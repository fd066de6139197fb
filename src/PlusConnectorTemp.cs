/*
 * A MonoBehaviour whose single method returns a fixed string.
 */
using UnityEngine;

public class PlusConnectorTemp : MonoBehaviour {

	public string text()
	{
		return "test";
	}


}
