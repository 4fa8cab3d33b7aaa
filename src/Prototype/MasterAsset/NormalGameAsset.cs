using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-stage table that is filled through Clear and AddItem and looked up by stage ID.
/// </summary>
public class NormalGameAsset : ScriptableObject , IExcelToAssetDataContents
{
	/// <summary>
	/// リスト
	/// </summary>
	[SerializeField]
	List<Item>			mItem = new List<Item>();
	/// <summary>
	/// Returns the live list, so changes made through it alter the asset itself.
	/// </summary>
	public List<Item>	item
	{
		get
		{
			return mItem;
		}
	}

	/// <summary>
	/// Empties the list in place. The list object is kept, so references taken from item stay
	/// valid.
	/// </summary>
	public void Clear()
	{
		mItem.Clear();
	}

	public void AddItem( object addItem )
	{
		// The argument must be an Item. Anything else throws InvalidCastException.
		mItem.Add( (Item)addItem );
	}

	/// <summary>
	/// Linear search. With duplicate stage IDs the first entry wins, and null means no match.
	/// </summary>
	public Item GetGameItemFromStageId( int stageId )
	{
		foreach(Item tmpItem in mItem)
		{
			if( tmpItem.stageId == stageId )
			{
				return tmpItem;
			}
		}

		return null;
	}
	/// <summary>
	/// アイテム
	/// </summary>
	[Serializable]
	public class Item
	{
		/// <summary>
		/// ステージID
		/// </summary>
		[SerializeField]
		private int mStageId;

		/// <summary>
		/// キャラクター名
		/// </summary>
		[SerializeField]
		private string mCharacterId;

		/// <summary>
		/// 選出値
		/// </summary>
		[SerializeField]
		private float mPublicEffectOshioki;

		/// <summary>
		/// 選出値
		/// </summary>
		[SerializeField]
		private float mPublicEffectKaikan;

		/// <summary>
		/// ステージ値
		/// </summary>
		[SerializeField]
		private float mStageEffectKlapOshioki;

		/// <summary>
		/// ステージ値
		/// </summary>
		[SerializeField]
		private float mStageEffectKlapKaikan;

		/// <summary>
		/// ステージ値
		/// </summary>
		[SerializeField]
		private float mStageEffectStrokeOshioki;
				

		/// <summary>
		/// ステージ値
		/// </summary>
		[SerializeField]
		private float mStageEffectStrokeKaikan;

		/// <summary>
		/// コメント開始
		/// </summary>
		[SerializeField]
		private string mCommentStart;

		/// <summary>
		/// コメントKLAP時
		/// </summary>
		[SerializeField]
		private string[] mCommentKlap;

		/// <summary>
		/// コメントSTROKE時
		/// </summary>
		[SerializeField]
		private string[] mCommentStroke;

		/// <summary>
		/// 時間切れ
		/// </summary>
		[SerializeField]
		private string mCommentTimeup;

		/// <summary>
		/// 応援ゲージ0
		/// </summary>
		[SerializeField]
		private string mCommentGameover;

		/// <summary>
		/// 応援ゲージ100(クリア)
		/// </summary>
		[SerializeField]
		private string mCommentBeat;

		/// <summary>
		/// フィーバー開始
		/// </summary>
		[SerializeField]
		private string mCommentFeverStart;

		/// <summary>
		/// フィーバー中
		/// </summary>
		[SerializeField]
		private string mCommentFeverTime;

		/// <summary>
		/// フィーバークリア
		/// </summary>
		[SerializeField]
		private string mCommentFeverBeat;

		/// <summary>
		/// ターゲット位置X
		/// </summary>
		[SerializeField]
		private int mTargetPosX;
		/// <summary>
		/// ターゲット位置Y
		/// </summary>
		[SerializeField]
		private int mTargetPosY;

		/// <summary>
		/// コンティニュー回数
		/// </summary>
		[SerializeField]
		private int mContinueCheck;

		/// <summary>
		/// ターゲットスケール
		/// </summary>
		[SerializeField]
		private float	mTargetScale;

		/// <summary>
		/// ステージ番号
		/// </summary>
		public int		stageId
		{
			// This is the key matched by GetGameItemFromStageId.
			get
			{
				return mStageId;
			}
			set
			{
				mStageId = value;
			}
		}

		/// <summary>
		/// キャラクター名
		/// </summary>
		public string	characterId
		{
			get
			{
				return mCharacterId;
			}
			set
			{
				mCharacterId = value;
			}
		}

