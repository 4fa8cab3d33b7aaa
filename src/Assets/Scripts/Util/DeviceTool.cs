/*
 * Classifies the device by screen width in pixels and turns that class into the folder name used
 * in asset bundle URLs.
 */
using UnityEngine;

/// <summary>
/// デバイスの情報を取得・操作するためのツールクラス
/// 画像の解像度などはこのデバイスの情報を元に取得してください
/// </summary>
public class DeviceTool {
		
	/// <summary>
	/// デバイスの解像度タイプを取得
	/// </summary>
	/// <returns>DeviceType</returns>
	public static int GetResolutionType() {
		// Bounds are checked from narrowest up and the first match wins: width 600 is xhdpi, and
		// any width of 720 or more is inch10.
		if( Screen.width < 480) {
			return DeviceResolutionType.hdpi;
		}
		else if( Screen.width < 640) {
			return DeviceResolutionType.xhdpi;
		}
		else if( Screen.width < 720) {
			return DeviceResolutionType.inch7;
		}else
		{
			return DeviceResolutionType.inch10;
		}
	}
	
	/// <summary>
	/// デバイスの解像度名を取得（アセットバックルの分解に使用）
	/// </summary>
	/// <returns>DeviceType</returns>
	public static string GetResolutionName() {
		// Stays empty if the type matches no case.
		string deviceName = string.Empty;
		
		switch(GetResolutionType()) {
		case DeviceResolutionType.hdpi:
			deviceName = "hdpi";
			break;
		case DeviceResolutionType.xhdpi:
			deviceName = "xhdpi";
			break;
		case DeviceResolutionType.inch7:
			deviceName = "7inch";
			break;
		case DeviceResolutionType.inch10:
			deviceName = "10inch";
			break;
		case DeviceResolutionType.iPhone4s:
			deviceName = "iPhone4s";
			break;
		case DeviceResolutionType.iPhone5:
			deviceName = "iPhone5";
			break;
		}
		
		return deviceName;
	}
}
