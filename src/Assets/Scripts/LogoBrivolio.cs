using UnityEngine;

/// <summary>
/// ロゴ (TweenAlpha でフェードインする)
/// </summary>
public class LogoBrivolio : MonoBehaviour
{
}
