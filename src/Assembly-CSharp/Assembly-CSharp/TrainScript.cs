/*
 * Moves a background train that waits a random interval, then runs along local z from one end
 * (plus or minus 6) to the other at one unit per second. During the run, iTween shakes it and it
 * sometimes swaps its material. At the far end it stops, picks a new random direction and starting
 * end, and waits again. A sound effect plays two seconds after each run starts.
 */
using UnityEngine;

public class TrainScript : MonoBehaviour {
	[SerializeField, Header("電車のオブジェクト")]
	private GameObject trainObj;
	[SerializeField, Header("電車メッシュ")]
	private MeshRenderer[] trainMesh;
	[SerializeField, Header("電車マテリアル")]
	private Material[] trainMaterial;
	private bool isMoveTrain = false;
	private Vector3 trainPos = Vector3.zero;
	private float intervalCount = 0.0f;
	private readonly float TRAIN_SPEED = 1.0f;
	private int intervalTime = 0;
	/// <summary>
	/// Index 0 is the LEFT start at z -6 and index 1 the RIGHT start at z 6, so a Dir cast to int
	/// indexes this array.
	/// </summary>
	private float[] initPos = new float[2]{
		-6.0f,6.0f
	};
	private enum Dir{
		LEFT,
		RIGHT,
	}
	private Dir dirType = Dir.LEFT;
	private bool isChangeColor = false;

	void Start () {
		initPos[0] = -6.0f;
		initPos[1] = 6.0f;
		int dir = Random.Range(0, 2);
		transform.SetLocalPositionZ(initPos[dir]);
		trainPos = transform.localPosition;
		intervalTime = Random.Range(5,11);
		dirType = (Dir)dir;
	}

	void Update () {
		if(isMoveTrain){
			trainPos = transform.localPosition;
			if(dirType == Dir.LEFT){
				trainPos.z += TRAIN_SPEED * Time.deltaTime;
			}else{
				trainPos.z -= TRAIN_SPEED * Time.deltaTime;
			}

			transform.localPosition = trainPos;
			// A LEFT run starts at -6 and ends once z reaches 6; a RIGHT run is the mirror. At
			// speed 1, a run takes about 12 seconds.
			if((transform.localPosition.z >= initPos[(int)Dir.RIGHT] && dirType == Dir.LEFT) ||
				(transform.localPosition.z <= initPos[(int)Dir.LEFT] && dirType == Dir.RIGHT)){
				dirType = (Dir)Random.Range(0, 2);
				isMoveTrain = false;
				transform.SetLocalPositionZ(initPos[(int)dirType]);
				// The int overload of Random.Range excludes the upper bound, so later waits are 10
				// to 20 whole seconds and the first wait, set in Start, is 5 to 10.
				intervalTime = Random.Range(10,21);
				// The shake tweens loop ping-pong, so they are stopped and the x and y offsets
				// zeroed before the next wait.
				iTween.Stop(trainObj);
				trainObj.transform.SetLocalPositionY(0.0f);
				trainObj.transform.SetLocalPositionX(0.0f);
			}
		}else{
			intervalCount += Time.deltaTime;
			if(intervalCount >= intervalTime){
				isMoveTrain = true;
				intervalCount = 0.0f;
				Invoke(nameof(DelaySE), 2.0f);
				iTween.MoveTo(
					trainObj, iTween.Hash("y", 0.006f, "time", 0.1f, "islocal", true,
						"looptype", iTween.LoopType.pingPong, 
						"easetype", iTween.EaseType.linear));

				iTween.MoveAdd(trainObj, iTween.Hash("x", 0.006f, "time", 0.12f, "islocal", true,
					"looptype", iTween.LoopType.pingPong, 
					"easetype", iTween.EaseType.linear));

				// A value below 10 picks material 1, a 10% chance. isChangeColor forces 0 if the
				// previous run used 1, so the alternate material never appears on two runs in a
				// row.
				int randX = Random.Range(0,100) >= 10 ? 0 : 1;

				if(isChangeColor && randX == 1){
					randX = 0;
				}
				//10%確立で車両を緑と赤のグラフィックに変更
				for(int i = 0;i < trainMesh.Length;i++){
					trainMesh[i].material = trainMaterial[randX];
				}

				isChangeColor = randX == 0 ? false : true;
		
			}
		}
	}

	private void DelaySE()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TRAIN);
	}
}
