/*
 * Shows one tournament match: both scores, plus overlay lines that highlight the winner's path
 * along up to three bracket segments. SetData writes the scores, copies each winning segment's
 * position, rotation and size onto an overlay line, and either shows the overlays at once or hides
 * them at zero width. StartLineAnimation then grows the overlays one after another through iTween,
 * with SetValue setting the width on each update and CompAnimation moving to the next overlay.
 * animationNo carries the current overlay across these calls, so SetData must run before
 * StartLineAnimation.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TournamentLine : MonoBehaviour {
	[SerializeField, Header("１本目の線")]
	tk2dSlicedController[] firstLine;
	[SerializeField, Header("２本目の線")]
	tk2dSlicedController[] secondLine;
	[SerializeField, Header("３本目の線")]
	tk2dSlicedController thirdLine;

	[SerializeField, Header("アニメーション線")]
	tk2dSlicedController[] animationLine;
	/// <summary>
	/// Full overlay widths, saved only when animating, so that SetValue can grow each overlay from
	/// zero back to its size.
	/// </summary>
	float[] animationLineLength;

	[SerializeField, Header("得点")]
	TextMeshPro[] pointText;

	float animationTime;
	float animationDelayTime;
	int winPlayer;
	bool lineAnimation;
	int animationNo;

	float ANIMATION_TIME = 1.0f;

	Color defColor = new Color32(255, 234, 14, 255);
	Color ownColor = new Color32(0, 238, 11, 255);

	Color colorTemp;


	public void SetData(int _firstPersonPoint, int _secondPersonPoint, bool _animation, bool _playerWin, float _delay = 0.0f) {
		animationLineLength = new float[animationLine.Length];

		animationDelayTime = _delay;

		// A negative point is shown as "-".
		pointText[0].text = _firstPersonPoint >= 0 ? _firstPersonPoint.ToString() : "-";
		pointText[1].text = _secondPersonPoint >= 0 ? _secondPersonPoint.ToString() : "-";

		//	animation
		for (int i = 0; i < pointText.Length; i++) {
			// When animating, alpha starts at zero so the ColorTo in StartLineAnimation can fade
			// the score in.
			if (_animation) {
				colorTemp = pointText[i].color;
				colorTemp.a = 0.0f;
				pointText[i].color = colorTemp;
			}

			pointText[i].gameObject.SetActive(true);
		}

		// Index into the two-segment arrays; a tie picks 1, so 3 vs 3 gives winPlayer 1.
		winPlayer = _firstPersonPoint > _secondPersonPoint ? 0 : 1;

		animationNo = 0;

		// With no first segments, animationNo starts at 1 so the sequence skips overlay 0.
		if (firstLine.Length != 0 && firstLine != null) {
			animationLine[0].transform.SetPosition(firstLine[winPlayer].transform.position.x, firstLine[winPlayer].transform.position.y, animationLine[0].transform.position.z);	
			animationLine[0].transform.rotation = firstLine[winPlayer].transform.rotation;
			animationLine[0].Dimensions = firstLine[winPlayer].Dimensions;

			// Widens by half the height and doubles the height, so a 100x4 segment gives a 102x8
			// overlay.
			animationLine[0].DimensionsX += animationLine[0].DimensionsY / 2.0f;
			animationLine[0].DimensionsY *= 2;
		} else {
			animationNo++;
		}

		if (secondLine.Length != 0 && secondLine != null) {
			animationLine[1].transform.SetPosition(secondLine[winPlayer].transform.position.x, secondLine[winPlayer].transform.position.y, animationLine[1].transform.position.z);	
			animationLine[1].transform.rotation = secondLine[winPlayer].transform.rotation;
			animationLine[1].Dimensions = secondLine[winPlayer].Dimensions;

			animationLine[1].DimensionsX += animationLine[1].DimensionsY / 2.0f;
			animationLine[1].DimensionsY *= 2;
		}

		if (thirdLine != null) {
			animationLine[2].transform.SetPosition(thirdLine.transform.position.x, thirdLine.transform.position.y, animationLine[2].transform.position.z);	
			animationLine[2].transform.rotation = thirdLine.transform.rotation;
			animationLine[2].Dimensions = thirdLine.Dimensions;

			// Same result as the lines above, because animationLine[2] was just given thirdLine's
			// dimensions.
			animationLine[2].DimensionsX += thirdLine.DimensionsY / 2.0f;
			animationLine[2].DimensionsY *= 2;
		}

		for (int i = 0; i < animationLine.Length; i++) {
			if(animationLine[i] != null) {
				// Without animation the overlay is shown at once at full size.
				if (_animation == false) {
					animationLine[i].gameObject.SetActive(true);
				} else {
					animationLine[i].gameObject.SetActive(false);

					// Saves the full width, then zeroes it so the growth starts from nothing.
					animationLineLength[i] = animationLine[i].DimensionsX;
					animationLine[i].DimensionsX = 0.0f;
				}

				// The winner colour is used only when the local player won.
				if(_playerWin) {
					animationLine[i].Color = ownColor;
				} else {
					animationLine[i].Color = defColor;
				}
			}
		}
		
		lineAnimation = _animation;
	}

	public void Reset() {
		for(int i = 0; i < pointText.Length; i++) {
			pointText[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < animationLine.Length; i++) {
			if(animationLine[i] != null ) {
				animationLine[i].gameObject.SetActive(false);
			}
		}

		lineAnimation = false;
	}

	public void StartLineAnimation() {

		// Does nothing unless the last SetData asked for animation and Reset has not run since.
		if (lineAnimation) {
			animationLine[animationNo].gameObject.SetActive(true);

			// Tweens 0 to 1 over ANIMATION_TIME after the delay; each update calls SetValue and
			// the end calls CompAnimation.
			iTween.ValueTo(this.gameObject, iTween.Hash(iTween.PARAM_LIST.FROM, 0.0f, iTween.PARAM_LIST.TO, 1.0f, iTween.PARAM_LIST.TIME, ANIMATION_TIME, iTween.PARAM_LIST.CALL_UPDATE_METHOD, (System.Action<object>)(value => {this.SetValue((float)value); }), iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(CompAnimation), iTween.PARAM_LIST.DELAY, animationDelayTime));

			for (int i = 0; i < pointText.Length; i++) {
				colorTemp = pointText[i].color;
				colorTemp.a = 1.0f;

				// Scores fade to full alpha in half the line time.
				iTween.ColorTo(pointText[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, ANIMATION_TIME * 0.5f, iTween.PARAM_LIST.DELAY, animationDelayTime));
            }
		}
	}

	public void SetValue(float _time) {
		// For example, a value of 0.5 with a saved length of 102 gives a width of 51.
		animationLine[animationNo].DimensionsX = (_time / ANIMATION_TIME) * animationLineLength[animationNo];
	}

	public void CompAnimation() {
		animationNo++;

		// Stops after the last overlay, so no further tween starts.
		if (animationNo >= animationLine.Length) {
			return;
		}

		animationLine[animationNo].gameObject.SetActive(true);

		// Later overlays have no delay, so each one grows right after the previous one ends.
		iTween.ValueTo(this.gameObject, iTween.Hash(iTween.PARAM_LIST.FROM, 0.0f, iTween.PARAM_LIST.TO, 1.0f, iTween.PARAM_LIST.TIME, ANIMATION_TIME, iTween.PARAM_LIST.CALL_UPDATE_METHOD, (System.Action<object>)(value => {this.SetValue((float)value); }), iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(CompAnimation)));
	}


}
