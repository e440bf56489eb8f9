using System.IO.Ports;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Start-screen title holder with no behaviour yet.
/// </summary>
public class UIStartBegin : MonoBehaviour {
	/// <summary>
	/// 标题
	/// </summary>
	public GameObject UITitle;
	/// <summary>
	/// 计时
	/// </summary>
	private float iIntever;
	// Use this for initialization
	void Start () {

			
	}
	// Update is called once per frame
	void Update () {
	}
}
