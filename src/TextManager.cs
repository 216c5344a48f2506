/*
 * Loads a language file from Resources/Languages as alternating key and text lines into a table
 * that GetText reads; a successful load clears the old entries first.
 */
using System;
using System.IO;
using System.Collections;
[Serializable]
public class TextManager
{
	private System.Collections.Hashtable textTable;
	public string filename;
	public TextManager(string mypath)
	{
		this.filename = mypath;
		this.LoadLanguage(this.filename);
	}
	public virtual bool LoadLanguage(string filename)
	{
		string path = "Languages/" + filename;
		// Read the file
		UnityEngine.TextAsset textAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(path, typeof(UnityEngine.TextAsset));
		bool result;
		if (textAsset == null)
		{
			UnityEngine.Debug.Log(path + " file not found.");
			result = false;
		}else
		{
			// Precaution
			if (this.textTable == null)
			{
				this.textTable = new System.Collections.Hashtable();
			}
			// Clear textTable
			this.textTable.Clear();
			System.IO.StringReader stringReader = new System.IO.StringReader(textAsset.text);
			string key = null;
			string text = null;
			// Read a KEY
			while (true)
			{
				key = stringReader.ReadLine();
				// Read a TEXT
				text = stringReader.ReadLine();
				// Stops at the end of the text, so a final key with no text line is dropped;
				// Hashtable.Add throws on a repeated key, so each key may appear only once in the
				// file.
				if (key == null || text == null)
				{
					break;
				}
				// Register message to textTable
				this.textTable.Add(key, text);
			}
			stringReader.Close();
			result = true;
		}
		return result;
	}
	public virtual string GetText(string key)
	{
		// Returns null for a key that is not in the table.
		return (string)this.textTable[key];
	}
}
