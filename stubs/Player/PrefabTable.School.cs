// The player's prefab table, school part: the school select screen (four school buttons, the "leave it to me"
// slot, the two players' marks, the school details dialog) and the school edit screen (the player plate prefab with its
// own name field, the school name field and its suffix pull-down, the pitch-type dialog with its gauges).
using System.Linq;
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        /// <summary>Own schools (SchoolSelectBtn i = school i; the code keeps 4 flags per own school).</summary>
        private const int SCHOOL_OWN_NUM = 4;
        /// <summary>Players in a team (Scene_SchoolEdit makes 9 plates).</summary>
        private const int SCHOOL_CHARACTER_NUM = 9;
        /// <summary>Pitch types (GameDataParams.PitchType) and the steps of each gauge (0..5).</summary>
        private static readonly int SCHOOL_PITCH_TYPE_NUM = (int)GameDataParams.PitchType.MAX;
        private const int SCHOOL_GAUGE_STEP_NUM = 5;

        static partial void RegisterSchool()
        {
            sPrefabs["Scene_SchoolEditSelect"] = SchoolEditSelectPrefab;
            sPrefabs["Scene_SchoolEdit"] = SchoolEditPrefab;
        }

        private static GameObject SchoolEditSelectPrefab()
        {
            Scene_SchoolEditSelect scene = Root<Scene_SchoolEditSelect>("Scene_SchoolEditSelect");
            Transform layout = Child<Transform>(scene, "layoutAnchor");
            Set(scene, "layoutAnchor", layout);
            // school i: its select button "selectBtn<i>" and its frame "frame<i>" (opens the details), the three
            // "taking part" badges (national expedition, tournament, both)
            Set(scene, "selectBtnList", Enumerable.Range(0, SCHOOL_OWN_NUM).Select(i =>
            {
                SchoolSelectBtn btn = Child<SchoolSelectBtn>(layout, "SchoolSelectBtn" + i);
                Set(btn, "frame", SchoolButton(btn, "frame" + i));
                Set(btn, "selectBtn", SchoolButton(btn, "selectBtn" + i));
                Set(btn, "joinObj", new[] { "joinNationalExpedition", "joinTournament", "joinBoth" }
                    .Select(n => Child<Transform>(btn, n).gameObject).ToArray());
                return btn;
            }).ToArray());
            Set(scene, "leaveBtn", Child<Transform>(layout, "leaveBtn"));
            Set(scene, "decisionBtn", SchoolButton(scene, "decisionBtn"));
            Set(scene, "areaSelectBtn", SchoolButton(scene, "areaSelectBtn"));
            Set(scene, "playerMark", new[] { Child<Transform>(scene, "playerMark0"), Child<Transform>(scene, "playerMark1") });
            // "please choose, player <n>": the code swaps the sprite name's last character for the player number
            tk2dSprite please = Child<tk2dSprite>(scene, "pleaseChoiceSchool");
            please.SetSprite("pleaseChoiceSchool0");
            Set(scene, "pleaseChoiceSchool", please.gameObject.AddComponent<tk2dSpriteController>());

            SchoolDetailsDialog details = Child<SchoolDetailsDialog>(scene, "schoolDetailsDialog");
            SchoolDetailsDialogParts(details);
            Set(scene, "schoolDetailsDialog", details);
            return scene.gameObject;
        }

        /// <summary>SchoolDetailsDialog / UserSchoolDetailsDialog: nine player plates and five pitch-type rows of gauge steps.</summary>
        private static void SchoolDetailsDialogParts(SimpleDialogBase dialog)
        {
            Transform body = SchoolDialogBody(dialog);
            Set(dialog, "characterDataPlate", Enumerable.Range(0, SCHOOL_CHARACTER_NUM)
                .Select(i => SchoolDataPlate(Child<CharacterDataPlate>(body, "characterDataPlate" + i))).ToArray());
            System.Type rowType = dialog.GetType().GetNestedType("PitchTypeParam");
            System.Array rows = System.Array.CreateInstance(rowType, SCHOOL_PITCH_TYPE_NUM);
            for (int i = 0; i < SCHOOL_PITCH_TYPE_NUM; i++)
            {
                object row = System.Activator.CreateInstance(rowType);
                Set(row, "param", Enumerable.Range(0, SCHOOL_GAUGE_STEP_NUM).Select(o => Child<tk2dSprite>(body, "pitchType" + i + "_" + o)).ToArray());
                Set(row, "none", Child<Transform>(body, "pitchType" + i + "_none").gameObject);
                rows.SetValue(row, i);
            }
            Set(dialog, "pitchTypeParamList", rows);
        }

        /// <summary>A SimpleDialogBase's background and dialog body, hidden until it opens (so their parts are set here).</summary>
        private static Transform SchoolDialogBody(SimpleDialogBase dialog)
        {
            Transform back = Child<Transform>(dialog, "backGround"), body = Child<Transform>(dialog, "dialog");
            back.gameObject.SetActive(false);
            body.gameObject.SetActive(false);
            Set(dialog, "backGround", back.gameObject);
            Set(dialog, "dialog", body.gameObject);
            return body;
        }

        /// <summary>A player plate: its own name field, batting order and position labels, bat button, lock fade.</summary>
        private static CharacterDataPlate SchoolDataPlate(CharacterDataPlate plate)
        {
            InputFieldCustom name = TextField(plate, "characterName");
            Set(name, "mText", Child<TMPro.TextMeshPro>(name, "text"));
            Set(plate, "characterName", name);
            Set(plate, "battingOrder", Child<TMPro.TextMeshPro>(plate, "battingOrder"));
            Set(plate, "positionType", Child<TMPro.TextMeshPro>(plate, "positionType"));
            Set(plate, "batBtnUnderlay", Child<Transform>(plate, "batBtnUnderlay"));
            Set(plate, "lockFade", Child<Transform>(plate, "lockFade").gameObject);
            return plate;
        }

        private static GameObject SchoolEditPrefab()
        {
            Scene_SchoolEdit scene = Root<Scene_SchoolEdit>("Scene_SchoolEdit");
            ScrollManager scroll = Child<ScrollManager>(scene, "scrollManager");
            scroll.mScrollObj = Child<Transform>(scroll, "scrollObj").gameObject;
            Set(scene, "scrollManager", scroll);
            Set(scene, "schoolName", TextField(scene, "schoolName"));
            // the plate prefab the scene instantiates nine times under the scroll object
            Set(scene, "characterDataPlatePref", SchoolDataPlate(Root<CharacterDataPlate>("CharacterDataPlate")));
            tk2dSprite desc = Child<tk2dSprite>(scene, "touchChangeDesc");
            Set(scene, "touchChangeDesc", desc.gameObject.AddComponent<tk2dSpriteController>());
            // the suffix pull-down: one item (a button: a touch on it keeps the pull-down open) per SchoolData.schoolNameTypeList entry
            Transform pulldown = Child<Transform>(scene, "schoolNamePulldown");
            Set(scene, "schoolNamePulldownList", Enumerable.Range(0, SchoolData.schoolNameTypeList.Length)
                .Select(i => Child<BoxCollider>(pulldown, "schoolNamePulldown" + i).gameObject).ToArray());

            PitchTypeParamsSetting pitch = Child<PitchTypeParamsSetting>(scene, "pitchTypeParamsSetting");
            Transform body = SchoolDialogBody(pitch);
            Set(pitch, "pichTypeParamGauges", Enumerable.Range(0, SCHOOL_PITCH_TYPE_NUM).Select(i =>
            {
                PichTypeParamGauge gauge = Child<PichTypeParamGauge>(body, "pichTypeParamGauge" + i);
                Set(gauge, "gaugeScale", Enumerable.Range(0, SCHOOL_GAUGE_STEP_NUM).Select(o => Child<tk2dSlicedController>(gauge, "gaugeScale" + o)).ToArray());
                return gauge;
            }).ToArray());
            Set(scene, "pitchTypeParamsSetting", pitch);
            return scene.gameObject;
        }

        /// <summary>A text field: a tap on it (its tk2dButton) opens the keyboard.</summary>
        private static InputFieldCustom TextField(Component parent, string name)
        {
            InputFieldCustom field = Child<InputFieldCustom>(parent, name);
            tk2dButton button = field.gameObject.AddComponent<tk2dButton>();
            button.targetObject = field.gameObject;
            button.messageName = "ClickInputField";
            return field;
        }

        /// <summary>A tk2d button on a sprite (the controller adds its tk2dButton).</summary>
        private static tk2dButtonController SchoolButton(Component parent, string name)
        {
            return Child<tk2dSprite>(parent, name).gameObject.AddComponent<tk2dButtonController>();
        }
    }
}
