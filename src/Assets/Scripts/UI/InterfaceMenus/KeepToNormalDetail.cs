using UnityEngine;

/// <summary>
/// ステージ詳細へ渡す値 (Prefabs/Keeps/ToNormalDetail)
/// プレハブは作ってすぐ消されるので、値は static に持つ
/// </summary>
public class KeepToNormalDetail : MonoBehaviour
{
	public const int NORMAL = 1;

	private static int mStageId = 0;
	private static int mStageTypeNormal = NORMAL;
	private static int mKlapItemId = 0;
	private static int mStrokeItemId = 0;
	private static float mClippingNormalPosY = 0f;
	private static float mClippingExtraPosY = 0f;
	private static int mFeverKlapCount = 0;
	private static int mExtraStageCount = 0;

	public int stageId { get { return mStageId; } set { mStageId = value; } }

	/// <summary>
	/// 1 ノーマル, 0 エクストラ
	/// </summary>
	public int stageTypeNormal { get { return mStageTypeNormal; } set { mStageTypeNormal = value; } }

	/// <summary>
	/// 0 ならセーブデータの装備を使う
	/// </summary>
	public int klapItemId { get { return mKlapItemId; } set { mKlapItemId = value; } }
	public int strokeItemId { get { return mStrokeItemId; } set { mStrokeItemId = value; } }

	public float clippingNormalPosY { get { return mClippingNormalPosY; } set { mClippingNormalPosY = value; } }
	public float clippingExtraPosY { get { return mClippingExtraPosY; } set { mClippingExtraPosY = value; } }

	/// <summary>
	/// フィーバー中のクラップ数 (リザルトで 10PP ずつ)
	/// </summary>
	public int feverKlapCount { get { return mFeverKlapCount; } set { mFeverKlapCount = value; } }
	public int extraStageCount { get { return mExtraStageCount; } set { mExtraStageCount = value; } }
}
