// Stand-in for Easy Save 2's ES2Reader (asset-store save library, not available here): reads back, in order, what an ES2Writer wrote.
using System;
using System.IO;

public class ES2Reader : IDisposable
{
	private readonly BinaryReader reader;

	private ES2Reader(string path)
	{
		reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(path)));
		if (reader.BaseStream.Length < 4 || reader.ReadInt32() != ES2Stream.Magic) throw new IOException("ES2: " + path + " is not an ES2 stream");
	}

	public static ES2Reader Create(string identifier)
	{
		return new ES2Reader(ES2Path.Parse(identifier).file);
	}

	public T Read<T>()
	{
		return (T)ES2Stream.ReadValue(reader, typeof(T));
	}

	public void Dispose()
	{
		reader.Dispose();
	}
}
