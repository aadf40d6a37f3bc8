/*
 * Shows short Android toast messages. Start caches the activity and application context on Android
 * only, and showToastOnUiThread posts each message to the UI thread, where a toast is built and
 * shown.
 */
using UnityEngine;
using System;

public class ToastMessageScript : MonoBehaviour
{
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

	public void showToastOnUiThread(string toastString)
	{
		// Toasts must be shown on the Android UI thread, so each runnable carries its own text.
		currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => showToast(toastString)));
	}

	private void showToast(string toastString)
	{
		// The using blocks release the Java references for the Toast class, the string and the
		// toast once show has been called.
		using (AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast"))
		using (AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString))
		using (AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT")))
		{
			toast.Call("show");
		}
	}
}
