// The player's prefab table, gacha part: the gacha screen (machine, its four push buttons, the capsule with its
// rigidbody, the result screen) and the school series screen (one panel per app). Scene_EventSelect holds only its
// script (the table's default).
using System.Linq;
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        static partial void RegisterGacha()
        {
            sPrefabs["Scene_Gacha"] = GachaPrefab;
            sPrefabs["Scene_SchoolSeries"] = () =>
            {
                Scene_SchoolSeries series = Root<Scene_SchoolSeries>("Scene_SchoolSeries");
                // one panel per app (APP_TYPE)
                Set(series, "appPanel", System.Enum.GetNames(typeof(Scene_SchoolSeries.APP_TYPE)).Select(n => Button(series, n)).ToArray());
                return series.gameObject;
            };
        }

        private static GameObject GachaPrefab()
        {
            Scene_Gacha gacha = Root<Scene_Gacha>("Scene_Gacha");
            // the screen's own point display (not the point dialog's)
            Set(gacha, "havePointDisplay", Child<HavePointDisplay>(gacha, "havePointDisplay"));
            // four push buttons: the 2D button and the machine's button under it (ClickGachBtn 0..3)
            Set(gacha, "gachaBtnList", Enumerable.Range(0, 4).Select(i => Button(gacha, "gachaBtn" + i)).ToArray());
            Set(gacha, "gachaBtnObjList", Enumerable.Range(0, 4).Select(i => Child<Transform>(gacha, "gachaBtnObj" + i).gameObject).ToArray());
            Set(gacha, "getPointBtn", Button(gacha, "getPointBtn"));

            // the capsule: its own rigidbody, held (kinematic) until Move releases it; the lower lid carries its colour
            GachaCapsule capsule = Child<GachaCapsule>(gacha, "capsuleObj");
            Rigidbody rigid = capsule.gameObject.AddComponent<Rigidbody>();
            rigid.isKinematic = true;
            Set(capsule, "Rigid", rigid);
            Set(capsule, "lowerLid", Child<MeshRenderer>(capsule, "lowerLid").gameObject);
            Set(capsule, "moveAnchor", new[] { Child<Transform>(gacha, "capsuleMoveAnchor") });
            // one hit effect per tag it hits: GachaBox, GachaPin, GachaRotor
            Set(capsule, "crashEffect", new[] { Scene_Gacha.TAG_GACHA_BOX, Scene_Gacha.TAG_GACHA_PIN, Scene_Gacha.TAG_GACHA_ROTOR }
                .Select(t => Child<ParticleSystem>(capsule, "crashEffect_" + t)).ToArray());
            Set(gacha, "capsuleObj", capsule);

            // the result: a turning root per item type (the uniform's is the stand its mesh sits on), an open effect
            // and a star per rarity, its own point button (the stress script starts off: the result enables it)
            GachaResult result = Child<GachaResult>(gacha, "result");
            Transform[] roots = Names<Scene_Gacha.GetItemType>().Select(n => Child<Transform>(result, "root_" + n)).ToArray();
            Set(result, "rootObjOperation", roots);
            Set(result, "uniformObj", Child<MeshRenderer>(roots[(int)Scene_Gacha.GetItemType.UNIFORM], "uniformObj"));
            Set(result, "openEffect", Names<GameDataParams.Rarity>().Select(n => Child<ParticleSystem>(result, "openEffect_" + n)).ToArray());
            Set(result, "rareStar", Names<GameDataParams.Rarity>().Select(n => Child<TMPro.TextMeshPro>(result, "rareStar_" + n)).ToArray());
            ObjectStress stress = Child<ObjectStress>(result, "pointGetBt");
            stress.enabled = false;
            Set(result, "pointGetBt", stress);
            Set(result, "getPointBtn", Button(result, "resultGetPointBtn"));
            Set(gacha, "result", result);
            return gacha.gameObject;
        }
    }
}
