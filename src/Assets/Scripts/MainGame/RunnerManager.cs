/*
 * Moves four reusable runner characters around the bases and tracks who is on which base. Base
 * index 0 is home and 1 to 3 are first to third. baseRunnerFlg marks occupied bases, onBaseCharaNo
 * maps a base to the character standing there, and isActiveChara marks characters in use. Hits and
 * walks update the flags, then MoveChara tweens characters along base anchors with iTween. When a
 * runner reaches home, OnCompleteMoveChara adds score and sends the runner to the bench or through
 * the homerun exit. Start fills runnerMesh, which the other methods index by character number.
 */
using UnityEngine;
using System.Collections;

public class RunnerManager : SingletonCustom<RunnerManager> {

	// ベースアンカー
	[SerializeField, Header("ベースアンカー")]
	private Transform[] baseAnchor;

	// ホームイン後の移動パス
	[SerializeField, Header("ホームイン後の移動パス左")] 
	private Transform[] homeInMovePathLeft;
	/// <summary>
	/// On a homerun, MoveBench copies these points into an array sized by the left path, so the
	/// right path must not be longer than the left one.
	/// </summary>
	[SerializeField, Header("ホームイン後の移動パス右")] 
	private Transform[] homeInMovePathRight;

	// 次の塁に進むのにかかる時間
	private float charaMoveTime;

	// 1塁あたりの移動時間
	private const float RUNNER_MOVE_TIME = 1f;

	// ランナーキャラ
	[SerializeField, Header("ランナーキャラ")] 
	private RunnerScript[] runnerChara = new RunnerScript[4];	// ランナー

	// 塁が埋まっているかどうか
	private bool[] baseRunnerFlg = new bool[4];

	// メッシュオブジェクト
	private Renderer[] runnerMesh = new Renderer[4];

	// アクティブか
	private bool[] isActiveChara = new bool[4];

	// 塁上のキャラNO
	private int[] onBaseCharaNo = new int[4];

	// 初期化処理
	void Start () {
		// Each character's Renderer is looked up on a child named "Object". That mesh gets the
		// uniform and the hat and jump tweens.
		for(int i=0; i<runnerChara.Length; i++){
			// 初期位置に設定
			runnerChara[i].transform.position = baseAnchor[0].position;

			// 非表示
			runnerChara[i].gameObject.SetActive(false);

			// 非アクティブ
			isActiveChara[i] = false;

			// メッシュオブジェクトを取得
			runnerMesh[i] = runnerChara[i].transform.FindChild("Object").GetComponent<Renderer>();
		}
		
		// 塁クリア
		InitBase();

		// ユニフォームの設定
		SetUniform();
	}

	// 塁クリア
	public void InitBase(){
		// フラグ初期化
		for(int i=0; i<baseRunnerFlg.Length; i++){
			// onBaseCharaNo is indexed by base but cleared in the runnerChara loop, which works
			// because both arrays have four entries.
			baseRunnerFlg[i] = false;
		}

		// キャラの表示をクリア
		for(int i=0; i<runnerChara.Length; i++){
			// キャラの塁NO初期化
			onBaseCharaNo[i] = -1;

			// 非アクティブ
			isActiveChara[i] = false;

			// 非表示
			runnerChara[i].gameObject.SetActive(false);

			// 初期位置に設定
			runnerChara[i].transform.position = baseAnchor[0].position;
		}

		// ランナー表示
		UpdateRunnerDisplay();
	}

	// ランナークリア
	public void InitRunner(int _baseNo){
		// キャラの塁NO取得
		int charaNo = GetOnBaseCharaNo(_baseNo);

		// フラグ初期化
		baseRunnerFlg[_baseNo] = false;

		// キャラの塁NO初期化
		onBaseCharaNo[_baseNo] = -1;

		// 非アクティブ
		isActiveChara[charaNo] = false;

		// 初期位置に設定
		runnerChara[charaNo].gameObject.SetActive(false);
		// Resets only the character found on _baseNo, leaving the other runners where they are.
		runnerChara[charaNo].transform.position = baseAnchor[0].position;

		// ランナー表示
		UpdateRunnerDisplay();
	}

