// The player's prefab table, tournament part: the scene prefab "Scene_Tournament" with the bracket's eight
// school plates, its lines (rounds of 4, 2 and 1 matches), the productions (opening, match start, elimination,
// victory with its fireworks), the reward, school-details and help dialogs. Lengths come from the code's own indexing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        static partial void RegisterTournament()
        {
            sPrefabs["Scene_Tournament"] = TournamentScene;
        }

        private static GameObject TournamentScene()
        {
            Scene_Tournament scene = Root<Scene_Tournament>("Scene_Tournament");
            // one background colour per stage (GameSaveData.TournamentType)
            Set(scene, "backGroundColor", Enumerable.Repeat(Color.white, (int)GameSaveData.TournamentType.MAX).ToArray());

            // the bracket: 8 school plates, and 3 rounds of lines (4, 2, 1 matches)
            Set(scene, "schoolData", Enumerable.Range(0, 8).Select(i => TnSchoolPlate(scene, "schoolData" + i)).ToArray());
            var rounds = new List<Scene_Tournament.TournamentLineList>();
            for (int r = 0; r < 3; r++)
                rounds.Add(new Scene_Tournament.TournamentLineList { line = Enumerable.Range(0, 4 >> r).Select(m => TnLine(scene, "line" + r + "_" + m)).ToArray() });
            Set(scene, "tournamentLineList", rounds);

            TournamentRewardDialog reward = Child<TournamentRewardDialog>(scene, "tournamentRewardDialog");
            // [0] help prefectural/regional, [1] help national, [2] won prefectural/regional, [3] won national
            Set(reward, "dialogList", Enumerable.Range(0, 4).Select(i => Child<Transform>(reward, "dialog" + i).gameObject).ToArray());
            Set(reward, "pointText", new[] { Child<TMPro.TextMeshPro>(reward, "pointText") });
            Set(scene, "tournamentRewardDialog", reward);
            SchoolDetailsDialog details = Child<SchoolDetailsDialog>(scene, "schoolDetailsDialog");
            SchoolDetailsDialogParts(details);
            Set(scene, "schoolDetailsDialog", details);
            Set(scene, "helpDialog", Child<SimpleDialogBase>(scene, "helpDialog"));

            OpenProduction open = Child<OpenProduction>(scene, "openProduction");
            Set(open, "fade", TnSprite(open, "fade", true));
            Set(open, "ballSprite", TnSprite(open, "ballSprite", false));
            Set(scene, "openProduction", open);

            BattleStartProduction start = Child<BattleStartProduction>(scene, "battleStartProduction");
            Set(start, "back", TnSprite(start, "back", true));
            Set(start, "fade", TnSprite(start, "fade", false));
            // the "V" and the "S"
            Set(start, "vsEffect", new[] { Child<ParticleController>(start, "vsEffect0"), Child<ParticleController>(start, "vsEffect1") });
            Set(start, "schoolNameBack", new[] { Child<tk2dSlicedController>(start, "schoolNameBack0"), Child<tk2dSlicedController>(start, "schoolNameBack1") });
            Set(start, "schoolNameText", new[] { Child<TMPro.TextMeshPro>(start, "schoolNameText0"), Child<TMPro.TextMeshPro>(start, "schoolNameText1") });
            Set(scene, "battleStartProduction", start);

            LoseProduction lose = Child<LoseProduction>(scene, "loseProduction");
            Set(lose, "back", TnSprite(lose, "back", true));
            Set(lose, "navigatorBack", TnSprite(lose, "navigatorBack", false));
            Set(lose, "ball", TnSprite(lose, "ball", false));
            // the letters of "敗退", each spinning in on its own anchor
            Transform[] anchors = { Child<Transform>(lose, "vsTextAnchor0"), Child<Transform>(lose, "vsTextAnchor1") };
            Set(lose, "vsTextAnchor", anchors);
            Set(lose, "vsText", anchors.Select((a, i) => Child<ParticleController>(a, "vsText" + i)).ToArray());
            Set(lose, "spotLight", new[] { Child<Transform>(lose, "spotLight0"), Child<Transform>(lose, "spotLight1") });
            Set(scene, "loseProduction", lose);

            VictoryProduction victory = Child<VictoryProduction>(scene, "victoryProduction");
            Set(victory, "fireWorksManagerFade", TnSprite(victory, "fireWorksManagerFade", true));
            Set(victory, "navigatorBack", TnSprite(victory, "navigatorBack", false));
            Set(victory, "fireWorksManager", TnFireWorks(victory));
            Set(victory, "tournamentRewardDialog", reward);
            Set(scene, "victoryProduction", victory);

            Set(scene, "navigatorBack", TnSprite(scene, "navigatorBack", false));
            return scene.gameObject;
        }

        /// <summary>A tk2d sprite with its controller; a tap target (a collider) where the code waits for a touch on it.</summary>
        private static tk2dSpriteController TnSprite(Component parent, string name, bool tapTarget)
        {
            tk2dSprite sprite = Child<tk2dSprite>(parent, name);
            if (tapTarget) sprite.gameObject.AddComponent<BoxCollider>();
            return sprite.gameObject.AddComponent<tk2dSpriteController>();
        }

        /// <summary>A school plate: the name (front and back of the flipping plate), the button, the representative label.</summary>
        private static TournamentSchoolData TnSchoolPlate(Component parent, string name)
        {
            TournamentSchoolData plate = Child<TournamentSchoolData>(parent, name);
            Set(plate, "schoolNameText", new[] { Child<TMPro.TextMeshPro>(plate, "schoolNameText0"), Child<TMPro.TextMeshPro>(plate, "schoolNameText1") });
            tk2dSlicedSprite button = Child<tk2dSlicedSprite>(plate, "button");
            button.gameObject.AddComponent<BoxCollider>();
            Set(plate, "button", button.gameObject.AddComponent<tk2dButtonController>());
            return plate;
        }

        /// <summary>A bracket line of one match: each side's first and second segment, the segment on to the next round,
        /// the three animated segments and the two scores.</summary>
        private static TournamentLine TnLine(Component parent, string name)
        {
            TournamentLine line = Child<TournamentLine>(parent, name);
            Set(line, "firstLine", new[] { Child<tk2dSlicedController>(line, "firstLine0"), Child<tk2dSlicedController>(line, "firstLine1") });
            Set(line, "secondLine", new[] { Child<tk2dSlicedController>(line, "secondLine0"), Child<tk2dSlicedController>(line, "secondLine1") });
            Set(line, "animationLine", Enumerable.Range(0, 3).Select(i => Child<tk2dSlicedController>(line, "animationLine" + i)).ToArray());
            Set(line, "pointText", new[] { Child<TMPro.TextMeshPro>(line, "pointText0"), Child<TMPro.TextMeshPro>(line, "pointText1") });
            return line;
        }

        /// <summary>The fireworks: a manager with its launch area, its list of three kinds (the prefectural stage uses kind 0,
        /// the regional 0-2, the national all), each a prefab of one particle system that destroys itself.</summary>
        private static FireWorksManager TnFireWorks(Component parent)
        {
            FireWorksManager manager = Child<FireWorksManager>(parent, "fireWorksManager");
            manager.gameObject.AddComponent<BoxCollider2D>();
            manager.IsLoop = true;      // launches until the production stops it (IsPlay = false, then FadeOut)
            FireWorksList list = Child<FireWorksList>(manager, "fireWorksList");
            var kinds = new FireWorksEffect[3];
            for (int i = 0; i < kinds.Length; i++)
            {
                FireWorksEffect effect = Root<FireWorksEffect>("FireWorks" + i);
                ParticleSystem particle = Child<ParticleSystem>(effect, "particle");
                Set(effect, "particleList", new[] { particle });
                // gone once the longest-lived shell (its lifetime stretched by the manager's widest range) has burst
                FireWorksDestroyScript destroy = effect.gameObject.AddComponent<FireWorksDestroyScript>();
                destroy.FireWork = effect.gameObject;
                destroy.DestroyTime = particle.main.startLifetimeMultiplier * manager.ExplosionRangeMax;
                kinds[i] = effect;
            }
            Set(list, "fireWorksList", kinds);
            Set(manager, "fireWorksList", list);
            return manager;
        }
    }
}
