/*
 * Drives one roster row for a single character: it shows the batting order, a one-letter position
 * label and an editable name, and draws a 3D bat preview over a button background every frame.
 * Init stores the row index and optional callbacks and hooks the name field's start, complete and
 * cancel events. Each button click passes the row index to its callback, so the owner decides what
 * happens. SetCharacterData loads bat, name and position from SchoolData, and the Update methods
 * overwrite that local copy. On a name edit the old name is backed up at start and written back to
 * the field if the finished text is rejected.
 */
using UnityEngine;
using System;

public class CharacterDataPlate : MonoBehaviour
{
    //-----ゲーム内変数
    //キャラデータ操作
    private int characterNo;    //何番目のキャラを操作しているか

    //コールバック変数
    private System.Action<int> callBackBattingOrderBtn;
    private System.Action<int> callBackPositionTypeBtn;
    private System.Action<int> callBackBatBtn;
    private System.Action<int> callBackInputStart;    //文字入力の開始があったとき

    //データ管理
    private SchoolData.CharacterData characterData = new SchoolData.CharacterData();

    /// <summary>
    /// Filled in OnInputStart and written back to the field when OnInputComplete rejects the text.
    /// </summary>
    private string characterNameBackUp;   //文字入力があったときのバックアップ用

    //バットボタン
    [SerializeField, HeaderAttribute("バットボタン背景")]
    private Transform batBtnUnderlay;
    /// <summary>
    /// Multiplies the underlay's world scale to size the bat mesh, and also scales its preview
    /// offset and depth shift in LateUpdate.
    /// </summary>
    private float BAT_SIZE_CORR = 120f;

    //-----オブジェクト格納用変数
    [SerializeField, HeaderAttribute("打順")]
    private TMPro.TextMeshPro battingOrder;
    [SerializeField, HeaderAttribute("守備")]
    private TMPro.TextMeshPro positionType;
    [SerializeField, HeaderAttribute("キャラ名")]
    private InputFieldCustom characterName;
    [SerializeField, HeaderAttribute("編集不可フェード")]
    private GameObject lockFade;

    /// <summary>
    /// Every callback is optional and each is null-checked before use. _DontEditCharacterName is
    /// captured in a lambda and runs when opening the name input is cancelled, receiving the row
    /// index.
    /// </summary>
    public void Init(int _characterNo , System.Action<int> _callBackBattingOrderBtn = null , System.Action<int> _callBackPositionTypeBtn = null , System.Action<int> _callBackBatBtn = null , System.Action<int> _callBackInputStart = null , System.Action<int> _DontEditCharacterName = null)
    {
        this.characterNo = _characterNo;

        //コールバックを登録
        callBackBattingOrderBtn = _callBackBattingOrderBtn;
        callBackPositionTypeBtn = _callBackPositionTypeBtn;
        callBackBatBtn = _callBackBatBtn;
        // These are plain assignments, not +=, so calling Init again replaces the earlier handlers
        // instead of adding to them.
        characterName.OnInputComplete = OnInputComplete;
        characterName.OnInputStart = OnInputStart;
        this.callBackInputStart = _callBackInputStart;
        characterName.OnInputOpenCancel = () => 
        {
            if( _DontEditCharacterName != null )
            {
                _DontEditCharacterName(_characterNo);
            }
        };

        //文字を設定
        SetBattingOrder( _characterNo );
    }

    /// <summary>
    /// 打順を設定
    /// </summary>
    /// <param name="_battingOrder"></param>
    public void SetBattingOrder( int _battingOrder )
    {
        // Turns the zero-based order into the shown number, so 0 is displayed as "1".
        battingOrder.text = StringExtension.ConvStrEm( ( _battingOrder + 1 ).ToString() , true );
    }

    /// <summary>
    /// キャラデータを設定
    /// </summary>
    /// <param name="_shoolNo"></param>
    public void SetCharacterData( int _shoolNo , SchoolData.DataType _dataType = SchoolData.DataType.OWN )
    {
        characterData.batNo = SchoolData.GetCharacterBatNo( _shoolNo , characterNo , _dataType );
        characterData.batColor = SchoolData.GetCharacterBatColor( _shoolNo , characterNo , _dataType );
        characterData.name = SchoolData.GetCharacterName( _shoolNo , characterNo , _dataType );
        characterName.Text = characterData.name;

        characterData.positionType = SchoolData.GetCharacterPositionType( _shoolNo , characterNo , _dataType );
        // The enum's integer value indexes the name table, and only the first character of that
        // name is displayed.
        positionType.text = GameDataParams.POSITION_TYPE_NAME[ (int)characterData.positionType ][ 0 ].ToString();
    }

    /// <summary>
    /// バットデータを更新
    /// </summary>
    /// <param name="_batNo"></param>
    public void UpdateBatData( int _batNo , int _batColor )
    {
        characterData.batNo = _batNo;
        characterData.batColor = _batColor;
    }

    public void UpdatePositionType( GameDataParams.PositionType _type )
    {
        characterData.positionType = _type;
        positionType.text = GameDataParams.POSITION_TYPE_NAME[ (int)characterData.positionType ][ 0 ].ToString();
    }

