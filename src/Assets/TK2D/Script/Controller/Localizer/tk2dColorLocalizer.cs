/*
 * Sets this object's tk2dSprite color to the English or Japanese inspector color whenever it is
 * enabled.
 */
using UnityEngine;

public class tk2dColorLocalizer : tk2dLocalizer{
	[SerializeField] private Color m_JapaneseColor;
	[SerializeField] private Color m_EnglishColor;
	
	protected override void Localize(bool isEnglish)
	{
		GetComponent<tk2dSprite>().color = isEnglish ? m_EnglishColor : m_JapaneseColor;
	}
}
