// Stand-in for TextMesh Pro: the font asset (a name) and the 3D text component, a data holder that measures its text (characters x font size).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft, Top, TopRight,
		Left, Center, Right,
		BottomLeft, Bottom, BottomRight
	}

	public class TMP_FontAsset : Object
	{
	}

	/// <summary>
	/// Nothing is drawn. Each visible character is one font size wide and each line one font size
	/// high; characterSpacing and lineSpacing add hundredths of the font size, as in TextMesh Pro.
	/// Rich-text tags such as &lt;color=#FF0000&gt; are not counted.
	/// </summary>
	public class TextMeshPro : Component
	{
		public string text = string.Empty;
		public float fontSize = 36f;
		public Color color = Color.white;
		public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
		public TMP_FontAsset font;
		public float characterSpacing = 0f;
		public float lineSpacing = 0f;

		/// <summary>
		/// Size of the text laid out in a box of the given width (0: no wrapping); lines break at
		/// spaces, and a word longer than the box keeps its own line. The height limit is not used.
		/// </summary>
		public Vector2 GetPreferredValues(string value, float width, float height)
		{
			List<int> lines = LineLengths(StripTags(value ?? string.Empty), width);
			if (lines.Count == 0)
			{
				return Vector2.zero;
			}

			int longest = 0;
			foreach (int n in lines)
			{
				if (n > longest) longest = n;
			}
			return new Vector2(LineWidth(longest), fontSize + (lines.Count - 1) * fontSize * (1f + lineSpacing / 100f));
		}

		float LineWidth(int characters)
		{
			return characters > 0 ? characters * fontSize + (characters - 1) * fontSize * characterSpacing / 100f : 0f;
		}

		List<int> LineLengths(string value, float width)
		{
			var lines = new List<int>();
			if (value.Length == 0)
			{
				return lines;
			}
			foreach (string paragraph in value.Split('\n'))
			{
				if (width <= 0f)
				{
					lines.Add(paragraph.Length);
					continue;
				}
				int current = -1;
				foreach (string word in paragraph.Split(' '))
				{
					if (current < 0)
					{
						current = word.Length;
					}
					else if (LineWidth(current + 1 + word.Length) <= width)
					{
						current += 1 + word.Length;
					}
					else
					{
						lines.Add(current);
						current = word.Length;
					}
				}
				lines.Add(current);
			}
			return lines;
		}

		static string StripTags(string value)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '<')
				{
					int end = value.IndexOf('>', i);
					if (end > i)
					{
						i = end;
						continue;
					}
				}
				sb.Append(value[i]);
			}
			return sb.ToString();
		}
	}
}
