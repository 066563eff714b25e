// Stand-in for Easy Save 2's ES2Writer (asset-store save library, not available here): a sequential typed stream written to its file on Save.
using System;
using System.IO;

public class ES2Writer : IDisposable
{
	private readonly string path;
	private readonly MemoryStream buffer = new MemoryStream();
	private readonly BinaryWriter writer;

	private ES2Writer(string path)
	{
		this.path = path;
		writer = new BinaryWriter(buffer);
		writer.Write(ES2Stream.Magic);
	}

	public static ES2Writer Create(string identifier)
	{
		return new ES2Writer(ES2Path.Parse(identifier).file);
	}

	public void Write<T>(T value)
	{
		ES2Stream.WriteValue(writer, value, typeof(T));
	}

	/// <summary>Writes everything written so far to the file, replacing it.</summary>
	public void Save(bool checkIfFileExists = false)
	{
		writer.Flush();
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		File.WriteAllBytes(path, buffer.ToArray());
	}

	public void Dispose()
	{
		writer.Dispose();
	}
}
