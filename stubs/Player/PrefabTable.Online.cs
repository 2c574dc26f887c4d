// The player's prefab table, online part: the scene prefab "Scene_OnlineBattle" (Scene_Online and its
// screens: profile, main with the Japan map, bat list viewer, ranking; the dialogs) and the prefabs its screens instantiate
// (the weekly ranking panel, the profile picker and the title picker, each with its InfiniteScroll list and row). Only what the jobs cannot run
// without is set: which objects a screen holds, the array lengths the code indexes (from its own enums), the objects
// the code finds by name, and the frames and dialogs that the scene starts hidden. The rest is filled by the scene-data rule.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        static partial void RegisterOnline()
        {
            sPrefabs["Scene_OnlineBattle"] = OnlineScene;
        }

        // ---------------- the scene ----------------
        private static GameObject OnlineScene()
        {
            Scene_Online scene = Root<Scene_Online>("Scene_OnlineBattle");
            OnlineMain main = Child<OnlineMain>(scene, "OnlineMain");
            OnlineProfile profile = Child<OnlineProfile>(scene, "OnlineProfile");
            OnlineRanking ranking = Child<OnlineRanking>(scene, "OnlineRanking");
            Set(scene, "onlineMain", main);
            Set(scene, "onlineProfile", profile);
            Set(scene, "onlineRanking", ranking);
            OnlineSelect select = Child<OnlineSelect>(scene, "OnlineSelect");
            Set(scene, "onlineSelect", select);
            // each screen's frame starts hidden: Show opens it
            OnlineProfileScreen(scene, profile);
            OnlineMainScreen(main);
            OnlineRankingScreen(ranking);
            OnlineSelectScreen(select);

            // the dialogs start hidden; their panels are indexed by their own DIALOG_TYPE
            scene.accessFailedDialog = OnDialog<OnlineAccessFailedDialog>(scene, "OnlineAccessFailedDialog", 1);
            scene.battleDialog = OnDialog<OnlineBattleDialog>(scene, "OnlineBattleDialog", OnCount<OnlineBattleDialog.DIALOG_TYPE>());
            Set(scene.battleDialog, "mRewardManager", OnRewardDialog<OnlineRewardManager>(scene.battleDialog, "mRewardManager"));
            scene.editableDialog = OnDialog<OnlineEditableDialog>(scene, "OnlineEditableDialog", OnCount<OnlineEditableDialog.DIALOG_TYPE>());
            scene.serverDialog = OnDialog<OnlineServerDialog>(scene, "OnlineServerDialog", OnCount<OnlineServerDialog.DIALOG_TYPE>());
            scene.rankingDialog = OnDialog<OnlineRankingDialog>(scene, "OnlineRankingDialog", OnCount<OnlineRankingDialog.DIALOG_TYPE>());
            scene.pointDialog = OnDialog<OnlinePointDialog>(scene, "OnlinePointDialog", 1);
            OnlineHelpDialog help = OnDialog<OnlineHelpDialog>(scene, "OnlineHelpDialog", OnCount<OnlineHelpDialog.DIALOG_TYPE>());
            // one help page per screen
            foreach (string pages in new[] { "profilePage", "mainPage", "rankingPage" })
                Set(help, pages, new[] { OnHidden(help, pages + "0") });
            scene.helpDialog = help;
            scene.debugFailed = Child<OnlineDebugAccessFailed>(scene, "OnlineDebugAccessFailed");
            // the debug panel with one button per NiftyNetwork call
            Child<NetworkTest>(scene, "NetworkTest");
            return scene.gameObject;
        }

        /// <summary>Sign-up / profile edit: the form (one OnlineProfileUser, which both of OnlineProfile's fields name), its
        /// founding-year field (digits only: the code parses it as an int), the name plate (showing the school's name) and
        /// the team plate with the children the code finds by name.</summary>
        private static void OnlineProfileScreen(Scene_Online scene, OnlineProfile profile)
        {
            GameObject frame = OnHidden(profile, "Frame");
            Set(profile, "Frame", frame);
            GameObject profileFrame = OnNode(frame, "profileFrame");
            Set(profile, "profileFrame", profileFrame);
            Set(profile, "eraserFrame", OnNode(frame, "eraserFrame"));
            Set(profile, "buttonFrame", OnNode(frame, "buttonFrame"));
            Set(profile, "changeButtonFrame", OnNode(frame, "changeButtonFrame"));

            OnlineProfileUser user = Child<OnlineProfileUser>(profileFrame.transform, "OnlineProfileUser");
            Set(profile, "profileUser", user);
            Set(profile, "sceneProfileUser", user);

            tk2dSlicedSprite namePlate = Child<tk2dSlicedSprite>(user, "schoolName");
            Text nameText = Child<Text>(namePlate, "SchoolNameText");
            Set(profile, "schoolName", namePlate);
            Set(user, "textName", nameText);

            InputField founding = Child<InputField>(user, "schoolFounding");
            founding.characterValidation = InputField.CharacterValidation.Integer;
            Set(profile, "schoolFounding", founding);
            Set(user, "textfoundationDay", founding);

            tk2dSlicedSprite teamPlate = Child<tk2dSlicedSprite>(profileFrame.transform, "teamSelect");
            Child<tk2dSprite>(teamPlate, "text");
            Set(profile, "teamSelect", teamPlate);

            // the pickers are prefabs: the form they edit is handed to them when they are made (this one until then)
            OnlineProfileList list = ProfileListPrefab();
            list.onlineProfileUser = user;
            Set(user, "onlineProfileList", list);
            OnlineAchieveList achieve = AchieveListPrefab();
            achieve.onlineProfileUser = user;
            Set(user, "onlineAchieveList", achieve);
        }

        /// <summary>The title picker: one tab per TAG_TYPE (a page holding its own InfiniteScroll of OnlineAchieveBase rows,
        /// 95 high as OnlineAchieveList scrolls them, and a tab button with its "New" text), drawn like the profile picker.</summary>
        private static OnlineAchieveList AchieveListPrefab()
        {
            OnlineAchieveList list = Root<OnlineAchieveList>("OnlineAchieveList");
            list.ProfileColor = new[] { new Color(0.254f, 0.450f, 0.847f), Color.white };
            Set(list, "Frame", OnHidden(list, "Frame"));
            GameObject dialog = OnHidden(list, "dialog");
            Set(list, "dialog", dialog);
            int tabs = OnCount<OnlineAchieveList.TAG_TYPE>();
            var pages = new GameObject[tabs];
            var scrolls = new ScrollRect[tabs];
            var rows = new OnlineSetAchieveList[tabs];
            var buttons = new GameObject[tabs];
            var news = new Text[tabs];
            for (int i = 0; i < tabs; i++)
            {
                pages[i] = OnHidden(dialog.transform, "tagList" + i);
                scrolls[i] = Child<ScrollRect>(pages[i].transform, "scrollRect");
                rows[i] = OnScrollList<OnlineSetAchieveList>(scrolls[i], 95f, row => row.AddComponent<OnlineAchieveBase>());
                Set(rows[i], "scrollRect", scrolls[i]);
                buttons[i] = OnNode(dialog.transform, "tag" + i);
                news[i] = Child<Text>(buttons[i].transform, "new");
            }
            Set(list, "tagList", pages);
            Set(list, "scroll", scrolls);
            Set(list, "achieveList", rows);
            Set(list, "tagObject", buttons);
            Set(list, "tagNewList", news);
            return list;
        }

        /// <summary>The bat list viewer: twelve list buttons (ClickList0..11) and the five rarity stars (TextMesh).</summary>
        private static void OnlineSelectScreen(OnlineSelect select)
        {
            Set(select, "Frame", OnHidden(select, "Frame"));
            Set(select, "onlineSelectList", Enumerable.Range(0, 12)
                .Select(i => Child<OnlineSelectList>(select, "list" + i)).ToArray());
            Set(select, "rarity", Enumerable.Range(0, 5)
                .Select(i => Child<TextMesh>(select, "rarity" + i).gameObject).ToArray());
        }

        /// <summary>The picker for prefecture / tactics / particle: an InfiniteScroll of OnlineProfileBase rows (80 high,
        /// as OnlineProfileList scrolls them), drawn in ProfileColor[0] when selected, [1] otherwise.</summary>
        private static OnlineProfileList ProfileListPrefab()
        {
            OnlineProfileList list = Root<OnlineProfileList>("OnlineProfileList");
            list.ProfileColor = new[] { new Color(0.254f, 0.450f, 0.847f), Color.white };
            // hidden until Show has checked that the field may be edited
            Set(list, "Frame", OnHidden(list, "Frame"));
            GameObject dialog = OnHidden(list, "dialog");
            Set(list, "dialog", dialog);
            ScrollRect scroll = Child<ScrollRect>(dialog.transform, "scrollRect");
            list.scrollRect = scroll;
            OnlineSetProfileList rows = OnScrollList<OnlineSetProfileList>(scroll, 80f, row => row.AddComponent<OnlineProfileBase>());
            Set(rows, "scrollRect", scroll);
            Set(list, "profileList", rows);
            return list;
        }

        /// <summary>Home: the two profile cards and the Japan map under the screen's frame.</summary>
        private static void OnlineMainScreen(OnlineMain main)
        {
            GameObject frame = OnHidden(main, "Frame");
            Set(main, "Frame", frame);
            GameObject japanFrame = OnNode(frame, "japanFrame");
            Set(main, "japanFrame", japanFrame);
            foreach (string f in new[] { "rivalUserFrame", "myUserFrame", "buttonFrame" }) Set(main, f, OnNode(frame, f));
            Set(main, "myUser", Child<OnlineUser>(((GameObject)OnField(main, "myUserFrame")).transform, "myUser"));
            OnlineUser rival = Child<OnlineUser>(((GameObject)OnField(main, "rivalUserFrame")).transform, "rivalUser");
            Set(rival, "myFlg", false);
            Set(main, "rivalUser", rival);
            Set(main, "japan", JapanMap(japanFrame));
            Set(main, "onlineRankingRewardManager", OnRewardDialog<OnlineRankingRewardManager>(main, "onlineRankingRewardManager"));
            // the list of the wins' uniform rewards, one settled mark per reward
            OnlineRewardListManager rewards = OnRewardDialog<OnlineRewardListManager>(main, "OnlineRewardListManager");
            Set(rewards, "mSettledMark", Enumerable.Range(0, GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count)
                .Select(i => OnHidden(rewards, "mSettledMark" + i)).ToArray());
        }

        /// <summary>The Japan map: one marker per prefecture of OnlineUserData.AddressList, the crosshair and its four lines.</summary>
        private static OnlineJapan JapanMap(GameObject parent)
        {
            OnlineJapan japan = Child<OnlineJapan>(parent.transform, "OnlineJapan");
            japan.japan = Child<Image>(japan, "japan");
            Set(japan, "addressObject", Enumerable.Range(0, OnlineUserData.AddressList.Length)
                .Select(i => OnNode(japan.japan, "address" + i)).ToArray());
            GameObject target = OnNode(japan, "target");
            Set(japan, "target", target);
            foreach (OnlineJapanLine.STATE_TYPE side in Enum.GetValues(typeof(OnlineJapanLine.STATE_TYPE)))
            {
                OnlineJapanLine line = Child<OnlineJapanLine>(japan, "line_" + side);
                line.StateType = side;
                Set(line, "obj", OnNode(line, "obj"));
                Set(line, "target", target);
            }
            return japan;
        }

        /// <summary>Rankings: the screen and the weekly ranking panel prefab it instantiates under dailyParent.</summary>
        private static void OnlineRankingScreen(OnlineRanking ranking)
        {
            GameObject frame = OnHidden(ranking, "Frame");
            Set(ranking, "Frame", frame);
            Set(ranking, "buttonFrame", OnNode(frame, "buttonFrame"));
            Set(ranking, "dailyParent", OnNode(frame, "dailyParent"));
            Set(ranking, "weeklyRanking", DailyRankingPrefab());
            OnlineRankingRewardListManager rewards = OnRewardDialog<OnlineRankingRewardListManager>(ranking, "onlineRankingRewardListManager");
            // one title per rank step of a ranking's page (AchiveTag4: kind * 3 + step)
            Set(rewards, "achieveName", Enumerable.Range(0, GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Count)
                .Select(i => Child<TextMesh>(rewards, "achieveName" + i)).ToArray());
            Set(ranking, "onlineRankingRewardListManager", rewards);
            Child<OnlineChart>(frame.transform, "OnlineChart");
        }

        /// <summary>The weekly ranking panel: tabs (one per RANKING_KIND, a Text on an Image), and the list: an InfiniteScroll of
        /// OnlineRankBase rows, 83 high (OnlineDailyRanking scrolls it by rank * 83).</summary>
        private static OnlineDailyRanking DailyRankingPrefab()
        {
            OnlineDailyRanking panel = Root<OnlineDailyRanking>("OnlineDailyRanking");
            GameObject frame = OnNode(panel, "Frame");
            Set(panel, "Frame", frame);
            GameObject dialog = OnNode(frame, "dialog");
            Set(panel, "dialog", dialog);
            ScrollRect scroll = Child<ScrollRect>(dialog.transform, "scrollRect");
            panel.scrollRect = scroll;
            panel.scrollbar = Child<Scrollbar>(dialog.transform, "scrollbar");
            OnlineSetRanking rows = OnScrollList<OnlineSetRanking>(scroll, 83f, row => row.AddComponent<OnlineRankBase>());
            Set(rows, "scrollRect", scroll);
            Set(panel, "onlineSetRanking", rows);
            Set(panel, "tabText", Enumerable.Range(0, OnCount<NiftyNetwork.RANKING_KIND>())
                .Select(i => Child<Text>(Child<Image>(dialog.transform, "tab" + i), "text")).ToArray());
            return panel;
        }

        // ---------------- helpers ----------------
        /// <summary>An InfiniteScroll list (the scroll view's content) with its IInfiniteScrollSetup and the row template.</summary>
        private static T OnScrollList<T>(ScrollRect scroll, float rowHeight, Action<GameObject> row) where T : Component
        {
            GameObject content = OnNode(scroll, "list");
            content.AddComponent<RectTransform>();
            InfiniteScroll infinite = content.AddComponent<InfiniteScroll>();
            T setup = content.AddComponent<T>();
            GameObject item = OnNode(content, "itemBase");
            RectTransform rt = item.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, rowHeight);
            row(item);
            infinite.itemBase = rt;
            return setup;
        }

        /// <summary>A dialog: its script, its Frame and its panels (one per dialog type), all hidden until shown.</summary>
        private static T OnDialog<T>(Component parent, string name, int panels) where T : MonoBehaviour
        {
            T d = Child<T>(parent, name);
            Set(d, "Frame", OnHidden(d, "Frame"));
            GameObject[] dialogs = Enumerable.Range(0, panels).Select(i => OnHidden(d, "dialog" + i)).ToArray();
            if (typeof(T).GetField("dialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).FieldType.IsArray)
                Set(d, "dialog", dialogs);
            else
                Set(d, "dialog", dialogs[0]);
            return d;
        }

        /// <summary>A reward dialog manager with its dialog and the block behind it, hidden until it shows a reward.</summary>
        private static T OnRewardDialog<T>(Component parent, string name) where T : MonoBehaviour
        {
            T d = Child<T>(parent, name);
            Set(d, "mRewardDialog", OnHidden(d, "mRewardDialog"));
            Set(d, "mBackBlock", OnHidden(d, "mBackBlock"));
            return d;
        }

        private static GameObject OnNode(Component parent, string name) { return Child<Transform>(parent, name).gameObject; }

        private static GameObject OnNode(GameObject parent, string name) { return OnNode(parent.transform, name); }

        private static GameObject OnHidden(Component parent, string name)
        {
            GameObject g = OnNode(parent, name);
            g.SetActive(false);
            return g;
        }

        private static object OnField(object target, string field) { return UnityEngine.StandIn.SceneData.Get(target, field); }

        private static int OnCount<TEnum>() where TEnum : struct, Enum { return Names<TEnum>().Count; }
    }
}
