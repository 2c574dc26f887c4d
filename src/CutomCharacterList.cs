/*
 * Tests whether characters appear in the serialized customFont string, either a single char or a
 * whole string checked one text element at a time.
 */
using UnityEngine;
using System;
using System.Globalization;

public class CutomCharacterList : SingletonCustom<CutomCharacterList>
{
	[Header("使用文字"),SerializeField]
	string customFont;

	StringInfo textInfo;

	/// <summary>
	/// 指定した文字が使用可能かどうか
	/// </summary>
	public bool CheckCanUseCharacter(char _char)
	{
		return (customFont.IndexOf(_char) >= 0);
	}

	/// <summary>
	/// 一文字ずつチェック
	/// </summary>
	public int CheckCanUseCharacter(string _str)
	{
		textInfo = new StringInfo(_str);
		for(int i = 0; i < textInfo.LengthInTextElements; i++)
		{
			if(customFont.IndexOf(textInfo.SubstringByTextElements(i, 1)) < 0)
			{
				// The index counts text elements, not chars; -1 means every element was found.
				return i;
			}
		}
		return -1;
	}
}
