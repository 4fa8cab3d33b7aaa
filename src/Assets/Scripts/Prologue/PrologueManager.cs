/*
 * Plays the prologue as a typewriter text scene, then switches to the Title scene. Start turns BGM
 * and SE on when EXISTS_TUTORIAL is 0, starts the title BGM and opens Texts/Prologue/Prologue0 as
 * a StringReader. Each frame, MessageControl reads one character per mAutoTimeMax seconds. A
 * leading "@" names the next character sprite to cross-fade to, and a leading "#" names the
 * speaker plate sprite. After every two newlines the text pauses for mRestartTimeMax seconds. A
 * tap reads ahead to the next pause point at once. When the reader is exhausted, mSceneFlag starts
 * a mSceneTimeMax countdown to the scene switch.
 */
using UnityEngine;
using System.IO;

public class PrologueManager : MonoBehaviour {
	private const int LINE_MAX						= 2;		// 1メッセージに何行入っているか
	[SerializeField()]
	private GameObject mChar1;									// キャラクター1
	[SerializeField()]
	private GameObject mChar2;									// キャラクター2（クロスフェード用）
	[SerializeField()]
	private UILabel mMessageLabel;								// メッセージ用ラベル
	[SerializeField()]
	private GameObject mMessageName;							// メッセージ主用オブジェクト
	private StringReader				textFile;				// テキストデータ
	private string						textFileLine;			// テキスト1行
	private string						textFileBody;			// テキスト本文
	private string						mCharacterName;			// キャラの色名
	private float						mAutoTime;				// 自動メッセージの経過時間
	public float						mAutoTimeMax;			// 自動メッセージの経過時間最大値
	private float						mRestartTime;			// 経過時間
	public float						mRestartTimeMax;		// 経過時間最大値
	private float						mSceneTime;				// シーン移動の経過時間
	public float						mSceneTimeMax;			// シーン移動の経過時間最大値
	private bool						mSceneFlag;				// シーン移動処理
	private int							mCountIndention;		// 改行カウント
	private string						mOldTemp;				// 変化前ファイルを格納
	private bool						mStopFlag;
	private float						mWaitCount;

	// Use this for initialization
	private void Start () {
		FlurryManager.logEvent(string.Format("{0}.{1}",GetType().Name,"Start"));
		int tutorial = PlayerPrefs.GetInt("EXISTS_TUTORIAL");
		if (tutorial == 0) {
			PlayerPrefs.SetInt("CONFIGURE_BGM", 1);
			PlayerPrefs.SetInt("CONFIGURE_SE", 1);

		}
		// Called after the prefs may have been changed, so the volumes reflect them.
		SoundManager.Instance.UpdateSoundVolume();

		SoundManager.Instance.PlayBGM(SoundManager.BGM_NUM.TITLE,true);
		// テキスト読み込み
		TextAsset textLoadFile			= (TextAsset)Instantiate(Resources.Load("Texts/Prologue/Prologue0", typeof(TextAsset))); 
		textFile						= new StringReader(textLoadFile.text);
		textFileLine					= string.Empty;
		textFileBody					= string.Empty;
		
		// Starting at the maximum lets the first character print on the first frame that adds any
		// time.
		mAutoTime						= mAutoTimeMax;
	}
	
	// Update is called once per frame
	private void Update () {
		MessageControl();
	}
	
