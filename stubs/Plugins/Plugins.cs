// Stand-ins for the small plugins: FlurryManager (analytics: prints [flurry] lines), NativePicker
// (the device's date picker: the host answers it with `pick`), SocialConector (sharing: prints
// [share]) and ClipboardHelper (the clipboard, kept in memory: prints [clipboard]).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlurryManager
{
	public static void logEvent(string eventName) { Console.WriteLine("[flurry] " + eventName); }

	public static void logEvent(string eventName, Hashtable parameters)
	{
		List<string> list = new List<string>();
		foreach (DictionaryEntry e in parameters) list.Add(e.Key + "=" + e.Value);
		Console.WriteLine("[flurry] " + eventName + " " + string.Join(" ", list));
	}

	public static void onPageView() { Console.WriteLine("[flurry] page view"); }
	public static void onError(string errorId, string message, string errorClass) { Console.WriteLine("[flurry] error " + errorId + ": " + message); }
	public static void setUserID(string userId) { Console.WriteLine("[flurry] user " + userId); }
}

public class NativePicker
{
	static NativePicker sInstance = new NativePicker();
	Action<long> mOnSelected;

	public static NativePicker Instance { get { return sInstance; } }

	public void ShowDatePicker(Rect screenRect, long dateTime, Action<long> onSelected)
	{
		mOnSelected = onSelected;
		Console.WriteLine("[picker] " + ConvertToDateTime(dateTime).ToString("yyyy/MM/dd"));
	}

	public void HidePicker() { mOnSelected = null; }

	// ホスト: 開いているピッカーに日付を答える
	public bool Pick(int year, int month, int day)
	{
		Action<long> callback = mOnSelected;
		mOnSelected = null;
		if (callback == null) return false;
		callback(DateTimeForDate(year, month, day));
		return true;
	}

	public static long DateTimeForDate(int year, int month, int day)
	{
		return (long)(new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	public static DateTime ConvertToDateTime(long secondsSince1970)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970);
	}
}

public class SocialConector
{
	public enum ServiceType { Twitter, Facebook, LINE }

	public static void PostMessage(ServiceType type, string message, string url)
	{
		Console.WriteLine("[share] " + type + ": " + message + " " + url);
	}
}

public class ClipboardHelper
{
	static string sClipBoard;

	public static string clipBoard
	{
		get { return sClipBoard; }
		set { sClipBoard = value; Console.WriteLine("[clipboard] " + value); }
	}
}
