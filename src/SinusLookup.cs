using UnityEngine;

public static class SinusLookup
{
	const int _tableSize = 1024;
	static readonly float[] _table = makeTable();

	static float[] makeTable()
	{
		float[] table = new float[_tableSize];
		for (int i = 0; i < _tableSize; i++)
		{
			table[i] = Mathf.Sin(i * 2f * Mathf.PI / _tableSize);
		}
		return table;
	}

	/// <summary>
	/// The sine of t whole turns, t from 0 to 1.
	/// </summary>
	public static float getSinus(float t)
	{
		return _table[(int)(t * _tableSize) % _tableSize];
	}
}
