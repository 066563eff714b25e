// Stand-in for Easy Save 2's ES2 class (asset-store save library, not available here): tagged values in small JSON files.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ES2
{
	/// <summary>Saves one value under the tag of "file.txt?tag=name".</summary>
	public static void Save<T>(T value, string identifier)
	{
		ES2Path p = ES2Path.Parse(identifier);
		JObject file = ReadTagged(p.file) ?? new JObject();
		file[p.tag ?? string.Empty] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
		WriteTagged(p.file, file);
	}

	public static T Load<T>(string identifier)
	{
		ES2Path p = ES2Path.Parse(identifier);
		JObject file = ReadTagged(p.file);
		if (file == null) throw new FileNotFoundException("ES2: no file " + p.file);
		JToken token = file[p.tag ?? string.Empty];
		if (token == null) throw new ArgumentException("ES2: no tag '" + p.tag + "' in " + p.file);
		return token.ToObject<T>();
	}

	/// <summary>A folder ("GameSaves/"), a file, or a tag in a file.</summary>
	public static bool Exists(string identifier)
	{
		ES2Path p = ES2Path.Parse(identifier);
		if (p.tag == null) return File.Exists(p.file) || Directory.Exists(p.file);
		JObject file = ReadTagged(p.file);
		return file != null && file[p.tag] != null;
	}

	/// <summary>Deletes a file, or only the tag when one is named.</summary>
	public static void Delete(string identifier)
	{
		ES2Path p = ES2Path.Parse(identifier);
		if (p.tag == null) {
			if (File.Exists(p.file)) File.Delete(p.file);
			else if (Directory.Exists(p.file)) Directory.Delete(p.file, true);
			return;
		}
		JObject file = ReadTagged(p.file);
		if (file != null && file.Remove(p.tag)) WriteTagged(p.file, file);
	}

	/// <summary>Names (not paths) of the files in a folder, in name order.</summary>
	public static string[] GetFiles(string folder)
	{
		string dir = ES2Path.Parse(folder).file;
		if (!Directory.Exists(dir)) return new string[0];
		return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
	}

	private static JObject ReadTagged(string path)
	{
		if (!File.Exists(path)) return null;
		string text = File.ReadAllText(path);
		if (string.IsNullOrWhiteSpace(text)) return new JObject();
		try {
			return JObject.Parse(text);
		} catch (JsonReaderException) {
			throw new IOException("ES2: " + path + " is not a tagged file");
		}
	}

	private static void WriteTagged(string path, JObject file)
	{
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		File.WriteAllText(path, file.ToString(Formatting.Indented));
	}
}

/// <summary>"path?tag=x": relative paths lie under Application.persistentDataPath, absolute ones are taken as given.</summary>
internal struct ES2Path
{
	public string file;
	public string tag;

	public static ES2Path Parse(string identifier)
	{
		ES2Path p = new ES2Path();
		string path = identifier ?? string.Empty;
		int q = path.IndexOf('?');
		if (q >= 0) {
			foreach (string part in path.Substring(q + 1).Split('&')) {
				if (part.StartsWith("tag=", StringComparison.Ordinal)) p.tag = part.Substring(4);
			}
			path = path.Substring(0, q);
		}
		p.file = Path.IsPathRooted(path) ? path : Path.Combine(UnityEngine.Application.persistentDataPath, path);
		return p;
	}
}
