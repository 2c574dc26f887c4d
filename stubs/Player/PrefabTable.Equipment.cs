// The player's prefab table, equipment part: bat select and uniform select scenes with their button prefabs, and the
// bat prefabs "Bat/<name>" (BatListManager.objNameList) holding BatData with a mesh, a material per colour and a rarity.
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        static partial void RegisterEquipment()
        {
            for (int i = 0; i < GameDataParams.BAT_NUM; i++)
            {
                int no = i;
                sPrefabs["Bat/" + BatName(no)] = () => BatPrefab(no);
            }

            sPrefabs["Scene_BatSelect"] = () =>
            {
                Scene_BatSelect scene = Root<Scene_BatSelect>("Scene_BatSelect");
                Set(scene, "selectBatBtnPref", Root<BatSelectBtn>("BatSelectBtn"));
                // one mark per player (two players)
                Set(scene, "playerMark", new[] { Child<Transform>(scene, "playerMark0"), Child<Transform>(scene, "playerMark1") });
                // "please choose P<n>": the sprite name ends with the player number
                tk2dSprite please = Child<tk2dSprite>(scene, "pleaseChoiceBat");
                please.SetSprite("please_choice_bat_0");
                Set(scene, "pleaseChoiceBat", please.gameObject.AddComponent<tk2dSpriteController>());
                return scene.gameObject;
            };

            sPrefabs["Scene_UniformSelect"] = () =>
            {
                Scene_UniformSelect scene = Root<Scene_UniformSelect>("Scene_UniformSelect");
                Set(scene, "selectUniformBtnPref", Root<UniformSelectBtn>("UniformSelectBtn"));
                return scene.gameObject;
            };
        }

        /// <summary>The name of bat no in BatListManager's list (the boot table uses it too).</summary>
        private static string BatName(int no) { return "bat_" + no.ToString("00"); }

        /// <summary>A bat: mesh, renderer, collider and BatData (name, rarity, one material per colour).</summary>
        private static GameObject BatPrefab(int no)
        {
            string name = BatName(no);
            GameObject bat = Prefab(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(CapsuleCollider), typeof(BatData));
            bat.GetComponent<MeshFilter>().sharedMesh = (Mesh)Asset(typeof(Mesh), name);
            BatData data = bat.GetComponent<BatData>();
            data.name = "バット" + (no + 1);
            // ten bats of each rarity: the last ten are the super rare ones (one-colour and reward bats)
            data.rarity = (GameDataParams.Rarity)(no * 3 / GameDataParams.BAT_NUM);
            for (int c = 0; c < data.basicParam.Length; c++)
                data.basicParam[c].material = (Material)Asset(typeof(Material), name + "_color" + c);
            bat.GetComponent<MeshRenderer>().sharedMaterial = data.basicParam[0].material;
            return bat;
        }
    }
}
