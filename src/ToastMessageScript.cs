using UnityEngine;
using System;

public class ToastMessageScript : MonoBehaviour
{
	private string toastString;
	AndroidJavaObject currentActivity;
	AndroidJavaClass UnityPlayer;
	AndroidJavaObject context;

	void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
		}
	}

	/// <summary>
	/// Only works on Android after Start has run; on other platforms the activity stays null.
	/// </summary>
	public void showToastOnUiThread(string toastString)
	{
		this.toastString = toastString;
		// Toasts must be shown on the Android UI thread, so the text is stored in a field and read
		// back when the runnable runs.
		currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
	}

	private void showToast()
	{
		AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
		AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
		toast.Call("show");
	}
}
