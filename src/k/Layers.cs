/*
 * Names Unity layer indices and builds 32-bit layer masks from them, one bit per layer.
 */
using UnityEngine;

namespace k {
public static class Layers {
	// builtin layers
	public const int DEFAULT = 0;
	public const int TRANSPARENT_FX = 1;
	public const int IGNORE_RAYCAST = 2;
	public const int WATER = 4;
	public const int UI = 5;
	// custom layers
	public const int DOG1 = 8;
	public const int DOG2 = 9;
	public const int DOG3 = 10;
	public const int OBJECTO1 = 11;
	public const int OBJECTO2 = 12;
	public const int OBJECTO3 = 13;

	public static int
	onlyIncluding (params int[] layers)
	{
		int mask = 0;
		// Each index sets bit 1 << index, so layers 8 and 10 give 256 | 1024 = 1280, and
		// duplicates add nothing.
		for (int i=0; i<layers.Length; i++)
			mask |= 1 << layers[i];
		return mask;
	}

	public static int
	everythingBut (params int[] layers)
	{
		// The complement sets every other bit, so no arguments gives -1, meaning all layers.
		return ~onlyIncluding(layers);
	}
}
}
