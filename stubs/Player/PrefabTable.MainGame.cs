// The player's prefab table, match part: the scene prefab "Scene_MainGame" (the baseball match) with the managers its
// code finds as singletons and the objects they move, the stages "Stage/<name>" (StageData), the interim score
// boards "<N>InningInterimReport", and the boot-scene managers the match finds (StageListManager, GlobalCameraManager).
// Positions: home plate at the origin, the pitcher's mound at +z (the ball flies toward -z), first base at +x.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        /// <summary>The stages: the tournament plays areas 0..5 (Scene_Tournament SetSelectArea(5)), so six.</summary>
        private const int STAGE_NUM = 6;

        /// <summary>The innings of each score board (InterimReportScore's clip tables: 3 → up to 6 with extra innings, 9 → 12).</summary>
        private static readonly Dictionary<int, int> REPORT_FRAMES = new Dictionary<int, int> { { 3, 6 }, { 5, 5 }, { 9, 12 } };

        static partial void RegisterMainGame()
        {
            sPrefabs["Scene_MainGame"] = MainGameScene;
            for (int i = 0; i < STAGE_NUM; i++)
            {
                string name = StageName(i);
                sPrefabs["Stage/" + name] = () => StagePrefab(name);
            }
            foreach (var kv in REPORT_FRAMES)
            {
                int innings = kv.Key, frames = kv.Value;
                sPrefabs[innings + "InningInterimReport"] = () => InterimReportPrefab(innings + "InningInterimReport", frames);
            }
        }

        private static string StageName(int no) { return "stage_" + no.ToString("00"); }

        /// <summary>The boot scene's part for the match: the stage list (its Awake sizes the prefab cache before the match
        /// loads) and the camera manager whose camera is the 2D (tk2d) camera the name labels are drawn with.</summary>
        private static IEnumerable<GameObject> MatchBootObjects(tk2dCamera camera)
        {
            StageListManager stages = Root<StageListManager>("StageListManager");
            stages.objNameList = Enumerable.Range(0, STAGE_NUM).Select(StageName).ToList();
            GlobalCameraManager cameras = Root<GlobalCameraManager>("GlobalCameraManager");
            Set(cameras, "mMainCamera", camera.GetComponent<Camera>());
            return new[] { stages.gameObject, cameras.gameObject };
        }

        /// <summary>A stage: StageData with the defence positions (PositionType order), the desks and the batter's boxes.</summary>
        private static GameObject StagePrefab(string name)
        {
            StageData stage = Root<StageData>(name);
            Vector3[] defense = { new Vector3(0f, 0f, 1.8f), new Vector3(0f, 0f, -0.4f), new Vector3(1.6f, 0f, 2f), new Vector3(0.7f, 0f, 3.3f),
                new Vector3(-1.6f, 0f, 2f), new Vector3(-0.7f, 0f, 3.3f), new Vector3(-2.5f, 0f, 5f), new Vector3(0f, 0f, 6f), new Vector3(2.5f, 0f, 5f) };
            stage.defenseAnchor = Names<GameDataParams.PositionType>().Select((n, i) => At(Child<Transform>(stage, "Defense_" + n), defense[i])).ToArray();
            stage.deskAnchor = Names<StageData.DeskAnchorType>().Select((n, i) => At(Child<Transform>(stage, "Desk_" + n), new Vector3(i - 1, 0f, 4f))).ToArray();
            // a right-handed batter stands on the third-base side (-x)
            stage.batterAnchor = new[] { At(Child<Transform>(stage, "Batter_LEFT"), new Vector3(0.35f, 0f, 0f)),
                At(Child<Transform>(stage, "Batter_RIGHT"), new Vector3(-0.35f, 0f, 0f)) };
            // the desk the game is played on (tag "Desk"): a ball that lands on it rolls and slows down (BallScript.OnCollisionStay)
            Tagged(Child<BoxCollider>(stage, "Desk"), BallManager.TAG_DESK);
            return stage.gameObject;
        }

        /// <summary>A score board of that many innings (the inning numbers, both rows, the totals and the school names); the
        /// inning numbers and the "R" label hold their text (the code never writes them).</summary>
        private static GameObject InterimReportPrefab(string name, int frames)
        {
            InterimReportScore board = Root<InterimReportScore>(name);
            Set(board, "topPlayerScoreText", Texts(board, "TopScore", frames));
            Set(board, "botPlayerScoreText", Texts(board, "BotScore", frames));
            Set(board, "inningNoText", Texts(board, "InningNo", frames).Select((t, i) => { t.text = (i + 1).ToString(); return t; }).ToArray());
            Set(board, "schoolNameText", Texts(board, "SchoolName", 2));
            // it is made under the hidden report panel, where the scene-data rule does not reach: the rest of its fields
            Set(board, "topPlayerTotalScoreText", Child<TextMeshPro>(board, "TopTotal"));
            Set(board, "botPlayerTotalScoreText", Child<TextMeshPro>(board, "BotTotal"));
            TextMeshPro run = Child<TextMeshPro>(board, "R");
            run.text = "R";
            Set(board, "runText", run);
            Set(board, "scoreBoardFrame", Child<tk2dClippedSprite>(board, "Frame"));
            Set(board, "extraScoreBoardFrame", Child<tk2dClippedSprite>(board, "ExtraFrame"));
            Set(board, "totalScoreFrame", Child<tk2dSprite>(board, "TotalFrame"));
            Set(board, "scoreObj", Child<Transform>(board, "Scores").gameObject);
            return board.gameObject;
        }

        private static TextMeshPro[] Texts(Component parent, string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => Child<TextMeshPro>(parent, name + i)).ToArray();
        }

        private static T At<T>(T c, Vector3 localPosition) where T : Component
        {
            c.transform.localPosition = localPosition;
            return c;
        }

        private static GameObject Tagged(Component c, string tag)
        {
            c.gameObject.tag = tag;
            return c.gameObject;
        }

        /// <summary>The match scene.</summary>
        private static GameObject MainGameScene()
        {
            Scene_MainGame scene = Root<Scene_MainGame>("Scene_MainGame");

            // MoveCamera moves and turns the camera's parent
            MainGameManager game = Child<MainGameManager>(scene, "MainGameManager");
            Camera stageCamera = Child<Camera>(At(Child<Transform>(scene, "CameraRig"), new Vector3(0f, 18f, 0f)), "StageCamera");
            Set(game, "mainCamera", stageCamera);

            Child<StageManager>(scene, "StageManager");
            Child<AudienceManager>(scene, "AudienceManager");
            At(Child<MoveChangeAnim>(scene, "MoveChangeAnim"), new Vector3(0f, 0f, -1f));   // the way to the benches
            At(Child<CpuArtificialIntelligence>(scene, "CpuArtificialIntelligence"), Vector3.zero);   // home plate

            // the pitcher, the catcher (tag "Catcher": what a missed ball hits) and the seven fielders, each with its uniform
            // renderer; a fielder (tag "Fielder") holds its catch zone (tag "FielderOut"), whose parent's name says who jumps
            PitcherManager pitcher = Child<PitcherManager>(scene, "PitcherManager");
            MeshRenderer pitcherObj = At(Child<MeshRenderer>(pitcher, "Pitcher"), new Vector3(0f, 0f, 1.9f));
            Set(pitcher, "pitcherObj", pitcherObj.gameObject);
            CatcherManager catcher = Child<CatcherManager>(scene, "CatcherManager");
            Set(catcher, "catcherObj", Tagged(At(Child<MeshRenderer>(catcher, "Catcher"), new Vector3(0f, 0f, -0.4f)), BallManager.TAG_CATCHER));
            FielderManager fielders = Child<FielderManager>(scene, "FielderManager");
            string[] fielderNames = { "FielderFirst", "FielderSecond", "FielderThird", "FielderShort", "FielderLeft", "FielderCenter", "FielderRight" };
            Vector3[] fielderPos = { new Vector3(1.6f, 0f, 2f), new Vector3(0.7f, 0f, 3.3f), new Vector3(-1.6f, 0f, 2f), new Vector3(-0.7f, 0f, 3.3f),
                new Vector3(-2.5f, 0f, 5f), new Vector3(0f, 0f, 6f), new Vector3(2.5f, 0f, 5f) };
            Set(fielders, "chara", fielderNames.Select((n, i) =>
            {
                MeshRenderer f = At(Child<MeshRenderer>(fielders, n), fielderPos[i]);
                Tagged(f, BallManager.TAG_FIELDER);
                Tagged(Child<BoxCollider>(f, "FielderOut"), BallManager.TAG_FIELDER_OUT);
                return f.transform;
            }).ToArray());

            // the ball at the pitcher's hand (tag "Ball"), its mesh, trails and the "parameter max" effects (0 straight, 1 breaking)
            BallManager balls = Child<BallManager>(scene, "BallManager");
            BallScript ball = At(Child<BallScript>(balls, "Ball"), new Vector3(0f, 0.1f, 1.8f));
            ball.tag = BallManager.TAG_BALL;
            Set(ball, "ballRigidbody", ball.gameObject.AddComponent<Rigidbody>());
            Set(balls, "ball", ball);
            Set(balls, "ballMeshObj", Child<MeshRenderer>(ball, "BallMesh").gameObject);
            Set(balls, "parameterMaxEffect", new[] { Child<ParticleSystem>(balls, "ParameterMaxStraight"), Child<ParticleSystem>(balls, "ParameterMaxBreaking") });
            Set(balls, "pitcherChara", pitcherObj.transform);

            // the bat turns on the batter's rigidbody (tag "Bat", BatterScript takes the ball's contact), which stays in
            // the batter's box; the bat prefab and the tip hang under it; the stop trigger resets the swung bat
            BatManager bats = Child<BatManager>(scene, "BatManager");
            bats.gameObject.AddComponent<BoxCollider>();   // the zone the CPU batter swings at (OnTriggerEnter)
            Rigidbody batter = Child<Rigidbody>(bats, "Batter");
            batter.tag = BallManager.TAG_BAT;
            batter.constraints = RigidbodyConstraints.FreezePosition;
            Set(bats, "batRigidbody", batter);
            Set(bats, "batterObj", batter.gameObject.AddComponent<BatterScript>());
            Set(bats, "batTipObj", Child<Transform>(batter, "BatTip"));
            StopBatScript stop = Child<StopBatScript>(bats, "StopBat");
            stop.gameObject.AddComponent<BoxCollider>();
            Set(bats, "stopBatObj", stop.transform);

            // runners: the base anchors (0 home, 1-3), the ways to the benches, four runners each with its "Object" mesh
            RunnerManager runners = Child<RunnerManager>(scene, "RunnerManager");
            Vector3[] bases = { Vector3.zero, new Vector3(1.5f, 0f, 1.5f), new Vector3(0f, 0f, 3f), new Vector3(-1.5f, 0f, 1.5f) };
            Set(runners, "baseAnchor", bases.Select((p, i) => At(Child<Transform>(runners, "Base" + i), p)).ToArray());
            Set(runners, "homeInMovePathRight", Enumerable.Range(1, 3).Select(i => At(Child<Transform>(runners, "PathRight" + i), new Vector3(0.5f * i, 0f, -0.4f * i))).ToArray());
            Set(runners, "homeInMovePathLeft", Enumerable.Range(1, 3).Select(i => At(Child<Transform>(runners, "PathLeft" + i), new Vector3(-0.5f * i, 0f, -0.4f * i))).ToArray());
            Set(runners, "runnerChara", Enumerable.Range(0, 4).Select(i =>
            {
                RunnerScript r = Child<RunnerScript>(runners, "Runner" + i);
                Child<MeshRenderer>(r, "Object");
                return r;
            }).ToArray());

            // the HUD: ball/strike/out icons on the board, the runner icons on the bases
            BallCountManager count = Child<BallCountManager>(scene, "BallCountManager");
            Transform board = Child<Transform>(count, "Board");
            Set(count, "board", board.gameObject);
            Set(count, "ballCountIcon", Enumerable.Range(0, 3).Select(i => Child<tk2dSprite>(board, "BallIcon" + i)).ToArray());
            Set(count, "strikeCountIcon", Enumerable.Range(0, 2).Select(i => Child<tk2dSprite>(board, "StrikeIcon" + i)).ToArray());
            Set(count, "outCountIcon", Enumerable.Range(0, 2).Select(i => Child<tk2dSprite>(board, "OutIcon" + i)).ToArray());
            RunnerDisplay runnerDisplay = Child<RunnerDisplay>(scene, "RunnerDisplay");
            Transform baseObj = Child<Transform>(runnerDisplay, "Base");
            Set(runnerDisplay, "baseObj", baseObj.gameObject);
            Set(runnerDisplay, "runnerIcon", Enumerable.Range(1, 3).Select(i => Child<tk2dSprite>(baseObj, "RunnerIcon" + i)).ToArray());

            // the pitcher's UI: the arrow panel (touchable) with one icon per pitch type (touchable, in enum order from the
            // left: the icon's x is the way the pitch breaks), each with its circle and five gauge steps (param 0-5); the UI sits at
            // the 2D camera's centre, so a two-player match's panels (local y -390 / 387) are in each player's half
            PitcherUI pitcherUI = At(Child<PitcherUI>(scene, "PitcherUI"), new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
            tk2dSprite arrow = Child<tk2dSprite>(pitcherUI, "PitcherArrow");
            arrow.gameObject.AddComponent<BoxCollider>();
            Set(pitcherUI, "pitcherArrow", arrow);
            Set(pitcherUI, "ballArrow", Child<tk2dSprite>(pitcherUI, "BallArrow"));
            Set(pitcherUI, "stageCamera", stageCamera);
            List<string> pitchTypes = Names<GameDataParams.PitchType>();
            int straight = (int)GameDataParams.PitchType.STRAIGHT;
            Set(pitcherUI, "pitchData", pitchTypes.Select((n, i) =>
            {
                BoxCollider icon = At(Child<BoxCollider>(arrow, "Pitch_" + n), new Vector3((i - straight) * 120f, 0f, 3f));
                return new PitchTypeData
                {
                    typeObj = icon.gameObject,
                    circle = Child<tk2dSprite>(icon, "Circle"),
                    gauge = Enumerable.Range(0, 5).Select(k => Child<tk2dSprite>(icon, "Gauge" + k)).ToArray(),
                };
            }).ToArray());

            // the name labels: runners 0-3 and the batter (4); the defence in PositionType order
            CharacterNameManager names = Child<CharacterNameManager>(scene, "CharacterNameManager");
            Set(names, "offenceName", Enumerable.Range(0, 4).Select(i => Child<CharaNameScript>(names, "RunnerName" + i))
                .Concat(new[] { Child<CharaNameScript>(names, "BatterName") }).ToArray());
            Set(names, "diffenceName", Names<GameDataParams.PositionType>().Select(n => Child<CharaNameScript>(names, "Name_" + n)).ToArray());

            // the hit roulette: its reel of four items (single, double, out, and the double play shown with runners on)
            HitCheckRouletteManager roulette = Child<HitCheckRouletteManager>(scene, "HitCheckRouletteManager");
            Transform reel = Child<Transform>(roulette, "Roulette");
            Set(roulette, "rouletteObj", reel.gameObject);
            Set(roulette, "hitCheckRoulette", new[] { "Single", "Double", "Out", "DoublePlay" }.Select(n => Child<Transform>(reel, "Roulette" + n)).ToArray());

            // the teammates who celebrate a home run (up to five with a walk-off)
            HomerunTeammateChara teammates = Child<HomerunTeammateChara>(scene, "HomerunTeammateChara");
            Set(teammates, "charaObj", Enumerable.Range(0, 5).Select(i => Child<MeshRenderer>(teammates, "Teammate" + i).gameObject).ToArray());

            // the big centre text
            MainTextUI text = Child<MainTextUI>(scene, "MainTextUI");
            Transform textObj = Child<Transform>(text, "TextEffect");
            Set(text, "textEffectObj", textObj.gameObject);
            Set(text, "textEffect", Child<TextMeshPro>(textObj, "Text"));

            Child<ScoreManager>(scene, "ScoreManager");
            Child<LayoutManager>(scene, "LayoutManager");
            Child<InterimReportManager>(scene, "InterimReportManager");
            Child<PauseManager>(scene, "PauseManager");

            // the result panel: score, school names and crown, the buttons (retry's label is its child "Text")
            ResultManager result = Child<ResultManager>(scene, "ResultManager");
            Transform resultObj = Child<Transform>(result, "Result");
            Set(result, "resultObj", resultObj.gameObject);
            Set(result, "backSprite", Child<tk2dSlicedSprite>(resultObj, "Back"));
            Set(result, "resultTextSprite", Child<tk2dSprite>(resultObj, "ResultText"));
            Set(result, "resultSprite", Child<tk2dSprite>(resultObj, "ResultSprite"));
            Set(result, "resultEffectAnchor", Child<Transform>(resultObj, "ResultEffectAnchor"));
            Transform scoreObj = Child<Transform>(resultObj, "Score");
            Set(result, "scoreObj", scoreObj.gameObject);
            Set(result, "scoreText", Texts(scoreObj, "ScoreText", 2));
            Set(result, "schoolNameText", Texts(scoreObj, "SchoolName", 2));
            Set(result, "crownSprite", Child<tk2dSprite>(scoreObj, "Crown"));
            Set(result, "calledGameIcon", Child<tk2dSprite>(scoreObj, "CalledGameIcon"));
            Transform buttons = Child<Transform>(resultObj, "Buttons");
            Set(result, "buttonObj", buttons.gameObject);
            Set(result, "titleButton", MatchButton(buttons, "TitleButton"));
            tk2dButtonController retry = MatchButton(buttons, "RetryButton");
            Child<TextMeshPro>(retry, "Text");
            Set(result, "retryButton", retry);
            Set(result, "backButton", MatchButton(buttons, "BackButton"));
            return scene.gameObject;
        }

        /// <summary>A tk2d button of the match: its sprite and the controller.</summary>
        private static tk2dButtonController MatchButton(Component parent, string name)
        {
            return Child<tk2dSprite>(parent, name).gameObject.AddComponent<tk2dButtonController>();
        }
    }
}
