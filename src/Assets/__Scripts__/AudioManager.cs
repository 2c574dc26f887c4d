/*
 * Runs a persistent audio service that loads background music, two voice sets and sound effects
 * from Resources using name lists set in the Inspector. It plays each clip through one AudioSource
 * per enum entry, created on first use as a child object. Each enum value is used as an index into
 * both the clip array and the source array, so Inspector list order must follow enum order. Play
 * calls start coroutines that wait out a delay, check a PlayerPrefs-backed on/off flag, then start
 * the source. Fades are iTween value tweens whose callbacks read the shared select*No fields to
 * pick their target. Update drains a fixed table of timed play/stop entries, and Awake must run
 * first because it allocates every array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ひとつの処理毎に変える事をしたい場合、AudioManagerに組み込まれているMonoBehaviourから呼ぶ事
///　それ以外の処理はスタティックな関数で呼び出し
/// </summary>
public class AudioManager : SingletonCustom<AudioManager> {

    /// <summary>
    /// BGMType.
    /// 再生するBGMを管理
    /// </summary>
    public enum BGM_INDEX{
        /// <summary>
        /// Each value is an index into both mBgmResources and mBgmObjs, so MENU (1) plays the clip
        /// loaded from arrayBgmName[1]. Inserting a value shifts every later mapping.
        /// </summary>
        MAIN_GAME,
        MENU,
        BOSS,
        CHALLENGE,
        GACHA,
        ONLINE,
        TOURNAMENT,
        SCHOOL_CHIME,
        /// <summary>
        /// Sizes mBgmObjs, and also serves as the "every track" value for BgmStop, selectBgmNo and
        /// the fade callbacks, so it must remain the last value.
        /// </summary>
        MAX_NUM,
    };
    /// <summary>
    /// SeType.
    /// 再生するSEを管理
    /// </summary>
    public enum SE_INDEX{
        //  共通
        BUTTON_COMMON,  // ボタン
        CANCEL,         // ｷｬﾝｾﾙ音
        CHEER,          // 歓声
        DISCOURAGEMENT, // どよめき
        //ゲーム
    	SE_BALL_SHOT_NORMAL,	//　打撃
    	SE_BALL_SHOT_LIGHT,	    //　打撃
    	SE_BALL_SHOT_HEAVY,	    //　打撃
    	SE_BALL_SHOT_WOOD,	    //　打撃
    	SE_BALL_SHOT_METAL,	    //　打撃
    	SE_BALL_BOUND,	        //　跳ねる

        CHALLENGE_CLEAR,
        CHALLENGE_FAILED,

        SE_MAIN_GAME_RESULT,
        SE_MAIN_BOSS_ALERT,
        SE_TRANSITION,
        SE_TURN_OVER,

        ONLINE_WIN,
        ONLINE_LOSE,

        GACHA_CAPSULE,
        GACHA_RESULT,
        LOCK_RELEASE,
        SCORE_IN,
        POINT_GET,

        ONLINE_VS,
        ONLINE_EFFECT1,
        ONLINE_EFFECT2,
        ONLINE_TARGET1,
        ONLINE_TARGET2,
        ONLINE_ACCESSS,

        DECISION,
        SMASH,
        SHOT_BAD,

        SE_OBJ_CONTACT_PENCIL,
        SE_OBJ_CONTACT_ERASER,
        SE_OBJ_CONTACT_PLASTIC,
        SE_OBJ_CONTACT_LIGHT,
        SE_OBJ_CONTACT_NORMAL,
        SE_OBJ_CONTACT_HEAVY,
        SE_OBJ_CONTACT_GLASS,

        CHALLENGE_START,

        
        SWITCH,                 // ｽｲｯﾁON
        SHUTTER,                //ｼｬｯﾀｰ
        TRAIN,                  //  電車   
        
        MINIGAME_BALL_BOUND,    // 跳ねる
        
        GACHA_SHUFFLE,          // ガチャ演出 シャッフル
        CAPSULE_HIT,            // カプセルぶつかり音
        GACHA_GET_0,            // 新レアゲット
        GACHA_GET_1,            // レアゲット
        TOURNAMENT_OPEN,        // 開会式
        EXPLOSION,              // 爆発
        WIN,                    // 勝利
        LOSE,                   // 敗北
        TOURNAMENT_VICTORY,
        GET_SCORE,              
        SLIDE_IN,               // 滑り込みSE
        DRAW,                   // 延長SE
        POCKET_IN,

        FIREWORKS_SHOOT_UP,
        FIREWORKS_EXPLO,
        CRACKER,

        /// <summary>
        /// Sizes mSeObjs. SeStop treats it as "all effects", and an empty tagPlayList slot uses it
        /// as its index.
        /// </summary>
        MAX_NUM,
    };
    /// <summary>
    /// 再生するボイス(男)を管理
    /// </summary>
    public enum VOICE_BOY_INDEX{
        /// <summary>
        /// Entries map by position to arrayVoiceBoyName, and each path is loaded with the "Boy/"
        /// folder prefix.
        /// </summary>
        TITLE_CALL,
        PLAY_BALL,
        STRIKE,
        BALL,
        OUT,
        FOUL,
        FOUR_BALL,
        HIT,
        TWO_BASE,
        THREE_BASE,
        HOMERUN,
        BATTER_OUT,
        DOUBLE_PLAY,
        CHANGE,
        GAME_SET,
        ONE_MORE_TIME,
        GOOD_0,
        GOOD_1,
        GOOD_2,
        GOOD_3,
        BAD_0,
        BAD_1,
        BAD_2,
        NORMAL_0,
        /// <summary>
        /// Sizes mVoiceBoyObjs and stands for "all boy voices" in VoiceStop and the boy fade
        /// callbacks.
        /// </summary>
        MAX_NUM,
    };
    /// <summary>
    /// 再生するボイス(女)を管理
    /// </summary>
    public enum VOICE_GIRL_INDEX{
        /// <summary>
        /// Entries map by position to arrayVoiceGirlName, loaded under the "Girl/" prefix.
        /// </summary>
        TITLE_CALL,
        PLAY_BALL,
        STRIKE,
        BALL,
        OUT,
        FOUL,
        FOUR_BALL,
        HIT,
        TWO_BASE,
        THREE_BASE,
        HOMERUN,
        BATTER_OUT,
        DOUBLE_PLAY,
        CHANGE,
        GAME_SET,
        ROULETTE_HIT_0,
        ROULETTE_HIT_1,
        ROULETTE_HIT_2,
        ROULETTE_TWO_BASE_0,
        ROULETTE_TWO_BASE_1,
        ROULETTE_TWO_BASE_2,
        ROULETTE_OUT_0,
        ROULETTE_OUT_1,
        ROULETTE_OUT_2,
        ROULETTE_DOUNBLE_PLAY_0,
        ROULETTE_DOUNBLE_PLAY_1,
        ROULETTE_DOUNBLE_PLAY_2,
        TOURNAMENT_OPEN_0,
        TOURNAMENT_OPEN_1,
        TOURNAMENT_OPEN_2,
        TOURNAMENT_MATCH_0,
        TOURNAMENT_MATCH_1,
        TOURNAMENT_MATCH_2,
        TOURNAMENT_WIN_0,
        TOURNAMENT_WIN_1,
        TOURNAMENT_WIN_2,
        TOURNAMENT_LOSE_REGRET_0,
        TOURNAMENT_LOSE_REGRET_1,
        TOURNAMENT_LOSE_REGRET_2,
        TOURNAMENT_LOSE_REGRET_3,
        TOURNAMENT_LOSE_ENCOURAGE_0,
        TOURNAMENT_LOSE_ENCOURAGE_1,
        TOURNAMENT_LOSE_ENCOURAGE_2,
        TOURNAMENT_LOSE_ENCOURAGE_3,
        TOURNAMENT_VICTORY_0,
        TOURNAMENT_VICTORY_1,
        TOURNAMENT_VICTORY_2,
        /// <summary>
        /// Sizes mVoiceGirlObjs and stands for "all girl voices" in VoiceStop and the girl fade
        /// callbacks.
        /// </summary>
        MAX_NUM,
    };

    /// <summary>
    /// 自動演奏のリストタイプ
    /// </summary>
    public enum AUDIO_TYPE{
        /// <summary>
        /// Tells Update which play or stop method handles a timed entry. NONE marks a free slot.
        /// </summary>
        SE,
        BGM,
        VOICE_GIRL,
        VOICE_BOY,
        /// <summary>
        /// Update skips slots of this type, and a slot returns to NONE after it fires once.
        /// </summary>
        NONE,
        MAX,
    };

    /// <summary>
    /// Resources paths in BGM_INDEX order. A path that fails the synchronous load in Awake is
    /// retried asynchronously by _Load.
    /// </summary>
    [SerializeField]
    [Header("BGMファイル")]
    private List<string> arrayBgmName = new List<string>();
    /// <summary>
    /// Girl voice names in VOICE_GIRL_INDEX order. "Girl/" is prepended to each before loading.
    /// </summary>
    [SerializeField]
    [Header("VOICEファイル(女)")]
    private List<string> arrayVoiceGirlName = new List<string>();
    /// <summary>
    /// Boy voice names in VOICE_BOY_INDEX order, each loaded with "Boy/" prepended.
    /// </summary>
    [SerializeField]
    [Header("VOICEファイル(男)")]
    private List<string> arrayVoiceBoyName = new List<string>();
    /// <summary>
    /// Sound effect paths in SE_INDEX order, loaded without a prefix.
    /// </summary>
    [SerializeField]
    [Header("SEファイル")]
    private List<string> arraySeName = new List<string>();

    /// <summary>
    /// Clip arrays take their length from the Inspector list counts, whereas the source arrays
    /// below take theirs from the enum MAX_NUM values.
    /// </summary>
    private AudioClip[] mBgmResources;
    private AudioClip[] mVoiceGirlResources;
    private AudioClip[] mVoiceBoyResources;
    private AudioClip[] mSeResources;

    // オブジェクト
    private AudioSource[] mBgmObjs;
    /// <summary>
    /// A null slot means no source exists yet for that entry. The play coroutines create it once
    /// and reuse it afterwards, so pitch and loop settings carry over between plays.
    /// </summary>
    private AudioSource[] mVoiceGirlObjs;
    private AudioSource[] mVoiceBoyObjs;
    private AudioSource[] mSeObjs;

    // SEフラグ
    public const string PREF_BGM_FLG = "PREF_BGM_FLG";
    /// <summary>
    /// PlayerPrefs keys holding 1 (on) or 0 (off) for each category. Every setter and toggle writes
    /// these keys and calls Save right away.
    /// </summary>
    public const string PREF_VOICE_FLG = "PREF_VOICE_FLG";
    public const string PREF_SE_FLG = "PREF_SE_FLG";

    /// <summary>
    /// Read in Awake with a default of 1, so a first launch has all sound on. Only the play
    /// coroutines check these flags, after their delay, so switching a flag off does not silence
    /// sound already playing.
    /// </summary>
    private int mBgmFlg;
    private int mVoiceFlg;
    private int mSeFlg;

    // 最後に再生した番号と、フェード対象の番号
    private int lastBgmNo;
    /// <summary>
    /// Target of the fade callbacks. A value equal to the category's MAX_NUM makes SetBgmFade and
    /// CompleteFadeBgm act on every source. lastBgmNo is separate and drives BgmVolumeChange and
    /// RestartPlay, and both start at 0.
    /// </summary>
    private int selectBgmNo;
    private int lastVoiceGirlNo;
    private int selectVoiceGirlNo;
    private int lastVoiceBoyNo;
    private int selectVoiceBoyNo;

    /// <summary>
    /// The AUDI o_ LIS.
    /// 自動再生リストの最大数
    /// </summary>
    private int AUDIO_LIST_NUM = 100;

    /// <summary>
    /// One timed command. Update subtracts frame time from mWaitTime and, once it reaches zero or
    /// below, plays or stops the chosen index, then frees the slot.
    /// </summary>
    struct tagPlayList{
        public AUDIO_TYPE mType;
        public SE_INDEX mSeIndex;
        public BGM_INDEX mBgmIndex;
        public VOICE_GIRL_INDEX mVoiceGirlIndex;
        public VOICE_BOY_INDEX mVoiceBoyIndex;
        public bool mActive;
        public float mWaitTime;
        public bool mLoopFlg;
        public float mSetTime;
        public float mVolume;

        /// <summary>
        /// Builds an empty slot: type NONE, every index at its MAX_NUM, active, no wait, volume 0.
        /// </summary>
        public tagPlayList(AUDIO_TYPE _type)
        {
            mType=AUDIO_TYPE.NONE;
            mSeIndex=SE_INDEX.MAX_NUM;
            mBgmIndex=BGM_INDEX.MAX_NUM;
            mVoiceGirlIndex=VOICE_GIRL_INDEX.MAX_NUM;
            mVoiceBoyIndex=VOICE_BOY_INDEX.MAX_NUM;
            mActive=true;
            mWaitTime=0.0f;
            mLoopFlg=false;
            mSetTime=0;
            mVolume=0.0f;
        }
        /// <summary>
        /// Turns this slot into a sound effect entry. _active false makes Update call SeStop
        /// instead of SePlay when the wait expires.
        /// </summary>
        public void tagSePlayList(SE_INDEX _index,bool _active=true,float _waitTime=0.0f,bool _loop=false,float _setTime=0,float _volume=1.0f)
        {
            mType=AUDIO_TYPE.SE;
            mSeIndex=_index;
            mActive=_active;
            mWaitTime=_waitTime;
            mSetTime=_setTime;
            mVolume=_volume;
        }
        /// <summary>
        /// Turns this slot into a BGM entry that Update dispatches to BgmPlay or BgmStop.
        /// </summary>
        public void tagBgmPlayList(BGM_INDEX _index,bool _active=true,float _waitTime=0.0f,bool _loop=false,float _setTime=0,float _volume=1.0f)
        {
            mType=AUDIO_TYPE.BGM;
            mBgmIndex=_index;
            mActive=_active;
            mWaitTime=_waitTime;
            mSetTime=_setTime;
            mVolume=_volume;
        }
        /// <summary>
        /// Girl-voice entry, dispatched to the VOICE_GIRL_INDEX overloads of VoicePlay or
        /// VoiceStop.
        /// </summary>
        public void tagVoicePlayList(VOICE_GIRL_INDEX _index,bool _active=true,float _waitTime=0.0f,bool _loop=false,float _setTime=0,float _volume=1.0f)
        {
            mType=AUDIO_TYPE.VOICE_GIRL;
            mVoiceGirlIndex=_index;
            mActive=_active;
            mWaitTime=_waitTime;
            mSetTime=_setTime;
            mVolume=_volume;
        }
        /// <summary>
        /// Boy-voice entry, dispatched to the VOICE_BOY_INDEX overloads.
        /// </summary>
        public void tagVoicePlayList(VOICE_BOY_INDEX _index,bool _active=true,float _waitTime=0.0f,bool _loop=false,float _setTime=0,float _volume=1.0f)
        {
            mType=AUDIO_TYPE.VOICE_BOY;
            mVoiceBoyIndex=_index;
            mActive=_active;
            mWaitTime=_waitTime;
            mSetTime=_setTime;
            mVolume=_volume;
        }
    };

    /// <summary>
    /// Fixed table of AUDIO_LIST_NUM slots. Because the elements are structs, Update edits them
    /// through the array index so that the changes stick.
    /// </summary>
    private tagPlayList[] mTagPlayLists;

    /// <summary>
    /// ResourcesからAudioClipを読み込んでいるか
    /// </summary>
    public bool IsLoadResource
    {
        // Stays false until _Load has gone through all four clip arrays, including any slots it
        // had to retry.
        get;
        set;
    }

    /// <summary>
    /// MonoUpdated.
    /// </summary>
    public void Awake()
    {
        //インスタンス
        DontDestroyOnLoad(gameObject);

        // Missing keys default to 1, so every category starts enabled.
        mSeFlg=PlayerPrefs.GetInt(PREF_SE_FLG,1);
        mBgmFlg = PlayerPrefs.GetInt(PREF_BGM_FLG,1);
        mVoiceFlg=PlayerPrefs.GetInt(PREF_VOICE_FLG,1);
        IsLoadResource=false;

        // 自動再生リストの生成
        mTagPlayLists=new tagPlayList[AUDIO_LIST_NUM];
        // Prepares every slot as NONE so the first Update finds nothing to fire.
        for(int i=0;i<AUDIO_LIST_NUM;i++)
        {
            mTagPlayLists[i]=new tagPlayList(AUDIO_TYPE.NONE);
        }

        // One source slot per enum value. These arrays must exist before any play or stop call
        // indexes them.
        mBgmObjs = new AudioSource[(int)BGM_INDEX.MAX_NUM];
        mVoiceGirlObjs = new AudioSource[(int)VOICE_GIRL_INDEX.MAX_NUM];
        mVoiceBoyObjs = new AudioSource[(int)VOICE_BOY_INDEX.MAX_NUM];
        mSeObjs = new AudioSource[(int)SE_INDEX.MAX_NUM];

        // Synchronous pass. A path that cannot be found, or that holds something other than an
        // AudioClip, leaves null, which marks the slot for the asynchronous pass.
        mBgmResources = new AudioClip[arrayBgmName.Count];
        for (int i = 0; i < mBgmResources.Length;i++ )
        {
            mBgmResources[i] = Resources.Load(arrayBgmName[i]) as AudioClip;
        }

        mVoiceGirlResources = new AudioClip[arrayVoiceGirlName.Count];
        for (int i = 0; i < mVoiceGirlResources.Length; i++)
        {
            // The same "Girl/" prefix is used again in _Load's retry.
            mVoiceGirlResources[i] = Resources.Load("Girl/" + arrayVoiceGirlName[i]) as AudioClip;
        }

        mVoiceBoyResources = new AudioClip[arrayVoiceBoyName.Count];
        for (int i = 0; i < mVoiceBoyResources.Length; i++)
        {
            // The same "Boy/" prefix is used again in _Load's retry.
            mVoiceBoyResources[i] = Resources.Load("Boy/" + arrayVoiceBoyName[i]) as AudioClip;
        }

        mSeResources = new AudioClip[arraySeName.Count];
        for (int i = 0; i < mSeResources.Length; i++)
        {
            mSeResources[i] = Resources.Load(arraySeName[i]) as AudioClip;
        }

        // 追加ロード
        StartCoroutine(_Load());
    }

    /// <summary>
    /// Goes through the four arrays in order, BGM, girl, boy, SE, and requests one missing clip at
    /// a time, yielding each frame until that request finishes. A clip that still fails stays null,
    /// yet IsLoadResource still becomes true at the end.
    /// </summary>
    private IEnumerator _Load()
    {
        // BGM
        for (int i = 0; i < mBgmResources.Length; i++)
        {
            // Only slots left null by Awake are requested, so the retry pass costs nothing when
            // every synchronous load worked.
            if (mBgmResources[i] == null)
            {
                // 音声ロード
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>(this.arrayBgmName[i]);

                // Polls once per frame rather than yielding the request, which keeps requests
                // strictly one after another.
                while (!resReq.isDone)
                {
                    yield return null;
                }

                // The "as" cast leaves null when the loaded asset is not an AudioClip.
                mBgmResources[i] = resReq.asset as AudioClip;
            }
        }

        // Voice女
        for (int i = 0; i < mVoiceGirlResources.Length; i++)
        {
            if (mVoiceGirlResources[i] == null)
            {
                // 音声ロード
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>("Girl/"+this.arrayVoiceGirlName[i]);

                while (!resReq.isDone)
                {
                    yield return null;
                }

                mVoiceGirlResources[i] = resReq.asset as AudioClip;
            }
        }

        // Voici男
        for (int i = 0; i < mVoiceBoyResources.Length; i++)
        {
            if (mVoiceBoyResources[i] == null)
            {
                // 音声ロード
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>("Boy/" + this.arrayVoiceBoyName[i]);

                while (!resReq.isDone)
                {
                    yield return null;
                }

                mVoiceBoyResources[i] = resReq.asset as AudioClip;
            }
        }

        // SE
        for (int i = 0; i < mSeResources.Length; i++)
        {
            if (mSeResources[i] == null)
            {
                // 音声ロード
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>(this.arraySeName[i]);

                while (!resReq.isDone)
                {
                    yield return null;
                }

                mSeResources[i] = resReq.asset as AudioClip;
            }
        }

        // Reached only after all four loops finish. Callers can poll this before playing so that
        // sources are created with loaded clips.
        this.IsLoadResource=true;
    }

    /// <summary>
    /// MomoUpdated.
    /// </summary>
    public void Update()
    {
        // 自動再生リスト.
        // 経過時間による自動再生を行います.
        for(int i=0;i<AUDIO_LIST_NUM;i++)
        {
            // Free slots are skipped, so a full scan costs 100 quick checks per frame.
            if(mTagPlayLists[i].mType!=AUDIO_TYPE.NONE)
            {
                // Time.deltaTime is scaled time, so a time scale of 0 pauses countdowns. At 60
                // fps, a wait of 1.5 fires after about 90 frames.
                mTagPlayLists[i].mWaitTime-=Time.deltaTime;

                // The check is <= rather than <, so an entry with zero wait fires on the first
                // Update after it is set.
                if(mTagPlayLists[i].mWaitTime<=0.0f)
                {
                    switch(mTagPlayLists[i].mType)
                    {
                        case AUDIO_TYPE.SE:
                        if(mTagPlayLists[i].mActive)
                            {
                                // Routes to SePlay with the entry's loop, start time and volume.
                                // Pitch and delay keep their defaults.
                                SePlay(mTagPlayLists[i].mSeIndex,mTagPlayLists[i].mLoopFlg,mTagPlayLists[i].mSetTime,mTagPlayLists[i].mVolume);
                            }else{
                                SeStop(mTagPlayLists[i].mSeIndex);
                            }
                        break;
                        case AUDIO_TYPE.BGM:
                            if(mTagPlayLists[i].mActive)
                            {
                                BgmPlay(mTagPlayLists[i].mBgmIndex,mTagPlayLists[i].mLoopFlg,mTagPlayLists[i].mSetTime,mTagPlayLists[i].mVolume);
                            }else{
                                BgmStop(mTagPlayLists[i].mBgmIndex);
                            }
                        break;
                        case AUDIO_TYPE.VOICE_GIRL:
                            if(mTagPlayLists[i].mActive)
                            {
                                VoicePlay(mTagPlayLists[i].mVoiceGirlIndex, mTagPlayLists[i].mLoopFlg, mTagPlayLists[i].mSetTime, mTagPlayLists[i].mVolume);
                            }else{
                                VoiceStop(mTagPlayLists[i].mVoiceGirlIndex);
                            }
                        break;
                        case AUDIO_TYPE.VOICE_BOY:
                            if(mTagPlayLists[i].mActive)
                            {
                                VoicePlay(mTagPlayLists[i].mVoiceBoyIndex, mTagPlayLists[i].mLoopFlg, mTagPlayLists[i].mSetTime, mTagPlayLists[i].mVolume);
                            }else{
                                VoiceStop(mTagPlayLists[i].mVoiceBoyIndex);
                            }
                        break;

                    }
                    // Clears the slot after one dispatch, whichever branch ran, so each entry
                    // fires exactly once.
                    mTagPlayLists[i].mWaitTime=0.0f;
                    mTagPlayLists[i].mType=AUDIO_TYPE.NONE;
                }
            }
        }

    }
    #region BGM操作
    /// <summary>
    /// BGMを再生する
    /// </summary>
    /// <param name="_bgmtype">BGM種類.</param>
    /// <param name="_loop">再生後ループさせるか(デフォルトではループなし).</param>
    /// <param name="_setTime">曲の再生するタイミングを指定.</param>
    /// <param name="_volume">ボリュームを変更(0.0ｆ以下は音が割れる為未使用).</param>
    /// <param name="_pitch">ピッチ.</param>
    /// <param name="_delay">再生までの待ち時間.</param>
    public void BgmPlay(BGM_INDEX _bgmIndex,bool _loop=false,float _setTime=0,float _volume=1.0f,float _pitch=1.0f,float _delay=0.0f) {
        // Returns at once. Waiting, flag check and start-up all happen later inside _BgmPlay.
        StartCoroutine(_BgmPlay(_bgmIndex, _loop, _setTime, _volume, _pitch, _delay));
    }
    /// <summary>
    /// 最後に再生したBGMのボリュームを変更する
    /// </summary>
    /// <param name="_volume"></param>
    public void BgmVolumeChange(float _volume = 1.0f)
    {
        // lastBgmNo starts at 0, so before any BGM plays this points at MAIN_GAME's slot. The null
        // check skips slots that have no source yet.
        if (mBgmObjs[lastBgmNo] != null)
        {
            mBgmObjs[lastBgmNo].volume = _volume;
        }
    }
    /// <summary>
    /// Runs in this order: optional delay, wait until no BGM source is playing, check the BGM flag,
    /// create the source if needed, then start it at volume 0 and fade it in.
    /// </summary>
    private IEnumerator _BgmPlay(BGM_INDEX _bgmIndex, bool _loop = false, float _setTime = 0, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f)
    {
        yield return new WaitForSeconds(_delay);

        // 再生中のBGMが止まるまで待つ
        bool isPlayCheck = false;
        // Re-scans every BGM source each frame until none is playing. Combined with BgmStop's
        // fade, a new track starts only after the old one has faded out and CompleteFadeBgm has
        // stopped it. A looping track that is never stopped keeps this coroutine waiting.
        while (!isPlayCheck)
        {
            isPlayCheck = true;
            for (int i = 0; i < mBgmObjs.Length; i++)
            {
                // Unity's bool conversion of an object is false for both null and destroyed
                // sources.
                if (mBgmObjs[i] && mBgmObjs[i].isPlaying)
                {
                    isPlayCheck = false;
                    break;
                }
            }
            if (!isPlayCheck)
            {
                yield return null;
            }
        }

        // Checked after the waits, so a flag switched off during the delay still prevents
        // playback.
        if (mBgmFlg == 0)
        {
            yield break;
        }

        // The new GameObject is named after the enum value and parented to the manager, so it
        // survives scene loads along with it.
        if (!mBgmObjs[(int)_bgmIndex])
        {
            mBgmObjs[(int)_bgmIndex] = new GameObject(_bgmIndex.ToString()).AddComponent<AudioSource>();
            mBgmObjs[(int)_bgmIndex].transform.parent = this.transform;
            // The clip is bound only here, when the source is first created.
            mBgmObjs[(int)_bgmIndex].clip = mBgmResources[(int)_bgmIndex];
        }

        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            // Cancels any fade already running on this source so its callbacks stop writing volume
            // before the new fade-in begins.
            iTween.Stop(mBgmObjs[(int)_bgmIndex].gameObject);
            // Tweens 0 to _volume over 0.25 s, ignoring time scale. Each step goes to SetBgmFade,
            // which reads selectBgmNo. That field is set a few lines below in the same frame, so
            // it already holds this track when the first step arrives.
            iTween.ValueTo(mBgmObjs[(int)_bgmIndex].gameObject, iTween.Hash(
                "from", 0.0f,
                "to", _volume,
                "time", 0.25f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "SetBgmFade",
                iTween.PARAM_LIST.TARGET_UPDATE_METHOD, this.gameObject,
                iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
			// Seeks to _setTime seconds before playing.
			mBgmObjs[(int)_bgmIndex].time=_setTime;
			// Starts silent so the tween alone brings the volume up.
			mBgmObjs[(int)_bgmIndex].volume=0.0f;
            mBgmObjs[(int)_bgmIndex].Play();
            mBgmObjs[(int)_bgmIndex].loop=_loop;
            // Records this track for BgmVolumeChange, RestartPlay and the fade callbacks.
            lastBgmNo = (int)_bgmIndex;
            selectBgmNo = (int)_bgmIndex;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// 最後に再生したBGMをループで再生し直す
    /// </summary>
    public void RestartPlay()
    {
        // Replays the last track with looping on. It goes through the normal coroutine, so it
        // still waits for any other playing BGM to stop.
        BgmPlay((BGM_INDEX)lastBgmNo, true);
    }
    /// <summary>
    /// BGMを停止する.
    /// </summary>
    /// <param name="_bgmtype">BGM種類　デフォルトの場合は全てのBGMが対象.</param>
    /// <param name="_fade">フェードアウトして停止するか.</param>
    public void BgmStop(BGM_INDEX _bgmIndex = BGM_INDEX.MAX_NUM, bool _fade = true) {
        // The default MAX_NUM acts on every BGM source.
        if (_bgmIndex == BGM_INDEX.MAX_NUM)
        {
            // Stops every created source immediately, with no fade.
            if (!_fade)
            {
                for (int i = 0; i < mBgmObjs.Length;i++ )
                {
                    if (mBgmObjs[i])
                    {
                        mBgmObjs[i].Stop();
                    }
                }
            }
            else
            {
                // Setting MAX_NUM puts SetBgmFade and CompleteFadeBgm into their all-sources
                // branch.
                selectBgmNo = (int)_bgmIndex;
                for (int i = 0; i < mBgmObjs.Length; i++)
                {
                    if (mBgmObjs[i] && mBgmObjs[i].isPlaying)
                    {
                        iTween.Stop(mBgmObjs[i].gameObject);
                        // Starts at 1.0 whatever the current volume is. The all-sources branch of
                        // SetBgmFade only lowers volumes, so a track at 0.6 stays at 0.6 until the
                        // tween passes below it, reaching 0.5 at 0.25 s.
                        iTween.ValueTo(mBgmObjs[i].gameObject, iTween.Hash(
                            "from", 1.0f,
                            "to", 0.0f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", "SetBgmFade",
                            "oncomplete", "CompleteFadeBgm",
                            iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject,
                            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
                            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
                    }
                }
            }
            // The all-tracks case ends here, so MAX_NUM never reaches the indexed branch.
            return;
        }
        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            if (mBgmObjs[(int)_bgmIndex])
            {
                if (!_fade)
                {
                    mBgmObjs[(int)_bgmIndex].Stop();
                }
                else
                {
                    // Fades one track from its current volume to 0 over 0.5 s, after which
                    // CompleteFadeBgm stops it.
                    selectBgmNo = (int)_bgmIndex;
                    if (mBgmObjs[selectBgmNo] && mBgmObjs[selectBgmNo].isPlaying)
                    {
                        iTween.Stop(mBgmObjs[selectBgmNo].gameObject);
                        iTween.ValueTo(mBgmObjs[selectBgmNo].gameObject, iTween.Hash(
                            "from", mBgmObjs[selectBgmNo].volume,
                            "to", 0.0f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", "SetBgmFade",
                            "oncomplete", "CompleteFadeBgm",
                            iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject,
                            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
                            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
                    }
                }
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// BGMフェード中のボリューム更新
    /// </summary>
    /// <param name="_value"></param>
    private void SetBgmFade(float _value)
    {
        // Every BGM tween sends its values here, and selectBgmNo decides which source receives
        // them. Whichever call set selectBgmNo most recently controls the target of all running
        // BGM tweens.
        if (selectBgmNo == (int)BGM_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mBgmObjs.Length; i++)
            {
                if (mBgmObjs[i] && _value < mBgmObjs[i].volume)
                {
                    mBgmObjs[i].volume = _value;
                }
            }
        }
        else
        {
            mBgmObjs[selectBgmNo].volume = _value;
        }
    }
    /// <summary>
    /// BGMフェード完了時の停止
    /// </summary>
    private void CompleteFadeBgm()
    {
        // Runs when a fade-out tween finishes. It stops the single selected source, or every
        // created source in MAX_NUM mode.
        if (selectBgmNo == (int)BGM_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mBgmObjs.Length; i++)
            {
                if (mBgmObjs[i])
                {
                    mBgmObjs[i].Stop();
                }
            }
        }
        else
        {
            mBgmObjs[selectBgmNo].Stop();
        }
    }
    /// <summary>
    /// 再生中か
    /// </summary>
    /// <param name="_bgmIndex"></param>
    /// <returns></returns>
    public bool IsBgmPlaying(BGM_INDEX _bgmIndex)
    {
        // Returns false both for a track that has never been played and for an index outside the
        // enum range.
        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            if (!mBgmObjs[(int)_bgmIndex])
            {
                return false;
            }
            return mBgmObjs[(int)_bgmIndex].isPlaying;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }
    /// <summary>
    /// 外部からBGMフラグをセットします
    /// </summary>
    /// <param name="_flg"></param>
    public void SetBgmFlg(bool _flg)
    {
        // Persists at once. Music that is already playing keeps playing, because the flag is
        // checked only when a new play starts.
        this.mBgmFlg = _flg ? 1 : 0;
        PlayerPrefs.SetInt(PREF_BGM_FLG, this.mBgmFlg);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// BGMが有効かどうか。
    /// </summary>
    /// <returns></returns>
    public bool IsBgmFlg()
    {
        // Only the value 1 counts as enabled.
        return this.mBgmFlg == 1 ? true : false;
    }
    /// <summary>
    /// BGMフラグを反転する(※切り替えボタンが押されたときに使用。)
    /// </summary>
    public void ReverseBgmFlg()
    {
        // Flips 0 and 1 and saves. Like the setter, this does not stop current playback.
        mBgmFlg = this.mBgmFlg==0? 1 : 0;
        PlayerPrefs.SetInt(PREF_BGM_FLG, this.mBgmFlg);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// BGMのピッチを変更する
    /// </summary>
    /// <param name="_bgmIndex"></param>
    /// <param name="_pitch"></param>
    public void ChangeBgmPitch(BGM_INDEX _bgmIndex, float _pitch)
    {
        // Affects only an existing source. Because sources are reused, the pitch remains for later
        // plays of this track.
        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            if (mBgmObjs[(int)_bgmIndex])
            {
                mBgmObjs[(int)_bgmIndex].pitch = _pitch;
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    #endregion
    #region VOICE操作

    /// <summary>
    /// Girl-voice entry point. It starts the coroutine and returns immediately.
    /// </summary>
    public void VoicePlay(VOICE_GIRL_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool _fade = false)
    {
        StartCoroutine(_VoicePlay(_voiceIndex, _loop, _setTime, _volume, _pitch, _delay, _fade));
    }

    /// <summary>
    /// Boy-voice entry point. Its coroutine waits while any boy voice is playing.
    /// </summary>
    public void VoicePlay(VOICE_BOY_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool _fade = false)
    {
        StartCoroutine(_VoicePlay(_voiceIndex, _loop, _setTime, _volume, _pitch, _delay, _fade));
    }
    /// <summary>
    /// 最後に再生したボイスのボリュームを変更する
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_volume"></param>
    public void VoiceVolumeChange(AUDIO_TYPE _type, float _volume = 1.0f)
    {
        // Uses lastVoiceGirlNo or lastVoiceBoyNo according to _type. Any other type does nothing.
        if (_type == AUDIO_TYPE.VOICE_GIRL)
        {
            if (mVoiceGirlObjs[lastVoiceGirlNo] != null)
            {
                mVoiceGirlObjs[lastVoiceGirlNo].volume = _volume;
            }
        }
        else if (_type == AUDIO_TYPE.VOICE_BOY && mVoiceBoyObjs[lastVoiceBoyNo] != null)
        {
            mVoiceBoyObjs[lastVoiceBoyNo].volume = _volume;
        }
    }

    /// <summary>
    /// Unlike the boy version, this starts right after the delay without waiting for other girl
    /// voices, so several girl voices can overlap.
    /// </summary>
    private IEnumerator _VoicePlay(VOICE_GIRL_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool _fade = false)
    {
        yield return new WaitForSeconds(_delay);

        if (mVoiceFlg == 0)
        {
            yield break;
        }

        // Creates the source lazily under the manager and binds the girl clip at the same index.
        if (!mVoiceGirlObjs[(int)_voiceIndex])
        {
            mVoiceGirlObjs[(int)_voiceIndex] = new GameObject(_voiceIndex.ToString()).AddComponent<AudioSource>();

            mVoiceGirlObjs[(int)_voiceIndex].transform.parent = this.transform;
            mVoiceGirlObjs[(int)_voiceIndex].clip = mVoiceGirlResources[(int)_voiceIndex];
        }

        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            iTween.Stop(mVoiceGirlObjs[(int)_voiceIndex].gameObject);
            // When fading, the voice starts at 0 and rises to _volume over 0.25 s through
            // SetVoiceGirlFade. Otherwise it plays at _volume straight away.
            if (_fade)
            {
                mVoiceGirlObjs[(int)_voiceIndex].volume = 0.0f;
                iTween.ValueTo(mVoiceGirlObjs[(int)_voiceIndex].gameObject, iTween.Hash(
                    "from", 0.0f,
                    "to", _volume,
                    "time", 0.25f,
                    "easetype", iTween.EaseType.linear,
                    "onupdate", "SetVoiceGirlFade",
                    iTween.PARAM_LIST.TARGET_UPDATE_METHOD, this.gameObject,
                    iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
            }
            else
            {
                mVoiceGirlObjs[(int)_voiceIndex].volume = _volume;
            }
            // Seeks to _setTime seconds before playing, as _BgmPlay does.
            mVoiceGirlObjs[(int)_voiceIndex].time = _setTime;
            mVoiceGirlObjs[(int)_voiceIndex].Play();
            mVoiceGirlObjs[(int)_voiceIndex].loop = _loop;
            // Records this voice for VoiceVolumeChange, RestartPlayVoice and the girl fade
            // callbacks.
            lastVoiceGirlNo = (int)_voiceIndex;
            selectVoiceGirlNo = (int)_voiceIndex;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    /// <summary>
    /// Delays, then waits until no boy voice source is playing, so boy lines queue behind one
    /// another instead of overlapping.
    /// </summary>
    private IEnumerator _VoicePlay(VOICE_BOY_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1.0f, float _pitch = 1.0f, float _delay = 0.0f, bool _fade = false)
    {
        yield return new WaitForSeconds(_delay);

        // 再生中のボイスが止まるまで待つ
        bool isPlayCheck = false;
        while (!isPlayCheck)
        {
            isPlayCheck = true;
            for (int i = 0; i < mVoiceBoyObjs.Length; i++)
            {
                if (mVoiceBoyObjs[i] && mVoiceBoyObjs[i].isPlaying)
                {
                    isPlayCheck = false;
                    break;
                }
            }
            if (!isPlayCheck)
            {
                yield return null;
            }
        }

        if (mVoiceFlg == 0)
        {
            yield break;
        }

        // Creates the source lazily and binds the boy clip at the same index.
        if (!mVoiceBoyObjs[(int)_voiceIndex])
        {
            mVoiceBoyObjs[(int)_voiceIndex] = new GameObject(_voiceIndex.ToString()).AddComponent<AudioSource>();
            mVoiceBoyObjs[(int)_voiceIndex].transform.parent = this.transform;
            mVoiceBoyObjs[(int)_voiceIndex].clip = mVoiceBoyResources[(int)_voiceIndex];
        }

        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            iTween.Stop(mVoiceBoyObjs[(int)_voiceIndex].gameObject);
            // Fades in over 0.25 s through SetVoiceBoyFade, or sets _volume directly.
            if (_fade)
            {
                mVoiceBoyObjs[(int)_voiceIndex].volume = 0.0f;
                iTween.ValueTo(mVoiceBoyObjs[(int)_voiceIndex].gameObject, iTween.Hash(
                    "from", 0.0f,
                    "to", _volume,
                    "time", 0.25f,
                    "easetype", iTween.EaseType.linear,
                    "onupdate", "SetVoiceBoyFade",
                    iTween.PARAM_LIST.TARGET_UPDATE_METHOD, this.gameObject,
                    iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
            }
            else
            {
                mVoiceBoyObjs[(int)_voiceIndex].volume = _volume;
            }
            mVoiceBoyObjs[(int)_voiceIndex].time = _setTime;
            mVoiceBoyObjs[(int)_voiceIndex].Play();
            mVoiceBoyObjs[(int)_voiceIndex].loop = _loop;
            // Records this voice for VoiceVolumeChange, RestartPlayVoice and the boy fade
            // callbacks.
            lastVoiceBoyNo = (int)_voiceIndex;
            selectVoiceBoyNo = (int)_voiceIndex;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// 最後に再生したボイスをループで再生し直す
    /// </summary>
    /// <param name="_type"></param>
    public void RestartPlayVoice(AUDIO_TYPE _type)
    {
        // Replays the last voice of the given set with looping on. Other types do nothing.
        if (_type == AUDIO_TYPE.VOICE_GIRL)
        {
            VoicePlay((VOICE_GIRL_INDEX)lastVoiceGirlNo, true);
        }
        else if (_type == AUDIO_TYPE.VOICE_BOY)
        {
            VoicePlay((VOICE_BOY_INDEX)lastVoiceBoyNo, true);
        }
    }
    /// <summary>
    /// Defaults to an immediate stop, unlike BgmStop, which fades by default. MAX_NUM targets every
    /// girl voice.
    /// </summary>
    public void VoiceStop(VOICE_GIRL_INDEX _voiceIndex = VOICE_GIRL_INDEX.MAX_NUM, bool _fade = false)
    {
        if (_voiceIndex == VOICE_GIRL_INDEX.MAX_NUM)
        {
            if (!_fade)
            {
                for (int i = 0; i < mVoiceGirlObjs.Length; i++)
                {
                    if (mVoiceGirlObjs[i])
                    {
                        mVoiceGirlObjs[i].Stop();
                    }
                }
            }
            else
            {
                // Switches the girl fade callbacks to all-sources mode, where volumes can only go
                // down.
                selectVoiceGirlNo = (int)_voiceIndex;
                for (int i = 0; i < mVoiceGirlObjs.Length; i++)
                {
                    if (mVoiceGirlObjs[i] && mVoiceGirlObjs[i].isPlaying)
                    {
                        iTween.Stop(mVoiceGirlObjs[i].gameObject);
                        iTween.ValueTo(mVoiceGirlObjs[i].gameObject, iTween.Hash(
                            "from", 1.0f,
                            "to", 0.0f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", "SetVoiceGirlFade",
                            "oncomplete", "CompleteFadeVoiceGirl",
                            iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject,
                            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
                            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
                    }
                }
            }
            return;
        }
        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            if (mVoiceGirlObjs[(int)_voiceIndex])
            {
                if (!_fade)
                {
                    mVoiceGirlObjs[(int)_voiceIndex].Stop();
                }
                else
                {
                    // Single-voice fade from the current volume. The girl version does not check
                    // isPlaying before starting the tween.
                    selectVoiceGirlNo = (int)_voiceIndex;
                    if (mVoiceGirlObjs[selectVoiceGirlNo])
                    {
                        iTween.Stop(mVoiceGirlObjs[selectVoiceGirlNo].gameObject);
                        iTween.ValueTo(mVoiceGirlObjs[selectVoiceGirlNo].gameObject, iTween.Hash(
                            "from", mVoiceGirlObjs[selectVoiceGirlNo].volume,
                            "to", 0.0f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", "SetVoiceGirlFade",
                            "oncomplete", "CompleteFadeVoiceGirl",
                            iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject,
                            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
                            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
                    }
                }
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    /// <summary>
    /// Mirrors the girl VoiceStop using the boy arrays and callbacks, defaulting to an immediate
    /// stop.
    /// </summary>
    public void VoiceStop(VOICE_BOY_INDEX _voiceIndex = VOICE_BOY_INDEX.MAX_NUM, bool _fade = false)
    {
        if (_voiceIndex == VOICE_BOY_INDEX.MAX_NUM)
        {
            if (!_fade)
            {
                for (int i = 0; i < mVoiceBoyObjs.Length; i++)
                {
                    if (mVoiceBoyObjs[i])
                    {
                        mVoiceBoyObjs[i].Stop();
                    }
                }
            }
            else
            {
                // Switches the boy fade callbacks to all-sources mode.
                selectVoiceBoyNo = (int)_voiceIndex;
                for (int i = 0; i < mVoiceBoyObjs.Length; i++)
                {
                    if (mVoiceBoyObjs[i] && mVoiceBoyObjs[i].isPlaying)
                    {
                        iTween.Stop(mVoiceBoyObjs[i].gameObject);
                        iTween.ValueTo(mVoiceBoyObjs[i].gameObject, iTween.Hash(
                            "from", 1.0f,
                            "to", 0.0f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", "SetVoiceBoyFade",
                            "oncomplete", "CompleteFadeVoiceBoy",
                            iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject,
                            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
                            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
                    }
                }
            }
            return;
        }
        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            if (mVoiceBoyObjs[(int)_voiceIndex])
            {
                if (!_fade)
                {
                    mVoiceBoyObjs[(int)_voiceIndex].Stop();
                }
                else
                {
                    // Fades only a boy voice that is currently playing, starting from its present
                    // volume.
                    selectVoiceBoyNo = (int)_voiceIndex;
                    if (mVoiceBoyObjs[selectVoiceBoyNo] && mVoiceBoyObjs[selectVoiceBoyNo].isPlaying)
                    {
                        iTween.Stop(mVoiceBoyObjs[selectVoiceBoyNo].gameObject);
                        iTween.ValueTo(mVoiceBoyObjs[selectVoiceBoyNo].gameObject, iTween.Hash(
                            "from", mVoiceBoyObjs[selectVoiceBoyNo].volume,
                            "to", 0.0f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", "SetVoiceBoyFade",
                            "oncomplete", "CompleteFadeVoiceBoy",
                            iTween.PARAM_LIST.TARGET_UPDATE_METHOD, gameObject,
                            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
                            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
                    }
                }
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// ボイス(女)フェード中のボリューム更新
    /// </summary>
    /// <param name="_value"></param>
    private void SetVoiceGirlFade(float _value)
    {
        // Shared by all girl voice tweens. The last value stored in selectVoiceGirlNo picks the
        // single target, or every source when it equals MAX_NUM.
        if (selectVoiceGirlNo == (int)VOICE_GIRL_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceGirlObjs.Length; i++)
            {
                if (mVoiceGirlObjs[i] && _value < mVoiceGirlObjs[i].volume)
                {
                    mVoiceGirlObjs[i].volume = _value;
                }
            }
        }
        else
        {
            mVoiceGirlObjs[selectVoiceGirlNo].volume = _value;
        }
    }
    /// <summary>
    /// ボイス(男)フェード中のボリューム更新
    /// </summary>
    /// <param name="_value"></param>
    private void SetVoiceBoyFade(float _value)
    {
        // Same routing for boy voices, controlled by selectVoiceBoyNo.
        if (selectVoiceBoyNo == (int)VOICE_BOY_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceBoyObjs.Length; i++)
            {
                if (mVoiceBoyObjs[i] && _value < mVoiceBoyObjs[i].volume)
                {
                    mVoiceBoyObjs[i].volume = _value;
                }
            }
        }
        else
        {
            mVoiceBoyObjs[selectVoiceBoyNo].volume = _value;
        }
    }
    /// <summary>
    /// ボイス(女)フェード完了時の停止
    /// </summary>
    private void CompleteFadeVoiceGirl()
    {
        // Runs when a girl fade-out finishes and stops the selected source, or all of them.
        if (selectVoiceGirlNo == (int)VOICE_GIRL_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceGirlObjs.Length; i++)
            {
                if (mVoiceGirlObjs[i])
                {
                    mVoiceGirlObjs[i].Stop();
                }
            }
        }
        else
        {
            mVoiceGirlObjs[selectVoiceGirlNo].Stop();
        }
    }
    /// <summary>
    /// ボイス(男)フェード完了時の停止
    /// </summary>
    private void CompleteFadeVoiceBoy()
    {
        // Runs when a boy fade-out finishes and stops the selected source, or all of them.
        if (selectVoiceBoyNo == (int)VOICE_BOY_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceBoyObjs.Length; i++)
            {
                if (mVoiceBoyObjs[i])
                {
                    mVoiceBoyObjs[i].Stop();
                }
            }
        }
        else
        {
            mVoiceBoyObjs[selectVoiceBoyNo].Stop();
        }
    }
    /// <summary>
    /// 再生中かどうか
    /// </summary>
    /// <param name="_voiceIndex"></param>
    /// <returns></returns>
    public bool IsVoicePlaying(VOICE_GIRL_INDEX _voiceIndex)
    {
        // Returns false for a voice whose source has not been created yet.
        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            if (!mVoiceGirlObjs[(int)_voiceIndex])
            {
                return false;
            }
            return mVoiceGirlObjs[(int)_voiceIndex].isPlaying;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }
    /// <summary>
    /// 再生中かどうか
    /// </summary>
    /// <param name="_voiceIndex"></param>
    /// <returns></returns>
    public bool IsVoicePlaying(VOICE_BOY_INDEX _voiceIndex)
    {
        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            if (!mVoiceBoyObjs[(int)_voiceIndex])
            {
                return false;
            }
            return mVoiceBoyObjs[(int)_voiceIndex].isPlaying;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }
    /// <summary>
    /// 外部からボイスフラグをセットします
    /// </summary>
    /// <param name="_flg"></param>
    public void SetVoiceFlg(bool _flg)
    {
        // One flag covers both girl and boy voices. It is persisted immediately and checked when
        // the next voice plays.
        this.mVoiceFlg = _flg ? 1 : 0;
        PlayerPrefs.SetInt(PREF_VOICE_FLG, this.mVoiceFlg);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// ボイスが有効かどうか。
    /// </summary>
    /// <returns></returns>
    public bool IsVoiceFlg()
    {
        return this.mVoiceFlg == 1 ? true : false;
    }
    /// <summary>
    /// ボイスフラグを反転する(※切り替えボタンが押されたときに使用。)
    /// </summary>
    public void ReverseVoiceFlg()
    {
        // Flips the shared voice flag and saves it.
        mVoiceFlg = this.mVoiceFlg == 0 ? 1 : 0;
        PlayerPrefs.SetInt(PREF_VOICE_FLG, this.mVoiceFlg);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// ボイス(女)のピッチを変更する
    /// </summary>
    /// <param name="_voiceIndex"></param>
    /// <param name="_pitch"></param>
    public void ChangeVoicePitch(VOICE_GIRL_INDEX _voiceIndex, float _pitch)
    {
        // Applies only once the voice's source exists. The pitch persists across replays of that
        // source.
        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            if (mVoiceGirlObjs[(int)_voiceIndex])
            {
                mVoiceGirlObjs[(int)_voiceIndex].pitch = _pitch;
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// ボイス(男)のピッチを変更する
    /// </summary>
    /// <param name="_voiceIndex"></param>
    /// <param name="_pitch"></param>
    public void ChangeVoicePitch(VOICE_BOY_INDEX _voiceIndex, float _pitch)
    {
        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            if (mVoiceBoyObjs[(int)_voiceIndex])
            {
                mVoiceBoyObjs[(int)_voiceIndex].pitch = _pitch;
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    #endregion
    #region SE操作
    /// <summary>
	/// SEを再生する
	/// </summary>
	/// <param name="_seIndex">SE種類</param>
	/// <param name="_loop">再生後ループさせるか(デフォルトではループなし)</param>
	/// <param name="_setTime">再生するタイミングを指定</param>
	/// <param name="_volume">ボリュームを変更(0.0ｆ以下は音が割れる為未使用)</param>
	/// <param name="_pitch">ピッチ</param>
	/// <param name="_delay">再生までの待ち時間</param>
	public void SePlay(
		SE_INDEX _seIndex
		, bool _loop = false
		, float _setTime = 0
		, float _volume = 1.0f
		, float _pitch = 1.0f
		, float _delay = 0.0f
		) {
        // Fire-and-forget. SePlay has no wait-for-silence step, so several effects can overlap.
        StartCoroutine(_SePlay(_seIndex, _loop, _setTime, _volume, _pitch, _delay));
	}
	/// <summary>
	/// Public, so a caller can also run it in its own coroutine. Order of steps: delay, SE flag
	/// check, lazy source creation, then configure and fire.
	/// </summary>
	public IEnumerator _SePlay(
		SE_INDEX _seIndex
		, bool _loop = false
		, float _setTime = 0
		, float _volume = 1.0f
		, float _pitch = 1.0f
		, float _delay = 0.0f
		) {
        yield return new WaitForSeconds(_delay);

        // Checked after the delay, so a flag switched off mid-delay cancels the effect.
        if (mSeFlg == 0)
        {
            yield break;
        }
        // Each effect has its own source, bound once to the clip at the same index in
        // mSeResources.
        if (!mSeObjs[(int)_seIndex]) 
		{
			mSeObjs[(int)_seIndex] = new GameObject(_seIndex.ToString()).AddComponent<AudioSource>();
			mSeObjs[(int)_seIndex].transform.parent = this.transform;
			mSeObjs[(int)_seIndex].clip = mSeResources[(int)_seIndex];
		}
		
		if (_seIndex < SE_INDEX.MAX_NUM)
		{
			// Start time, volume and pitch are written to the shared source before firing, so they
			// also affect any later use of it.
			mSeObjs[(int)_seIndex].time=_setTime;
			mSeObjs[(int)_seIndex].volume=_volume;
			mSeObjs[(int)_seIndex].pitch=_pitch;
            // PlayOneShot layers the clip onto the source, so calling it again quickly overlaps
            // copies instead of restarting. The source's volume scales each shot.
            mSeObjs[(int)_seIndex].PlayOneShot(mSeObjs[(int)_seIndex].clip);
			mSeObjs[(int)_seIndex].loop=_loop;
			
		}
		else 
		{
			Debug.Log("Over Index");
		}
	}
    /// <summary>
	/// SEを停止する
	/// </summary>
	/// <param name="_seIndex">SE種類デフォルトの場合は全てのSEが対象)　</param>
	public void SeStop(SE_INDEX _seIndex = SE_INDEX.MAX_NUM) 
	{
		// MAX_NUM, the default, stops every created effect source.
		if(_seIndex==SE_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mSeObjs.Length;i++ )
            {
                if (mSeObjs[i])
                {
                    mSeObjs[i].Stop();
                }
            }
            return;
		}
        if (_seIndex < SE_INDEX.MAX_NUM)
        {
            if (mSeObjs[(int)_seIndex])
            {
                // Stopping the source also cuts off the one-shots layered on it.
                mSeObjs[(int)_seIndex].Stop();
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
	}
    /// <summary>
    /// SEが再生中かどうか
    /// </summary>
    /// <param name="_seIndex"></param>
    /// <returns></returns>
    public bool IsSePlaying(SE_INDEX _seIndex)
    {
        // Returns false for an effect that has never played.
        if (_seIndex < SE_INDEX.MAX_NUM)
        {
            if (!mSeObjs[(int)_seIndex])
            {
                return false;
            }
            return mSeObjs[(int)_seIndex].isPlaying;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }
    /// <summary>
    /// SE反転Effekt
    /// </summary>
    public void ReverseSeFlg()
    {
        // Flips 0 and 1 and saves. Effects already sounding keep playing.
        mSeFlg= this.mSeFlg == 0 ? 1 : 0;
        PlayerPrefs.SetInt(PREF_SE_FLG, this.mSeFlg);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// SEのピッチを変更する
    /// </summary>
    /// <param name="_seIndex"></param>
    /// <param name="_pitch"></param>
    public void ChangeSePitch(SE_INDEX _seIndex, float _pitch)
    {
        // Sets the source's pitch directly. The next _SePlay overwrites it with its own _pitch
        // argument.
        if (_seIndex < SE_INDEX.MAX_NUM)
        {
            if (mSeObjs[(int)_seIndex])
            {
                mSeObjs[(int)_seIndex].pitch = _pitch;
            }
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    #endregion
    #region グローバルサウンド操作


    /// <summary>
    /// サウンド有効フラグを取得
    /// </summary>
    /// <returns></returns>
    public bool IsSeFlg()
    {
        // Only the value 1 counts as enabled.
        return mSeFlg == 1 ? true : false;
    }

    /// <summary>
    /// すべてのサウンドフラグをセット
    /// </summary>
    /// <param name="_flg"></param>
    public void SetSoundFlg(bool _flg)
    {
        // Writes BGM, SE and voice in that order, each with its own PlayerPrefs save.
        SetBgmFlg(_flg);
        SetSeFlg(_flg);
        SetVoiceFlg(_flg);
    }

    /// <summary>
    /// Persists at once and is read when the next effect plays.
    /// </summary>
    public void SetSeFlg(bool _flg)
    {
        this.mSeFlg = _flg ? 1:0;
        PlayerPrefs.SetInt(PREF_SE_FLG, this.mSeFlg);
        PlayerPrefs.Save();
    }

    public bool IsSound(){
        // Reports only the BGM flag. The SE and voice flags are not consulted.
        return IsBgmFlg();
    }
    #endregion
}
