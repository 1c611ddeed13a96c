using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads the values a TextWriter wrote, one a line and in the same order.
/// </summary>
public class TextReader : IDisposable
{
	private StreamReader m_reader;

	public TextReader(Stream stream) { m_reader = new StreamReader(stream); }

	public TextReader(string path) { m_reader = new StreamReader(path); }

	private string Next()
	{
		string line = m_reader.ReadLine();
		if (line == null) throw new EndOfStreamException();
		return line;
	}

	public int ReadInt32() { return int.Parse(Next(), CultureInfo.InvariantCulture); }

	public float ReadFloat() { return float.Parse(Next(), CultureInfo.InvariantCulture); }

	public string ReadString()
	{
		string line = Next();
		System.Text.StringBuilder sb = new System.Text.StringBuilder(line.Length);
		for (int i = 0; i < line.Length; i++)
		{
			if (line[i] == '\\' && i + 1 < line.Length)
			{
				i++;
				sb.Append(line[i] == 'n' ? '\n' : line[i]);
			}
			else sb.Append(line[i]);
		}
		return sb.ToString();
	}

	public void Close() { m_reader.Dispose(); }

	public void Dispose() { Close(); }
}

/// <summary>
/// Writes values as text, one a line (numbers in the invariant culture, line breaks in strings
/// escaped), for TextReader to read back.
/// </summary>
public class TextWriter : IDisposable
{
	private StreamWriter m_writer;

	public TextWriter(string path)
	{
		// A relative path is the project folder's, as the editor's working folder is.
		if (!Path.IsPathRooted(path)) path = Path.Combine(UnityEngine.Application.projectPath, path);
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		m_writer = new StreamWriter(path);
	}

	public void WriteInt32(int value) { m_writer.WriteLine(value.ToString(CultureInfo.InvariantCulture)); }

	public void WriteFloat(float value) { m_writer.WriteLine(value.ToString("R", CultureInfo.InvariantCulture)); }

	public void WriteString(string value) { m_writer.WriteLine((value ?? string.Empty).Replace("\\", "\\\\").Replace("\n", "\\n")); }

	public void Close() { m_writer.Dispose(); }

	public void Dispose() { Close(); }
}
