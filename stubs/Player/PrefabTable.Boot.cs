// The player's prefab table, boot part: the first scene (splash) and the boot scene "Scene_BaseBall".
using System.Collections.Generic;
using UnityEngine;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        private static void RegisterBoot()
        {
            sScenes[FIRST_SCENE] = () =>
            {
                Camera camera = Root<Camera>("Main Camera");
                camera.tag = "MainCamera";
                Scene_Blank blank = Root<Scene_Blank>("Scene_Blank");
                Set(blank, "spFade", Child<tk2dSprite>(blank, "Fade"));
                return new[] { camera.gameObject, blank.gameObject, AudioManagerObject().gameObject };
            };
            sScenes["Scene_BaseBall"] = () =>
            {
                Camera camera = Root<Camera>("Main Camera");
                camera.tag = "MainCamera";
                SceneManager scene = Root<SceneManager>("SceneManager");
                return new[] { camera.gameObject, scene.gameObject };
            };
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
    }
}