	// ヒットによる塁の前進
	public void AdvanceBase(int _advanceNum){
		// 移動時間リセット
		charaMoveTime = 0f;

		// 塁状態の更新
		int toBaseNo;
		// Walks from third base down to first so that a runner already moved onto a higher base is
		// not picked up and advanced again in the same pass.
		for (int i=baseRunnerFlg.Length-1; i>0; i--) {
			if(baseRunnerFlg[i] == true){
				// 前の塁を削除
				baseRunnerFlg[i] = false;

				// 自分の塁を設定
				toBaseNo = i+_advanceNum;

				// ベースが3以下なら、設定
				if(toBaseNo <= 3){
					// 塁に設定
					baseRunnerFlg[toBaseNo] = true;	
					// Example: a runner on second with _advanceNum 2 gives toBaseNo 4, which is
					// above 3, so MoveChara(2, 0) runs him home and no base flag is set.
					MoveChara(i, toBaseNo);
				}
				// ベースが4以上なら、ホームイン
				else{
					MoveChara(i, 0);	
				}
			}
		}
			
		// バッターの塁を更新
		toBaseNo = _advanceNum;

		// ベースが3以下なら、設定
		if(toBaseNo <= 3){
			// 塁に設定
			baseRunnerFlg[toBaseNo] = true;	
			// The batter always starts from base 0. Example: a double gives toBaseNo 2, so
			// charaMoveTime is 2 × 1 = 2 seconds.
			MoveChara(0, toBaseNo);
			// 移動時間を設定
			charaMoveTime = toBaseNo * RUNNER_MOVE_TIME;
		}
		// ベースが4以上なら、ホームイン
		else{
			// Example: a homerun passes 4, so charaMoveTime is 0.75 + 4 × 1 = 4.75 seconds.
			MoveChara(0, 0);	
			// 移動時間を設定
			charaMoveTime = 0.75f + toBaseNo * RUNNER_MOVE_TIME;
		}

		// ランナー表示
		UpdateRunnerDisplay();

		// カウント表示初期化
		BallCountManager.Instance.InitBallCount();
		// A hit ends the at-bat, so balls and strikes restart before the display is redrawn.
		BallCountManager.Instance.InitStrikeCount();

		// カウント更新
		BallCountManager.Instance.UpdateCountDisplay(0f);

		// バット削除
		BatManager.Instance.DestroyBat();
	}

	// キャラを進める
	private void MoveChara(int _fromBaseNo, int _toBaseNo){
		// キャラNOを取得
		int charaNo = 0;
		// Home with no character assigned means a new batter. The lowest-numbered inactive
		// character is claimed and marked active.
		if(onBaseCharaNo[_fromBaseNo] == -1 && _fromBaseNo == 0){
			// 初期設定
			for(int i=0; i<isActiveChara.Length; i++){
				if(!isActiveChara[i]){
					charaNo = i;
					isActiveChara[charaNo] = true;
					break;
				}
			}

			// ネームを設定
			CharacterNameManager.Instance.SetRunnerNameData(charaNo);
		}else{
			charaNo = onBaseCharaNo[_fromBaseNo];
		}
	
		// キャラの移動先を設定
		int deleteCharaNo = -1;
		// Home is never stored as an occupied base. The character number is instead carried in
		// deleteCharaNo so that the completion callback scores it.
		if(_toBaseNo != 0){
			onBaseCharaNo[_toBaseNo] = charaNo;
		}else{
			deleteCharaNo = charaNo;
		}

		// 現在のキャラの塁に存在してるキャラを削除
		onBaseCharaNo[_fromBaseNo] = -1;

		// キャラを表示
		runnerChara[charaNo].gameObject.SetActive(true);

		// ビット数を設定
		int bitNum = _toBaseNo;
		// A destination of home is treated as base 4 so the path can run forward past third.
		if(bitNum == 0)
			bitNum = 4;

		// 進む塁分の座標パスの作成
		Vector3[] movePath = new Vector3[bitNum - _fromBaseNo + 1];
		for(int i=0; i<movePath.Length; i++){
			int anchorBitNo = _fromBaseNo+i;
			// Example: moving from 2 to home gives bitNum 4 and a path of length 3: the current
			// position, anchor 3, then index 4 wrapped to anchor 0. The tween lasts (4 − 2) × 1 =
			// 2 seconds.
			if(anchorBitNo > 3)
				anchorBitNo = 0;

			// 座標パス取得
			if(i==0)
				movePath[i] = runnerChara[charaNo].transform.position;
			else
				movePath[i] = baseAnchor[anchorBitNo].position;
		}

		// キャラ移動処理
		iTween.Stop(runnerChara[charaNo].gameObject);
		// Keys 0 and 1 carry the moving character and the character that scores (or -1).
		// oncompletetarget makes iTween call OnCompleteMoveChara on this object.
		Hashtable completeParam = new Hashtable();
		completeParam.Add(0, charaNo);
		completeParam.Add(1, deleteCharaNo);
		iTween.MoveTo(runnerChara[charaNo].gameObject, iTween.Hash("path", movePath, "delay", 0f, "time", (bitNum-_fromBaseNo) * 1f, "easetype", iTween.EaseType.linear, "orienttopath", true, "oncomplete", "OnCompleteMoveChara", "oncompleteparams", completeParam, "oncompletetarget", gameObject));

		// 帽子を頷きモーションさせる
		iTween.MoveTo(runnerMesh[charaNo].gameObject, iTween.Hash("y", runnerMesh[charaNo].transform.localPosition.y+0.1f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong, "islocal", true));
	}

