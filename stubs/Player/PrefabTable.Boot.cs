// The player's prefab table, boot part: the first scene (splash), the boot scene "Scene_BaseBall" with the managers
// every screen finds as singletons, and the title's prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        private static void RegisterBoot()
        {
            sScenes[FIRST_SCENE] = () =>
            {
                Scene_Blank blank = Root<Scene_Blank>("Scene_Blank");
                Set(blank, "spFade", Child<tk2dSprite>(blank, "Fade"));
                return new[] { Camera2D().gameObject, blank.gameObject, AudioManagerObject().gameObject };
            };
            sScenes["Scene_BaseBall"] = BootScene;
            sPrefabs["Scene_Title"] = TitlePrefab;
            sPrefabs["RoginBonusDialog"] = () => Prefab("RoginBonusDialog", typeof(RoginBonus));
            sPrefabs["RoginBonusPointText"] = () => Prefab("RoginBonusPointText", typeof(MeshRenderer), typeof(TextMesh));
            sPrefabs["RoginBonusCheckMark"] = () => Prefab("RoginBonusCheckMark", typeof(tk2dSprite));
        }

        /// <summary>The title: the sound panel (sound button, music and voice buttons) and the school-series badge sprite.</summary>
        private static GameObject TitlePrefab()
        {
            Scene_Title title = Root<Scene_Title>("Scene_Title");
            SoundManager sound = Child<SoundManager>(title, "SoundManager");
            Set(sound, "soundBtn", Button(sound, "soundBtn"));
            Set(sound, "configBtnlist", new[] { Button(sound, "musicBtn"), Button(sound, "voiceBtn") });
            Set(title, "soundManager", sound);
            tk2dSpriteController check = Child<tk2dSprite>(title, "schoolSeriesCheck").gameObject.AddComponent<tk2dSpriteController>();
            Set(title, "schoolSeriesCheck", check);
            return title.gameObject;
        }

        /// <summary>A tk2d button: its sprite, its collider (taps hit it) and the controller that adds the tk2dButton.</summary>
        private static tk2dButtonController Button(Component parent, string name)
        {
            GameObject g = Child<tk2dSprite>(parent, name).gameObject;
            g.AddComponent<BoxCollider>();
            return g.AddComponent<tk2dButtonController>();
        }

        /// <summary>The 2D (tk2d) camera: native pixels, world (0,0) at the bottom left of the screen.</summary>
        private static tk2dCamera Camera2D()
        {
            tk2dCamera cam = Root<tk2dCamera>("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, -10f);
            return cam;
        }

        /// <summary>AudioManager with its four sound-name lists, in the order of its enums (the clips are blank).</summary>
        private static AudioManager AudioManagerObject()
        {
            AudioManager audio = Root<AudioManager>("AudioManager");
            List<string> bgm = Names<AudioManager.BGM_INDEX>(), se = Names<AudioManager.SE_INDEX>();
            List<string> girl = Names<AudioManager.VOICE_GIRL_INDEX>(), boy = Names<AudioManager.VOICE_BOY_INDEX>();
            Set(audio, "arrayBgmName", bgm);
            Set(audio, "arraySeName", se);
            Set(audio, "arrayVoiceGirlName", girl);
            Set(audio, "arrayVoiceBoyName", boy);
            foreach (string n in bgm) sAudio.Add(n);
            foreach (string n in se) sAudio.Add(n);
            foreach (string n in girl) sAudio.Add("Girl/" + n);
            foreach (string n in boy) sAudio.Add("Boy/" + n);
            return audio;
        }

        /// <summary>The boot scene: SceneManager with its loading screen, and the managers the screens find as singletons.</summary>
        private static GameObject[] BootScene()
        {
            tk2dCamera camera = Camera2D();
            SceneManager scene = Root<SceneManager>("SceneManager");
            LoadingManager loading = Root<LoadingManager>("LoadingManager");
            Set(scene, "mLoadingManager", loading);

            AdManager ad = Root<AdManager>("AdManager");
            AppQuitDialog quit = Root<AppQuitDialog>("AppQuitDialog");
            Set(quit, "dialogAnchor", Inactive(quit, "dialogAnchor"));
            Set(ad, "appQuitDialog", quit);
            var natives = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                NativeAdManager n = Root<NativeAdManager>("NativeAd" + i);
                // the ad image and button are uGUI buttons; the gauge follows one curve; a title wider than its
                // box scrolls (NativeAdTextScroll; its speed and start delay are inspector values the code lacks: 100 px/s, 1 s)
                n.adTitle = Child<Text>(n, "adTitle");
                NativeAdTextScroll scroll = n.adTitle.gameObject.AddComponent<NativeAdTextScroll>();
                Set(scroll, "mText", n.adTitle);
                Set(scroll, "SCROLL_SPEED", 100f);
                Set(scroll, "START_INTERVAL", 1f);
                n.adTex = Child<RawImage>(n, "adTex");
                n.adTex.gameObject.AddComponent<Button>();
                n.adButton = Child<Image>(n, "adButton");
                n.adButton.gameObject.AddComponent<Button>();
                Set(n, "animetionCarve", new List<AnimationCurve> { new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)) });
                natives.Add(n.gameObject);
                object param = SceneData.Get(ad, "imNativeAdParam_" + i);
                Set(param, "adObj", n);
                Set(ad, "imNativeAdParam_" + i, param);
            }
            // the eight house ads that stand in when no ad loads (their titles and URLs are AdManager's own)
            Set(ad, "imNativeHouseAd", Enumerable.Range(0, 8).Select(i => (Texture2D)Asset(typeof(Texture2D), "house_ad_" + i)).ToArray());
            Set(ad, "imNativeHouseAdEn", Enumerable.Range(0, 8).Select(i => (Texture2D)Asset(typeof(Texture2D), "house_ad_en_" + i)).ToArray());

            TouchManager touch = Root<TouchManager>("TouchManager");
            touch.mTk2dCamera = camera;

            var roots = new List<GameObject> { camera.gameObject, scene.gameObject, loading.gameObject, ad.gameObject,
                ((Component)SceneData.Get(ad, "appQuitDialog")).gameObject, touch.gameObject, CharacterManagerObject().gameObject,
                BatListManagerObject().gameObject, UniformListManagerObject().gameObject };
            roots.AddRange(natives);
            roots.AddRange(MatchBootObjects(camera));   // StageListManager, GlobalCameraManager (PrefabTable.MainGame.cs)
            foreach (System.Type t in new[] { typeof(DM), typeof(Scene_Help), typeof(PointGetProduction),
                typeof(NiftyNetwork), typeof(TouchHelper), typeof(ScreenShotManager), typeof(CutomCharacterList) })
                roots.Add(Prefab(t.Name, t));
            roots.Add(PointGetManagerObject().gameObject);
            roots.Add(ToastManagerObject().gameObject);
            return roots.ToArray();
        }

        /// <summary>A child that starts hidden (a dialog or blocker shown only when opened).</summary>
        private static GameObject Inactive(Component parent, string name)
        {
            GameObject g = Child<Transform>(parent, name).gameObject;
            g.SetActive(false);
            return g;
        }

        /// <summary>PointGetManager: the points dialog (showing the balance) and its touch blocker start closed.</summary>
        private static PointGetManager PointGetManagerObject()
        {
            PointGetManager points = Root<PointGetManager>("PointGetManager");
            GameObject dialog = Inactive(points, "mDialogAnchor");
            Set(points, "mDialogAnchor", dialog);
            Set(points, "mHavePointText", Child<HavePointDisplay>(dialog.transform, "mHavePointText"));
            Set(points, "mTouchBlock", Inactive(points, "mTouchBlock"));
            return points;
        }

        /// <summary>ToastManager with its fade timing (inspector values; the code holds none): fade 0.5 s, full alpha, shown 2 s;
        /// its background starts transparent (the toast fades it in).</summary>
        private static ToastManager ToastManagerObject()
        {
            ToastManager toast = Root<ToastManager>("ToastManager");
            toast.mBackFade = Child<SpriteRenderer>(toast, "mBackFade");
            toast.mBackFade.color = new Color(1f, 1f, 1f, 0f);
            toast.FADE_TIME = 0.5f;
            toast.FADE_ALPHA = 1f;
            toast.FADE_INTERVAL = 2f;
            return toast;
        }

        /// <summary>CharacterManager: the girl and the boy, each with one clothes sprite per column of its colour table, and the
        /// "foggy" effect's particle child "Foggy" (ShowEffect finds it by name).</summary>
        private static CharacterManager CharacterManagerObject()
        {
            CharacterManager chara = Root<CharacterManager>("CharacterManager");
            int parts = ((Color[,])SceneData.Get(chara, "ColorPattern")).GetLength(1);
            System.Type clothesType = typeof(CharacterManager).GetNestedType("CharaClothes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            var clothes = System.Array.CreateInstance(clothesType, 2);
            for (int c = 0; c < 2; c++)
            {
                object cl = System.Activator.CreateInstance(clothesType);
                Set(cl, "sprite", Enumerable.Range(0, parts).Select(i => Child<tk2dSprite>(chara, "chara" + c + "_clothes" + i)).ToArray());
                clothes.SetValue(cl, c);
            }
            Set(chara, "charaClothesSprite", clothes);
            Set(chara, "girlHandSprite", new[] { Child<tk2dSprite>(chara, "girlHand0"), Child<tk2dSprite>(chara, "girlHand1") });
            Transform foggy = Child<Transform>(chara, "foggyEffect");
            Child<ParticleSystem>(foggy, "Foggy").gameObject.AddComponent<ParticleScaler>();
            Set(chara, "foggyEffect", foggy.gameObject);
            return chara;
        }

        /// <summary>BatListManager: one prefab name per bat ("Bat/&lt;name&gt;"), as many as GameDataParams counts.</summary>
        private static BatListManager BatListManagerObject()
        {
            BatListManager bats = Root<BatListManager>("BatListManager");
            bats.objNameList = Enumerable.Range(0, GameDataParams.BAT_NUM).Select(i => "bat_" + i.ToString("00")).ToList();
            return bats;
        }

        /// <summary>UniformListManager: one (blank) material per uniform.</summary>
        private static UniformListManager UniformListManagerObject()
        {
            UniformListManager uniforms = Root<UniformListManager>("UniformListManager");
            uniforms.materialsList = Enumerable.Range(0, GameDataParams.UNIFORM_NUM).Select(i => (Material)Asset(typeof(Material), "uniform_" + i.ToString("00"))).ToList();
            return uniforms;
        }
    }
}
