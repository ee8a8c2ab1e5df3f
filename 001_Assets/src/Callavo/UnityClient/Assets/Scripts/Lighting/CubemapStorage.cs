/*
 * Holds six square faces, each a flat row-major array of size*size values indexed y*size+x.
 */
using UnityEngine;

public class CubemapStorage<T> {
	public const int faceCount = 6;

	private int _size;
	private T[][] _data = new T[faceCount][];

	public CubemapStorage(int size) {
		_size = size;

		for (int i = 0; i < faceCount; ++i) {
			_data[i] = new T[size * size];
		}
	}

	public T[] getFace(int faceIndex) {
		return _data[faceIndex];
	}

	public int size {
		get { return _size; }
	}

}
