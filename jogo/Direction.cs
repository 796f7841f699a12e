/*
 * Declares a serializable two-value direction, either Forward or Backward.
 */
using System;

[Serializable]
public enum Direction {
	Forward,
	Backward
}