	// キャラの移動完了
	private void OnCompleteMoveChara(Hashtable _param){
		// 帽子停止
		iTween.Stop(runnerMesh[(int)_param[0]].gameObject);

		// 移動完了時処理
		if((int)_param[1] != -1){
			// On a homerun the runner jumps, and OnCompleteJump then sends him to the bench.
			// Otherwise he goes straight to the bench. One point goes to the current offence
			// player for each runner who arrives home.
			if(BallManager.Instance.GetHitType() == BallManager.HitType.HOMERUN){
				// ジャンプ
				JumpHomerun((int)_param[1]);
			}else{
				// ベンチに移動
				MoveBench((int)_param[1]);
			}

			// ホームインのアクティブ停止
			isActiveChara[(int)_param[1]] = false;

			// スコア加算
			ScoreManager.Instance.AddScore(MainGameManager.Instance.GetNowOffencePlayerNo());

			// 加算スコア表示
			ScoreManager.Instance.ShowAddScoreObj();
		}

		// 帽子高さのリセット
		runnerMesh[(int)_param[0]].transform.SetLocalPositionY(0f);
	}

	// ホームラン時ジャンプ
	private void JumpHomerun(int _charaNo){
		// 上方移動
		iTween.MoveTo(runnerMesh[_charaNo].gameObject, iTween.Hash("y", 0.3f, "time", 0.3f, "islocal", true, "essetype", iTween.EaseType.easeOutQuad));
		// The 0.3 s delay starts the descent as the rise ends. Its completion calls
		// OnCompleteJump.
		iTween.MoveTo(runnerMesh[_charaNo].gameObject, iTween.Hash("y", 0, "delay", 0.3f, "time", 0.3f, "islocal", true, "essetype", iTween.EaseType.easeInQuad, "oncomplete", "OnCompleteJump", "oncompleteparams", _charaNo, "oncompletetarget", gameObject));
		// Spins the mesh by -320 degrees over the full 0.6 s rise and fall.
		iTween.RotateAdd(runnerMesh[_charaNo].gameObject, iTween.Hash("y", -320f, "time", 0.6f, "essetype", iTween.EaseType.easeOutQuad));
	}

	// ジャンプ終了時
	private void OnCompleteJump(int _charaNo){
		// ベンチに移動
		MoveBench(_charaNo);
	}

