using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-stage table that is filled through Clear and AddItem and looked up by stage ID.
/// </summary>
public class NormalStageAsset : ScriptableObject , IExcelToAssetDataContents
{
	/// <summary>
	/// Stage status is kept as a plain int: 0 not cleared, 1 cleared, 2 full clear.
	/// </summary>
	public const int	STAGESTATUS_NONCLEAR	= 0;
	public const int	STAGESTATUS_CLEAR 		= 1;
	public const int	STAGESTATUS_FULLCLEAR 	= 2;

	/// <summary>
	/// The upper bound for stage progress is 100.
	/// </summary>
	public const int	STAGEPROGRESS_MAX 		= 100;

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
	public Item GetStageItemFromStageId( int stageId )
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
		/// ステージ名
		/// </summary>
		[SerializeField]
		private string mStageName;
		
		/// <summary>
		/// キャラクター名
		/// </summary>
		[SerializeField]
		private string mCharacterName;

		/// <summary>
		/// ステージ難易度
		/// </summary>
		[SerializeField]
		private string mStageLevel;

		/// <summary>
		/// ステージ開始時コメント
		/// </summary>
		[SerializeField]
		private string mOpenComment;

		/// <summary>
		/// ステージクリア時コメント
		/// </summary>
		[SerializeField]
		private string mCloseComment;

		/// <summary>
		/// ステージ失敗時コメント
		/// </summary>
		[SerializeField]
		private string mFailedComment;


		/// <summary>
		/// ステージ開始キャラクター立ち絵ID
		/// </summary>
		[SerializeField]
		private int mOpenCharacterId;

		/// <summary>
		/// ステージクリア時キャラクター立ち絵ID
		/// </summary>
		[SerializeField]
		private int mCloseCharacterId;

		/// <summary>
		/// ステージ失敗時キャラクター立ち絵ID
		/// </summary>
		[SerializeField]
		private int mFailedCharacterId;


		/// <summary>
		/// 解放ステージ番号
		/// </summary>
		[SerializeField]
		private int mConditionStageId;

		/// <summary>
		/// ステージ報酬値
		/// </summary>
		[SerializeField]
		private int mRewardPoint;

		/// <summary>
		/// ステージ報酬値
		/// </summary>
		[SerializeField]
		private int mRewardProgress;

		/// <summary>
		/// ステージHINT
		/// </summary>
		[SerializeField]
		private string mHint;

		/// <summary>
		/// ステージ番号
		/// </summary>
		public int		stageId
		{
			// This is the key matched by GetStageItemFromStageId.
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
		/// ステージ名
		/// </summary>
		public string	stageName
		{
			get
			{
				return mStageName;
			}
			set
			{
				mStageName = value;
			}
		}

		/// <summary>
		/// キャラクター名
		/// </summary>
		public string	characterName
		{
			get
			{
				return mCharacterName;
			}
			set
			{
				mCharacterName = value;
			}
		}

		/// <summary>
		/// ステージ難易度
		/// </summary>
		public string	stageLevel
		{
			get
			{
				return mStageLevel;
			}
			set
			{
				mStageLevel = value;
			}
		}

		/// <summary>
		/// ステージ開始時コメント
		/// </summary>
		public string		openComment
		{
			get
			{
				return mOpenComment;
			}
			set
			{
				mOpenComment = value;
			}
		}

		/// <summary>
		/// ステージクリア時コメント
		/// </summary>
		public string		closeComment
		{
			get
			{
				return mCloseComment;
			}
			set
			{
				mCloseComment = value;
			}
		}

		/// <summary>
		/// ステージ失敗時コメント
		/// </summary>
		public string		failedComment
		{
			get
			{
				return mFailedComment;
			}
			set
			{
				mFailedComment = value;
			}
		}


		/// <summary>
		/// ステージ開始キャラクター立ち絵ID
		/// </summary>
		public int		openCharacterId
		{
			get
			{
				return mOpenCharacterId;
			}
			set
			{
				mOpenCharacterId = value;
			}
		}

		/// <summary>
		/// ステージクリア時キャラクター立ち絵ID
		/// </summary>
		public int		closeCharacterId
		{
			get
			{
				return mCloseCharacterId;
			}
			set
			{
				mCloseCharacterId = value;
			}
		}

		/// <summary>
		/// ステージ失敗時キャラクター立ち絵ID
		/// </summary>
		public int		failedCharacterId
		{
			get
			{
				return mFailedCharacterId;
			}
			set
			{
				mFailedCharacterId = value;
			}
		}


		/// <summary>
		/// 解放ステージ番号
		/// </summary>
		public int		conditionStageId
		{
			get
			{
				return mConditionStageId;
			}
			set
			{
				mConditionStageId = value;
			}
		}
        /// <summary>
        /// ステージ報酬値
        /// </summary>
        public int rewardPoint
		{
			get
			{
				return mRewardPoint;
			}
			set
			{
				mRewardPoint = value;
			}
		}

		/// <summary>
		/// ステージ報酬値
		/// </summary>
		public int		rewardProgress
		{
			get
			{
				return mRewardProgress;
			}
			set
			{
				mRewardProgress = value;
			}
		}

		/// <summary>
		/// ステージHINT
		/// </summary>
		public string		hint
		{
			get
			{
				return mHint;
			}
			set
			{
				mHint = value;
			}
		}
	}
}
