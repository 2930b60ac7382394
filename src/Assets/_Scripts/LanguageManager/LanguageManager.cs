/*
 * Looks up localized strings and a matching font from tables filled in the inspector. Awake
 * registers the first instance as the shared static, then picks the active language: the device
 * language in AUTO mode, otherwise the serialized one. It also resolves the font once, so changing
 * language afterwards does not change what getLanguageFont returns. translate finds a word by id
 * and returns its text in the active language, falling back to defaultLanguage and then to an
 * empty string.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {

	public enum Mode {
		AUTO, MANUAL
	}
    public Mode mode;
	public Word[] words;

	public SystemLanguage language;
	public SystemLanguage defaultLanguage;

	[System.Serializable]
	public struct Translated {
		public SystemLanguage lang;
		[TextArea]
		public string str;
	}

    [System.Serializable]
    public struct Word
    {
        public string id;
        public Translated[] str;
    }

    [SerializeField]
    public Fonts[] fonts;

    [System.Serializable]
    public struct Fonts
    {
        public SystemLanguage lang;
        public Font font;
    }

	Font currentFont;

	public static LanguageManager instance { get; set;}

	/// <summary>
	/// Only the first instance to wake is stored in instance; later instances leave it unchanged.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
		}

		if (mode.Equals(Mode.AUTO)) {
            language = Application.systemLanguage;
		}

        setCurrentFont();
    }

    /// <summary>
    /// Two passes, first for an exact match on the active language and then for the default
    /// language. If neither matches, currentFont keeps its previous value, which is null on the
    /// first call.
    /// </summary>
    void setCurrentFont()
    {
        for(int i = 0; i < fonts.Length; i++)
        {
            if (fonts[i].lang.Equals(language))
            {
                currentFont = fonts[i].font;
                return;
            }
        }

        for (int i = 0; i < fonts.Length; i++)
        {
            if (fonts[i].lang.Equals(defaultLanguage))
            {
                
                currentFont = fonts[i].font;
                Debug.Log("Set current font FAIL, Set Default font");
                return;
            }
        }
    }

	/// <summary>
	/// Ids are compared case-sensitively and the first matching entry wins, so a duplicate id is
	/// shadowed by the earlier one. An unknown id logs and returns an empty string.
	/// </summary>
	public string translate(string id) {
		int index = indexOf(id);
		if (index.Equals(-1)) {
			Debug.Log("Invalid word ID");
			return string.Empty;
		}

		return getTranslated(index);
	}

	int indexOf(string id) {
		for (int i = 0 ; i < words.Length ; i++) {
			if(words[i].id.Equals(id)) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Same two-pass lookup as the font. For example, with language French and default English, a
	/// word holding only English and Korean entries returns the English text.
	/// </summary>
	string getTranslated(int index) {
		Word w = words[index];
		for(int i = 0 ; i < w.str.Length ; i++) {
			if(w.str[i].lang.Equals(language)) {
				return w.str[i].str;
			}
		}

		for(int i = 0 ; i < w.str.Length ; i++) {
			if(w.str[i].lang.Equals(defaultLanguage)) {
				return w.str[i].str;
			}
        }

        Debug.Log("There is no translated default words");
		return string.Empty;
	}

    public Font getLanguageFont() {
        return currentFont;
	}

    public void logAllText(SystemLanguage lang)
    {
        Debug.Log("All "+ lang + " Text : " + getAllText(lang));
    }

    public void logAllTextUnique(SystemLanguage lang)
    {
        string tmp = getAllText(lang);
    }

    /// <summary>
    /// Concatenates every matching translation in word order, with no separator; a word with
    /// several entries in lang contributes each of them.
    /// </summary>
    string getAllText(SystemLanguage lang)
    {
        string str = string.Empty;

        for (int i = 0; i < words.Length; i++)
        {
            for (int j = 0; j < words[i].str.Length; j++)
            {
                if (words[i].str[j].lang.Equals(lang))
                {
                    str += words[i].str[j].str;
                }
            }
        }

        return str;
    }
}