	private void MessageControl() {
		if(!mSceneFlag) {
			mAutoTime						+= Time.deltaTime;
			if(!mStopFlag) {
				if(mWaitCount == 0f) {
					// 経過時間が規定値を超えた場合、次のメッセージを表示する
					if (mAutoTime > mAutoTimeMax) {
						mAutoTime		= 0;
						
						// Only one character is consumed per elapsed interval, which gives the
						// typewriter effect; Read returns -1 once the text is exhausted.
						int textFileTemp		= textFile.Read();
						if(textFileTemp != -1) {
							string readChar			= System.Convert.ToChar(textFileTemp).ToString();
							
							// 1文字ずつ読み取り、「@」ならキャラを切り替え
							if(readChar == "@") {
								// ReadLine takes the rest of the line, newline included, as the
								// sprite name, so directive lines never count toward LINE_MAX; the
								// 1.5 second wait then holds the text while the cross-fade plays.
								string nextCharacterName		= textFile.ReadLine();
								CrossFade(nextCharacterName);
								mWaitCount						= 1.5f;
								mMessageLabel.text				= string.Empty;
							}
							// 主用メッセージパネルの名前ファイル切り替え
							else if(readChar == "#") {
								string messageName		= textFile.ReadLine();
								ChangeMessageName(messageName);
							}
							// それ以外はテキストに表示させる
							else {
								textFileBody				+= readChar;
								// テキスト2行に一回改行コードが入るので、その一つ前で改行カウント
								if(readChar == "\n") {
									mCountIndention++;
									// 2行になったらメッセージを停止する
									if(mCountIndention == LINE_MAX) {
										mCountIndention		= 0;
										// The label is not cleared here, so the finished two lines
										// stay on screen through the pause and are replaced once
										// the next character is appended.
										textFileBody		= string.Empty;
										mStopFlag			= true;
									}
								} else {
									// The label is refreshed only on non-newline characters; a
									// newline becomes visible with the next character.
									mMessageLabel.text			= textFileBody;
								}
							}
						}
						// テキストが終わるならば、シーン移行フラグを起こす
						else {
							mSceneFlag			= true;
						}
					}
					
					// 自動メッセージ進行中にクリックでメッセージへ
					if(Input.GetMouseButtonDown(0)) {
						// Reads ahead until a character switch, the end of the text, or the second
						// newline, so a tap completes the current two-line block in one frame.
						while(true) {
							int textFileTemp		= textFile.Read();
							if(textFileTemp != -1) {
								string readChar				= System.Convert.ToChar(textFileTemp).ToString();
								
								
								if(readChar == "@") {
									string nextCharacterName		= textFile.ReadLine();
									CrossFade(nextCharacterName);
									mWaitCount						= 1.5f;
									mMessageLabel.text				= string.Empty;
									break;
								}
								// 主用メッセージパネルの名前ファイル切り替え
								else if(readChar == "#") {
									string messageName		= textFile.ReadLine();
									ChangeMessageName(messageName);
									// Speaker-name lines are applied without ending the skip, so
									// text after them keeps filling the same block.
									continue;
								}
								textFileBody				+= readChar;
								if(readChar == "\n") {
									mCountIndention++;
									if(mCountIndention == LINE_MAX) {
										mCountIndention		= 0;
										break;
									}
								}
							}
							else {
								mSceneFlag					= true;
								break;
							}
						}
						// The whole block is shown at once and the body buffer is emptied, so the
						// next block starts fresh after the restart pause.
						mMessageLabel.text					= textFileBody;
						textFileBody						= string.Empty;
						mStopFlag							= true;
					}
				}else {
					mWaitCount		-= Time.deltaTime;
					// Clamping back to exactly zero is required because the branch above only
					// resumes reading when mWaitCount equals 0f.
					if(mWaitCount < 0f) {
						mWaitCount		= 0f;
					}
				}
				
			}else {
				mRestartTime							+= Time.deltaTime;
				// After mRestartTimeMax seconds of pause, reading resumes and the timer starts
				// from zero for the next pause.
				if(mRestartTime > mRestartTimeMax) {
					mRestartTime						= 0;
					mStopFlag							= false;
				}
			}
		}else {
			mSceneTime					+= Time.deltaTime;
			// シーン移動の経過時間が規定値を満たしたらシーン移動
			if(mSceneTime > mSceneTimeMax) {
				// The flag is cleared as the switch is requested, which stops this branch from
				// calling SwitchScene again on every later frame.
				mSceneFlag				= false;
				SceneLoader.instance.SendMessage("SwitchScene", "Title");
			}
		}
	}
	private void NextScene() {
		SceneLoader.instance.SendMessage("SwitchScene","Title");
	}
	// メッセージ主用のパネル名画像を変える
	private void ChangeMessageName(string messageName) {
		// The name "none" hides the speaker plate; any other value is taken as a sprite name in
		// the plate's atlas.
		switch(messageName) {
		case "none":
			mMessageName.SetActive(false);
			break;
		default:
			UISprite sprite = mMessageName.GetComponent<UISprite>();
			mMessageName.SetActive(true);
			sprite.spriteName  = messageName;
			break;
		}
	}

	// クロスフェードによる画像の入れ替え
	private void CrossFade(string nextSpriteName) {
		UISprite sprite1				= mChar1.GetComponent<UISprite>();
		UISprite sprite2				= mChar2.GetComponent<UISprite>();
		TweenAlpha twa					= mChar1.GetComponent<TweenAlpha>();
		TweenAlpha twa2					= mChar2.GetComponent<TweenAlpha>();
		
		// 前キャラクターを置き換え
		sprite2.spriteName				= sprite1.spriteName;
		// 現キャラクターを置き換え
		sprite1.spriteName				= nextSpriteName;

		mChar1.SetActive(true);
		mChar2.SetActive(true);

		// Both alpha tweens are reset before playing, so a cross-fade started again mid-fade still
		// runs from its start.
		twa.Reset();
		twa.Play(true);

		twa2.Reset();
		twa2.Play(true);

		// キャラクター欄非表示
		switch(nextSpriteName) {
		// With "none", only the new character is hidden while mChar2 still shows the previous one;
		// "AllNone" hides both.
		case "none":
			mChar1.SetActive(false);
			break;
		case "AllNone":
			mChar1.SetActive(false);
			mChar2.SetActive(false);
			break;
		default:
			break;
		}
	}
	int num = 0;

	private void OnGUI () {
		// These buttons exist only in debug builds: the first resets the tutorial flag, the second
		// marks every listed tutorial as seen, and both restart from Title.
		if (Debug.isDebugBuild) {
			GUILayout.Space (100);

			if (GUILayout.Button("Tutorialあり", GUILayout.Width(100), GUILayout.Height(50))) {
				PlayerPrefs.SetInt("EXISTS_TUTORIAL", 0);
				SceneLoader.instance.SendMessage("SwitchScene","Title");
			}

			if (GUILayout.Button("Tutorialなし", GUILayout.Width(100), GUILayout.Height(50))) {
				PlayerPrefs.SetInt("EXISTS_TUTORIAL", 1);
				PlayerPrefs.SetInt("STAGESELECT_TUTORIAL",1);
				PlayerPrefs.SetInt("RESULT_TUTORIAL",1);
				PlayerPrefs.SetInt("SHOP_TUTORIAL",1);
				SceneLoader.instance.SendMessage("SwitchScene","Title");
			}
            if (GUILayout.Button("クロスフェード", GUILayout.Width(100), GUILayout.Height(50))) {
                num++;
                // num cycles 1 to 7: the seventh press sets 7, the eighth goes to 8 and wraps to
                // 1.
                if (num == 8) num = 1;
                CrossFade("Prologue_fgchara_" + num);
            }
		}
	}

}
