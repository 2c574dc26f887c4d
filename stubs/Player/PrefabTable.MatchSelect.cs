// The player's prefab table, match select part: the inning select with one button per inning choice
// (GameSaveData's inning list) and the area select with one button per stage (the stages of the match part).
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        static partial void RegisterMatchSelect()
        {
            sPrefabs["Scene_InningSelect"] = () =>
            {
                Scene_InningSelect scene = Root<Scene_InningSelect>("Scene_InningSelect");
                int choices = ((int[])typeof(GameSaveData).GetField("INNING_NUM_LIST", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Length;
                Set(scene, "inningBtn", Enumerable.Range(0, choices).Select(i => Button(scene, "inningBtn" + i)).ToArray());
                return scene.gameObject;
            };
            sPrefabs["Scene_AreaSelect"] = () =>
            {
                Scene_AreaSelect scene = Root<Scene_AreaSelect>("Scene_AreaSelect");
                Set(scene, "areaBtn", Enumerable.Range(0, STAGE_NUM).Select(i => Button(scene, "areaBtn" + i)).ToArray());
                return scene.gameObject;
            };
        }
    }
}
