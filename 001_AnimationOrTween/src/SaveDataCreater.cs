/*
 * Packs save values into bytes and reads them back. Writes append each int as four BitConverter
 * bytes and each bool as one byte to buffer. Reads walk data from pos after setByteArray, and must
 * repeat the writes' order and array shapes, because no value is tagged.
 */
using System.Collections.Generic;

// セーブデータのバイト列を作る・読む（int は4バイト、bool は1バイト）
public class SaveDataCreater
{
	private List<byte> buffer = new List<byte>();
	private byte[] data;
	private int pos;

	public void initialize()
	{
		buffer.Clear();
		data = null;
		pos = 0;
	}

	public void finish()
	{
		initialize();
	}

	public void write(int[] val)
	{
		foreach (int v in val) buffer.AddRange(System.BitConverter.GetBytes(v));
	}

	public void write(int[,] val)
	{
		foreach (int v in val) buffer.AddRange(System.BitConverter.GetBytes(v));
	}

	public void write(bool[] val)
	{
		foreach (bool v in val) buffer.Add((byte)(v ? 1 : 0));
	}

	public byte[] getByteArray()
	{
		return buffer.ToArray();
	}

	public void setByteArray(byte[] bytes)
	{
		data = bytes;
		pos = 0;
	}

	public void readFile(byte[] bytes)
	{
		setByteArray(bytes);
	}

	// データに無い値（古い・空のセーブ）は元の値のまま
	public void read(int[] val)
	{
		for (int i = 0; i < val.Length; i++) val[i] = readInt(val[i]);
	}

	public void read(int[,] val)
	{
		for (int i = 0; i < val.GetLength(0); i++)
			for (int j = 0; j < val.GetLength(1); j++) val[i, j] = readInt(val[i, j]);
	}

	public bool readBoolean()
	{
		if (pos >= data.Length) return false;
		return data[pos++] != 0;
	}

	private int readInt(int old)
	{
		// Past the end the caller's value is kept. For example, with 6 bytes left for two ints,
		// the first is read and the second keeps old.
		if (pos + 4 > data.Length) return old;
		pos += 4;
		return System.BitConverter.ToInt32(data, pos - 4);
	}
}
