/*
 * Loads an Android interstitial ad through a Java plugin object created in Awake, then polls it
 * each frame and displays the ad once it has loaded while bol_ is true.
 */
using System;
using UnityEngine;

[Serializable]
public class AdmobInterstitial : MonoBehaviour
{
	[NonSerialized]
	private static AdmobInterstitial s_Controller;

	[NonSerialized]
	private static AndroidJavaObject jo;

	[NonSerialized]
	private static int iTime;

	[NonSerialized]
	public static string InterUnit_Id = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	/// <summary>
	/// Cleared after displaying, so later frames skip display until it is set true again.
	/// </summary>
	public bool bol_;

	public virtual void Awake()
	{
		s_Controller = this;
		jo = new AndroidJavaObject("com.example.googleplayplugin.playads");
		jo.Call("playintads", InterUnit_Id);
	}

	public virtual void Update()
	{
		// The Java load check runs every frame, even when bol_ is false.
		if (jo.Call<bool>("isInterstitialLoaded") && bol_)
		{
			bol_ = false;
			jo.Call("displayInterstitial");
		}
	}

	public AdmobInterstitial()
	{
		bol_ = true;
	}
}
