/*
 * Stage-selection screen. Start builds one panel per stage from the StagePanel prefab across three
 * horizontal pages of 4 × 5, marks each panel locked, cleared or perfect from SaveManager, and
 * opens on the page that holds the highest unlocked stage. Page turning is a small state machine
 * held in _Update. UpdateWait watches for a release after a drag and picks a target page from the
 * ScrollRect's velocity, and UpdateScroll moves the content at a fixed speed until it snaps onto
 * that page. _Page is the page at rest and _PageTarget the one being moved toward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//=================================================================================
// セレクトシーン
//=================================================================================
public class Select : MonoBehaviour {
	//=======================================
	// 定数
	//=======================================
	const int MaxPage = 3;
	const int MaxW = 4;        // 横
	const int MaxH = 5;        // 縦
	const float StartW = 192; // 位置 横
	const float StartH = -116; // 位置 縦
	const float PanelW = 184;  // 大きさ 横
	const float PanelH = 184;  // 大きさ 縦
	const float SpaceW = 48;   // 間隔 横
	const float SpaceH = 56;   // 間隔 縦
	/// <summary>
	/// Width of one page; page p, counted from 1, rests at content x = -(p-1) × 1080.
	/// </summary>
	const float PageW = 1080;    // 大きさ 横(ページ)
	/// <summary>
	/// Units per second that UpdateScroll moves the content, about 58 units per frame at 60 frames
	/// per second.
	/// </summary>
	const float ScrollSpeed = 3500;     // スクロール速度
	/// <summary>
	/// A release faster than this in either direction flips the target page. Slower releases leave
	/// the target alone, and UpdateScroll then decides by how far the content was dragged.
	/// </summary>
	const float ScrollVelocity = 500;   // ページ送りするスクロール速度

	//=======================================
	// メンバ変数
	//=======================================
	/* インスペクタ */
	//----------------------------------------
	// スクロールビューの中身
	//----------------------------------------
	public RectTransform ScrollViewContent;	// パネル群
	public ScrollRect ScrollRect;			// スクロールレクト(あまり使われていない)
	public Button PrevButton;
	public Button NextButton;
	public Text TitleText;					// タイトル
	public GameObject IconBaby;			// ベイビーボタン
	public GameObject IconSelect;		// セレクトボタン
	/// <summary>
	/// Static, so the mode survives scene reloads; while it is true, Start does not send the player
	/// into stage 1.
	/// </summary>
	public static bool IsCollection = false;
	Collection _Collection;

	/* シーン */
	//----------------------------------------
	// 情報
	//----------------------------------------
	Action _Update = Utility.Nothing;

	//----------------------------------------
	// スクロール
	//----------------------------------------
	int _Page = 1;
	/// <summary>
	/// Differs from _Page only while a scroll is running or about to start.
	/// </summary>
	int _PageTarget = 1;

	//=======================================
	// 初期化/解放
	//=======================================
	//---------------------------------------
	// 起動時
	//---------------------------------------
	void Awake() {
		SaveManager.CreateInstance();
	}

	//---------------------------------------
	// 開始時
	//---------------------------------------
	void Start() {
		// Until stage 1 has been cleared, opening this screen outside collection mode jumps
		// straight into stage 1 under an instant black screen and skips all the setup below.
		if (!Singleton<SaveManager>.Instance.Stage[1].IsClear && !IsCollection) {
			Singleton<FadeManager>.Instance.BlackOut(0f, null);
			Singleton<StageManager>.Instance.JumpStage(1);
			return;
		}

		// フェードインを開始
		if (!Singleton<FadeManager>.Instance.IsTransition) {
			// Fades in only when no fade is already running.
			Singleton<FadeManager>.Instance.BlackIn(0.5f, () => {});
		}

		_Collection = GetComponent<Collection>();

		// Panels are built before SetStartPage positions the content and before SetButton reads
		// _Page.
		SetupStagePanel();
		_Update = UpdateWait;

		SetStartPage();
		SetButton();
		SetIcon();

		GameManager.IsLoadingEnable = true;

		Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Select, 0.5f);

		AdBanner.Show();
    
		Utility.AnalyticsScene("Select");
	}

	//=======================================
	// 更新と描画
	//=======================================
	//---------------------------------------
	// 更新
	//---------------------------------------
	void Update() {
		_Update();
	}
	//=======================================
	// その他のメソッド
	//=======================================
	//---------------------------------------
	// ステージパネルセット
	//---------------------------------------
	void SetupStagePanel() {
		GameObject stagePanel = Resources.Load<GameObject>("StagePanel");
		int no = 1;
		SaveManager.StageData[] saveData = Singleton<SaveManager>.Instance.Stage;

		// Three pages of 4 × 5 give 60 slots. The break only leaves the column loop, but the same
		// check fails for every later slot, so no panel past StageMax is created.
		for(int page=0; page<MaxPage; ++page) {
			for(int h=0; h<MaxH; ++h) {
				for(int w=0; w<MaxW; ++w) {
					// 全ステージ数いったら戻る
					if (no > Singleton<StageManager>.Instance.StageMax) {
						break;
					}

					// ステージ番号
					int stageNo = no++;

					// パネル生成
					GameObject panel = Instantiate(stagePanel);
					RectTransform rect = panel.GetComponent<RectTransform>();
					panel.transform.SetParent(ScrollViewContent,false);
					// The first stage on the second page (page 1, w 0, h 0) sits at x = 1080 + 192
					// = 1272, y = -116; each column adds 232 and each row subtracts 240.
					rect.anchoredPosition = new Vector2(
						(PageW*page) + StartW + ((PanelW + SpaceW)*w),
						StartH - ((PanelH + SpaceH)*h));

					Transform lockedTransform = panel.transform.FindChild("Lock");
					Transform unlockTransform = panel.transform.FindChild("Unlock");
					Transform collectionTransform = panel.transform.FindChild("Baby");

          StagePanel collPanel = panel.GetComponent<StagePanel>();
          
					// パネル設定
					unlockTransform.FindChild("Text").GetComponent<Text>().text = stageNo.ToString();
					unlockTransform.GetComponent<Button>().onClick.AddListener(() => {
						if(!Singleton<FadeManager>.Instance.IsTransition) {
							return;
						}
						Singleton<FadeManager>.Instance.BlackOut(0.5f, () => {
							Singleton<StageManager>.Instance.JumpStage(stageNo);
						});
						Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
						Singleton<SoundManager>.Instance.StopBgm(0.5f);
					});

					collectionTransform.GetComponent<Button>().onClick.AddListener(() => {
						_Collection.OnOpen(stageNo);
						_Collection.Panel = collPanel;
						collPanel.OnOpenCollection(stageNo);
					});

					// Perfectの表示設定
					unlockTransform.FindChild("Perfect").gameObject.SetActive(saveData[stageNo].IsClear && saveData[stageNo].RetryCount == 0);

					// セーブデータ判定
					if (saveData[stageNo].IsReleased) {
						lockedTransform.gameObject.SetActive(false);
					}
					else {
						unlockTransform.gameObject.SetActive(false);
					}
					
					// コレクションボタン非表示
					collectionTransform.gameObject.SetActive(false);


					// ステージパネルにステージ番号をセットする
					if (collPanel != null) {
						collPanel.No = stageNo;
					}

					// セーブデータ判定
					unlockTransform.FindChild("Clear").gameObject.SetActive(saveData[stageNo].IsClear);
				}
			}
		}
	}

	//---------------------------------------
	// [Update] 者表関係なくシーンの更新
	//---------------------------------------
	void UpdateWait() {
		// タップ離したら
		if(Input.GetMouseButtonUp(0)) {
			// スクロールしている状態か
			int scroll = Math.Abs((int)ScrollViewContent.localPosition.x % (int)PageW);
			// 現在表示しているページから左右にスライドしているか
			if(scroll != 0) {
				// スクロール速度が速い状態だったらスクロールしていい
				if(ScrollRect.velocity.x < -ScrollVelocity) {
					// 次ページにする
					++_PageTarget;
				}
				else if(ScrollRect.velocity.x > ScrollVelocity) {
					// 前ページにする
					--_PageTarget;
				}
				// Keeps a fast swipe past the first or last page from targeting a page that does
				// not exist.
				_PageTarget = Mathf.Clamp(_PageTarget, 1, MaxPage);
				// 慣性処理排除
				ScrollRect.velocity = Vector2.zero;
				// スクロールに変更する
				_Update = UpdateScroll;
			}
		}    
	}

	//---------------------------------------
	// [Update] スクロール中の更新
	//---------------------------------------
	void UpdateScroll() {
		RectTransform rect = ScrollViewContent;
		Vector3 pos = rect.localPosition;
		float speed = ScrollSpeed * Time.deltaTime;

		// 次のページにもどる場合はスクロールで判定する
		float clampPagePosL = (_Page - 1) * PageW * -1;
		float pagePosL = (_Page - 1) * PageW * -1 - 540;
		float pagePosR = (_Page - 1) * PageW * -1 + 540;

		// The lambda writes to the captured pos, which is copied back to the RectTransform at the
		// end of this method.
		Action<float> scroll = (spd) => {
			pos.x += spd;
			// Resting x of the target page; reaching or passing it in the direction of travel
			// snaps pos onto it and ends the scroll.
			float pageClampPos = (_PageTarget - 1) * PageW * -1;

			// 右にスクロールしているときに次のページ範囲内に進んだら
			if(spd >= 0 && pos.x >= pageClampPos) {
				// スクロールの更新を終了
				_Update = UpdateWait;
				// もう戻ることはないのでページは戻す
				_Page = _PageTarget;
				// 移動済み状態に戻す
				pos.x = pageClampPos;
				// ボタン変更
				SetButton();
			}
			// 左にスクロールしているときに次のページ範囲内に進んだら
			else if(spd < 0 && pos.x <= pageClampPos) {
				// 左右スクロール終了
				_Update = UpdateWait;
				// もう戻ることはないのでページは戻す
				_Page = _PageTarget;
				// 移動済み状態に戻す
				pos.x = pageClampPos;
				// ボタン変更
				SetButton();
			}
		};

		// A positive speed moves the content right, toward a lower page.
		if(_PageTarget < _Page) {   // 左にスクロールしている
			scroll(speed);
		}
		else if(_PageTarget > _Page) {  // 右にスクロールしている
			scroll(-speed);
		}
		// 部ぶんめくっているとき(左)
		else if(pos.x >= pagePosR) {     // 中心から戻る
			if(_PageTarget != _Page - 1) {  // 最初の戻り処理だけ
				_PageTarget = Mathf.Clamp(_Page - 1, 1, MaxPage);
			}
			scroll(speed);
		}
		// 部ぶんめくっているとき(右)
		else if(pos.x <= pagePosL) {    // 中心から戻る
			if(_PageTarget != _Page + 1) {  // 最初の戻り処理だけ
				_PageTarget = Mathf.Clamp(_Page + 1, 1, MaxPage);
			}
			scroll(-speed);
		}
		// 次のページにめくっているとき
		else if(pos.x >= clampPagePosL) {
			scroll(-speed);
		}
		else {
			scroll(speed);
		}

		rect.localPosition = pos;
	}

	//---------------------------------------
	// ボタンの状態を設定する
	//---------------------------------------
	void SetButton() {
		// The first and last page only disable one button; leaving either end re-enables both.
		if(_Page == 1) {
			if(PrevButton.interactable) {
				PrevButton.interactable = false;
			}
		}
		else if(_Page == MaxPage) {
			if(NextButton.interactable) {
				NextButton.interactable = false;
			}
		}
		else {
			if(!PrevButton.interactable) {
				PrevButton.interactable = true;
			}
			if(!NextButton.interactable) {
				NextButton.interactable = true;
			}
		}
	}

	//---------------------------------------
	// シーン切り替えアイコン
	//---------------------------------------
	void SetIcon() {
		if(IsCollection) {
			TitleText.text = "コレクション";
			IconBaby.SetActive(false);
			IconSelect.SetActive(true);
		}
		else {
			TitleText.text = "ステージ選択";
			IconBaby.SetActive(true);
			IconSelect.SetActive(false);
		}
	}

	//---------------------------------------
	// 最初にめくっているページの設定
	//---------------------------------------
	void SetStartPage() {
		// 最終到達地点決め
		int lastStage = Singleton<StageManager>.Instance.StageMax;
		// Walks down from StageMax to the highest unlocked stage; if none is unlocked, the loop
		// ends at 0.
		for(; lastStage >= 1 ; --lastStage) {
			if(Singleton<SaveManager>.Instance.Stage[lastStage].IsReleased) {
				break;
			}
		}
		// 計算してページ設定
		int page = (lastStage-1) / (MaxH*MaxW);
		_Page = Mathf.Clamp(page+1, 1, MaxPage);
		_PageTarget = _Page;

		// 座標セット
		RectTransform rect = ScrollViewContent;
		Vector3 pos = rect.localPosition;
		// Places the content directly on the page without scrolling.
		pos.x = (_Page - 1) * PageW * -1;
		rect.localPosition = pos;
	}
  
//---------------------------------------
// 戻る
//---------------------------------------
  public void OnBack() {
      StageManager.JumpTopScene(false);
		Singleton<SoundManager>.Instance.StopBgm(0.5f);
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
  }
  //---------------------------------------
  // コレクションボタン
  //---------------------------------------
  public void OnCollection() {
		// Only the title and icons change here; the panels built in Start are not rebuilt.
		IsCollection = !IsCollection;
		SetIcon();
	}

  //---------------------------------------
  // 前ページ
  //---------------------------------------
  public void OnPrevPage() {
    // On the first page the clamp keeps the target equal to _Page, so no scroll starts, though the
    // sound still plays.
    _PageTarget = Mathf.Clamp(_Page-1, 1, MaxPage);
    if(_PageTarget != _Page) {
      // 左右スクロール開始
      _Update = UpdateScroll;
    }
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
  
  //---------------------------------------
  // 次ページ
  //---------------------------------------
  public void OnNextPage() {
    // Mirrors OnPrevPage, with the clamp at MaxPage.
    _PageTarget = Mathf.Clamp(_Page+1, 1, MaxPage);
    if(_PageTarget != _Page) {
      // 左右スクロール開始
      _Update = UpdateScroll;
    }
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
  }
	
}
