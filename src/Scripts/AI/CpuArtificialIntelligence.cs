/*
 * Drives a CPU opponent that decides each frame whether to swing at an incoming pitch and plans
 * its own pitches. Init must run first: it settles strength and tactic through save data, copies
 * the matching row of the batting and pitching tables, and scales some entries by tactic.
 * CpuBatAction is polled during flight. It records the pitch, predicts where it crosses this
 * object's plane and blends history and count factors into chances, then walks a small state
 * machine to a swing or a take. CpuPitchAction is polled between pitches; it picks type, speed and
 * aim, then returns true once after a random delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
#pragma warning disable 0429
using Random = UnityEngine.Random;

/// <summary>
/// cpu人工知能
/// </summary>
public class CpuArtificialIntelligence : SingletonCustom<CpuArtificialIntelligence>
{
	//======================================================================================
	// 定数
	//======================================================================================
	#region 定数
	private static float UNFAIR_BALL_ROT = 7.5f;
	#endregion

	//======================================================================================
	// 構造体
	//======================================================================================
	#region 構造体
	//値リミット構造体
	public struct ValueLimit<T>
	{
		/// <summary>
		/// Both bounds are stored as given with no ordering check; pitchZoneRange fills them from
		/// two rotated vectors in CpuPitchAction.
		/// </summary>
		public T min;
		public T max;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_min">最小値</param>
		/// <param name="_max">最大値</param>
		public ValueLimit(T _min, T _max)
		{
			min = _min;
			max = _max;
		}
	}

	//ランダムシード構造体
	public struct RandomSeed<T>
	{
		/// <summary>
		/// Lower end of the range given to Random.Range. For int seeds the upper end is excluded,
		/// so (20, 50) yields 20 to 49, while float seeds can return either end.
		/// </summary>
		public T minValue;
		public T maxValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_value1">シード値１</param>
		/// <param name="_value2">シード値２</param>
		/// <param name="_mirror">指定した数値を両側に伸ばすかどうか</param>
		public RandomSeed(T _value1, T _value2, bool _mirror = false)
		{
			// With _mirror set, _value1 is the centre and _value2 the half-width:
			// RandomSeed<float>(1, 0.5f, true) becomes 0.5 to 1.5, and an int seed (20, 5, true)
			// becomes 15 to 25.
			if (_mirror)
			{
				if (typeof(T) == typeof(int))
				{
					// Generic T cannot be added directly, so each value goes through
					// System.Convert to int, is combined, then is converted back to T.
					minValue = (T)System.Convert.ChangeType((int)System.Convert.ChangeType(_value1, typeof(int)) - (int)System.Convert.ChangeType(_value2, typeof(int)), typeof(T));
					maxValue = (T)System.Convert.ChangeType((int)System.Convert.ChangeType(_value1, typeof(int)) + (int)System.Convert.ChangeType(_value2, typeof(int)), typeof(T));
				}
				else if (typeof(T) == typeof(float))
				{
					minValue = (T)System.Convert.ChangeType((float)System.Convert.ChangeType(_value1, typeof(float)) - (float)System.Convert.ChangeType(_value2, typeof(float)), typeof(T));
					maxValue = (T)System.Convert.ChangeType((float)System.Convert.ChangeType(_value1, typeof(float)) + (float)System.Convert.ChangeType(_value2, typeof(float)), typeof(T));
				}
				else
				{
					// For any type other than int or float the mirror flag has no effect and both
					// values are kept unchanged.
					minValue = _value1;
					maxValue = _value2;
				}
			}
			else
			{
				minValue = _value1;
				maxValue = _value2;
			}
		}
	}

	//ピッチングデータ構造体
	public class PitchingData
	{
		/// <summary>
		/// Holds one pitch. The batting side fills it from the live ball, while the pitching side
		/// keeps one instance and rewrites its fields for each pitch in CpuPitchAction.
		/// </summary>
		public GameDataParams.PitchType pitchType;
		public float ballSpeed;
		public float curveSpeed;
		public float pitchRot;
		/// <summary>
		/// Absolute pitchRot, set only by the five-argument constructor; the drift formulas read
		/// this field rather than pitchRot.
		/// </summary>
		public float pitchRotAbs;
		/// <summary>
		/// Course bucket 0, 1 or 2. The batting side constructs with 0 and then overwrites it from
		/// the predicted crossing x.
		/// </summary>
		public int courseNo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_pitchType">球種</param>
		/// <param name="_ballSpeed">球速</param>
		/// <param name="_curveSpeed">変化量X</param>
		/// <param name="_pitchRot">投げた角度</param>
		/// <param name="_courseNo">コース番号</param>
		public PitchingData(GameDataParams.PitchType _pitchType, float _ballSpeed, float _curveSpeed, float _pitchRot, int _courseNo)
		{
			pitchType = _pitchType;
			ballSpeed = _ballSpeed;
			curveSpeed = _curveSpeed;
			pitchRot = _pitchRot;
			pitchRotAbs = Mathf.Abs(_pitchRot);
			courseNo = _courseNo;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PitchingData()
		{
			// Default pitch is straight with zero speed, curve and angle; pitchRotAbs keeps the
			// float default of zero.
			pitchType = GameDataParams.PitchType.STRAIGHT;
			ballSpeed = 0.0f;
			curveSpeed = 0.0f;
			pitchRot = 0.0f;
			courseNo = 0;
		}
	}
	#endregion

	//======================================================================================
	// 変数(SerializeField)
	//======================================================================================
	#region 変数(SerializeField)
	#endregion

	//======================================================================================
	// 変数(readonly)
	//======================================================================================
	#region 変数(readonly)
	/// <summary>
	/// 揚げ演算用定数
	/// </summary>
	private readonly float CHECK_PRECISION = 0.05f;

	/// <summary>
	/// 移動確認用定数
	/// </summary>
	private readonly float MOVE_CHECK_PRECISION = 0.2f;

	/// <summary>
	/// 落ち判定
	/// </summary>
	private readonly float DOWN_CHECK = 1.5f;

	/// <summary>
	/// ボールの半径
	/// </summary>
	private float BALL_RADIUS = 0.07f;

	/// <summary>
	/// ホームベース半分サイズ
	/// </summary>
	private float HB_SIZE_HALF = 0.135f;

	/// <summary>
	/// マウンドまでの距離
	/// </summary>
	private float DISTANCE_TO_MOUND = 1.8f;

	/// <summary>
	/// 変化量から横移動量を求める補正値
	/// </summary>
	private float CURVE_WIDTH_MOVE_SPEED_CORR = 0.21665886f;

	/// <summary>
	/// 投げた角度から横移動量を求める補正値
	/// </summary>
	private float CURVE_WIDTH_MOVE_ROT_CORR = 0.0125f;
	#endregion

	//======================================================================================
	// 変数(プライベート)
	//======================================================================================
	#region 変数(プライベート)
	//デバッグログ用フラグ
	private bool IS_SHOW_DEBGU_LOG = false;

	//判定用レイキャスト結果
	private RaycastHit aiCheckHit;
	private RaycastHit aiCheckHitSub;

	//計算用ベクトル
	private Vector3 calcVector3;
	private Vector3 calcVector3Sub;

	//レイヤーのバックアップ
	private int layerBackUp;

	//作戦
	private GameDataParams.AiTacticsType aiTacticsType;

	//強さ
	private GameDataParams.AiStrength aiStrength;

	//速球の割合
	private float fastBallRate;

	//遅い球の割合
	private float slowBallRate;

	//ボールの到達予想位置
	private Vector3 expectationBallPos;

	//左打者かどうか
	private bool isLeftBat = true;

	//試合中に投げてきた投球のデータのリスト
	private List<PitchingData> playerPitchingData = new List<PitchingData>();
	/// <summary>
	/// Holds the current at-bat only and is cleared when the count is 0 balls and 0 strikes. The
	/// full list above keeps every pitch until OnDestroy.
	/// </summary>
	private List<PitchingData> playerPitchingDataOneBat = new List<PitchingData>();

	//強さ別打撃パラメータリスト
	private StrengthBatParams[] strengthBatParamsList = new StrengthBatParams[]
	{
		new StrengthBatParams(
			new RandomSeed<int>(20, 50),
			0.75f,
			new RandomSeed<int>(0, 10),
			new RandomSeed<int>(20, 30),
			new SwingTimingShake(new RandomSeed<float>(1, 0.5f, true), new RandomSeed<float>(1.5f, 1.75f), new RandomSeed<float>(0.2f, 0.4f)),
			80,
			new RandomSeed<int>(10, 20),
			new RandomSeed<int>(5, 10),
			new RandomSeed<int>(10, 20)
		),
		new StrengthBatParams(
			new RandomSeed<int>(20, 45),
			0.7f,
			new RandomSeed<int>(10, 20),
			new RandomSeed<int>(15, 25),
			new SwingTimingShake(new RandomSeed<float>(1, 0.5f, true), new RandomSeed<float>(1.5f, 1.75f), new RandomSeed<float>(0.2f, 0.4f)),
			80,
			new RandomSeed<int>(15, 25),
			new RandomSeed<int>(10, 15),
			new RandomSeed<int>(10, 20)
		),
		new StrengthBatParams(
			new RandomSeed<int>(20, 40),
			0.65f,
			new RandomSeed<int>(20, 30),
			new RandomSeed<int>(10, 20),
			new SwingTimingShake(new RandomSeed<float>(1, 0.5f, true), new RandomSeed<float>(1.5f, 1.75f), new RandomSeed<float>(0.2f, 0.4f)),
			80,
			new RandomSeed<int>(20, 30),
			new RandomSeed<int>(15, 20),
			new RandomSeed<int>(10, 20)
		),
		new StrengthBatParams(
			new RandomSeed<int>(15, 35),
			0.6f,
			new RandomSeed<int>(20, 50),
			new RandomSeed<int>(10, 15),
			new SwingTimingShake(new RandomSeed<float>(1, 0.5f, true), new RandomSeed<float>(1.5f, 1.75f), new RandomSeed<float>(0.2f, 0.4f)),
			80,
			new RandomSeed<int>(20, 40),
			new RandomSeed<int>(15, 30),
			new RandomSeed<int>(10, 20)
		),
		new StrengthBatParams(
			new RandomSeed<int>(15, 30),
			0.5f,
			new RandomSeed<int>(30, 80),
			new RandomSeed<int>(0, 15),
			new SwingTimingShake(new RandomSeed<float>(1, 0.5f, true), new RandomSeed<float>(1.5f, 1.75f), new RandomSeed<float>(0.2f, 0.4f)),
			80,
			new RandomSeed<int>(20, 50),
			new RandomSeed<int>(20, 50),
			new RandomSeed<int>(5, 15)
		),
	};

	/// <summary>
	/// ボールを確認する間隔
	/// </summary>
	private readonly float BALL_CHECK_INTERVAL = 0.01f;

	/// <summary>
	/// 暴投に判定をしたと判定する回転数
	/// </summary>
	private float WILD_PITCH_ROT = 10.0f;

	/// <summary>
	/// 遅い球、速い球の判定
	/// </summary>
	private float SLOW_BALL_BORDER = 80.0f;
	/// <summary>
	/// Speed borders. The rates built from them fall linearly over 10 units past each border, so a
	/// speed of 85 gives both fastBallRate and slowBallRate 0.5. Their gap of 10 also normalises
	/// ballPacePerCorr.
	/// </summary>
	private float FAST_BALL_BORDER = 90.0f;

	/// <summary>
	/// 変化球と判定する変化量
	/// </summary>
	private float CURVE_BALL_BORDER = 0.01f;

	//強さ別投球パラメータリスト
	private StrengthPitchingParams[] strengthPitchingParamsList = new StrengthPitchingParams[]
	{
		new StrengthPitchingParams(
			20,
			20,
			0,
			20,
			10,
			new RandomSeed<float>(0.75f, 0.85f),
			new RandomSeed<float>(0.25f, 0.30f),
			new RandomSeed<float>(0.85f, 0.9f),
			new RandomSeed<float>(0, 0.75f),
			new RandomSeed<float>(0.5f, 1)
		),
		new StrengthPitchingParams(
			20,
			20,
			10,
			20,
			15,
			new RandomSeed<float>(0.75f, 0.85f),
			new RandomSeed<float>(0.25f, 0.30f),
			new RandomSeed<float>(0.85f, 0.9f),
			new RandomSeed<float>(0.2f, 0.75f),
			new RandomSeed<float>(0.45f, 1)
		),
		new StrengthPitchingParams(
			20,
			20,
			20,
			20,
			20,
			new RandomSeed<float>(0.75f, 0.85f),
			new RandomSeed<float>(0.25f, 0.30f),
			new RandomSeed<float>(0.85f, 0.95f),
			new RandomSeed<float>(0.3f, 0.8f),
			new RandomSeed<float>(0.45f, 1)
		),
		new StrengthPitchingParams(
			25,
			20,
			30,
			20,
			30,
			new RandomSeed<float>(0.75f, 0.85f),
			new RandomSeed<float>(0.25f, 0.30f),
			new RandomSeed<float>(0.9f, 0.95f),
			new RandomSeed<float>(0.5f, 0.85f),
			new RandomSeed<float>(0.4f, 1)
		),
		new StrengthPitchingParams(
			30,
			25,
			50,
			20,
			70,
			new RandomSeed<float>(0.75f, 0.85f),
			new RandomSeed<float>(0.25f, 0.30f),
			new RandomSeed<float>(0.95f, 1f),
			new RandomSeed<float>(0.75f, 1f),
			new RandomSeed<float>(0.1f, 1)
		),
	};

	/// <summary>
	/// 自分のピッチング情報
	/// </summary>
	private PitchingData pitchingData = new PitchingData();

	/// <summary>
	/// 自分のチームの使用する球種データリスト
	/// </summary>
	private List<PitchTypeData> pitchTypeDataList = new List<PitchTypeData>();

	/// <summary>
	/// 決め球リスト
	/// </summary>
	private List<GameDataParams.PitchType> moneyPitchList = new List<GameDataParams.PitchType>();

	//強さ別打撃パラメータ
	private StrengthBatParams nowStrengthBatParams;

	//通常のチームのため番
	private int[] loopCnt = new int[20];

	//打撃状態
	private BatActionType batActionType;

	//スイングするかどうか
	private bool isSwing;

	//ボールチェック用インターバル
	private float ballCheckInterval;

	//ボールの速度
	private float ballSpeed;

	//ボールがマウンドにいってからどれくらい後にバッターの前を通るか
	private float ballMoundArrivalTime;

	//遅めの球を見分ける確率の倍率
	private float slowBallIdentifyPerCorr;


	//ボールの球速による補正
	private float ballPacePerCorr;

	//球種による補正
	private float pitchTypePerCorr;

	//コースによる補正
	private float pitchCoursePerCorr;

	//ボールを見極められるかどうか
	private float identifyBallPerCorr;

	//見逃し判定
	private float missOutPer;

	//変化球かどうか
	private float curveRate;

	//ストライクゾーン付近かどうか
	private float closeHomeBaseRate;

	//強さ別投球パラメータ
	private StrengthPitchingParams nowStrengthPitchingParams;

	//ピッチング状態
	private PitchingActionType pitchingActionType;

	//ピッチングディレイ
	private float pitchingDelay;

	//ピッチングの回転させるベクトル
	private Vector3 pitchiRotVec;

	//ストライクゾーン範囲
	private ValueLimit<float> pitchZoneRange;

	//ボールの横移動量
	private float ballHolisontalMoveLength;

	/// <summary>
	/// Set once PitchActionInit has built the pitch-type lists, so later calls return at once;
	/// nothing in this class resets it.
	/// </summary>
	private bool isPitchActionInit;

	#endregion

	//======================================================================================
	// プロパティ
	//======================================================================================
	#region プロパティ
	/// <summary>
	/// 打撃パラメータ
	/// </summary>
	private StrengthBatParams strengthBatParams
	{
		get
		{
			return nowStrengthBatParams;
		}
	}

	/// <summary>
	/// 投球パラメータ
	/// </summary>
	private StrengthPitchingParams strengthPitchingParams
	{
		get
		{
			return nowStrengthPitchingParams;
		}
	}

	/// <summary>
	/// 現在のピッチングデータ
	/// </summary>
	private PitchingData NowPlayerPitchingData
	{
		get
		{
			// Latest entry of the full history. The list must not be empty; inside CpuBatAction
			// the Add always runs before the first read.
			return playerPitchingData[playerPitchingData.Count - 1];
		}
	}

	/// <summary>
	/// 見逃し時の補正値
	/// </summary>
	private float MissOutPerCorrUbCount
	{
		get
		{
			float result = 1.0f;

			// Multiplies by 0.75 once per ball: 0 balls give 1, 2 balls give 0.5625. The take
			// formula uses 1 minus this, so more balls raise the take chance.
			for (int i = 0; i < BallCount.GetBallCount(); i++)
			{
				result *= 0.75f;
			}

			return result;
		}
	}

	/// <summary>
	/// ストライクカウントによる見逃し時の補正値
	/// </summary>
	private float MissOutPerCorrStrikeCount
	{
		get
		{
			float result = 1.0f;

			// Multiplies by 0.7 once per strike: 0 strikes give 1, 2 strikes give 0.49. The take
			// formula uses this directly, so more strikes lower the take chance.
			for (int i = 0; i < BallCount.GetStrikeCount(); i++)
			{
				result *= 0.7f;
			}

			return result;
		}
	}
	/// <summary>
	/// ピッチングデータを渡す
	/// </summary>
	/// <returns></returns>
	public PitchingData GetPitchingData() {
		// Returns the single instance that CpuPitchAction rewrites, so the caller sees each new
		// plan as soon as it is made.
		return pitchingData;	
	}

	/// <summary>
	/// ボールを直接参照する
	/// </summary>
	/// <returns></returns>
	private BallScript Ball
	{
		get
		{
			return SingletonCustom<BallManager>.Instance.GetBall();
		}
	}

	/// <summary>
	/// ボール情報マネージャーを直接参照する
	/// </summary>
	private BallManager BallMana
	{
		get
		{
			return SingletonCustom<BallManager>.Instance;
		}
	}

	/// <summary>
	/// ボール速度ベクトルの取得
	/// </summary>
	private Vector3 BallVelocity
	{
		get
		{
			return SingletonCustom<BallManager>.Instance.GetBall().GetRigidbody().velocity;
		}
	}

	/// <summary>
	/// バットマネージャーを直接参照する
	/// </summary>
	private BatManager Bat
	{
		get
		{
			return SingletonCustom<BatManager>.Instance;
		}
	}

	/// <summary>
	/// ボールカウントマネージャーを直接参照する
	/// </summary>
	private BallCountManager BallCount
	{
		get
		{
			return SingletonCustom<BallCountManager>.Instance;
		}
	}

	/// <summary>
	/// ランナーマネージャーを参照する
	/// </summary>
	private RunnerManager Runnder
	{
		get
		{
			return SingletonCustom<RunnerManager>.Instance;
		}
	}

	/// <summary>
	/// バット情報の取得
	/// </summary>
	private BatData BatData
	{
		get
		{
			return SingletonCustom<BatManager>.Instance.GetBatData();
		}
	}

	/// <summary>
	/// バット色の色判定
	/// </summary>
	private int BatColor
	{
		get
		{
			return 0;
		}
	}

	/// <summary>
	/// バッターボックスによる左右判定
	/// </summary>
	private bool IsLeftbattersBox
	{
		get
		{
			return true;
		}
	}
	#endregion

	//======================================================================================
	// メソッド(パブリック)
	//======================================================================================
	#region メソッド(パブリック)
	/// <summary>
	/// 破棄時に投球データを削除する
	/// </summary>
	public void OnDestroy()
	{
		// Runs the singleton base teardown, then empties the full pitch history.
		base.OnDestroy();
		playerPitchingData.Clear();
	}
	#endregion

	//======================================================================================
	// メソッド(プライベート)
	//======================================================================================
	#region メソッド(プライベート)

	#region ユーティリティ
	/// <summary>
	/// 値ランダムメソッド（float）
	/// </summary>
	/// <param name="_seed">シード値</param>
	/// <returns>結果</returns>
	private float RandomValue(RandomSeed<float> _seed)
	{
		// Float overload of Random.Range, so either end can be returned.
		return Random.Range(_seed.minValue, _seed.maxValue);
	}

	/// <summary>
	/// 値ランダムメソッド（int）
	/// </summary>
	/// <param name="_seed">シード値</param>
	/// <returns>結果</returns>
	private int RandomValue(RandomSeed<int> _seed)
	{
		// Int overload of Random.Range excludes the upper end: (0, 10) yields 0 to 9, and a seed
		// with equal ends returns that value.
		return Random.Range(_seed.minValue, _seed.maxValue);
	}

	/// <summary>
	/// 値ランダムメソッド（float）
	/// </summary>
	/// <param name="_seed">シード値</param>
	/// <param name="_mag">倍率</param>
	/// <returns>結果</returns>
	private RandomSeed<float> RandomValue(RandomSeed<float> _seed, float _mag)
	{
		// _seed is a struct passed by value, so the caller's seed is unchanged. The result is a
		// scaled range, not a roll: (0.5, 1.5) times 2 gives (1, 3).
		_seed.minValue *= _mag;
		_seed.maxValue *= _mag;

		return _seed;
	}

	/// <summary>
	/// 値ランダムメソッド（int）
	/// </summary>
	/// <param name="_seed">シード値</param>
	/// <param name="_mag">倍率</param>
	/// <returns>結果</returns>
	private RandomSeed<int> RandomValue(RandomSeed<int> _seed, float _mag)
	{
		// Both ends are truncated toward zero after scaling, so (15, 25) times 0.5 gives (7, 12).
		_seed.minValue = (int)(_seed.minValue * _mag);
		_seed.maxValue = (int)(_seed.maxValue * _mag);

		return _seed;
	}

	/// <summary>
	/// パーセントチェック
	/// * 完全に何かに依存するのはよくない
	/// * 確率的に発生して、どれにでも採用できる処理だったから
	/// </summary>
	/// <param name="_value">判定する値</param>
	/// <returns>成功したか</returns>
	private bool IsPerCheck(int _value)
	{
		// Random.Range(0, 100) yields 0 to 99, so a value of 30 succeeds on 30 of the 100
		// outcomes. A value of 0 or less never succeeds, and 100 or more always does.
		return Random.Range(0, 100) < _value;
	}

	/// <summary>
	/// 任意の型　範囲指定判定メソッド
	/// </summary>
	/// <param name="_value">判定する値</param>
	/// <param name="_min">最小値</param>
	/// <param name="_max">最大値</param>
	/// <param name="_includEqual">境界値を含むか</param>
	/// <returns>範囲内の結果</returns>
	private bool CheckRangeValue(int _value, int _min, int _max, bool _includEqual)
	{
		// Inclusive form: with _min 0 and _max 5, a value of 5 passes. The exclusive branch
		// rejects both ends.
		if(_includEqual)
		{
			return _value >= _min && _value <= _max;
		}
		else
		{
			return _value > _min && _value < _max;
		}
	}

	/// <summary>
	/// 任意の型　範囲指定判定メソッド
	/// </summary>
	/// <param name="_value">判定する値</param>
	/// <param name="_min">最小値</param>
	/// <param name="_max">最大値</param>
	/// <param name="_includEqual">境界値を含むか</param>
	/// <returns>範囲内の結果</returns>
	private bool CheckRangeValue(float _value, float _min, float _max, bool _includEqual)
	{
		if (_includEqual)
		{
			return _value >= _min && _value <= _max;
		}
		else
		{
			return _value > _min && _value < _max;
		}
	}

	/// <summary>
	/// ランダムで1か-1を返す
	/// </summary>
	/// <returns>1か-1</returns>
	private int RandomPlusMinus()
	{
		// The int roll excludes 2, so it is 0 or 1 with equal odds.
		return Random.Range(0, 2) == 0 ? 1 : -1;
	}

	/// <summary>
	/// 値リミットメソッド（int）
	/// </summary>
	/// <param name="_value">値</param>
	/// <param name="_min">最小値</param>
	/// <param name="_max">最大値</param>
	/// <returns>結果</returns>
	private int LimitValue(int _value, int _min, int _max)
	{
		// Takes the larger of the value and _min, then the smaller of that and _max. If _min
		// exceeds _max, the result is always _max.
		return Mathf.Min(Mathf.Max(_value, _min), _max);
	}

	/// <summary>
	/// 値リミットメソッド（float）
	/// </summary>
	/// <param name="_value">値</param>
	/// <param name="_min">最小値</param>
	/// <param name="_max">最大値</param>
	/// <returns>結果</returns>
	private float LimitValue(float _value, float _min, float _max)
	{
		return Mathf.Min(Mathf.Max(_value, _min), _max);
	}

	#endregion

	#region 打撃
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		//X座標をキャッチャーの位置に合わせる
		transform.SetPositionX(SingletonCustom<StageManager>.Instance.GetStageData().GetDefenseAnchor(GameDataParams.PositionType.CATCHER).position.x);

		//ゲームモードがシングルの場合は作戦をバランスにする
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			// Single-player games write the balanced tactic into save data; it is read back below.
			GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.BALANCE);
		}
		else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
		{
			float wpt = SchoolData.GetCommonWinningPercentage(1, GameSaveData.MainGameMode.NONE);

			// A negative win ratio falls back to Random.Range(1, 5), an int roll of 1 to 4 cast to
			// AiStrength.
			if(wpt < 0)
			{
				//データがおかしかったらランダム
				GameSaveData.SetCpuStrength((GameDataParams.AiStrength)Random.Range(1, 5));
			}
			else
			{
				//勝率によって強さを決定
				if(wpt >= 0.7f)
				{
					// Thresholds are tried from the top (0.7, 0.5, 0.3, then 0.2), so a ratio of
					// 0.45 lands on COMMON and anything under 0.2 on NOOB.
					GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_STRONG);
				}
				else if(wpt >= 0.5f)
				{
					GameSaveData.SetCpuStrength(GameDataParams.AiStrength.STRONG);
				}
				else if(wpt >= 0.3f)
				{
					GameSaveData.SetCpuStrength(GameDataParams.AiStrength.COMMON);
				}
				else if(wpt >= 0.2f)
				{
					GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK);
				}
				else {
					GameSaveData.SetCpuStrength(GameDataParams.AiStrength.NOOB);
				}
			}
		}

		// Both values are always read back from save data, so whatever either game mode just wrote
		// takes effect here.
		aiTacticsType = (GameDataParams.AiTacticsType)GameSaveData.GetCpuTacticsType();
		aiStrength = (GameDataParams.AiStrength)GameSaveData.GetCpuStrength();
		Debug.Log("強さ = " + aiStrength.ToString() + " : 作戦 = " + aiTacticsType.ToString());

		// The strength's integer value indexes both five-row tables, so it must lie in 0 to 4.
		// Copy overwrites every field of the struct held in this field, so the tactic edits below
		// change only this copy and leave the tables as they were.
		nowStrengthBatParams  .Copy(strengthBatParamsList  [(int)aiStrength]);
		nowStrengthPitchingParams.Copy(strengthPitchingParamsList[(int)aiStrength]);

		switch (aiTacticsType)
		{
			case GameDataParams.AiTacticsType.BALANCE:
				//バランス
				break;
			// Offensive tactic raises the just-timing chance and lowers the take and reading
			// chances. Each int result is truncated, then clamped to 10–90; for example,
			// justSwingTimingPer (0, 10) scales to (0, 15) and clamps to (10, 15).
			case GameDataParams.AiTacticsType.OFFENSIVE:
				//天真爛漫
				nowStrengthBatParams.justSwingTimingPer.minValue = LimitValue((int)(nowStrengthBatParams.justSwingTimingPer.minValue * 1.5f), 10, 90);
				nowStrengthBatParams.justSwingTimingPer.maxValue = LimitValue((int)(nowStrengthBatParams.justSwingTimingPer.maxValue * 1.5f), 10, 90);
				nowStrengthBatParams.missOutPer.maxValue = LimitValue((int)(nowStrengthBatParams.missOutPer.maxValue * 0.8f), 10, 90);
				nowStrengthBatParams.straightUbIdentifyPer.maxValue = LimitValue((int)(nowStrengthBatParams.straightUbIdentifyPer.maxValue * 0.8f), 10, 90);
				nowStrengthBatParams.curveUbIdentifyPer.maxValue = LimitValue((int)(nowStrengthBatParams.curveUbIdentifyPer.maxValue * 0.8f), 10, 90);
				// The slow-ball multiplier is a float factor, so it is clamped to 0.1–1.0 instead;
				// 0.75 times 0.8 gives 0.6.
				nowStrengthBatParams.slowBallIdentifyPerMag = LimitValue(nowStrengthBatParams.slowBallIdentifyPerMag * 0.8f, 0.1f, 1.0f);
				nowStrengthBatParams.swingUnfairBallPer.maxValue = LimitValue((int)(nowStrengthBatParams.swingUnfairBallPer.maxValue * 1.25f), 10, 90);

				// On the pitching side this tactic throws fewer curves and slow balls and more
				// fast balls; a fast chance of 10 becomes 15.
				nowStrengthPitchingParams.curveBallPer = LimitValue((int)(nowStrengthPitchingParams.curveBallPer *0.8f), 10, 90);
				nowStrengthPitchingParams.pitchFastBallPer = LimitValue((int)(nowStrengthPitchingParams.pitchFastBallPer * 1.5f), 10, 90);
				nowStrengthPitchingParams.pitchSlowBallPer = LimitValue((int)(nowStrengthPitchingParams.pitchSlowBallPer * 0.8f), 10, 90);
				break;
			// Prudent tactic takes more, reads balls better and swings less at near misses. Its
			// pitcher throws more balls and curves; for example, a slow-ball multiplier of 0.7
			// becomes 0.875.
			case GameDataParams.AiTacticsType.PRUDENCE:
				//堅実
				nowStrengthBatParams.missOutPer.maxValue = LimitValue((int)(nowStrengthBatParams.missOutPer.maxValue * 1.25f), 10, 90);
				nowStrengthBatParams.straightUbIdentifyPer.maxValue = LimitValue((int)(nowStrengthBatParams.straightUbIdentifyPer.maxValue * 1.25f), 10, 90);
				nowStrengthBatParams.curveUbIdentifyPer.maxValue = LimitValue((int)(nowStrengthBatParams.curveUbIdentifyPer.maxValue * 1.25f), 10, 90);
				nowStrengthBatParams.slowBallIdentifyPerMag = LimitValue(nowStrengthBatParams.slowBallIdentifyPerMag * 1.25f, 0.1f, 1.0f);
				nowStrengthBatParams.swingUnfairBallPer.maxValue = LimitValue((int)(nowStrengthBatParams.swingUnfairBallPer.maxValue * 0.8f), 10, 90);

				nowStrengthPitchingParams.unfairBallPer = LimitValue((int)(nowStrengthPitchingParams.unfairBallPer * 1.25f), 10, 90);
				nowStrengthPitchingParams.curveBallPer = LimitValue((int)(nowStrengthPitchingParams.curveBallPer * 1.25f), 10, 90);
				break;
			// Technical tactic narrows miss-timing and raises money-pitch, fast, slow and curve
			// chances. A zero entry stays 0 after scaling and is lifted to 10 by the clamp, so
			// moneyPitchPer 0 becomes 10.
			case GameDataParams.AiTacticsType.TECHNIC:
				//技巧派
				nowStrengthBatParams.missSwingTimingPer.minValue = LimitValue((int)(nowStrengthBatParams.missSwingTimingPer.minValue * 0.75f), 10, 90);
				nowStrengthBatParams.missSwingTimingPer.maxValue = LimitValue((int)(nowStrengthBatParams.missSwingTimingPer.maxValue * 0.75f), 10, 90);

				nowStrengthPitchingParams.moneyPitchPer = LimitValue((int)(nowStrengthPitchingParams.moneyPitchPer * 1.5f), 10, 90);
				nowStrengthPitchingParams.pitchFastBallPer = LimitValue((int)(nowStrengthPitchingParams.pitchFastBallPer * 1.5f), 10, 90);
				nowStrengthPitchingParams.pitchSlowBallPer = LimitValue((int)(nowStrengthPitchingParams.pitchSlowBallPer * 1.5f), 10, 90);
				nowStrengthPitchingParams.curveBallPer = LimitValue((int)(nowStrengthPitchingParams.curveBallPer * 1.25f), 10, 90);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// cpuの打撃処理
	/// </summary>
	/// <returns>スイングするかどうか</returns>
	public bool CpuBatAction()
	{
		// Between pitches the swing flag, sampling countdown and state are reset, so each throw
		// starts from STANDBY; in this phase the method returns false.
		if (SingletonCustom<BallManager>.Instance.GetBallState() == BallManager.BallState.STANDBY)
		{
			//投球前の初期化
			isSwing = false;
			ballCheckInterval = BALL_CHECK_INTERVAL;
			batActionType = BatActionType.STANDBY;

			//打席の最初ならこの打席の投球データをクリア
			if (BallCount.GetBallCount() + BallCount.GetStrikeCount() == 0)
			{
				// A count of zero balls and zero strikes marks the first pitch of an at-bat, so
				// the per-at-bat history starts again while the full history keeps growing.
				playerPitchingDataOneBat.Clear();
			}
		}
		else if (SingletonCustom<BallManager>.Instance.GetBallState() == BallManager.BallState.THROWING && !isSwing)
		{
			switch (batActionType)
			{
				case BatActionType.STANDBY:
					// The first BALL_CHECK_INTERVAL seconds of flight are waited out. The
					// read-and-decide block then runs once, because every path through it leaves
					// STANDBY or returns.
					ballCheckInterval -= Time.deltaTime;
					if (ballCheckInterval <= 0.0f)
					{
						// The speed sampled here is kept for the whole pitch; CheckChanceBall
						// compares it with SLOW_BALL_BORDER.
						ballSpeed = BallMana.GetCorrectionBallSpeed();
						// Distance from the ball's start to this object along z, used both to
						// project the crossing point and to time a planned swing.
						DISTANCE_TO_MOUND = Ball.GetInitPos().z - transform.position.z;

						//投球データの記録
						playerPitchingData.Add(new PitchingData(SingletonCustom<PitcherUI>.Instance.GetPicthType(), ballSpeed, BallMana.GetCurveSpeed(0, SingletonCustom<PitcherUI>.Instance.GetPicthType(), 95.0f), CalcManager.VecToAngular(BallVelocity.normalized, CalcManager.AXIS.Y, true), 0));

						//ボールの到達予想位置を求める
						expectationBallPos.x = BallVelocity.normalized.x * Mathf.Abs(DISTANCE_TO_MOUND / BallVelocity.normalized.z);
						expectationBallPos.y = 0.0f;
						expectationBallPos.z = -DISTANCE_TO_MOUND;
						expectationBallPos += Ball.GetInitPos();
						AddGizmoPos(transform.position + transform.InverseTransformPoint(expectationBallPos), ColorPalet.cyan, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);
						// Next, x is shifted by curve drift: curveSpeed × 0.2167 × max(|rot|^1.375
						// × 0.0125, 1) × (1 + |35 − |rot|| / 360 × |rot| × 0.13). At rot 0 this is
						// curveSpeed × 0.2167; at rot 10 the first factor stays 1 and the last is
						// about 1.09.
						Debug.Log("角度 = " + NowPlayerPitchingData.pitchRot);

						//変化量を加味する
						expectationBallPos.x += NowPlayerPitchingData.curveSpeed * CURVE_WIDTH_MOVE_SPEED_CORR * Mathf.Max(Mathf.Pow(NowPlayerPitchingData.pitchRotAbs, 1.375f) * CURVE_WIDTH_MOVE_ROT_CORR, 1.0f) * (1.0f + Mathf.Abs(35.0f - NowPlayerPitchingData.pitchRotAbs) / 360.0f * NowPlayerPitchingData.pitchRotAbs * 0.13f);
						// From here the prediction is in this object's local space, so x is the
						// sideways offset that the zone and course checks compare with the plate
						// half-width.
						expectationBallPos = transform.InverseTransformPoint(expectationBallPos);
						AddGizmoPos(transform.position + expectationBallPos, ColorPalet.green, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);
						AddGizmoPos(transform.position, ColorPalet.blue, GIZMO_TYPE.WIRE_CUBE, HB_SIZE_HALF * 2.0f + 0.25f);
						AddGizmoPos(transform.position, ColorPalet.blue, GIZMO_TYPE.WIRE_CUBE, (HB_SIZE_HALF + BALL_RADIUS) * 2.0f);

						//球速・変化量の割合
						fastBallRate = Mathf.Max(0.0f, 1.0f - Mathf.Max(0.0f, FAST_BALL_BORDER - NowPlayerPitchingData.ballSpeed) * 0.1f);
						slowBallRate = Mathf.Max(0.0f, 1.0f - Mathf.Max(0.0f, NowPlayerPitchingData.ballSpeed - SLOW_BALL_BORDER) * 0.1f);
						slowBallIdentifyPerCorr = slowBallRate * strengthBatParams.slowBallIdentifyPerMag;
						// Curve size relative to a fixed reference from the ball manager, so 1
						// means a curve as large as that reference.
						curveRate = Mathf.Abs(NowPlayerPitchingData.curveSpeed / BallMana.GetCurveSpeed(GameDataParams.PitchType.SHOOT, 5, 95.0f));

						//コース番号
						NowPlayerPitchingData.courseNo = expectationBallPos.x >= HB_SIZE_HALF + BALL_RADIUS ? 2 : (expectationBallPos.x <= -(HB_SIZE_HALF + BALL_RADIUS) ? 0 : 1);
						// A copy carrying the course number is appended to the per-at-bat list
						// that CalcPastPitchingAverage reads.
						playerPitchingDataOneBat.Add(new PitchingData(NowPlayerPitchingData.pitchType, NowPlayerPitchingData.ballSpeed, NowPlayerPitchingData.curveSpeed, NowPlayerPitchingData.pitchRot, NowPlayerPitchingData.courseNo));

						//これまでの投球との差による補正
						if (playerPitchingDataOneBat.Count == 1)
						{
							// The first pitch of an at-bat has no history, so all three contrast
							// factors start at a neutral 0.5.
							ballPacePerCorr = 0.5f;
							pitchTypePerCorr = 0.5f;
							pitchCoursePerCorr = 0.5f;
						}
						else
						{
							// Speed contrast is the gap from the weighted past average over the
							// 10-unit band, capped at 1: an average of 88 against 83 gives 0.5.
							ballPacePerCorr = Mathf.Min(Mathf.Abs(CalcPastPitchingAverage(_data => _data.ballSpeed) - NowPlayerPitchingData.ballSpeed) / (FAST_BALL_BORDER - SLOW_BALL_BORDER), 1.0f);
							// Type contrast is the difference of enum values over 5, minus 1. An
							// unchanged type gives -1, and a difference of 2 gives -0.6.
							pitchTypePerCorr = Mathf.Abs(CalcPastPitchingAverage(_data => (int)_data.pitchType) - (int)NowPlayerPitchingData.pitchType) / 5.0f - 1.0f;
							// Course numbers span 0 to 2, so dividing by 2 gives 0 for the same
							// course and 1 for the opposite side.
							pitchCoursePerCorr = Mathf.Abs(CalcPastPitchingAverage(_data => _data.courseNo) - NowPlayerPitchingData.courseNo) / 2.0f;
						}

						// Overshoot past the 0.205 edge in units of ball radius. At x = 0.24 the
						// overshoot is 0.035, giving 0.5, and x of 0.275 or more gives 0. Inside
						// the zone the overshoot is negative, so the rate exceeds 1: at x = 0.1 it
						// is 2.5.
						closeHomeBaseRate = Mathf.Abs(expectationBallPos.x) - (HB_SIZE_HALF + BALL_RADIUS);
						closeHomeBaseRate = 1.0f - Mathf.Min(closeHomeBaseRate / BALL_RADIUS, 1.0f);
						// Weighted blend with weights 5, 5, 5, 4, 4, 2 and 1, divided by 32. A
						// first straight pitch with slow 0, contrasts 0.5, curve 0, fast 1 and
						// close 1 gives 11/32, about 0.34. The later chances scale with this
						// value.
						identifyBallPerCorr = (slowBallIdentifyPerCorr * 5.0f + (1.0f - pitchTypePerCorr) * 5.0f + (1.0f - pitchCoursePerCorr) * 5.0f + (1.0f - curveRate) * 4.0f + (1.0f - ballPacePerCorr) * 4.0f + (1.0f - fastBallRate) * 2.0f + (1.0f - closeHomeBaseRate)) / 32.0f;

						//見逃し判定
						missOutPer = RandomValue(strengthBatParams.missOutPer);
						if (IsPerCheck(LimitValue((int)(strengthBatParams.missOutPer.minValue + missOutPer * ((1.0f - identifyBallPerCorr + (1.0f - MissOutPerCorrUbCount) + MissOutPerCorrStrikeCount) / 3.0f)), 10, 90)))
						{
							batActionType = BatActionType.NOT_SWING;
							Debug.Log("見逃し");
							return false;
						}

						// Straight balls can be read as outside (|x| beyond 0.205) or treated as
						// wild. Any take here leaves the state at NOT_SWING for the rest of the
						// pitch.
						if (NowPlayerPitchingData.pitchType == GameDataParams.PitchType.STRAIGHT)
						{
							//ストレートのボール球看破
							if (IsPerCheck(LimitValue((int)(strengthBatParams.straightUbIdentifyPer.minValue + RandomValue(strengthBatParams.straightUbIdentifyPer) * identifyBallPerCorr), 10, 90)) && Mathf.Abs(expectationBallPos.x) > HB_SIZE_HALF + BALL_RADIUS)
							{
								batActionType = BatActionType.NOT_SWING;
								Debug.Log("ボール球看破");
								return false;
							}

							//暴投判定
							if (Mathf.Abs(NowPlayerPitchingData.pitchRot) >= WILD_PITCH_ROT)
							{
								// A throw angle of 10 or more either way is always taken, with no
								// roll.
								batActionType = BatActionType.NOT_SWING;
								Debug.Log("暴投なので振らない");
								return false;
							}
						}
						else
						{
							//変化球のボール球看破
							if (IsPerCheck(LimitValue((int)(strengthBatParams.curveUbIdentifyPer.minValue + RandomValue(strengthBatParams.curveUbIdentifyPer) * identifyBallPerCorr), 10, 90)) && Mathf.Abs(expectationBallPos.x) > HB_SIZE_HALF + BALL_RADIUS)
							{
								//ストライクゾーンに曲がって入ってくる球かどうか
								bool isCurveIntoZone = (CheckRangeValue(expectationBallPos.x, 0.0f, HB_SIZE_HALF + 0.25f, true) && NowPlayerPitchingData.curveSpeed < CURVE_BALL_BORDER)
									|| (CheckRangeValue(expectationBallPos.x, -(HB_SIZE_HALF + 0.25f), 0.0f, true) && NowPlayerPitchingData.curveSpeed > CURVE_BALL_BORDER);

								// A ball read as outside is still swung at when it lies between
								// 0.205 and 0.385 and curves back toward the centre. Positive x
								// needs curveSpeed below 0.01, and negative x needs it above 0.01.
								if (!isCurveIntoZone)
								{
									batActionType = BatActionType.NOT_SWING;
									Debug.Log("ボール球看破");
									return false;
								}
							}

							//外に逃げていく球
							if ((NowPlayerPitchingData.pitchRot >= UNFAIR_BALL_ROT && NowPlayerPitchingData.curveSpeed > CURVE_BALL_BORDER) || (NowPlayerPitchingData.pitchRot <= -UNFAIR_BALL_ROT && NowPlayerPitchingData.curveSpeed < -CURVE_BALL_BORDER))
							{
								// Curves released at 7.5 or more with a curve of the same sign are
								// taken at once. Angle 8 with curve 0.02 is taken; angle 8 with
								// curve -0.02 is not.
								batActionType = BatActionType.NOT_SWING;
								Debug.Log("投げた瞬間にボールだと判断したので、振らない");
								return false;
							}
						}

						//予想打ち
						if (IsPerCheck(strengthBatParams.expectationSwingPer))
						{
							// Swing delay is distance over the ball's z speed, minus 0.1 ×
							// fastBallRate and a fixed 0.2, plus 0.005 per unit of swing speed.
							// With distance 1.8, z speed 3, fast rate 1 and swing speed 0, this
							// gives 0.6 − 0.1 − 0.2 = 0.3 seconds.
							ballMoundArrivalTime = DISTANCE_TO_MOUND / Mathf.Abs(BallVelocity.normalized.z * BallVelocity.magnitude) - 0.1f * fastBallRate - 0.2f + SingletonCustom<BatManager>.Instance.GetCorrectionSwingSpeed() * 0.005f;

							// A just-timing success leaves the delay unchanged. Otherwise a second
							// roll chooses between a speed-biased miss and a plain random wobble.
							if (IsPerCheck(LimitValue((int)(strengthBatParams.justSwingTimingPer.minValue + RandomValue(strengthBatParams.justSwingTimingPer) * identifyBallPerCorr), 10, 90)))
							{
								Debug.Log("スイングタイミング成功");
							}
							else
							{
								float missSwingPer = RandomValue(strengthBatParams.missSwingTimingPer);
								if (IsPerCheck(LimitValue((int)(missSwingPer + strengthBatParams.missSwingTimingPer.maxValue * (1.0f - identifyBallPerCorr)), 10, 90)))
								{
									//球速に合わせてタイミングをずらす
									if (fastBallRate > slowBallRate)
									{
										// Fast balls lengthen the delay: a fastBall roll of 1.6
										// adds 60 percent times fastBallRate, so 0.3 becomes 0.48
										// at rate 1. When the two rates are equal, the slow branch
										// below runs instead.
										ballMoundArrivalTime += ballMoundArrivalTime * fastBallRate * (RandomValue(strengthBatParams.swingTimingShake.fastBall) - 1.0f);
									}
									else
									{
										// Slow balls shorten the delay: a slowBall roll of 0.3
										// removes 70 percent times slowBallRate, so 0.3 becomes
										// 0.09 at rate 1.
										ballMoundArrivalTime -= ballMoundArrivalTime * slowBallRate * (1.0f - RandomValue(strengthBatParams.swingTimingShake.slowBall));
									}
									Debug.Log("スイングタイミング失敗");
								}
								else
								{
									// The normal wobble is the mirrored range 0.5–1.5, so the
									// delay is scaled by up to half either way.
									ballMoundArrivalTime *= RandomValue(strengthBatParams.swingTimingShake.normal);
								}
							}

							Debug.Log("予想打ち確認:af : 時間 = " + ballMoundArrivalTime);
							// Returns false now; the EXPECTATION_SWING state counts the delay down
							// on later calls.
							batActionType = BatActionType.EXPECTATION_SWING;
							return false;
						}

						// Reached only when no take and no planned swing fired, so the ball is
						// tracked position by position from the next call on.
						if (batActionType == BatActionType.STANDBY)
						{
							batActionType = BatActionType.SWING_CHECK;
						}
					}
					break;
				case BatActionType.EXPECTATION_SWING:
					// When the countdown ends, the ball's position at that moment decides. Inside
					// the near-miss band a roll decides; anywhere else the swing goes ahead.
					ballMoundArrivalTime -= Time.deltaTime;
					if (ballMoundArrivalTime <= 0.0f)
					{
						if (CheckUnfairBall(true))
						{
							float swingUnfairPer = RandomValue(strengthBatParams.swingUnfairBallPer);
							// Chance is the roll plus the range's upper end times
							// identifyBallPerCorr, clamped to 10–90. With range (10, 20), roll 15
							// and identify 0.34, this is 15 + 6.8, so 21 percent.
							if (IsPerCheck(LimitValue((int)(swingUnfairPer + strengthBatParams.swingUnfairBallPer.maxValue * identifyBallPerCorr), 10, 90)))
							{
								Debug.Log("スイング");
								isSwing = true;
							}
							else
							{
								Debug.Log("ボール球なので振らない");
								isSwing = false;
								batActionType = BatActionType.NOT_SWING;
							}
						}
						else
						{
							isSwing = true;
							Debug.Log("スイング");
						}
						return isSwing;
					}
					break;
				// Runs every call until a swing. The three tests are independent, and any of them
				// sets isSwing, which the outer condition then locks in. A near-miss ball that
				// fails its roll is not marked as a take, so it is rolled again on later calls
				// while it stays in the band.
				case BatActionType.SWING_CHECK:
					//ギリギリのボール球
					if (CheckUnfairBall(true))
					{
						Debug.Log("ギリギリボール球 : " + Ball.transform.position);
						AddGizmoPos(Ball.transform.position, ColorPalet.magenta, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);
						float swingUnfairPer = RandomValue(strengthBatParams.swingUnfairBallPer);
						if (IsPerCheck(LimitValue((int)(swingUnfairPer + strengthBatParams.swingUnfairBallPer.maxValue * identifyBallPerCorr), 10, 90)))
						{
							isSwing = true;
							Debug.Log("ギリギリのボール球を振る ");
						}
					}

					//ストライクゾーン
					if (CheckBallInStrikeZone())
					{
						Debug.Log("ストライクゾーンにボール球が来た : " + Ball.transform.position);
						AddGizmoPos(Ball.transform.position, ColorPalet.yellow, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);
						isSwing = true;
					}

					//チャンスボール
					if (CheckChanceBall())
					{
						Debug.Log("チャンスボール : " + Ball.transform.position);
						AddGizmoPos(Ball.transform.position, ColorPalet.lightgreen, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);
						isSwing = true;
					}
					break;
				case BatActionType.NOT_SWING:
					break;
			}
		}

		// Returns the sticky swing flag, which is false for the standby phase and for any phase
		// with no decision yet.
		return isSwing;
	}

	/// <summary>
	/// この打席の前回までの投球の平均値（前回の投球を重視）
	/// </summary>
	/// <param name="_getValue">値の取得処理</param>
	/// <returns>平均値</returns>
	private float CalcPastPitchingAverage(System.Func<PitchingData, float> _getValue)
	{
		// Index of the previous pitch; the last entry is the current one and is left out. Callers
		// must ensure there are at least two entries.
		int lastIndex = playerPitchingDataOneBat.Count - 2;

		if (lastIndex == 0)
		{
			// With exactly two entries only the previous pitch exists, so its value is returned as
			// the average.
			return _getValue(playerPitchingDataOneBat[lastIndex]);
		}

		float result = 0.0f;
		// Older pitches are averaged evenly, then weighted equally with the previous pitch. Speeds
		// 80, 90 and 84 before the current one give (85 + 84) / 2 = 84.5.
		for (int i = 0; i < lastIndex; i++)
		{
			result += _getValue(playerPitchingDataOneBat[i]);
		}
		result /= lastIndex;

		return (result + _getValue(playerPitchingDataOneBat[lastIndex])) / 2.0f;
	}

	/// <summary>
	/// 遅い球がストライクゾーンに来たかどうか
	/// </summary>
	/// <returns>チャンスボールかどうか</returns>
	private bool CheckChanceBall()
	{
		// The chance and zone tests use world positions against this object, unlike the
		// local-space prediction. The ball counts as at the plate while within BALL_RADIUS of it
		// along z.
		if (Mathf.Abs(transform.position.z - Ball.transform.position.z) <= BALL_RADIUS)
		{
			// A chance ball lies within half the plate width (0.135) and has a speed, sampled at
			// release, of 80 or less.
			if (Mathf.Abs(transform.position.x - Ball.transform.position.x) <= HB_SIZE_HALF && ballSpeed <= SLOW_BALL_BORDER)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ボールがストライクゾーンに来たかどうか
	/// </summary>
	/// <returns>ストライクゾーン内かどうか</returns>
	private bool CheckBallInStrikeZone()
	{
		if (Mathf.Abs(transform.position.z - Ball.transform.position.z) <= BALL_RADIUS)
		{
			// The zone is widened by the ball radius, so any x offset up to 0.205 counts.
			if (Mathf.Abs(transform.position.x - Ball.transform.position.x) <= BALL_RADIUS + HB_SIZE_HALF)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ボール球かどうか
	/// </summary>
	/// <param name="_byAHair">ギリギリのボール球を判定するか</param>
	/// <returns>ボール球かどうか</returns>
	private bool CheckUnfairBall(bool _byAHair)
	{
		if (Mathf.Abs(transform.position.z - Ball.transform.position.z) <= BALL_RADIUS)
		{
			// With _byAHair the offset must fall between 0.2185 and 0.2885 (0.135 × 1.1 plus one
			// or two ball radii). Without it the band is 0.2725 to 0.3425.
			if (CalcManager.CheckRange(Mathf.Abs(transform.position.x - Ball.transform.position.x), HB_SIZE_HALF * (_byAHair ? 1.1f : 1.5f) + BALL_RADIUS, HB_SIZE_HALF * (_byAHair ? 1.1f : 1.5f) + BALL_RADIUS * 2.0f, true))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 変化球かどうか
	/// </summary>
	/// <returns>変化球かどうか</returns>
	private bool CheckCurveBall()
	{
		// Any curve of magnitude 0.01 or more counts, whatever its sign. This reads the latest
		// pitch, so the history must not be empty.
		return Mathf.Abs(NowPlayerPitchingData.curveSpeed) >= CURVE_BALL_BORDER;
	}


	//ギズモデータ
	private struct GIZMO_DATA
	{
		public Vector3 pos;
		public Vector3 pos2;
		public Color color;
		public GIZMO_TYPE type;

		public float size;
		public GIZMO_DATA(Vector3 _pos, Color _color, GIZMO_TYPE _type, float _size)
		{
			pos = _pos;
			pos2 = _pos;
			color = _color;
			type = _type;
			size = _size;
		}
		public GIZMO_DATA(Vector3 _pos, Vector3 _pos2, float _size)
		{
			pos = _pos;
			pos2 = _pos2;
			color = Color.white;
			type = GIZMO_TYPE.LINE;
			size = _size;
		}
	}
	public enum GIZMO_TYPE
	{
		WIRE_SPHERE,
		WIRE_CUBE,
		LINE,
	}

	/// <summary>
	/// ギズモ用ポジションの追加
	/// </summary>
	/// <param name="_pos">ポジション</param>
	private void AddGizmoPos(Vector3 _pos, Color _color, GIZMO_TYPE _type, float _size = 0.05f)
	{
	}

	/// <summary>
	/// ギズモ用ポジションの追加
	/// </summary>
	/// <param name="_pos">ポジション</param>
	private void AddGizmoPos(Vector3 _pos, Vector3 _pos2, float _size = 0.05f)
	{
	}

	private void Update()
	{
	}

	private bool isShowGizmo = true;
	private void OnDrawGizmos()
	{
		if (isShowGizmo == false)
		{
			return;
		}
	}

	/// <summary>
	/// 打撃の状態列挙型
	/// </summary>
	public enum BatActionType
	{
		/// <summary>
		/// STANDBY waits for the first sample, SWING_CHECK tracks the ball, NOT_SWING holds a take
		/// for the rest of the pitch, and EXPECTATION_SWING counts down a planned swing.
		/// </summary>
		STANDBY,
		SWING_CHECK,
		NOT_SWING,
		EXPECTATION_SWING,
	}

	/// <summary>
	/// スイングタイミングのブレ構造体
	/// </summary>
	public struct SwingTimingShake
	{
		/// <summary>
		/// normal multiplies the delay directly. fastBall is used as (roll − 1) to lengthen it, and
		/// slowBall as (1 − roll) to shorten it.
		/// </summary>
		public RandomSeed<float> normal;
		public RandomSeed<float> fastBall;
		public RandomSeed<float> slowBall;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_normal">通常</param>
		/// <param name="_fastBall">速球</param>
		/// <param name="_slowBall">遅れ球</param>
		public SwingTimingShake(RandomSeed<float> _normal, RandomSeed<float> _fastBall, RandomSeed<float> _slowBall)
		{
			normal = _normal;
			fastBall = _fastBall;
			slowBall = _slowBall;
		}
	}

	/// <summary>
	/// 打撃パラメータ構造体
	/// </summary>
	public struct StrengthBatParams
	{
		/// <summary>
		/// Take range; its lower end is also the base added to the scaled roll.
		/// </summary>
		public RandomSeed<int> missOutPer;

		/// <summary>
		/// Multiplier on slowBallRate inside the identification blend.
		/// </summary>
		public float slowBallIdentifyPerMag;

		public RandomSeed<int> justSwingTimingPer;

		public RandomSeed<int> missSwingTimingPer;

		public SwingTimingShake swingTimingShake;

		/// <summary>
		/// Plain percentage chance of planning a timed swing, rolled without clamping.
		/// </summary>
		public int expectationSwingPer;

		/// <summary>
		/// Ranges for reading outside straight and curve balls. Each lower end is added to a roll
		/// scaled by identifyBallPerCorr.
		/// </summary>
		public RandomSeed<int> straightUbIdentifyPer;

		public RandomSeed<int> curveUbIdentifyPer;

		public RandomSeed<int> swingUnfairBallPer;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_missOutPer"></param>
		/// <param name="_slowBallIdentifyPerMag"></param>
		/// <param name="_justSwingTimingPer"></param>
		/// <param name="_missSwingTimingPer"></param>
		/// <param name="_swingTimingShake"></param>
		/// <param name="_expectationSwingPer"></param>
		/// <param name="_straightUbIdentifyPer"></param>
		/// <param name="_curveUbIdentifyPer"></param>
		/// <param name="_swingUnfairBallPer"></param>
		public StrengthBatParams(RandomSeed<int> _missOutPer, float _slowBallIdentifyPerMag, RandomSeed<int> _justSwingTimingPer, RandomSeed<int> _missSwingTimingPer, SwingTimingShake _swingTimingShake, int _expectationSwingPer, RandomSeed<int> _straightUbIdentifyPer, RandomSeed<int> _curveUbIdentifyPer, RandomSeed<int> _swingUnfairBallPer)
		{
			missOutPer = _missOutPer;
			slowBallIdentifyPerMag = _slowBallIdentifyPerMag;
			justSwingTimingPer = _justSwingTimingPer;
			missSwingTimingPer = _missSwingTimingPer;
			swingTimingShake = _swingTimingShake;
			expectationSwingPer = _expectationSwingPer;
			straightUbIdentifyPer = _straightUbIdentifyPer;
			curveUbIdentifyPer = _curveUbIdentifyPer;
			swingUnfairBallPer = _swingUnfairBallPer;
		}

		/// <summary>
		/// 内容のコピー
		/// </summary>
		/// <param name="_data">コピー元</param>
		public void Copy(StrengthBatParams _data)
		{
			// Copies every field. RandomSeed and SwingTimingShake are structs, so later edits to
			// this copy leave the source row unchanged.
			missOutPer = _data.missOutPer;
			slowBallIdentifyPerMag = _data.slowBallIdentifyPerMag;
			justSwingTimingPer = _data.justSwingTimingPer;
			missSwingTimingPer = _data.missSwingTimingPer;
			swingTimingShake = _data.swingTimingShake;
			expectationSwingPer = _data.expectationSwingPer;
			straightUbIdentifyPer = _data.straightUbIdentifyPer;
			curveUbIdentifyPer = _data.curveUbIdentifyPer;
			swingUnfairBallPer = _data.swingUnfairBallPer;
		}
	}
	#endregion


	#region 投球
	/// <summary>
	/// 投球の初期化
	/// </summary>
	public void PitchActionInit()
	{
		// Builds the lists once per instance; later calls return here.
		if (isPitchActionInit)
		{
			return;
		}

		pitchingActionType = PitchingActionType.STANDBY;
		pitchTypeDataList.Clear();
		moneyPitchList.Clear();

		//使用できる球種と決め球を登録
		for (int i = 0; i < 5; i++)
		{
			// Probes pitch types 0 to 4. A type with a parameter above 0 is usable, and one with 4
			// or more is also a money pitch.
			if (SchoolData.GetCommonPitchTypeParam(1, i, GameSaveData.MainGameMode.NONE) > 0)
			{
				pitchTypeDataList.Add(new PitchTypeData((GameDataParams.PitchType)i, SchoolData.GetCommonPitchTypeParam(1, i, GameSaveData.MainGameMode.NONE)));

				if (SchoolData.GetCommonPitchTypeParam(1, i, GameSaveData.MainGameMode.NONE) >= 4)
				{
					moneyPitchList.Add((GameDataParams.PitchType)i);
				}
			}
		}

		isPitchActionInit = true;
	}

	/// <summary>
	/// cpuの投球処理
	/// </summary>
	/// <returns>投げるかどうか</returns>
	public bool CpuPitchAction()
	{
		// Planning runs only between pitches; during flight the method returns false.
		if (SingletonCustom<BallManager>.Instance.GetBallState() != BallManager.BallState.STANDBY)
		{
			return false;
		}

		switch (pitchingActionType)
		{
			case PitchingActionType.STANDBY:
				PitchActionInit();
				// The throw is held for 2 to 3 seconds. This STANDBY branch plans the whole pitch
				// in one call.
				pitchingDelay = Random.Range(2.0f, 3.0f);

				//球種の決定
				if (BallCount.GetStrikeCount() == 2 && moneyPitchList.Count > 0 && IsPerCheck(strengthPitchingParams.moneyPitchPer))
				{
					// A money pitch needs two strikes, a non-empty list and a successful
					// moneyPitchPer roll, which is not clamped.
					pitchingData.pitchType = moneyPitchList[Random.Range(0, moneyPitchList.Count)];
				}
				else if (IsPerCheck(strengthPitchingParams.curveBallPer) && pitchTypeDataList.Exists(_data => _data.type != GameDataParams.PitchType.STRAIGHT))
				{
					// Re-rolls until a non-straight type comes up. The Exists check guarantees the
					// list has one, so the loop ends.
					do
					{
						pitchingData.pitchType = pitchTypeDataList[Random.Range(0, pitchTypeDataList.Count)].type;
					} while (pitchingData.pitchType == GameDataParams.PitchType.STRAIGHT);
				}
				else
				{
					pitchingData.pitchType = GameDataParams.PitchType.STRAIGHT;
				}

				//球速の決定
				if (IsPerCheck(LimitValue((int)(strengthPitchingParams.pitchFastBallPer + strengthPitchingParams.pitchFastBallPer * (pitchingData.pitchType == GameDataParams.PitchType.STRAIGHT ? 0.0f : 2.0f)), 10, 90)))
				{
					// Fast chance is pitchFastBallPer for a straight ball and three times it
					// otherwise, clamped to 10–90: 10 gives 10 or 30, and 30 gives 30 or 90.
					pitchingData.ballSpeed = RandomValue(strengthPitchingParams.fastBallSpeedRange);
					Debug.Log("速球を投げる");
				}
				else if (IsPerCheck(strengthPitchingParams.pitchSlowBallPer))
				{
					// Reached only after the fast roll fails; this slow roll is not clamped.
					pitchingData.ballSpeed = RandomValue(strengthPitchingParams.slowBallSpeedRange);
					Debug.Log("スローボールを投げる");
				}
				else
				{
					pitchingData.ballSpeed = RandomValue(strengthPitchingParams.ballSpeedRange);
				}
				// The table value is passed with the pitch type to the ball manager, whose result
				// becomes the planned speed.
				pitchingData.ballSpeed = BallMana.GetCorrectionBallSpeed(1, pitchingData.ballSpeed, pitchingData.pitchType);

				DISTANCE_TO_MOUND = Ball.GetInitPos().z - transform.position.z;
				// Both rates are rebuilt from the planned speed with the same formula as the
				// batting side.
				fastBallRate = Mathf.Max(0.0f, 1.0f - Mathf.Max(0.0f, FAST_BALL_BORDER - pitchingData.ballSpeed) * 0.1f);
				slowBallRate = Mathf.Max(0.0f, 1.0f - Mathf.Max(0.0f, pitchingData.ballSpeed - SLOW_BALL_BORDER) * 0.1f);

				//変化量の決定
				if (pitchingData.pitchType != GameDataParams.PitchType.STRAIGHT)
				{
					// Non-straight types take their curve from the ball manager, while straight
					// balls get zero.
					pitchingData.curveSpeed = BallMana.GetCurveSpeed(1, pitchingData.pitchType, 95.0f);
				}
				else
				{
					pitchingData.curveSpeed = 0.0f;
				}

				// The aim vector runs from the start toward this object: z is minus the distance,
				// and x is chosen below.
				pitchiRotVec.y = 0.0f;
				pitchiRotVec.z = -DISTANCE_TO_MOUND;

				//投げられる範囲
				Vector3 moundVec = CalcManager.mVector3Zero;
				moundVec.z = DISTANCE_TO_MOUND;
				// The allowed x range comes from rotating the forward vector about Y by the type's
				// restrict angle minus 25 and plus 25, then taking the x of each result.
				pitchZoneRange.min = CalcManager.PosRotation2D(moundVec, CalcManager.mVector3Zero, BallMana.GetRestrictAngle(pitchingData.pitchType) - 25.0f, CalcManager.AXIS.Y).x;
				pitchZoneRange.max = CalcManager.PosRotation2D(moundVec, CalcManager.mVector3Zero, BallMana.GetRestrictAngle(pitchingData.pitchType) + 25.0f, CalcManager.AXIS.Y).x;
				Debug.Log("pitchZoneRange(" + pitchZoneRange.min + "," + pitchZoneRange.max + ")");

				//コースの決定
				if (IsPerCheck(LimitValue(strengthPitchingParams.unfairBallPer - (int)(strengthPitchingParams.unfairBallPer * (Mathf.Pow(BallCount.GetBallCount(), 4.0f) * 0.01f)), 10, 90)))
				{
					// Ball chance falls with balls^4. With unfairBallPer 20, two balls give 17,
					// while three balls leave 4, lifted to 10 by the clamp. A ball aims at 0.2085
					// plus up to 0.21 more, on a random side.
					pitchiRotVec.x = (HB_SIZE_HALF + BALL_RADIUS * 1.05f + BALL_RADIUS * 3.0f * RandomValue(strengthPitchingParams.unfairBallRange)) * RandomPlusMinus();
					Debug.Log(pitchingData.pitchType.ToString() + "をボールに投げる");
				}
				else
				{
					// A strike aims at 0.198 (half plate plus 0.9 radius) times the strikeRange
					// roll, on a random side; a roll of 0.5 gives ±0.099.
					pitchiRotVec.x = (HB_SIZE_HALF + BALL_RADIUS * 0.9f) * RandomValue(strengthPitchingParams.strikeRange) * RandomPlusMinus();
					Debug.Log(pitchingData.pitchType.ToString() + "でストライクに投げる");
				}

				Vector3 targetPos = pitchiRotVec + Ball.GetInitPos();
				AddGizmoPos(transform.position + transform.InverseTransformPoint(targetPos), ColorPalet.green, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);

				//変化量を加味して狙いを補正
				pitchingData.pitchRot = CalcManager.Rot(pitchiRotVec, CalcManager.AXIS.Y, true);
				// Predicted drift uses the batting side's formula but with 0.1 in place of 0.13.
				// The zone moves with the drift and the aim moves against it, so the drift carries
				// the ball back onto the chosen x.
				ballHolisontalMoveLength = pitchingData.curveSpeed * CURVE_WIDTH_MOVE_SPEED_CORR * Mathf.Max(Mathf.Pow(pitchingData.pitchRotAbs, 1.375f) * CURVE_WIDTH_MOVE_ROT_CORR, 1.0f) * (1.0f + Mathf.Abs(35.0f - pitchingData.pitchRotAbs) / 360.0f * pitchingData.pitchRotAbs * 0.1f);
				pitchZoneRange.min += ballHolisontalMoveLength;
				pitchZoneRange.max += ballHolisontalMoveLength;
				pitchiRotVec.x -= ballHolisontalMoveLength;

				targetPos = pitchiRotVec + Ball.GetInitPos();
				AddGizmoPos(transform.position + transform.InverseTransformPoint(targetPos), ColorPalet.cyan, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);

				// The aim is clamped into the shifted zone, so an extreme target or large drift
				// stops at the type's allowed range.
				pitchiRotVec.x = LimitValue(pitchiRotVec.x, pitchZoneRange.min, pitchZoneRange.max);

				targetPos = pitchiRotVec + Ball.GetInitPos();
				AddGizmoPos(transform.position + transform.InverseTransformPoint(targetPos), ColorPalet.purple, GIZMO_TYPE.WIRE_SPHERE, BALL_RADIUS);

				// The stored throw angle is the negated rotation of the final aim vector; this is
				// the value GetPitchingData exposes.
				pitchingData.pitchRot = -CalcManager.Rot(pitchiRotVec, CalcManager.AXIS.Y, true);
				pitchingActionType = PitchingActionType.PITCHING_DELAY;
				break;
			case PitchingActionType.PITCHING_DELAY:
				pitchingDelay -= Time.deltaTime;
				if (pitchingDelay <= 0.0f)
				{
					// The state goes back to STANDBY before reporting true, so the next call
					// between pitches plans a new pitch.
					pitchingActionType = PitchingActionType.STANDBY;
					return true;
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// 強さパラメータ構造体
	/// </summary>
	public struct StrengthPitchingParams
	{
		//投げるやつ
		public int curveBallPer;
		public int pitchSlowBallPer;
		public int pitchFastBallPer;
		public int moneyPitchPer;
		/// <summary>
		/// Speed ranges are rolled, then passed through the ball manager's correction before use.
		/// </summary>
		public RandomSeed<float> ballSpeedRange;
		public RandomSeed<float> slowBallSpeedRange;
		public RandomSeed<float> fastBallSpeedRange;

		/// <summary>
		/// Ball chance before the count reduction in CpuPitchAction. strikeRange and
		/// unfairBallRange scale the aim offsets there.
		/// </summary>
		public int unfairBallPer;
		public RandomSeed<float> strikeRange;
		public RandomSeed<float> unfairBallRange;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_curveBallPer"></param>
		/// <param name="_unfairBallPer"></param>
		/// <param name="_moneyPitchPer"></param>
		/// <param name="_pitchSlowBallPer"></param>
		/// <param name="_pitchFastBallPer"></param>
		/// <param name="_ballSpeedRange"></param>
		/// <param name="_slowBallSpeedRange"></param>
		/// <param name="_fastBallSpeedRange"></param>
		/// <param name="_strikeRange"></param>
		/// <param name="_unfairBallRange"></param>
		public StrengthPitchingParams(int _curveBallPer, int _unfairBallPer, int _moneyPitchPer, int _pitchSlowBallPer, int _pitchFastBallPer, RandomSeed<float> _ballSpeedRange, RandomSeed<float> _slowBallSpeedRange, RandomSeed<float> _fastBallSpeedRange,  RandomSeed<float> _strikeRange, RandomSeed<float> _unfairBallRange)
		{
			// Argument order differs from field order: each table row gives curve, ball, money,
			// slow and fast chances, then the normal, slow, fast, strike and ball ranges.
			curveBallPer = _curveBallPer;
			unfairBallPer = _unfairBallPer;
			moneyPitchPer = _moneyPitchPer;
			pitchSlowBallPer = _pitchSlowBallPer;
			pitchFastBallPer = _pitchFastBallPer;
			ballSpeedRange = _ballSpeedRange;
			slowBallSpeedRange = _slowBallSpeedRange;
			fastBallSpeedRange = _fastBallSpeedRange;

			strikeRange = _strikeRange;
			unfairBallRange = _unfairBallRange;
		}

		/// <summary>
		/// 内容のコピー
		/// </summary>
		/// <param name="_data">コピー元</param>
		public void Copy(StrengthPitchingParams _data)
		{
			// Copies every field by value, so the tactic edits in Init do not reach the table
			// rows.
			curveBallPer = _data.curveBallPer;
			unfairBallPer = _data.unfairBallPer;
			moneyPitchPer = _data.moneyPitchPer;
			pitchSlowBallPer = _data.pitchSlowBallPer;
			pitchFastBallPer = _data.pitchFastBallPer;

			ballSpeedRange = _data.ballSpeedRange;
			slowBallSpeedRange = _data.slowBallSpeedRange;
			fastBallSpeedRange = _data.fastBallSpeedRange;
			strikeRange = _data.strikeRange;
			unfairBallRange = _data.unfairBallRange;
		}
	}

	/// <summary>
	/// ピッチングの状態列挙型
	/// </summary>
	public enum PitchingActionType
	{
		/// <summary>
		/// STANDBY plans a pitch in one call; PITCHING_DELAY counts down and then releases it.
		/// </summary>
		STANDBY,
		PITCHING_DELAY,
	}

	/// <summary>
	/// 球種データ
	/// </summary>
	private struct PitchTypeData
	{
		/// <summary>
		/// A usable pitch type and its parameter from SchoolData; CpuPitchAction reads back only
		/// the type.
		/// </summary>
		public GameDataParams.PitchType type;
		public int param;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_type"></param>
		/// <param name="_param"></param>
		public PitchTypeData(GameDataParams.PitchType _type, int _param)
		{
			type = _type;
			param = _param;
		}
	}
	#endregion

	#endregion
}
