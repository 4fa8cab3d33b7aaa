using UnityEngine;

/// <summary>
/// 揺れる絵のグリッドの頂点 1 つ (バネ)
/// </summary>
public class SpringVertex
{
	//速度の減衰
	private const float DAMPING = 0.9f;
	//隣の頂点に引かれる強さ
	private const float NEIGHBOR_RATE = 0.25f;

	public Vector3 vector;
	public Vector3 baseVector;
	public bool moved = false;
	//バネ定数
	public float stiffness = 0f;
	//イオタ時間 (反応の速さ)
	public float iotaTime = 0f;
	public float accelerationX = 0f;
	public float accelerationY = 0f;

	private float mVelocityX = 0f;
	private float mVelocityY = 0f;
	//左 右 上 下
	private SpringVertex[] mGridVertices = new SpringVertex[0];

	public void SetVertexGrid(SpringVertex[] gridVertices)
	{
		mGridVertices = gridVertices;
	}

	/// <summary>
	/// 元の位置と隣の頂点へ引き戻す加速度
	/// </summary>
	public void CalculateAcceleration()
	{
		accelerationX = 0f;
		accelerationY = 0f;
		if (moved == false)
		{
			return;
		}

		float offsetX = vector.x - baseVector.x;
		float offsetY = vector.y - baseVector.y;
		float pullX = -offsetX;
		float pullY = -offsetY;
		foreach (SpringVertex neighbor in mGridVertices)
		{
			pullX += ((neighbor.vector.x - neighbor.baseVector.x) - offsetX) * NEIGHBOR_RATE;
			pullY += ((neighbor.vector.y - neighbor.baseVector.y) - offsetY) * NEIGHBOR_RATE;
		}
		accelerationX = pullX * stiffness;
		accelerationY = pullY * stiffness;
	}

	/// <summary>
	/// 加速度から位置を進める
	/// </summary>
	public void CalculatePosition()
	{
		if (moved == false)
		{
			return;
		}

		mVelocityX = (mVelocityX + accelerationX) * DAMPING;
		mVelocityY = (mVelocityY + accelerationY) * DAMPING;
		vector.x += mVelocityX * iotaTime;
		vector.y += mVelocityY * iotaTime;
	}

	/// <summary>
	/// 止まった元の位置へ戻す
	/// </summary>
	public void Reset()
	{
		vector = baseVector;
		mVelocityX = 0f;
		mVelocityY = 0f;
		accelerationX = 0f;
		accelerationY = 0f;
	}
}
