/*
 * Holds one stage's scene references: defense, desk and batter anchor transforms, the floor
 * material and the camera field of view. The enum getters index arrays by enum value, so array
 * lengths must match the enum sizes (batter 2, desk 3). MAX is not a valid index.
 */
using UnityEngine;

public class StageData : MonoBehaviour
{
    public RunnerManager runnerManager;
    public Material floorMaterial;

    public enum BatterAnchorType
    {
        LEFT,
        RIGHT,

        MAX
    }

    public enum DeskAnchorType
    {
        LEFT,
        CENTER,
        RIGHT,

        MAX
    }

    /// <summary>
    /// Nine slots, indexed by GameDataParams.PositionType cast to int.
    /// </summary>
    public Transform[] defenseAnchor = new Transform[9];
    public Transform[] deskAnchor = new Transform[3];
    public Transform[] batterAnchor = new Transform[2];

    public float cameraFOV = 60.0f;
    public Transform[] GetDefenseAnchorList() { return defenseAnchor; }
    public Transform GetDefenseAnchor(GameDataParams.PositionType _type) { return defenseAnchor[(int)_type]; }
    public Transform GetDeskAnchor(DeskAnchorType _type) { return deskAnchor[(int)_type]; }
    public Transform GetBatterAnchor(BatterAnchorType _type) { return batterAnchor[(int)_type]; }
    public Material GetFloorMaterial() { return floorMaterial; }
    public float GetCameraFOV() { return cameraFOV; }
}