		/// <summary>
		/// 応援性能
		/// </summary>
		public float	publicEffectOshioki
		{
			get
			{
				return mPublicEffectOshioki;
			}
			set
			{
				mPublicEffectOshioki = value;
			}
		}

		/// <summary>
		/// 応援性能
		/// </summary>
		public float	publicEffectKaikan
		{
			get
			{
				return mPublicEffectKaikan;
			}
			set
			{
				mPublicEffectKaikan = value;
			}
		}

		/// <summary>
		/// ステージ変数
		/// </summary>
		public float	stageEffectKlapOshioki
		{
			get
			{
				return mStageEffectKlapOshioki;
			}
			set
			{
				mStageEffectKlapOshioki = value;
			}
		}

		/// <summary>
		/// ステージ変数
		/// </summary>
		public float	stageEffectKlapKaikan
		{
			get
			{
				return mStageEffectKlapKaikan;
			}
			set
			{
				mStageEffectKlapKaikan = value;
			}
		}

		/// <summary>
		/// ステージ変数
		/// </summary>
		public float	stageEffectStrokeOshioki
		{
			get
			{
				return mStageEffectStrokeOshioki;
			}
			set
			{
				mStageEffectStrokeOshioki = value;
			}
		}
				
		/// <summary>
		/// ステージ変数
		/// </summary>
		public float	stageEffectStrokeKaikan
		{
			get
			{
				return mStageEffectStrokeKaikan;
			}
			set
			{
				mStageEffectStrokeKaikan = value;
			}
		}

		/// <summary>
		/// キャラクターコメント開始
		/// </summary>
		public string		commentStart
		{
			get
			{
				return mCommentStart;
			}
			set
			{
				mCommentStart = value;
			}
		}

		/// <summary>
		/// キャラクターコメントKLAP時
		/// </summary>
		public string[]		commentKlap
		{
			get
			{
				// Returns the stored array itself, not a copy, so editing its elements changes the
				// asset.
				return mCommentKlap;
			}
			set
			{
				mCommentKlap = value;
			}
		}

		/// <summary>
		/// キャラクターコメントSTROKE時
		/// </summary>
		public string[]		commentStroke
		{
			get
			{
				// Returns the stored array itself, not a copy, so editing its elements changes the
				// asset.
				return mCommentStroke;
			}
			set
			{
				mCommentStroke = value;
			}
		}

		/// <summary>
		/// 時間切れコメント
		/// </summary>
		public string		commentTimeup
		{
			get
			{
				return mCommentTimeup;
			}
			set
			{
				mCommentTimeup = value;
			}
		}

		/// <summary>
		/// クリア失敗時コメント
		/// </summary>
		public string		commentGameover
		{
			get
			{
				return mCommentGameover;
			}
			set
			{
				mCommentGameover = value;
			}
		}

		/// <summary>
		/// クリアコメント
		/// </summary>
		public string		commentBeat
		{
			get
			{
				return mCommentBeat;
			}
			set
			{
				mCommentBeat = value;
			}
		}


		/// <summary>
		/// フィーバー開始コメント
		/// </summary>
		public string		commentFeverStart
		{
			get
			{
				return mCommentFeverStart;
			}
			set
			{
				mCommentFeverStart = value;
			}
		}


		/// <summary>
		/// フィーバーコメント
		/// </summary>
		public string		commentFeverTime
		{
			get
			{
				return mCommentFeverTime;
			}
			set
			{
				mCommentFeverTime = value;
			}
		}


		/// <summary>
		/// フィーバークリアコメント
		/// </summary>
		public string		commentFeverBeat
		{
			get
			{
				return mCommentFeverBeat;
			}
			set
			{
				mCommentFeverBeat = value;
			}
		}

		/// <summary>
		/// ターゲット位置X
		/// </summary>
		public int		targetPosX
		{
			get
			{
				return mTargetPosX;
			}
			set
			{
				mTargetPosX = value;
			}
		}

		/// <summary>
		/// ターゲット位置Y
		/// </summary>
		public int		targetPosY
		{
			get
			{
				return mTargetPosY;
			}
			set
			{
				mTargetPosY = value;
			}
		}

		/// <summary>
		/// コンティニュー回数
		/// </summary>
		public int		continueCheck
		{
			get
			{
				return mContinueCheck;
			}
			set
			{
				mContinueCheck  = value;
			}
		}

		/// <summary>
		/// ターゲットスケール
		/// </summary>
		public float	targetScale
		{
			get
			{
				return mTargetScale;
			}
			set
			{
				mTargetScale = value;
			}
		}
	}
}
