/*
 * Lets a player spread a pool of pitch-type points over five gauges in a dialog, and hands the
 * result back when the dialog closes. Open copies the incoming values into a working array and a
 * backup array. It derives the free pool as the saved point total minus their sum. It wires each
 * gauge's arrow and cell clicks back to the dialog's handlers, tagged with the gauge index. The
 * handlers move points between the pool and a gauge and keep gauge, working array and pool text in
 * step. On close the callback receives the working array, or the backup if the return button was
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Colors a row of cells to show a value, and forwards its button clicks, tagged with its own
/// index, to the callbacks set by SetGaugeData.
/// </summary>
public class PichTypeParamGauge : MonoBehaviour
{
	[SerializeField,HeaderAttribute("ゲージ目盛りオブジェクト")]
	private tk2dSlicedController[] gaugeScale = null;
	/// <summary>
	/// Number of leading cells drawn filled; nothing here clamps it, so callers keep it within the
	/// cell count.
	/// </summary>
	private int gaugeScaleValue;

	private System.Action< int > callBackLeftArrowBtn;
	private System.Action< int > callBackRightArrowBtn;
	private System.Action< int , int > callBackGaugeScaleBtn;
	private int gaugeNo;

	/// <summary>
	/// Fill color for every gauge index except 2, which uses the color on the next line.
	/// </summary>
	private Color32 GAUGE_SCALE_COLOR = new Color32( 57 , 89 , 221 , 255 );
	private Color32 STRAIGHT_GAUGE_SCALE_COLOR = new Color32( 255 , 200 , 53 , 255 );

	public void SetGaugeData( int _no , int _gaugeScaleValue , System.Action< int > _callBackLeftArrowBtn , System.Action< int > _callBackRightArrowBtn , System.Action< int , int > _callBackGaugeScaleBtn )
	{
		gaugeNo = _no;
		gaugeScaleValue = _gaugeScaleValue;
		UpdateGauge();

		callBackLeftArrowBtn = _callBackLeftArrowBtn;
		callBackRightArrowBtn = _callBackRightArrowBtn;
		callBackGaugeScaleBtn = _callBackGaugeScaleBtn;
	}
	
	public void SetGaugeScaleValue( int _value )
	{
		gaugeScaleValue = _value;
		UpdateGauge();
	}

	public int GetGaugeScaleValue()
	{
		return gaugeScaleValue;
	}

	/// <summary>
	/// Add and Reduce step the value with no bounds check and redraw; the dialog checks the limits
	/// before calling them.
	/// </summary>
	public void Add( int _value = 1 )
	{
		gaugeScaleValue += _value;
		UpdateGauge();
	}

	public void Reduce( int _value = 1 )
	{
		gaugeScaleValue -= _value;
		UpdateGauge();
	}

	private void UpdateGauge()
	{
		// Cells whose index is below the value get the fill color and the rest turn white, e.g.
		// value 3 over five cells fills cells 0 to 2 and whites 3 and 4.
		for( int i = 0 ; i < gaugeScale.Length ; ++i )
		{
			if( i < gaugeScaleValue )
			{
				if( gaugeNo == 2 )
				{
					gaugeScale[ i ].Color = STRAIGHT_GAUGE_SCALE_COLOR;
				}
				else
				{
					gaugeScale[ i ].Color = GAUGE_SCALE_COLOR;
				}
			}
			else
			{
				gaugeScale[ i ].Color = ColorPalet.white;
			}
		}
	}

	public void ClickLeftArrow()
	{
		// Clicks do nothing until SetGaugeData has supplied a callback.
		if( callBackLeftArrowBtn != null )
		{
			callBackLeftArrowBtn( gaugeNo );
		}
	}

	public void ClickRightArrow()
	{
		if( callBackRightArrowBtn != null )
		{
			callBackRightArrowBtn( gaugeNo );
		}
	}

	/// <summary>
	/// _gaugeValue is the value the clicked cell stands for, and it is passed on together with this
	/// gauge's index.
	/// </summary>
	public void ClickGaugeScaleBtn( int _gaugeValue )
	{
		if( callBackGaugeScaleBtn != null )
		{
			callBackGaugeScaleBtn( gaugeNo , _gaugeValue );
		}
	}
}

public class PitchTypeParamsSetting : SimpleDialogBase
{
	/// <summary>
	/// Working values, one per gauge, edited as the player clicks.
	/// </summary>
	private int[] pitchTypeParam = new int[ 5 ];
	/// <summary>
	/// Values as they were when opened, returned if the dialog is cancelled.
	/// </summary>
	private int[] pitchTypeParamBuf = new int[ 5 ];
	private System.Action< int[] > callBackClose;
	/// <summary>
	/// Set only by the return button; DialogCloseComplete uses it to choose between the backup and
	/// the working values.
	/// </summary>
	private bool isPitchTypeParamReset = false;

	[SerializeField,HeaderAttribute("ゲージリスト")]
	private PichTypeParamGauge[] pichTypeParamGauges;
	/// <summary>
	/// Unspent points: the saved total minus the sum of the working values.
	/// </summary>
	private int pitchTypePoint;
	[SerializeField,HeaderAttribute("球種ポイントテキスト")]
	private TMPro.TextMeshPro pitchTypePointText = null;

	void Start()
	{
		// Hooks the close so the callback runs after the close finishes, not at click time.
		OnCloseComplete = DialogCloseComplete;
	}

	public void Open( int[] _pitchTypeParam , System.Action< int[] > _callBackClose )
	{
		// A second call while open is ignored, so it cannot overwrite the backup in the middle of
		// an edit.
		if( IsOpen() )
		{
			return;
		}

		// The source must hold at most five values, since CopyTo throws ArgumentException when it
		// is longer.
		_pitchTypeParam.CopyTo( pitchTypeParam , 0 );
		_pitchTypeParam.CopyTo( pitchTypeParamBuf , 0 );
		callBackClose = _callBackClose;

		pitchTypePoint = GameSaveData.GetPitchTypePoint();
		// e.g. a total of 10 and values 2,1,3,0,1 leave a pool of 3.
		for( int i = 0 ; i < pitchTypeParam.Length ; ++i )
		{
			pitchTypePoint -= pitchTypeParam[ i ];
			pichTypeParamGauges[ i ].SetGaugeData( i , pitchTypeParam[ i ] , ClickLeftArrow , ClickRightArrow , ClickGaugeScaleBtn );
		}

		pitchTypePointText.text = pitchTypePoint.ToString();

		isPitchTypeParamReset = false;
		Open();
	}

	public void ClickLeftArrow( int _gaugeNo )
	{
		if( IsBtnActive() == false )
		{
			return;
		}

		// A pool of total minus one means exactly one point is placed across all gauges; removing
		// it would leave every gauge at zero, so a message dialog opens and nothing changes.
		if( pitchTypePoint == GameSaveData.GetPitchTypePoint() -1 )
		{
			SingletonCustom< DM >.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "すべてのメモリを０に" + System.Environment.NewLine + "することはできません");
			return;
		}

		if( pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() > 0 )
		{
			pichTypeParamGauges[ _gaugeNo ].Reduce();
			pitchTypeParam[ _gaugeNo ]--;
			++pitchTypePoint;
			pitchTypePointText.text = pitchTypePoint.ToString();
		}

		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickRightArrow( int _gaugeNo )
	{
		if( IsBtnActive() == false )
		{
			return;
		}

		// Each gauge is capped at five and needs at least one free point; otherwise only the click
		// sound plays.
		if( pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() < 5 && pitchTypePoint > 0 )
		{
			pichTypeParamGauges[ _gaugeNo ].Add();
			pitchTypeParam[ _gaugeNo ]++;
			--pitchTypePoint;
			pitchTypePointText.text = pitchTypePoint.ToString();
		}
		
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickGaugeScaleBtn( int _gaugeNo , int _gaugeValue )
	{
		if( IsBtnActive() == false )
		{
			return;
		}

		// Jumps straight to the clicked cell; e.g. a gauge at 2 clicked at 5 costs 3 points and
		// applies only if the pool holds 3 or more, while lowering refunds the difference.
		if( pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() != _gaugeValue )
		{
			if( pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() < _gaugeValue )
			{
				if( pitchTypePoint >= _gaugeValue - pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() )
				{
					pitchTypePoint -= _gaugeValue - pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue();
					pichTypeParamGauges[ _gaugeNo ].SetGaugeScaleValue( _gaugeValue );
					// The working value is read back from the gauge so the two stay equal.
					pitchTypeParam[ _gaugeNo ] = pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue();
					pitchTypePointText.text = pitchTypePoint.ToString();
				}
			}
			else if( pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() > _gaugeValue )
			{
				pitchTypePoint += pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue() - _gaugeValue;
				pichTypeParamGauges[ _gaugeNo ].SetGaugeScaleValue( _gaugeValue );
				pitchTypeParam[ _gaugeNo ] = pichTypeParamGauges[ _gaugeNo ].GetGaugeScaleValue();
				pitchTypePointText.text = pitchTypePoint.ToString();
			}
		}

		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickDecisionBtn()
	{
		if( IsBtnActive() == false )
		{
			return;
		}

		Close();
	}

	public void ClickReturnButton()
	{
		if( IsBtnActive() == false )
		{
			return;
		}

		// Marks this close as a cancel so the backup values are returned.
		isPitchTypeParamReset = true;
		Close();
	}

	void DialogCloseComplete()
	{
		// The callback is invoked unchecked here, so Open must have been given a non-null one.
		callBackClose( isPitchTypeParamReset ? pitchTypeParamBuf : pitchTypeParam );
	}
}
