/*
 * Drives one gacha capsule. Move waits the given delay, then makes the Rigidbody non-kinematic and
 * spins it at random. While it is non-kinematic, fast collisions play hit effects and a sound with
 * cooldowns, named trigger areas push it sideways, and a pocket trigger starts the timer that
 * IsPocketIn reads. Freeze makes it kinematic again, which turns all of this handling off. Open
 * runs a timed iTween sequence that enlarges the capsule, moves it to the first move anchor, calls
 * the supplied callback, shakes it and splits the lids apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaCapsule : MonoBehaviour
{
	[SerializeField]
	public int num;

	/// <summary>カプセルの上下に分かれている部分をRigitBorderで認識するのは厳しいので、カプセルオブジェクトから取得する</summary>
	[SerializeField]
	Rigidbody Rigid;
	[SerializeField]
	GameObject upperLid;
	[SerializeField]
	GameObject lowerLid;
	MeshRenderer capsuleRenderer;

	int kindCapsule;
   
	[SerializeField,Header("移動アンカー")]
	Transform[] moveAnchor;

	[SerializeField, Header("衝突エフェクト")]
	ParticleSystem[] crashEffect;
	/// <summary>
	/// Cooldowns that match crashEffect by index. Update counts them down, and a hit plays an
	/// effect only when its entry is zero or less, then resets it to 0.2 seconds.
	/// </summary>
	float[] crashEffectTime;
	/// <summary>
	/// One sound cooldown shared by every tag, with the same 0.2 second rule.
	/// </summary>
	float crashSeTime;

	bool isPocketIn;
	float pocketInTime;

	// カプセルを開封した際の処理
	System.Action OnOpenCapsule;
	// カプセルを開封した際、広げる倍率
    float EXPAND_SCALE = 4.0f;

	public void Awake()
    {
        capsuleRenderer = lowerLid.GetComponent<MeshRenderer>();
        isPocketIn = false;

		// Sized from the serialized effect array, whose entries 0 to 2 are used by the tag cases
		// below. Cooldowns start at zero, so the first hit plays at once.
		crashEffectTime = new float[crashEffect.Length];
    }

	// Update is called once per frame
	void Update () {
        if(isPocketIn)
        {
            pocketInTime += Time.deltaTime;
        }

		for(int i = 0; i < crashEffectTime.Length; i++)
		{
			crashEffectTime[i] -= Time.deltaTime;
		}

		crashSeTime -= Time.deltaTime;
	}
    
	private void OnCollisionEnter(Collision _col)
	{
		if(Rigid.isKinematic)
		{
			return;
		}

		// Only impacts at a speed of 250 or more count. A fast hit on an untagged object still
		// plays the sound.
		if(Rigid.velocity.magnitude >= 250.0f)
		{
			switch(_col.gameObject.tag)
			{
				case "GachaBox":
					if(crashEffectTime[0] <= 0.0f)
					{
						crashEffect[0].transform.position = _col.contacts[0].point;
						crashEffect[0].transform.rotation = Quaternion.identity;
						crashEffect[0].Play();

						crashEffectTime[0] = 0.2f;
					}
					break;
				case "GachaPin":
					if(crashEffectTime[1] <= 0.0f)
					{
						crashEffect[1].transform.position = _col.contacts[0].point;
						crashEffect[1].transform.rotation = Quaternion.identity;
						crashEffect[1].Play();

						crashEffectTime[1] = 0.2f;
					}
					break;
				case "GachaRotor":
					if(crashEffectTime[2] <= 0.0f)
					{
						crashEffect[2].transform.position = _col.contacts[0].point;
						crashEffect[2].transform.rotation = Quaternion.identity;
						crashEffect[2].Play();

						crashEffectTime[2] = 0.2f;
					}
					break;
			}

			if(crashSeTime <= 0.0f)
			{
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CAPSULE_HIT, false);
				crashSeTime = 0.2f;
			}
		}
	}

	void OnTriggerEnter(Collider _col)
	{
		if(Rigid.isKinematic)
		{
			return;
		}

		if(_col.gameObject.tag == Scene_Gacha.TAG_GACHA_POCKET)
		{
            // Adds one frame's time on entry, and Update keeps adding after that. Starting from
            // zero, IsPocketIn turns true about 0.5 seconds after entry.
            pocketInTime += Time.deltaTime;
            isPocketIn = true;
        }
	}

    void OnTriggerStay(Collider _col)
    {
		if(Rigid.isKinematic)
		{
			return;
		}

        // Matches by object name, not tag. The push repeats on every physics step while inside:
        // the right area pushes toward negative x and the left toward positive x, both with an
        // upward 100.
        switch (_col.name)
        {
            case "AcceleAreaRight":
				Rigid.AddForce(-300, 100, 0);
				break;
            case "AcceleAreaLeft":
				Rigid.AddForce(300, 100, 0);
				break;
        }

    }

    //移動
    public void Move(float _time)
	{
		isPocketIn = false;
        // The pocket flag clears at once, but the release waits _time seconds.
        StartCoroutine(_Move(_time));
    }

	IEnumerator _Move(float _time)
	{
        // _time秒待つ
		yield return new WaitForSeconds(_time);
		Rigid.isKinematic = false;
		// Spin magnitude is 250 to 500 as a velocity change. The sign is negative when the integer
		// roll from 0 to 99 is 50 or less, which is 51 of the 100 values.
		Rigid.AddTorque(0, 0, UnityEngine.Random.Range(250.0f, 500.0f) * (UnityEngine.Random.Range(0, 100) <= 50 ? -1 : 1), ForceMode.VelocityChange);
	}
    
	//ムーブアンカー取得
	public Transform GetMoveAnchor(int _index){
		return moveAnchor[_index];
	}
	public void Freeze(){
		Rigid.isKinematic = true;
	}
    /// <summary>
    /// カプセルを開けるアニメーションをする
    /// </summary>

    public void Open(System.Action _OnOpenCapsule)
	{
		// カプセルを開封した際の処理を登録
		OnOpenCapsule = _OnOpenCapsule;
		StartCoroutine(_Open());
    }

    /// <summary>
    /// At 0 s it scales to 4x, moves to anchor 0 and tilts to z 45 over 1 s, and the callback runs
    /// in the same frame without waiting. At 2 s it shakes for 0.6 s. At 2.6 s the lids fly apart
    /// over 3 s, and the coroutine ends 1 s later.
    /// </summary>
    IEnumerator _Open()
	{
		// カプセルの位置を中心、大きさをEXPAND_SCALE倍にへ移動、大きさは1秒で変更する
		iTween.ScaleTo(gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, EXPAND_SCALE, iTween.PARAM_LIST.Y, EXPAND_SCALE, iTween.PARAM_LIST.Z, EXPAND_SCALE, iTween.PARAM_LIST.TIME, 1.0f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		iTween.MoveTo(gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, moveAnchor[0].transform.localPosition.x, iTween.PARAM_LIST.Y, moveAnchor[0].transform.localPosition.y, iTween.PARAM_LIST.Z, moveAnchor[0].transform.localPosition.z, iTween.PARAM_LIST.TIME, 1.0f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		// カプセルにZ方向の回転を1秒でかける（1秒後常に同じ位置になるようにするを45度傾き状態を保持する）
        iTween.RotateTo(gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0, iTween.PARAM_LIST.Y, 0, iTween.PARAM_LIST.Z, 45f, iTween.PARAM_LIST.TIME, 1.0f));

		// カプセルを開封した際の処理を開始
		OnOpenCapsule();

		// 2秒待つ
		yield return new WaitForSeconds(2.0f);

		// 0.6秒の間、振動する。
		iTween.ShakePosition(gameObject, iTween.Hash(iTween.PARAM_LIST.X, -20f, iTween.PARAM_LIST.Y, -20f, iTween.PARAM_LIST.TIME, 0.6f));

		// 0.6秒待つ
		yield return new WaitForSeconds(0.6f);

		// カプセルの上下半分のオブジェクトを異なった回転・位置に移動させる
		iTween.MoveTo(upperLid, iTween.Hash("position", new Vector3(0.03f, 1.5f, -0.0f),"islocal",true,"time", 3.0f, "easetype", iTween.EaseType.easeOutExpo));
        // The lid rotation finishes in 0.05 s, well before the 3 s move, and then asks for the
        // 'ballrot' completion callback.
        iTween.RotateTo(upperLid, iTween.Hash("rotation", new Vector3(12, 360 - 1, 0), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(lowerLid, iTween.Hash("position", new Vector3(-0.0f, -1.5f, -0.03f), "islocal", true, "time", 3.0f,"easetype",iTween.EaseType.easeOutExpo));
        iTween.RotateTo(lowerLid, iTween.Hash("rotation", new Vector3(324, 330, 10), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutExpo));

		// 1秒待つ
		yield return new WaitForSeconds(1.0f);
    }

    public bool IsPocketIn()
    {
        // True only after at least 0.5 seconds of pocket time have built up.
        return  (isPocketIn && pocketInTime >= 0.5f);
    }

	public void SetColor(Color _col)
	{
		// Reading material gives this renderer its own material instance, so only this capsule's
		// lower lid changes color.
		capsuleRenderer.material.SetColor("_Color", _col);
	}
}
