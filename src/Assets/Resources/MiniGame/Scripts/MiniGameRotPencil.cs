using UnityEngine;

public class MiniGameRotPencil : MonoBehaviour
{
    [Header("回転量")]
    [SerializeField]
    private float rot = default;

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(new Vector3(0, rot * Time.deltaTime, 0));
    }
}
