/*
 * Each time the object is enabled, calls Localize with the current language; the base Localize
 * does nothing.
 */
using UnityEngine ;

public class tk2dLocalizer : MonoBehaviour {
	
	private static readonly bool m_IsDebug = false;
	public static bool isDebug {
		get {
			return m_IsDebug;
		}
	}

    protected virtual void Localize(bool isEnglish)
    { }

	//言語に応じて各ローカライザーの表示を切り替える
	//Start は一度しか呼ばれないため、表示の切り替えに合わせて OnEnable で行う
	void OnEnable(){
		Localize(Define.IsEnglishLanguage());
	}
}