    public void UpdateCharacterData( string _name , int _batNo , int _batColor , GameDataParams.PositionType _type )
    {
        characterData.name = _name;
        characterName.Text = characterData.name;
        UpdateBatData( _batNo , _batColor );
        UpdatePositionType( _type );
    }

    /// <summary>
    /// 名前の文字入力が始まったとき
    /// </summary>
    public void OnInputStart()
    {
        if( callBackInputStart != null )
        {
            callBackInputStart( this.characterNo );
        }

        // The backup is taken after the callback, so it holds the stored name, not whatever the
        // field currently shows.
        characterNameBackUp = characterData.name;
    }

    /// <summary>
    /// Invalid characters are checked before blank-only text. In both rejection cases
    /// characterData.name is left unchanged, the field shows the backup again, and closing the
    /// dialog reopens input. Only accepted text updates the data, because the field already
    /// displays it.
    /// </summary>
    public void OnInputComplete( string _text )
    {
        if( characterName.IsCanNotUseCharcterIncude == true )
        {
            DM.Instance.OpenDialog
            (
                DM.PARAM_LIST.DIALOG_TEXT , "使用できない文字が" + System.Environment.NewLine + "入力されています" + System.Environment.NewLine + "(例:絵文字、特殊な記号等)" ,
                DM.PARAM_LIST.CALL_BACK , new System.Action( ReopenNameInput )
            );
            characterName.Text = characterNameBackUp;
        } 
        else if ( characterName.CheckBlankOnly( _text ) == true )
        {
            DM.Instance.OpenDialog
            (
                DM.PARAM_LIST.DIALOG_TEXT , "空白文字以外の文字を" + System.Environment.NewLine + "入力してください" ,
                DM.PARAM_LIST.CALL_BACK , new System.Action( ReopenNameInput )
            );
            characterName.Text = characterNameBackUp;
        }
        else
        {
            characterData.name = _text;
        }
    }

    public void ReopenNameInput()
    {
        // AllDisableFlg is static, so clearing it here re-enables input for every
        // InputFieldCustom, not just this one.
        InputFieldCustom.AllDisableFlg = false;
        characterName.OpenKeyboard();
    }

    private void LateUpdate()
    {
        // DrawMesh renders for the current frame only, so the bat is submitted again every
        // LateUpdate using the current batNo and batColor, on layer 0. Position is the underlay
        // position, moved toward -z by BAT_SIZE_CORR × scale.z × 0.1, plus the bat's preview
        // offset scaled per axis. With scale (1,1,1) and offset (0.1,0,0), that is 12 units back
        // and 12 units along x.
        Graphics.DrawMesh( SingletonCustom< BatListManager >.Instance.GetMeshFilter( characterData.batNo ).sharedMesh ,                                                                                                           //メッシュ情報
                           Matrix4x4.TRS( batBtnUnderlay.position +
                                          Vector3.back * ( BAT_SIZE_CORR * batBtnUnderlay.lossyScale.z * 0.1f ) +
                                          new Vector3( BAT_SIZE_CORR * batBtnUnderlay.lossyScale.x * SingletonCustom< BatListManager >.Instance.GetBatData( characterData.batNo ).GetPreviewPosOffset().x ,
                                                       BAT_SIZE_CORR * batBtnUnderlay.lossyScale.y * SingletonCustom< BatListManager >.Instance.GetBatData( characterData.batNo ).GetPreviewPosOffset().y ,
                                                       BAT_SIZE_CORR * batBtnUnderlay.lossyScale.z * SingletonCustom< BatListManager >.Instance.GetBatData( characterData.batNo ).GetPreviewPosOffset().z ) ,                                   //オフセット
                                          Quaternion.Euler( SingletonCustom< BatListManager >.Instance.GetBatData( characterData.batNo ).GetPreviewEulerAngles() ) ,                                                                //回転
                                          BAT_SIZE_CORR * batBtnUnderlay.lossyScale ) ,   //スケール
                           SingletonCustom< BatListManager >.Instance.GetBatData( characterData.batNo ).GetMaterial( characterData.batColor ) ,                                                                               //マテリアル
                           0 );
    }

    public void ClickBattingOrderBtn()
    {
        Debug.Log("打順ボタンを押したとき");
        if( callBackBattingOrderBtn != null )
        {
            callBackBattingOrderBtn( this.characterNo );
        }
    }
    
    public void ClickPositionTypeBtn()
    {
        Debug.Log("守備ボタンを押したとき");
        if( callBackPositionTypeBtn != null )
        {
            callBackPositionTypeBtn( this.characterNo );
        }
    }
    
    public void ClickBatBtn()
    {
        Debug.Log("バットボタンを押したとき");
        if( callBackBatBtn != null )
        {
            callBackBatBtn( this.characterNo );
        }
    }

    /// <summary>
    /// Owners use this to read the name, bat and position after edits, since those edits are kept
    /// only in this field.
    /// </summary>
    public SchoolData.CharacterData GetCharacterData()
    {
        return this.characterData;
    }

    public Transform GetPositionTypeAnchor()
    {
        return positionType.transform;
    }

    public Transform GetBattingOrderAnchor()
    {
        return battingOrder.transform;
    }

    public void LockEditCharacterName( bool _flg )
    {
        // Disables name input and shows the fade overlay together. Passing false clears both.
        this.characterName.DisableFlg = _flg;
        this.lockFade.SetActive( _flg );
    }
}
