/*
 * Names the four corner positions plus None, numbered 0 to 4.
 */
using System;
using UnityEngine;

[Serializable]
public enum Alignment
{
	None = 0,
	LeftTop = 1,
	RightTop = 2,
	LeftBot = 3,
	RightBot = 4
}
