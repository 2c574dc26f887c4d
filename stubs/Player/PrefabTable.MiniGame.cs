// The player's prefab table, mini game part: the scene prefab "Scene_MiniGame" (batting at a desk "pinball") with
// the managers its code finds as singletons and the objects they move.
using System.Linq;
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        static partial void RegisterMiniGame()
        {
            sPrefabs["Scene_MiniGame"] = MiniGameScene;
        }

        private static GameObject MiniGameScene()
        {
            MiniGameManager game = Root<MiniGameManager>("Scene_MiniGame");
            // MoveCamera moves and turns the camera's parent
            Set(game, "mainCamera", Child<Camera>(Child<Transform>(game, "CameraAnchor"), "Camera"));

            // the ball: MiniGameBallScript moves its own rigidbody (tag "Ball": the bat's contact checks it)
            MiniGameBallManager balls = Child<MiniGameBallManager>(game, "BallManager");
            MiniGameBallScript ball = Child<MiniGameBallScript>(balls, "Ball");
            ball.tag = MiniGameBallManager.TAG_BALL;
            Set(ball, "ballRigidbody", ball.gameObject.AddComponent<Rigidbody>());
            Set(balls, "ball", ball);
            // the desk the ball rolls on (tag "Desk")
            Child<BoxCollider>(game, "Desk").tag = MiniGameBallManager.TAG_DESK;

            // the bat turns on the batter's rigidbody; the bat prefab and the tip hang under it, and the stop trigger
            // (MiniGameStopBatScript) resets it when the swung bat reaches it
            MiniGameBatManager bats = Child<MiniGameBatManager>(game, "BatManager");
            Rigidbody batter = Child<Rigidbody>(bats, "Batter");
            batter.tag = "Bat";
            batter.gameObject.AddComponent<MiniGameBatterScript>();
            Set(bats, "batRigidbody", batter);
            Set(bats, "batTipObj", Child<Transform>(batter, "BatTip"));
            Set(bats, "stopBatObj", Child<MiniGameStopBatScript>(bats, "StopBat").transform);

            // the catcher wears uniform 0 (its renderer) and is what a missed ball hits (tag "Catcher")
            MiniGameCatcherManager catcher = Child<MiniGameCatcherManager>(game, "CatcherManager");
            MeshRenderer catcherObj = Child<MeshRenderer>(catcher, "Catcher");
            catcherObj.tag = MiniGameBallManager.TAG_CATCHER;
            Set(catcher, "catcherObj", catcherObj.gameObject);

            // the roulette's reel: one item per stop number the code pays out (0 retry, 1: 20P, 2: 50P, 3: 100P)
            MiniGameRouletteManager roulette = Child<MiniGameRouletteManager>(game, "RouletteManager");
            Transform reel = Child<Transform>(roulette, "rouletteObj");
            Set(roulette, "rouletteObj", reel.gameObject);
            Set(roulette, "hitCheckRoulette", Enumerable.Range(0, 4).Select(i => Child<Transform>(reel, "RouletteItem" + i)).ToArray());

            Child<MiniGameResultManager>(game, "ResultManager");
            Child<MainTextUI>(game, "MainTextUI");
            Child<LayoutManager>(game, "LayoutManager");
            Child<MiniGameMoveEraser>(game, "Eraser");
            Child<MiniGameRotPencil>(game, "Pencil");
            return game.gameObject;
        }
    }
}
