/*
 * Wrap rebuilds the text in one pass, counting characters on the current output line; the text's
 * own line breaks are dropped first.
 */
using System.Text;
using UnityEngine;

// Re-breaks the lines of the exSpriteFont beside it at lineLength characters: between words, or
// anywhere for character-based languages.
[System.Serializable]
public class WrapText : MonoBehaviour
{
	public int lineLength = 30;

	public virtual void Wrap()
	{
		exSpriteFont font = GetComponent(typeof(exSpriteFont)) as exSpriteFont;
		StringBuilder sb = new StringBuilder();
		int line = 0;
		if(Language.IsCharacterBasedLanguage())
		{
			foreach(char c in font.text.Replace("\n", string.Empty))
			{
				if(line == lineLength)
				{
					sb.Append('\n');
					line = 0;
				}
				sb.Append(c);
				line++;
			}
		}
		else
		{
			foreach(string word in font.text.Replace('\n', ' ').Split(' '))
			{
				if(word.Length == 0)
					continue;
				if(line > 0 && line + 1 + word.Length > lineLength)
				{
					sb.Append('\n');
					line = 0;
				}
				else if(line > 0)
				{
					sb.Append(' ');
					line++;
				}
				sb.Append(word);
				line += word.Length;
			}
		}
		font.text = sb.ToString();
	}
}