	// ベンチに移動
	private void MoveBench(int _charaNo){
		// 到着座標を求める
		Vector3 dist = MoveChangeAnim.Instance.transform.position;
		// movePath is filled only on a homerun. Other hits head to dist, an offset from
		// MoveChangeAnim's position.
		Vector3[] movePath = new Vector3[homeInMovePathLeft.Length];

		int pathNo = 0;
		// Bench number 0 for the batting player sends the runner to the right side (+x, facing
		// 110). Otherwise he goes to the left (−x, facing −110). pathNo records the side for the
		// homerun rotations below.
		if(MoveChangeAnim.Instance.GetBenchNo()[MainGameManager.Instance.GetNowOffencePlayerNo()] == 0){
			if(BallManager.Instance.GetHitType() != BallManager.HitType.HOMERUN){
				dist.x += 1f;
				dist.z += 0.5f;
				runnerChara[_charaNo].transform.SetLocalEulerAnglesY(110f);
			}else{
				// パスを作りなおし
				for(int i=0; i<homeInMovePathRight.Length; i++){
					movePath[i] = homeInMovePathRight[i].position;
				}
			}
			pathNo = 0;
		}else{
			if(BallManager.Instance.GetHitType() != BallManager.HitType.HOMERUN){
				dist.x -= 1f;
				dist.z += 0.5f;
				runnerChara[_charaNo].transform.SetLocalEulerAnglesY(-110f);
			}else{
				// パスを作りなおし
				for(int i=0; i<homeInMovePathLeft.Length; i++){
					movePath[i] = homeInMovePathLeft[i].position;
				}
			}
			pathNo = 1;
		}

		// ホームラン時は飛び越えて退場モーション
		if(BallManager.Instance.GetHitType() == BallManager.HitType.HOMERUN){
			// アニメの停止
			iTween.Stop(runnerMesh[_charaNo].gameObject);
			// Running tweens are stopped first so that the exit moves and rotations do not compete
			// with them.
			iTween.Stop(runnerChara[_charaNo].gameObject);
			runnerMesh[_charaNo].transform.SetLocalEulerAnglesY(0f);
			runnerChara[_charaNo].transform.SetLocalEulerAnglesY(pathNo == 0 ? 140f : -140f);

			// ハイタッチで退場
			StartCoroutine(_HomerunHighTtouch(_charaNo, movePath));

			// 向きと上下動のモーション
			iTween.RotateTo(runnerMesh[_charaNo].gameObject, iTween.Hash("y", pathNo == 0 ? -60f : 60f, "time", 0.75f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
			iTween.RotateTo(runnerMesh[_charaNo].gameObject, iTween.Hash("y", pathNo == 0 ? 0f : 0f, "delay", 0.75f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
			iTween.MoveTo(runnerMesh[_charaNo].gameObject, iTween.Hash("y", 0.2f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));
			// The final turn waits 1 s plus 0.65 s for each teammate counted by
			// HomerunTeammateChara.
			iTween.RotateTo(runnerMesh[_charaNo].gameObject, iTween.Hash("y", pathNo == 0 ? -100f : 100f, "delay", 1f+0.65f*HomerunTeammateChara.Instance.GetCharaNum(), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		}else{
			// 移動
			iTween.MoveTo(runnerChara[_charaNo].gameObject, iTween.Hash("position", dist, "delay", 0.1f, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteMoveBench", "oncompleteparams", _charaNo, "oncompletetarget", gameObject));
		}
	}

	// ハイタッチホームランキャラ退場
	private IEnumerator _HomerunHighTtouch(int _charaNo, Vector3[] _movePath){
		// Each leg waits 3/len seconds before the next begins. The last leg runs 5/len seconds and
		// hides the runner on completion. Example: 4 points give 0.75 s per step and 1.25 s for
		// the final tween.
		for(int i=0; i<_movePath.Length; i++){
			// 移動
			if(i == _movePath.Length-1){
				iTween.MoveTo(runnerChara[_charaNo].gameObject, iTween.Hash(iTween.PARAM_LIST.POSITION, _movePath[i], "time", 5f/_movePath.Length, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteMoveBench", "oncompleteparams", _charaNo, "oncompletetarget", gameObject));
			}else{
				iTween.MoveTo(runnerChara[_charaNo].gameObject, iTween.Hash(iTween.PARAM_LIST.POSITION, _movePath[i], "time", 3f/_movePath.Length, "easetype", iTween.EaseType.linear));
			}

			// 待ち
			yield return new WaitForSeconds(3f/_movePath.Length);

			// Adds a 0.3 s stop at points 1 through the teammate count. Example: 2 teammates pause
			// at points 1 and 2.
			if(i > 0 && i < HomerunTeammateChara.Instance.GetCharaNum()+1){
				yield return new WaitForSeconds(0.3f);
			}
		}
	}

	// ベンチへの移動完了
	private void OnCompleteMoveBench(int _charaNo){
		// キャラを非表示
		HideChara(_charaNo);
	}

	// キャラを非表示にする
	private void HideChara(int _charaNo){
		// アニメの停止
		iTween.Stop(runnerChara[_charaNo].gameObject);
		// Both the body tween and the mesh tween are stopped so the character is parked at home
		// with no motion left over for its next use.
		iTween.Stop(runnerMesh[_charaNo].gameObject);

		// 角度をリセット
		runnerMesh[_charaNo].transform.SetLocalEulerAnglesY(0f);

		// 初期位置に戻す
		runnerChara[_charaNo].transform.position = baseAnchor[0].position;

		// 非表示
		runnerChara[_charaNo].gameObject.SetActive(false);
	}

	// フォアボールによる塁の前進
	public void AdvanceBaseFourBall(){
		// 移動時間リセット
		charaMoveTime = 0f;

		// 進む塁をチェック
		for (int i=3; i>0; i--) {
			// Only forced runners advance. A runner on base i moves only when base i−1 is also
			// occupied, and first always moves. Example: a runner on second alone stays put. With
			// runners on first and second, 2→3 and then 1→2. Third scores only when the bases are
			// loaded.
			if((baseRunnerFlg[i]==true && baseRunnerFlg[i-1]==true) || (baseRunnerFlg[1]==true && i==1)){
				if(i != 3){
					// 塁を進める
					MoveChara(i, i+1);

					// Re-flagging the trailing base keeps that runner visible to the next, lower
					// iteration, which then pushes him forward.
					baseRunnerFlg[i] = false;
					baseRunnerFlg[i+1] = true;

					if((i-1) != 0)
						baseRunnerFlg[i-1] = true;
				}else{
					// ホームイン
					if(baseRunnerFlg[1])
						MoveChara(3, 0);
				}
			}
		}

		// バッターの塁を進める
		MoveChara(0, 1);
		// A walk moves every runner at most one base, so the wait is one base's time.
		baseRunnerFlg[1] = true;

		// 移動時間を設定
		charaMoveTime = RUNNER_MOVE_TIME;

		// ランナー表示
		UpdateRunnerDisplay();

		// カウント表示初期化
		BallCountManager.Instance.InitBallCount();
		BallCountManager.Instance.InitStrikeCount();

		// カウント更新
		BallCountManager.Instance.UpdateCountDisplay(0f);
	}

	// ランナーの表示を更新
	private void UpdateRunnerDisplay(){
		// アイコン表示
		for(int i=0; i<3; i++){
			// Icon slots 0 to 2 show bases 1 to 3. Home has no icon.
			RunnerDisplay.Instance.SetActiveRunnerIcon(i, baseRunnerFlg[i+1]);
		}
	}

	// 塁上に存在してるキャラの回転を次の塁の方向に向かせる
	public void RotCharaNextBase(){
		// Turns each runner toward the next base: −45 degrees on first, −135 on second, 135 on
		// third. Home entries are skipped.
		for(int i=0; i<onBaseCharaNo.Length; i++){
			if(onBaseCharaNo[i] != -1){
				switch(i){
				case 1:	// 1塁
					runnerChara[onBaseCharaNo[i]].transform.SetLocalEulerAnglesY(-45f);
					break;
				case 2:	// 2塁
					runnerChara[onBaseCharaNo[i]].transform.SetLocalEulerAnglesY(-135f);
					break;
				case 3:	// 3塁
					runnerChara[onBaseCharaNo[i]].transform.SetLocalEulerAnglesY(135f);
					break;
				}
			}
		}
	}

	// 移動速度を取得
	public float GetRunnerMoveTime(){
		// Set by AdvanceBase or AdvanceBaseFourBall, and reset to 0 at the start of each.
		return charaMoveTime;
	}

	// アクティブを取得
	public bool IsActiveChara(int _charaNo){
		return isActiveChara[_charaNo];
	}

	// キャラの座標を取得
	public Vector3 GetCharaPos(int _charaNo){
		return runnerChara[_charaNo].transform.position;
	}

	// キャラのオブジェを返す
	public GameObject GetCharaObj(int _no){
		return runnerChara[_no].gameObject;
	}

	// ランナーの数を返す
	public int GetRunnerNum(){
		int runnerNum = 0;
		// Counts set base flags. The loop length comes from isActiveChara, which also has four
		// entries.
		for(int i=0; i<isActiveChara.Length; i++){
			if(baseRunnerFlg[i])
				runnerNum++;
		}
		return runnerNum;
	}

	// 塁上にランナーが存在するかどうか
	public bool IsOnBaseRunner(int _baseNo){
		return baseRunnerFlg[_baseNo];
	}

	// 塁上のキャラNOを返す
	public int GetOnBaseCharaNo(int _baseNo){
		return onBaseCharaNo[_baseNo];
	}

	// ユニフォームを表示
	public void SetUniform(){
		// 攻撃側チームのユニフォーム
		for(int i=0; i<runnerChara.Length; i++){
			// The side now batting decides the material. If that side belongs to player 0, uniform
			// slot 0 is used; otherwise slot 1. The same material goes on all four runners.
			if(MainGameManager.Instance.GetNowInningType() == MainGameManager.InningType.TOP){
				// 先攻
				if(MainGameManager.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP)==0)
					runnerMesh[i].material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(0));
				else
					runnerMesh[i].material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(1));
			}else{
				// 後攻
				if(MainGameManager.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)==0)
					runnerMesh[i].material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(0));
				else
					runnerMesh[i].material = UniformListManager.Instance.GetUniformMaterial(GameSaveData.GetSelectUniformNo(1));
			}
		}
	}
}
