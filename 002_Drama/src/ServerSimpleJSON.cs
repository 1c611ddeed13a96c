using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The synchronous twin of ServerSimpleJSONAsync: parse() reads the whole text at once and returns
/// the top object, throwing the reader's exception when the text is not valid JSON.
/// </summary>
public class ServerSimpleJSON
{
	private ServerSimpleJSONAsync m_reader;

	public ServerSimpleJSON(string stJSONString, bool boolAllString)
	{
		m_reader = new ServerSimpleJSONAsync(stJSONString, boolAllString);
	}

	public Dictionary<string, object> parse()
	{
		IEnumerator en = m_reader.parseAsync();
		// The reader stores some errors instead of throwing them; stop at the first one, as the
		// asynchronous caller does.
		while (m_reader.Exception == null && en.MoveNext())
		{
		}
		if (m_reader.Exception != null)
		{
			throw m_reader.Exception;
		}
		return m_reader.ResultDictionary;
	}
}
