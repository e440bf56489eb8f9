// Stand-in for MicControlC (a microphone-loudness script): there is no microphone, so loudness stays 0 and Close
// has nothing to release.
using UnityEngine;

public class MicControlC : MonoBehaviour
{
	public float loudness;

	public void Close()
	{
	}
}
