/*
 * Plays the opening sequence for a tournament. Play writes the tournament name, resizes the name
 * banner for long names and starts a coroutine. The coroutine waits, dims the screen, fades in the
 * banner, ball and text, fades out the BGM, and then plays a particle effect and an SE. After the
 * fade object is touched, a first tournament moves to another scene; otherwise everything fades
 * out and the BGM returns. Reset runs on every enable and hides all elements again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TMPro;

//--------------------------------------------------+
//	大会開始の演出.
//--------------------------------------------------+
public class OpenProduction : MonoBehaviour{

    //--------------------------------------------------+
    //	SerializeField
    //--------------------------------------------------+
    [SerializeField]
    [Header( "フェード" )]
    private tk2dSpriteController fade = null;               //フェード

    [SerializeField]
	[Header( "開催エフェクト" )]
	private ParticleController openEffect = null;			//開催エフェクト

    [SerializeField]
    [Header( "大会名背景")]
    private tk2dSlicedController tournamentNameBack = null;        //大会名背景

    [SerializeField]
    [Header( "ボール")]
    private tk2dSpriteController ballSprite = null;             //ボール

    [SerializeField]
    [Header( "大会名テキスト")]
    private TextMeshPro tournamentNameText = null;              //大会名テキスト
    
    /// <summary>
    /// Shared scratch colour used by Reset and every Fade overload. Each of them overwrites it
    /// before use.
    /// </summary>
    private Color colorTemp;                                    //カラー制御

    /// <summary>
    /// This is the banner width captured in Awake. Play adds its extra width to this base, not to
    /// the current width, so repeated plays do not keep growing the banner.
    /// </summary>
    private float headLineBackWidth;                            // 見出し背景の横変更用
    private Vector3 headLineBallDefPos;                        // 見出しボール位置の補正用

    /// <summary>
    /// Starts true, but OnEnable calls Reset, which sets it to false.
    /// </summary>
    private bool isPlay = true;

    #region BuiltIn Methods
    /// <summary>
    /// 更新前の初期化
    /// </summary>
    void Awake() {
        // Awake runs before OnEnable, so these defaults are recorded before Reset touches
        // anything.
        headLineBackWidth = tournamentNameBack.DimensionsX;
        headLineBallDefPos = ballSprite.transform.localPosition;
    }

    //有効時の処理
	void OnEnable(){
        Reset();
	}

    #endregion
    /// <summary>
    /// 再生.
    /// </summary>
    public void Play( float _delay , string _tournamentName , bool _firstTournament = false ){
        isPlay = true;

        tournamentNameText.text = _tournamentName;

        // 大会名によって背景を移動させる
        if ( tournamentNameText.text.Length >= 4 ) {
            // The banner widens by 0.1 × fontSize for each character beyond four. For example,
            // with 7 characters and fontSize 10, (7-4)*(10*0.1) = 3 extra width, and the ball
            // moves left by 1.5. Names under four characters skip this block.
            CalcManager.mCalcFloat = ( tournamentNameText.text.Length - 4 ) * ( tournamentNameText.fontSize * 0.1f );
            tournamentNameBack.DimensionsX = headLineBackWidth + CalcManager.mCalcFloat;
            ballSprite.transform.SetLocalPositionX( headLineBallDefPos.x - (CalcManager.mCalcFloat * 0.5f) );
        }

        // 特定の文字列によって制御
        if ( tournamentNameText.text.IndexOf("北海道東北") >= 0 ){
            // Scale persists between plays, so the else branch restores full scale for every other
            // name.
            tournamentNameBack.transform.SetLocalScale( 0.85f , 0.85f , 1f );
        }else {
            tournamentNameBack.transform.SetLocalScale( 1f , 1f , 1f );
        }

        // The coroutine belongs to this component. Disabling the object stops it, and the next
        // enable's Reset hides whatever it left visible.
        StartCoroutine ( _TournamentVictory ( _delay , _tournamentName , _firstTournament ) );
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Reset(){
        //初期値.
        iTween.Stop(fade.gameObject);
        // Tweens are stopped first so that a running ColorTo cannot keep changing the alpha after
        // the object is hidden.
        fade.gameObject.SetActive(false);

        openEffect.Particle.Clear();
        openEffect.Particle.Stop();
        openEffect.Reset();

        tournamentNameBack.gameObject.SetActive(false);
        tournamentNameBack.ColorA = 0f;

        ballSprite.ColorA = 0f;

        // Color is a struct, so the alpha is changed on a copy and then assigned back.
        colorTemp = tournamentNameText.color;
        colorTemp.a = 0f;
        tournamentNameText.color = colorTemp;
        
        iTween.Stop(tournamentNameBack.gameObject);
        iTween.Stop(ballSprite.gameObject);

        isPlay = false;
    }
    /// <summary>
    /// 演出の再生.
    /// </summary>
    private IEnumerator _TournamentVictory( float _time , string _tournamentName , bool _firstTournament = false ) {
        //フェードの初期設定.
        iTween.Stop(fade.gameObject);
        // The fade sprite becomes active while fully transparent, so the later fade to 0.8 starts
        // from zero.
        fade.ColorA = 0f;
        fade.gameObject.SetActive(true);
        //エフェクトが発生していない時間分の待機	
        yield return new WaitForSeconds(_time);

        //背景を暗くする.
        Fade(fade,0.8f);
        
        //大会名を表示させる.
        tournamentNameBack.gameObject.SetActive(true);
        Fade(tournamentNameBack, 1.0f);
        Fade(ballSprite, 1.0f);
        Fade(tournamentNameText, 1.0f);

        //BGMの音を徐々に小さくする.
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM , true );
        // This wait covers the 0.5-second default fade-ins before the effect starts.
        yield return new WaitForSeconds( 1.5f );
        //エフェクト発生.
        openEffect.Reset();
        openEffect.IsSimulateActive = true;

        openEffect.Particle.Play();

        //SEを流す.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.TOURNAMENT_OPEN , false , 0f , 1f , 1f , 0f );
        yield return new WaitForSeconds( 3f );

        //画面をタッチしたら画面を元に戻す.
        while( SingletonCustom<TouchManager>.Instance.CheckHitObject ( fade.gameObject , 0 ) == false ){
            yield return null;
        }

        if(_firstTournament == true){
			// On this path nothing is faded out here; isPlay becomes false right after the scene
			// change is requested.
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT , false );
		}
		else{
			//表示を消す
			openEffect.Particle.Play( false );
			
			// Each fade-out uses the 0.5-second default, which matches the wait below before the
			// fade sprite is deactivated.
			Fade( tournamentNameBack, 0f ) ;
            Fade( ballSprite , 0f );
			Fade( tournamentNameText, 0f ) ;

			Fade( fade, 0f );

			//BGMを戻す.
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true , 0f , 0.425f , 1f , 0f );

            yield return new WaitForSeconds( 0.5f );

            //フェード用のスプライトを無効にする.
            fade.gameObject.SetActive(false);
		}

        isPlay = false;
    }

    /// <summary>
    /// 再生中か.
    /// </summary>
    public bool IsPlay(){
        return isPlay;
    }

    #region 透明度を変更する処理
    /// <summary>
    /// 透明度を変更する処理.
    /// </summary>
    private void Fade( tk2dSpriteController _sprite , float _alpha , float _time = -1f ) {
        // A negative time, which is the default, means 0.5 seconds.
        if ( _time < 0f ) {
            _time = 0.5f;
        }

        colorTemp = _sprite.Color;
        colorTemp.a = _alpha;

        // Stopping the previous tween keeps an unfinished fade-in from fighting the new target
        // colour.
        iTween.Stop(_sprite.gameObject);
        iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
    }
    /// <summary>
    /// Same steps as the sprite overload, applied to the sliced banner.
    /// </summary>
    private void Fade( tk2dSlicedController _sprite , float _alpha , float _time = -1f ) {
        if ( _time < 0f ) {
            _time = 0.5f;
        }

        colorTemp = _sprite.Color;
        colorTemp.a = _alpha;

        iTween.Stop(_sprite.gameObject);
        iTween.ColorTo(_sprite.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
    }
    /// <summary>
    /// The text variant reads the colour through TextMeshPro's color property.
    /// </summary>
    private void Fade( TextMeshPro _text , float _alpha , float _time = -1f ) {
        if ( _time < 0f ) {
            _time = 0.5f;
        }

        colorTemp = _text.color;
        colorTemp.a = _alpha;

        iTween.Stop(_text.gameObject);
        iTween.ColorTo(_text.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, _time));
    }

    #endregion
}
